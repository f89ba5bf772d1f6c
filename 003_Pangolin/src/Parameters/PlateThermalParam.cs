/*
 * Previewable item-access parameter for PlateThermalType values in the quinary group of Pangolin >
 * 00 | Parameters; mesh and wire drawing come from the previewable base without overrides.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class PlateThermalParam : BaseCSPreviewableParam<PlateThermalType,PlateThermal> 
{ 
    public PlateThermalParam() : base(Resources.Strings.Loads.PlateThermal.PlateThermalName, Resources.Strings.Loads.PlateThermal.PlateThermalNick, Resources.Strings.Loads.PlateThermal.PlateThermalDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Grasshopper matches saved instances by this id, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("ec77d3ac-79e5-436e-90fb-dc50f1243b72");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateThermalLoadParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
