/*
 * Builds or updates a permanent load group whose only input is its name, and outputs it through a
 * CSLoadGroupParam. SolveInstanceDerived reuses the owned object at modifyIndex if one exists,
 * checks that its owner GUID matches this component and advances the index; otherwise it
 * constructs a new Permanent object. If the name cannot be read, null is returned without touching
 * the owned objects.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using LoadGroup = Pangolin.Resources.Strings.Loads.LoadGroup;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using System;
using System.Drawing;

namespace Pangolin.Components.Load
{
    public class CSLGPermanentComponent : CSObjectCreatorComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        public CSLGPermanentComponent() : base(LoadGroup.LGPermanentComponent_Name, LoadGroup.LGPermanentComponent_Nick, LoadGroup.LGPermanentComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.LoadGroupPermanentComponent;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public override Guid ComponentGuid => new Guid("5b12a412-f8a3-4298-8c26-66a163ce0222");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default is an empty string, so an unconnected input still supplies a value and
            // the solve proceeds with an empty name.
            pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadGroupParam(),
                "CSLoadGroup",
                "LG",
                "The created NorroRex Permanent Load Group.",
                GH_ParamAccess.item);
        }

        protected override GH_Goo<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>? SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            int i = 0;

            //Gather parameters
            if (!DA.GetData(i++, ref name)) return null;

            //Instance comparison
            DalraVan.ModelObjects.Load.LoadGroupData.Permanent? newLG = null;

            if (modifyIndex < ownedCSObjects.Count)
            {
                // Throws rather than adopting an object that records a different owner component.
                // The cast below also throws if the slot holds a different LoadGroup subtype.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (DalraVan.ModelObjects.Load.LoadGroupData.Permanent)ownedCSObjects[modifyIndex++];
                // Only the name is copied, since it is the only input this component has.
                newLG.Name = name;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new Permanent(name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
