using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Arc parameter that previews wires only.
/// </summary>
public class CSArcParam : BaseCSPreviewableParam<CSArcType,Arc> 
{
    public CSArcParam() : base(Resources.Strings.Geometry.Arc.Arc_Name, Resources.Strings.Geometry.Arc.Arc_Nick, Resources.Strings.Geometry.Arc.Arc_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("8d6a0bf9-c85b-4bb8-966e-8ba8bdb04bc3");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.ArcParameter;

    /// <summary>
    /// Primary exposure puts the geometry parameters first in the tab.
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
        // Only the wire preview runs; DrawViewportMeshes is left empty on purpose.
        Preview_DrawWires(args);
    }
}
