using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Param;
using DalraVan.ModelObjects.Structural;
using Rhino.Geometry;
namespace Pangolin.Parameters;

/// <summary>
/// Link parameter that previews both meshes and wires, like beams.
/// </summary>
public class CSLinkParam : BaseCSPreviewableParam<LinkType,Link> 
{
    public CSLinkParam() : base(LinkParam.LinkName, LinkParam.LinkNick, LinkParam.LinkDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("c4c4b784-55f7-4160-a992-bf84ef4b56bc");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LinkParameter;

    /// <summary>
    /// Quarternary, grouped with beams.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        // Draws the link meshes.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Draws the link wires.
        Preview_DrawWires(args);
    }
}
