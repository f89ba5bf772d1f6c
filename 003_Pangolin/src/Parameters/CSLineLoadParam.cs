/*
 * Previewable item-access parameter carrying LineLoadType values, grouped with the other load
 * parameters under the quinary exposure in Pangolin > 00 | Parameters.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class CSLineLoadParam : BaseCSPreviewableParam<LineLoadType,LineLoad> 
{
    public CSLineLoadParam() : base(Resources.Strings.Loads.LineLoad.LineLoadName, Resources.Strings.Loads.LineLoad.LineLoadNick, Resources.Strings.Loads.LineLoad.LineLoadDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Must stay unchanged, since saved definitions locate the parameter by this id.
    /// </summary>
    public override Guid ComponentGuid => new Guid("3e6875d3-ad28-4ce6-8eb1-c153c231d4fe");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LineLoadParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
