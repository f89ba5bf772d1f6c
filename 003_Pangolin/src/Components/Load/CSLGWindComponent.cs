/*
 * Builds or updates a wind load group from a name and three load factors, and outputs it as a
 * LoadGroupType. The base overload registers the inputs with wind defaults. SolveInstanceDerived
 * reads them back by position, then either updates the owned object at modifyIndex or constructs a
 * new Wind. The owner GUID check guards reuse, and the index advances only when an object is
 * reused.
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
    public class CSLGWindComponent : BaseCSLGVariableComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        public CSLGWindComponent() : base(LoadGroup.CSLGWindComponent_Name, LoadGroup.CSLGWindComponent_Nick, LoadGroup.CSLGWindComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.LoadGroupWindComponent;

        /// <summary>
        /// Grasshopper matches saved components by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new ("4b12bb5a-5941-4c9d-a214-9fe8c1e31cac");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults are 0.6, 0.2 and 0.0. As in the snow component, there is no
            // combinable-cases input.
            RegisterInputParams(pManager, 0.6d, 0.2d, 0.0d);
        }

        protected override GH_Goo<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>? SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            double cFac = 0, fFac = 0, qFac = 0;
            int query = 0;


            //Gather parameters
            if (!DA.GetData(query++, ref name)) return null;
            if (!DA.GetData(query++, ref cFac)) return null;
            if (!DA.GetData(query++, ref fFac)) return null;
            // The doubles are then cast to float, so an input of 0.6 is stored as about
            // 0.60000002.
            if (!DA.GetData(query++, ref qFac)) return null;

            //Convert fac values to floats
            float cF = (float)cFac, fF = (float)fFac, qF = (float)qFac;

            //Instance comparison
            Wind? newLG = null;

            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (Wind)ownedCSObjects[modifyIndex++];
                // The constructor path passes the same factors by position as cF, fF, qF. Here the
                // quasi-permanent factor is assigned before the frequent one, which is harmless
                // because each is set by name.
                newLG.Name = name;
                newLG.CombinationFactor = cF;
                newLG.QuasiPermanentFactor = qF;
                newLG.FrequentLoadFactor = fF;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new Wind(cF, fF, qF, name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
