/*
 * Builds or updates a meteorological load group from a name, three load factors and a
 * combinable-cases flag, and outputs it as a LoadGroupType. Input registration is split between
 * the base class overload and the extra boolean added here. SolveInstanceDerived reads the inputs
 * back by position. If an owned object exists at modifyIndex, it is updated in place after its
 * owner GUID is checked; otherwise a new Meteorological object is created.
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
    public class CSLGMeteorologicalComponent : BaseCSLGVariableComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        public CSLGMeteorologicalComponent() : base(LoadGroup.CSLGMeteorologicalComponent_Name, LoadGroup.CSLGMeteorologicalComponent_Nick, LoadGroup.CSLGMeteorologicalComponent_Desc, "Pangolin", "05 | Load")
        {
        }
        protected override Bitmap Icon => Properties.Resources.LoadGroupMeteorologicalComponent;

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public override Guid ComponentGuid => new ("b517decd-beaf-4277-b99d-4b3ee72065f3");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The base overload receives the defaults 0.7, 0.5 and 0.3. The solve method reads
            // slots 0 to 3 as the name and three factors, so the boolean added next must stay at
            // slot 4.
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
            if (!DA.GetData(query++, ref combCases)) return null;

            //Convert fac values to floats
            float cF = (float)cFac, fF = (float)fFac, qF = (float)qFac;

            //Instance comparison
            DalraVan.ModelObjects.Load.LoadGroupData.Meteorological? newLG = null;

            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (DalraVan.ModelObjects.Load.LoadGroupData.Meteorological)ownedCSObjects[modifyIndex++];
                newLG.Name = name;
                // Properties are set by name here, but the constructor below takes its values by
                // position: combination, frequent, then quasi-permanent factor, matching cF, fF,
                // qF.
                newLG.CombinationFactor = cF;
                newLG.QuasiPermanentFactor = qF;
                newLG.FrequentLoadFactor = fF;
                newLG.CombinableCases = combCases;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new Meteorological(cF, fF, qF, combCases, name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
