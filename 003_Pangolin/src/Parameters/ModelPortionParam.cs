/*
 * Item-access parameter for ModelPortionType values wrapping a ModelPortion; it derives from
 * BaseCSParam, so it draws nothing in the viewport, and it is listed in the senary group of
 * Pangolin > 00 | Parameters.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.General.Portions;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class ModelPortionParam : BaseCSParam<ModelPortionType, ModelPortion>
{
    public ModelPortionParam() : base(Resources.Strings.General.ModelPortion.ModelPortion_Name, Resources.Strings.General.ModelPortion.ModelPortion_Nick, Resources.Strings.General.ModelPortion.ModelPortion_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    /// <summary>
    /// Saved definitions find the parameter by this id.
    /// </summary>
    public override Guid ComponentGuid => new Guid("07e6db98-04ff-4f69-9a0b-65285e255e74");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.ModelPortionParameter;

    public override GH_Exposure Exposure => GH_Exposure.senary;
}
