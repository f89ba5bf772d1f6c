/*
 * Creates a PlateThermal load: two side temperatures, T1 and T2, and a reference temperature Tref
 * in Celsius, applied to a plate in a load case. SolveInstanceDerived reads six inputs in
 * registration order and returns null if any is absent or if all three temperatures are equal.
 * Otherwise it updates the owned object at modifyIndex or builds a new one. The temperatures are
 * narrowed to float, and the result is stamped with this instance's GUID and wrapped as
 * PlateThermalType.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System;
using System.Drawing;

namespace Pangolin.Components.Load
{
    public class PlateThermalComponent : CSObjectCreatorComponent<PlateThermal>
    {
        public enum ThermalDirectionUI
        {
            TopBottom = 1,
            LeftRight = 2,
        }

        private const string DirParamName = "Direction";

        public PlateThermalComponent() : base(
            Resources.Strings.Loads.PlateThermal.PlateThermalComponent_Name,
            Resources.Strings.Loads.PlateThermal.PlateThermalNick,
            Resources.Strings.Loads.PlateThermal.PlateThermalComponent_Description,
            "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.PlateThermalLoadComponent;

        public override Guid ComponentGuid => new Guid("d2455ddc-0854-4ded-8056-32888625b66d");

        /// <summary>
        /// Registration order defines the indices that SolveInstanceDerived reads with i++. All
        /// three temperatures default to 20, so an untouched component produces no load.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;
            pManager.AddTextParameter("Name", "N",
                "Name of the created node load.",
                GH_ParamAccess.item, "");

            i++;
            pManager.AddParameter(new CSLoadCaseParam(),
                "LoadCase", "LC",
                "The Case which this load should belong to.",
                GH_ParamAccess.item);

            i++;
            pManager.AddParameter(new CSPlateParam(),
                "Plate", "P",
                "The Plate on which this load should act.",
                GH_ParamAccess.item);

            i++;
            pManager.AddNumberParameter("T1 [C]", "T1",
                "Top or left side temperature (depending on DirectionType setting), in Celsius.",
                GH_ParamAccess.item, 20.0);

            i++;
            pManager.AddNumberParameter("T2 [C]", "Y",
                "Bottom or right side temperature (depending on DirectionType setting), in Celsius.",
                GH_ParamAccess.item, 20.0);

            i++;
            pManager.AddNumberParameter("Tref [C]", "Tref",
                "Environment reference temperature.",
                GH_ParamAccess.item, 20.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlateThermalParam(),
                "PlateThermal", "PT",
                "The created NorroRex Plate thermal Load.",
                GH_ParamAccess.item);
        }

        protected override GH_Goo<PlateThermal> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCase loadCase = null;
            Plate plate = null;
            double t1 = 0, t2 = 0, tRef = 0;

            int i = 0;
            if (!DA.GetData(i++, ref name))
            {
                return null;
            }

            // The load case and the plate are requested as model objects directly; GetData returns
            // false when no usable value arrives.
            if (!DA.GetData(i++, ref loadCase))
            {
                return null;
            }

            if (!DA.GetData(i++, ref plate))
            {
                return null;
            }

            if (!DA.GetData(i++, ref t1))
            {
                return null;
            }

            if (!DA.GetData(i++, ref t2))
            {
                return null;
            }

            if (!DA.GetData(i++, ref tRef))
            {
                return null;
            }

            // All three values being equal is treated as no load: 20, 20, 20 is refused, while 30,
            // 20, 20 or 25, 25, 20 passes because at least one value differs. The comparison is
            // exact on doubles.
            if (t1 == t2 && t2 == tRef)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "No load provided!");
                return null;
            }

            PlateThermal csPlateThermalLoad = null;
            // Reuses the owned object at modifyIndex and advances the index; once modifyIndex
            // reaches the owned count, a new PlateThermal is created.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Component instance already has a previous value, just modify it.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    // An object owned by another instance triggers an exception instead of being
                    // modified.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                // The cast throws InvalidCastException if the slot holds another object type.
                csPlateThermalLoad = (PlateThermal)ownedCSObjects[modifyIndex++];
                csPlateThermalLoad.Name = name;
                csPlateThermalLoad.LoadCase = loadCase;
                csPlateThermalLoad.Plate = plate;
                // Temperatures are stored as float, which narrows the double inputs to single
                // precision.
                csPlateThermalLoad.T1 = (float)t1;
                csPlateThermalLoad.T2 = (float)t2;
                csPlateThermalLoad.Tref = (float)tRef;
            }
            else
            {
                csPlateThermalLoad = new PlateThermal()
                {
                    LoadCase = loadCase,
                    Plate = plate,
                    T1 = (float)t1,
                    T2 = (float)t2,
                    Tref = (float)tRef,
                    Name = name,
                };
            }

            // The GUID is stamped on both paths, so a fresh object carries the GUID that the reuse
            // branch checks.
            csPlateThermalLoad.SetOwnerGuid(InstanceGuid);

            return new PlateThermalType(csPlateThermalLoad);
        }
    }
}
