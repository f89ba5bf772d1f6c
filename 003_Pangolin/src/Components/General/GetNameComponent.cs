/*
 * Reads one model object and outputs its Name when the object implements IName. Otherwise it
 * raises an error and leaves the output empty.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Resources.Strings.General;
using DalraVan.ModelObjects.General;
using System;

namespace Pangolin.Components.General
{
    public class GetNameComponent : CSComponent
    {
        public GetNameComponent() : base(GetName.GetNameComponent_Name, GetName.GetNameComponent_Nick, GetName.GetNameComponent_Desc, "Pangolin", "09 | Other")
        {
        }

        public override Guid ComponentGuid => new Guid("920402bb-2a57-46a0-99bb-9384f1bfed9d");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.GetNameComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSModelObjectParam(), "ModelObject", "O", "Norrorex model object with name attribute", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the given object. Note: unlike GUIDs, names are not forced to be unique in Norrorex.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IModelObject modelObject = null;
            if(!DA.GetData(0, ref modelObject))
            {
                return;
            }

            // The `as` cast yields null for a type without IName instead of throwing, and that
            // null selects the error branch.
            var withName = modelObject as IName;
            if (withName == null)
            {
                // The message names the runtime type, so the user can see which kind of object
                // lacked a name.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Object type {modelObject.GetType().Name} is not a named norrorex object.");
            }
            else
            {
                DA.SetData(0, withName.Name);
            }
        }
    }
}
