/*
 * Previewable item-access parameter for PrescribedDisplacementType values, listed with the load
 * parameters in the quinary group of Pangolin > 00 | Parameters; preview drawing and root-document
 * registration are inherited unchanged.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using Rhino.Geometry;

namespace Pangolin.Parameters;

public class PrescribedDisplacementParam : BaseCSPreviewableParam<PrescribedDisplacementType,PrescribedDisplacement> 
{
    public PrescribedDisplacementParam() : base(Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementName, Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementNick, Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }
    
    /// <summary>
    /// Saved documents locate the parameter by this id, so changing it stops existing files from
    /// finding it.
    /// </summary>
    public override Guid ComponentGuid => new Guid("1466f3e0-e492-470b-b1c4-fdaebfdcdad0");
    protected override System.Drawing.Bitmap Icon => Properties.Resources.PrescribedDisplacementParameter;

    public override GH_Exposure Exposure =>  GH_Exposure.quinary;

}
