/*
 * Item-access parameter for GlobalModelSettingsType values wrapping a GlobalSettingsObject; built
 * on BaseCSParam, so it has no preview, and it sits in the senary group of Pangolin > 00 |
 * Parameters.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.General;
using DalraVan.ModelObjects.General;

namespace Pangolin.Parameters;

public class GlobalModelSettingsParam :BaseCSParam<GlobalModelSettingsType, GlobalSettingsObject>
{
    public GlobalModelSettingsParam() : base( GlobalModelSettings.GlobalModelSettings_Name, GlobalModelSettings.GlobalModelSettings_Nick, GlobalModelSettings.GlobalModelSettings_Description,"Pangolin", "00 | Parameters", GH_ParamAccess.item) 
        { }

    /// <summary>
    /// Id under which saved documents store this parameter; changing it breaks loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("0805c325-289f-4abf-b5a8-ca52beb571ac");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.GlobalModelSettingsParameter;

    public override GH_Exposure Exposure => GH_Exposure.senary;
}
