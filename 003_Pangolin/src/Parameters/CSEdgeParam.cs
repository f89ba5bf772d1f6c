using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Struct;
using DalraVan.ModelObjects.Geometry;
using Rhino.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Edge parameter typed on the IEdge interface, so any edge implementation can flow through it; it
/// previews wires only.
/// </summary>
public class CSEdgeParam : BaseCSPreviewableParam<CSEdgeType, IEdge>
{
    public CSEdgeParam() : base( Edge.Edge_Name, Edge.Edge_Nick, Edge.Edge_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("e07d7579-b2f7-4f7f-a63f-bc8aa3e3d138");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.EdgeParameter;

    /// <summary>
    /// Senary, unlike the other geometry parameters, which use primary.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.senary;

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
        // Wires only; the empty mesh override keeps the base class from drawing meshes.
        Preview_DrawWires(args);
    }
}
