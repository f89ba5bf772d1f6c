/*
 * Creates an Elongation load: a length change in millimetres applied to a beam in a load case.
 * SolveInstanceDerived reads the name, load case, beam and dL in registration order. It returns
 * null if any of them is absent or if dL is exactly 0. Otherwise it updates the owned object at
 * modifyIndex or constructs a new one, stamps it with this instance's GUID and wraps it as
 * ElongationType.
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
    public class ElongationComponent : CSObjectCreatorComponent<Elongation>
    {
        public ElongationComponent() : base(
            Resources.Strings.Loads.Elongation.ElongationComponent_Name,
            Resources.Strings.Loads.Elongation.ElongationNick,
            Resources.Strings.Loads.Elongation.ElongationComponent_Desc,
            "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.BarLengthChangeComponent;

        public override Guid ComponentGuid => new Guid("c7127fb2-8463-4b08-b3cb-fa23f99f3021");

        /// <summary>
        /// The order here sets the indices that SolveInstanceDerived reads with i++. All four
        /// inputs are required, and dL defaults to 0, which is refused at solve time unless another
        /// value is supplied.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;
            pManager.AddTextParameter("Name", "N",
                "Name of the created elongation load.",
                GH_ParamAccess.item, "");

            i++;
            pManager.AddParameter(new CSLoadCaseParam(),
                "LoadCase", "LC",
                "The Case which this load should belong to.",
                GH_ParamAccess.item);

            i++;
            pManager.AddParameter(new CSBeamParam(),
                "Beam", "B",
                "The beam on which this load should act.",
                GH_ParamAccess.item);

            i++;
            pManager.AddNumberParameter("dL [mm]", "dL",
                "Length change, in mm.",
                GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ElongationParam(),
                "Elongation", "E",
                "The created NorroRex Elongation Load.",
                GH_ParamAccess.item);
        }

        protected override GH_Goo<Elongation> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCase loadCase = null;
            Beam beam = null;
            double dl = 0;

            int i = 0;
            if (!DA.GetData(i++, ref name))
            {
                return null;
            }

            // The load case and the beam are requested as model objects rather than as goo
            // wrappers; GetData returns false when no usable value arrives.
            if (!DA.GetData(i++, ref loadCase))
            {
                return null;
            }

            if (!DA.GetData(i++, ref beam))
            {
                return null;
            }

            if (!DA.GetData(i++, ref dl))
            {
                return null;
            }

            // The comparison is exact: 0 is refused, while 0.001 or a negative change such as -5
            // is accepted.
            if (dl == 0)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "No load provided!");
                return null;
            }

            Elongation csElongationLoad = null;
            // While modifyIndex is below the owned count, the existing Elongation is updated and
            // the index advances; otherwise a new one is built.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Component instance already has a previous value, just modify it.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    // A foreign owner GUID aborts the solve with an exception instead of
                    // overwriting another instance's object.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                csElongationLoad = (Elongation)ownedCSObjects[modifyIndex++];
                csElongationLoad.Name = name;
                csElongationLoad.LoadCase = loadCase;
                csElongationLoad.Beam = beam;
                // DeltaLength is a float, so the double input is narrowed to single precision.
                csElongationLoad.DeltaLength = (float)dl;
            }
            else
            {
                csElongationLoad = new Elongation()
                {
                    LoadCase = loadCase,
                    Beam = beam,
                    DeltaLength = (float)dl,
                    Name = name
                };
            }

            // The GUID is applied on both paths, so new objects carry the GUID that the reuse
            // check compares.
            csElongationLoad.SetOwnerGuid(InstanceGuid);

            return new ElongationType(csElongationLoad);
        }
    }
}
