/*
 * Item-access parameter for LoadCombinationType values in the quinary group of Pangolin > 00 |
 * Parameters; built on BaseCSParam, so it registers with the root document's controller but has no
 * preview.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;

namespace Pangolin.Parameters;

public class CSLoadCombinationParam : BaseCSParam<LoadCombinationType, LoadCombination> {
    public CSLoadCombinationParam() : base(Resources.Strings.Loads.LoadCombination.LoadCombinationName, Resources.Strings.Loads.LoadCombination.LoadCombinationNick,
        Resources.Strings.Loads.LoadCombination.LoadCombinationDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Fixed id Grasshopper uses to match saved instances.
    /// </summary>
    public override Guid ComponentGuid => new Guid("d6b23a2c-f65d-4d87-9b90-17407ad33913");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadCombinationParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
