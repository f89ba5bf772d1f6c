/*
 * Creates a StructuralGroup carrying the given name and outputs it wrapped in StructuralGroupType.
 * It uses the base class's ownedCSObjects list and its modifyIndex cursor. While earlier objects
 * remain, each solve takes the next one in order and renames it, so its identity survives a
 * recompute. Once the list is used up, it builds a new group instead. In both cases the group is
 * stamped with this component's InstanceGuid so a later solve can claim it again.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.Struct.StructuralGroup;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using System;

namespace Pangolin.Components.Structural
{
    public class StructuralGroupComponent : CSObjectCreatorComponent<StructuralGroup>
    {
        public StructuralGroupComponent()
            : base(StructuralGroupComponent_Name, StructuralGroupNick, StructuralGroupComponent_Desc, "Pangolin", "06 | Model")
        {
        }

        public override Guid ComponentGuid => new Guid("5034f609-1b3d-436d-b755-f4f84dc7c216");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.StructuralGroupComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the created Structural Group", GH_ParamAccess.item, "");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new StructuralGroupParam(), "CSStructuralGroup", "SG", "The created NorroRex Structural Group.", GH_ParamAccess.item);
        }

        protected override GH_Goo<StructuralGroup> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";

            int i = 0;
            if (!DA.GetData(i++, ref name)) return null;

            StructuralGroup sg = null;

            // modifyIndex walks forward through the previously owned objects. For example, with 2
            // owned groups and 3 iterations, the first two are reused and the third is created
            // new.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Only objects stamped with this component's InstanceGuid may be reused; any other
                // owner aborts with an exception rather than renaming a foreign object.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                // reassign to the old objects, with the same GUIDs
                sg = (StructuralGroup)ownedCSObjects[modifyIndex++];
                sg.Name = name;
            }
            else
                sg = new StructuralGroup(name);

            // Reused groups are stamped again too, so both paths leave the group owned by this
            // instance.
            sg.SetOwnerGuid(InstanceGuid, true);
            return new StructuralGroupType(sg);
        }
    }
}
