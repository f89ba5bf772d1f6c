/*
 * Previewable item-access parameter for LoadTransferSurfaceType values, labelled from the LTS
 * string resources and listed in the quinary group of Pangolin > 00 | Parameters.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Loads;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class CSLoadTransferSurfaceParam : BaseCSPreviewableParam<LoadTransferSurfaceType,LoadTransferSurface> 
{
    public CSLoadTransferSurfaceParam() : base(LTS.LoadTransferSurfaceName, LTS.LoadTransferSurfaceNick, LTS.LoadTransferSurfaceDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Saved documents find the parameter by this id, so it must not change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("87b24fb9-bb2a-40b5-aa82-3f70018c186f");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadTransferSurfaceParameter;

    public override GH_Exposure Exposure =>  GH_Exposure.quinary;

}
