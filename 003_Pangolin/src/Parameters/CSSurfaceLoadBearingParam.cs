using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Param;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters;

/// <summary>
/// Typed on the ISurfaceLoadBearing interface, so any surface-bearing member can flow through it;
/// it draws both meshes and wires.
/// </summary>
public class CSSurfaceLoadBearingParam :BaseCSPreviewableParam<SurfaceLoadBearingType,ISurfaceLoadBearing> {
    public CSSurfaceLoadBearingParam() : base(SurfaceLoadBearingParam.SurfaceLoadBearingName, SurfaceLoadBearingParam.SurfaceLoadBearingNick, SurfaceLoadBearingParam.SurfaceLoadBearingDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) { }
    
    public override Guid ComponentGuid => new Guid("23d94bbf-126b-4636-b79a-ea8088dfbd76");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.SurfaceLoadBearingObjectParameter;

    /// <summary>
    /// Senary, although it sits with the load files; it sits in the tab among the general
    /// parameters, not the loads.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.senary;
    
    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        // Draws the surface mesh of the bearing object.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Draws the outline wires of the bearing object.
        Preview_DrawWires(args);
    }
}
