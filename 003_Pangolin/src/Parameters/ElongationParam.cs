/*
 * Previewable item-access parameter for ElongationType values, placed with the load parameters in
 * the quinary group of Pangolin > 00 | Parameters; drawing is inherited from the previewable base.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class ElongationParam : BaseCSPreviewableParam<ElongationType,Elongation>
{
    public ElongationParam() : base(Resources.Strings.Loads.Elongation.ElongationName, Resources.Strings.Loads.Elongation.ElongationNick, Resources.Strings.Loads.Elongation.ElongationDesc,
        "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Grasshopper matches saved instances by this id, so it must not change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("96b285c0-61b9-4e50-aa23-030baef2c187");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.BarLengthChangeParameter;

    public override GH_Exposure Exposure => GH_Exposure.quinary;
}
