using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;
using Rhino.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Beam parameter that previews both the beam meshes and the wires.
/// </summary>
public class CSBeamParam : BaseCSPreviewableParam<BeamType,Beam>{
    public CSBeamParam() : base(Resources.Strings.Struct.Beam.Beam_Name, Resources.Strings.Struct.Beam.Beam_Nick, Resources.Strings.Struct.Beam.Beam_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("ee88f7c4-0b20-4db2-a2fb-580005f953ac");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamParameter;

    /// <summary>
    /// Quarternary exposure groups the structural members, ahead of the loads.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)  {
        // Draws the beam meshes.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public override void DrawViewportWires(IGH_PreviewArgs args)  {
        // Draws the beam wires.
        Preview_DrawWires(args);
    }
}
