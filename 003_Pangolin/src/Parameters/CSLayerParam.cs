/*
 * Item-access Grasshopper parameter for CSLayerType values in Pangolin > 00 | Parameters; it
 * derives from BaseCSParam directly, so it has no viewport preview but still registers with the
 * root document.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.General;

namespace Pangolin.Parameters;

public class CSLayerParam : BaseCSParam<CSLayerType,Layer>
{
    public CSLayerParam() : base(Resources.Strings.General.Layer.Layer_Name, Resources.Strings.General.Layer.Layer_Nick, Resources.Strings.General.Layer.Layer_Description,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("3de0b7c7-021f-4a87-a2cf-ce0e22de64b2");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.LayerParameter;

    public override GH_Exposure Exposure => GH_Exposure.senary;
}
