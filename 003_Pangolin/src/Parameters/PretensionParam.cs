/*
 * Previewable item-access parameter for PretensionType values in the quinary group of Pangolin >
 * 00 | Parameters; it inherits preview drawing and root-document registration unchanged.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class PretensionParam : BaseCSPreviewableParam<PretensionType, Pretension>
{
    public PretensionParam() : base(Resources.Strings.Loads.Pretension.PretensionName, Resources.Strings.Loads.Pretension.PretensionNick, Resources.Strings.Loads.Pretension.PretensionDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Fixed id by which saved definitions refer to this parameter.
    /// </summary>
    public override Guid ComponentGuid => new Guid("1e16b233-47f0-43dd-a994-ec9a988b1d3f");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.TensionForceParameter2;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
