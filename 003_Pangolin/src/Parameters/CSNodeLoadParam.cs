/*
 * Previewable item-access parameter for NodeLoadType values in the quinary group of Pangolin > 00
 * | Parameters; drawing uses the base preview methods unchanged.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class CSNodeLoadParam : BaseCSPreviewableParam<NodeLoadType,NodeLoad> 
{
    public CSNodeLoadParam() : base(Resources.Strings.Loads.NodeLoad.NodeLoadName, Resources.Strings.Loads.NodeLoad.NodeLoadNick, Resources.Strings.Loads.NodeLoad.NodeLoadDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Saved definitions locate the parameter by this id, so keep it fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("751884f6-afb0-4899-9508-997b9573949b");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.NodeLoadParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
