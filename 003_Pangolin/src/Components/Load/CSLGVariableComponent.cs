/*
 * Builds or updates a general variable load group from a name, three load factors and a
 * combinable-cases flag, and outputs it as a LoadGroupType. Its inputs, defaults and solve steps
 * match the meteorological component, except that the object type is Variable. The owned object at
 * modifyIndex is reused after its owner GUID is checked, and the index is then advanced. When no
 * slot remains, a new Variable is constructed.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using LoadGroup = Pangolin.Resources.Strings.Loads.LoadGroup;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using System;
using System.Drawing;

namespace Pangolin.Components.Load
{
    public class CSLGVariableComponent : BaseCSLGVariableComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        public CSLGVariableComponent() : base(LoadGroup.CSLGVariableComponent_Name, LoadGroup.CSLGVariableComponent_Nick, LoadGroup.CSLGVariableComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.LoadGroupVariableComponent;

        public override Guid ComponentGuid => new ("ca12b183-ae6c-4fc4-bfe8-8d56158068a0");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The base overload gets the defaults 0.7, 0.5 and 0.3. CombinableCases is added after
            // it, so it lands in the fifth slot, which the solve reads last.
            RegisterInputParams(pManager, 0.7d, 0.5d, 0.3d);
            pManager.AddBooleanParameter("CombinableCases", "CC", "The load cases can be applied along with each other.", GH_ParamAccess.item, false);
        }

        protected override GH_Goo<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>? SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double cFac = 0, fFac = 0, qFac = 0;
            bool combCases = false;
            int query = 0;


            //Gather parameters
            if (!DA.GetData(query++, ref name)) return null;
            if (!DA.GetData(query++, ref cFac)) return null;
            if (!DA.GetData(query++, ref fFac)) return null;
            if (!DA.GetData(query++, ref qFac)) return null;
            // Any failed read returns null before the owned objects are examined, so modifyIndex
            // is not advanced.
            if (!DA.GetData(query++, ref combCases)) return null;

            //Convert fac values to floats
            float cF = (float)cFac, fF = (float)fFac, qF = (float)qFac;

            //Instance comparison
            Variable? newLG = null;

            // The cast to Variable throws InvalidCastException if the reused slot holds a
            // different load group subtype.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (Variable)ownedCSObjects[modifyIndex++];
                // The constructor in the other branch takes cF, fF, qF, combCases and name by
                // position, so the frequent factor comes before the quasi-permanent one there.
                newLG.Name = name;
                newLG.CombinationFactor = cF;
                newLG.QuasiPermanentFactor = qF;
                newLG.FrequentLoadFactor = fF;
                newLG.CombinableCases = combCases;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new Variable(cF, fF, qF, combCases, name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
