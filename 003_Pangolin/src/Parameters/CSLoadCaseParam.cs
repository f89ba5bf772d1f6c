/*
 * Item-access parameter for LoadCaseType values, placed in the quinary group with the load
 * parameters but built on BaseCSParam, so it draws nothing in the viewport.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;

namespace Pangolin.Parameters;

public class CSLoadCaseParam : BaseCSParam<LoadCaseType,LoadCase> {
    public CSLoadCaseParam() : base(Resources.Strings.Loads.LoadCase.LoadCaseName, Resources.Strings.Loads.LoadCase.LoadCaseNick, Resources.Strings.Loads.LoadCase.LoadCaseDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("f7e25900-0adf-4441-8bc8-07273d75ba2f");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadCaseParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
