using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Param;
using DalraVan.ModelObjects.Geometry;

using Rhino.Geometry;
using DalraVan.ModelObjects.General;

namespace Pangolin.Parameters;

/// <summary>
/// Point parameter holding Node objects; it draws both meshes and wires, which matches the
/// inherited default.
/// </summary>
public class CSPointParam : BaseCSPreviewableParam<CSPointType,Node>
{
	public CSPointParam() : base(PointParam.Point_Name, PointParam.Point_Nick, PointParam.Point_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item) { }
	
    public override Guid ComponentGuid => new Guid("ca6f44a6-af75-4189-af5e-cf2be2902d1e");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.PointParameter;

    /// <summary>
    /// Primary exposure, together with the other geometry parameters.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        // Drawn in full; overriding here only repeats the base behaviour.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Draws the wire part of the preview.
        Preview_DrawWires(args);
    }
}
