/*
 * Item-access parameter whose goo wraps any IModelObject rather than one concrete kind, so the
 * base's OwnedCSObjects can report mixed model objects; it has no preview and sits in the senary
 * group.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Resources.Strings.Deconstruct;
using DalraVan.ModelObjects.General;

namespace Pangolin.Parameters;

public class CSModelObjectParam : BaseCSParam<CSModelObjectType, IModelObject>
{
    public CSModelObjectParam() : base(ModelObjectRes.ModelObject_Name, ModelObjectRes.ModelObject_Nick, ModelObjectRes.ModelObject_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item) {
    }

    public override Guid ComponentGuid => new Guid("c531a3c7-5990-4429-8a25-3d515dda10af");
    
    protected override System.Drawing.Bitmap Icon => Properties.Resources.ModelObjectParameter;

    public override GH_Exposure Exposure => GH_Exposure.senary;
}
