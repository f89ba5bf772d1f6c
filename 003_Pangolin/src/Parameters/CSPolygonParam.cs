using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Geometry;
using Rhino.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Polygon parameter that previews both its filled meshes and its outline wires.
/// </summary>
public class CSPolygonParam : BaseCSPreviewableParam<CSPolygonType,Polygon> 
{
    public CSPolygonParam() : base(Resources.Strings.Geometry.Polygon.Polygon_Name, Resources.Strings.Geometry.Polygon.Polygon_Nick, Resources.Strings.Geometry.Polygon.Polygon_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("d2bcc54f-6d93-4bb2-818f-e813d7772fbf");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.PolygonParameter;

    /// <summary>
    /// Primary exposure, together with the point, line and arc parameters.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        // Draws the mesh fill of the polygons.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Draws the polygon outlines.
        Preview_DrawWires(args);
    }
}
