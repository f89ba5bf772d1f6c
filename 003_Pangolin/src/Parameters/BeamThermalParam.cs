/*
 * Item-access Grasshopper parameter for BeamThermalType values, shown in the quinary exposure
 * group of Pangolin > 00 | Parameters; preview drawing and root-document registration come from
 * the base classes.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class BeamThermalParam : BaseCSPreviewableParam<BeamThermalType,BeamThermal> 
{
    public BeamThermalParam() : base(Resources.Strings.Loads.BeamThermal.BeamThermalName, Resources.Strings.Loads.BeamThermal.BeamThermalNick, Resources.Strings.Loads.BeamThermal.BeamThermalDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Saved documents refer to the parameter by this id.
    /// </summary>
    public override Guid ComponentGuid => new Guid("a23fbc9b-6c1b-4705-9f37-9ffbcd475dce");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamThermalLoadParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
