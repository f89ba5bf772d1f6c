/*
 * Previewable item-access parameter for SurfaceLoadType values in the quinary group of Pangolin >
 * 00 | Parameters; mesh and wire drawing come unchanged from the previewable base.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class CSSurfaceLoadParam : BaseCSPreviewableParam<SurfaceLoadType,SurfaceLoad> 
{
    public CSSurfaceLoadParam() : base(Resources.Strings.Loads.SurfaceLoad.SurfaceLoadName, Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick, Resources.Strings.Loads.SurfaceLoad.SurfaceLoadDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Saved documents refer to the parameter by this id, so it must stay the same.
    /// </summary>
    public override Guid ComponentGuid => new Guid("b5f86f46-13bf-4a77-b29d-e3c4449f9567");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.SurfaceLoadParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
