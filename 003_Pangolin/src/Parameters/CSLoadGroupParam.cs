/*
 * Item-access parameter for LoadGroupType values, with LoadGroup resolved through the static
 * import of LoadGroupData; it has no preview and sits in the quinary group of Pangolin > 00 |
 * Parameters.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using static DalraVan.ModelObjects.Load.LoadGroupData;

namespace Pangolin.Parameters;

public class CSLoadGroupParam : BaseCSParam<LoadGroupType, LoadGroup> {
    public CSLoadGroupParam() : base(Resources.Strings.Loads.LoadGroup.LoadGroupName, Resources.Strings.Loads.LoadGroup.LoadGroupNick,
        Resources.Strings.Loads.LoadGroup.LoadGroupDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("54e6b478-911e-4d2e-8d4b-e72e050bb67c");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadGroupParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
