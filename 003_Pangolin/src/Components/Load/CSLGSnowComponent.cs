/*
 * Builds or updates a snow load group from a name and three load factors, and outputs it as a
 * LoadGroupType. The base class overload registers the inputs, and SolveInstanceDerived reads them
 * back in positions 0 to 3. If an owned object exists at modifyIndex, it is updated in place after
 * an owner GUID check; otherwise a new Snow object is constructed.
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
    public class CSLGSnowComponent : BaseCSLGVariableComponent<DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup>
    {
        /// <summary>
        /// The nickname comes from the same resource entry that CSLGVariableComponent uses.
        /// </summary>
        public CSLGSnowComponent() : base(LoadGroup.CSLGSnowComponent_Name, LoadGroup.CSLGVariableComponent_Nick, LoadGroup.CSLGSnowComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.LoadGroupSnowComponent;

        public override Guid ComponentGuid => new ("1161d64e-640e-4c9c-a38c-f74845af46de");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults 0.5, 0.2 and 0.0 go to the base overload. Unlike the variable and
            // meteorological components, no combinable-cases input is added, so the solve makes no
            // fifth read.
            RegisterInputParams(pManager, 0.5d, 0.2d, 0.0d);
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
            // After this last read the doubles are narrowed to float, so an input of 0.2 is stored
            // as about 0.200000003.
            if (!DA.GetData(query++, ref qFac)) return null;

            //Convert fac values to floats
            float cF = (float)cFac, fF = (float)fFac, qF = (float)qFac;

            //Instance comparison
            DalraVan.ModelObjects.Load.LoadGroupData.Snow? newLG = null;

            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // Modify existing object based on parameter input
                newLG = (DalraVan.ModelObjects.Load.LoadGroupData.Snow)ownedCSObjects[modifyIndex++];
                newLG.Name = name;
                newLG.CombinationFactor = cF;
                newLG.QuasiPermanentFactor = qF;
                newLG.FrequentLoadFactor = fF;
            }
            else
            {
                // Add new object based on parameter inputs
                newLG = new Snow(cF, fF, qF, name);
            }

            // Create output goo object
            return new LoadGroupType(newLG);
        }
    }
}
