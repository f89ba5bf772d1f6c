/*
 * Makes a structural diaphragm from a load transfer surface and a name, and returns it wrapped for
 * Grasshopper. When ownedCSObjects already has an object at modifyIndex, that object is checked
 * for ownership and updated; otherwise a new diaphragm is created.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System;
using static Pangolin.Resources.Strings.Struct.Diaphragm;

namespace Pangolin.Components
{
    public class DiaphragmComponent : General.CSObjectCreatorComponent<Diaphragm>
    {
        public DiaphragmComponent() : base(DiaphragmComponent_Name, DiaphragmNick, DiaphragmComponent_Desc, "Pangolin", "04 | Structural") { }

        public override Guid ComponentGuid => new("87851575-7bf7-4df3-8ab6-dabc930cfac2");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DiaphragmComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int nextIndex = 0;
            pManager.AddTextParameter("Name", "N",
                                        $"Name of the Diaphragm object. " +
                                        $"If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.",
                                        GH_ParamAccess.item, "");
            nextIndex++;
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), "LoadTransSurf", "L",
                                        $"The Load Transfer Surface which should be treated as a structural diaphragm by NorroRex analysis.", GH_ParamAccess.item);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DiaphragmParam(), DiaphragmNick, "R",
                                         "The created NorroRex Diaphragm.", GH_ParamAccess.item);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<Diaphragm> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int nextInput = 0;
            string name = null;
            LoadTransferSurfaceType csLTS = null;

            // Both reads must succeed; without a load transfer surface the solve returns null and
            // nothing is output.
            if (!DA.GetData(nextInput++, ref name)
                || !DA.GetData(nextInput++, ref csLTS)
                )
            { return null; }

            LoadTransferSurface loadTransferSurface = csLTS.Value;

            Diaphragm newDiaphragm;

            bool create = modifyIndex >= ownedCSObjects.Count;
            if (!create)
            {
                // A reused object must carry this component's InstanceGuid, otherwise the solve is
                // aborted with an exception.
                bool ownerSucceeded = ownedCSObjects[modifyIndex].OwnerGuid == InstanceGuid;
                if (!ownerSucceeded)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                // Advances modifyIndex so the following call looks at the next owned object.
                newDiaphragm = (Diaphragm)ownedCSObjects[modifyIndex++];
                newDiaphragm.Name = name;
                newDiaphragm.LoadTransferSurface = loadTransferSurface;
            }
            else
            {
                newDiaphragm = new(loadTransferSurface, name);
            }

            return new DiaphragmType(newDiaphragm);
        }
    }
}
