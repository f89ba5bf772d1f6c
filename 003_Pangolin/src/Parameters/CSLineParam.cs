using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Line parameter; like arcs it previews wires and no meshes.
/// </summary>
public class CSLineParam : BaseCSPreviewableParam<CSLineType,Line> 
{
    public CSLineParam() : base(Resources.Strings.Geometry.Line.Line_Name, Resources.Strings.Geometry.Line.Line_Nick, Resources.Strings.Geometry.Line.Line_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("f261672b-fc25-45b4-8b69-39c18bda2e9c");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LineParameter;

    /// <summary>
    /// Primary exposure, grouped with the arc, point and polygon parameters.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Meshes are suppressed above, so this is the only preview drawn.
        Preview_DrawWires(args);
    }
}
