/*
 * Builds or updates a fire load group from a name, a Q1 combination-factor choice and a
 * thermal-expansion flag, and outputs it wrapped in a LoadGroupType. RegisterInputParams fixes the
 * input order that SolveInstanceDerived reads back by index, so the two must change together. On
 * each solve, the owned object at modifyIndex is reused if one exists and its owner GUID matches;
 * otherwise a new Fire object is constructed.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using LoadGroup = Pangolin.Resources.Strings.Loads.LoadGroup;
using DalraVan.Constants;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using System;
using System.Drawing;

namespace Pangolin.Components.Load
{
    public class CSLGFireComponent : CSObjectCreatorComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        public CSLGFireComponent() : base(LoadGroup.LGFireComponent_Name, LoadGroup.LGFireComponent_Nick, LoadGroup.LGFireComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.LoadGroupFireComponent;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Grasshopper identifies this component type by its GUID in saved documents, so changing
        /// it breaks existing definitions that contain it.
        /// </summary>
        public override Guid ComponentGuid => new("47fe8537-2573-4644-a6b4-dba3bc631b1b");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Running index that places the enum input at the position held in i, which is 1,
            // right after Name.
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
            i++;

            AddEnumParam<eFireCombinationFacQ1>(pManager, i, "Q1 factor", "Q", "Factor for representative value of Q1 variable action.", GH_ParamAccess.item, eFireCombinationFacQ1.LG_FIRE_Psi11Q1);
            i++;

            // This is the third input (index 2), and SolveInstanceDerived reads it last.
            pManager.AddBooleanParameter("FireExpansion", "FE", "Consider indirect actions caused by thermal expansion", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadGroupParam(),
                "CSLoadGroup",
                "LG",
                "The created NorroRex Fire Load Group.",
                GH_ParamAccess.item);
        }

        protected override GH_Goo<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>? SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            bool fireExpansion = false;
            int query = 0;

            //Gather parameters
            if (!DA.GetData(query++, ref name)) return null;
            // If GetEnumParam returns false, the solve returns null before any owned object is
            // touched, so modifyIndex stays where it was.
            if (!GetEnumParam(query++, out eFireCombinationFacQ1 fireQ, DA, "Q1 factor")) return null;
            if (!DA.GetData(query++, ref fireExpansion)) return null;

            //Instance comparison
            DalraVan.ModelObjects.Load.LoadGroupData.Fire? newLG = null;

            // A slot at modifyIndex holds an object from an earlier solve that is updated in
            // place. The explicit cast throws InvalidCastException if that slot holds a different
            // LoadGroup subtype.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (DalraVan.ModelObjects.Load.LoadGroupData.Fire)ownedCSObjects[modifyIndex++];
                // All three inputs are copied onto the reused object. The new-object path passes
                // them to the Fire constructor in a different order: expansion flag, Q1 factor,
                // then name.
                newLG.Name = name;
                newLG.FireCombinationFacQ1 = fireQ;
                newLG.Fire_Expansion = fireExpansion;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new(fireExpansion, fireQ, name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
