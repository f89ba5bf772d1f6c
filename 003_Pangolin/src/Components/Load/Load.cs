/*
 * Two Grasshopper components built on CSObjectCreatorComponent: one creates prescribed
 * displacements and one creates beam pretension loads. Each SolveInstanceDerived reads its inputs
 * in registration order and returns null as soon as a required input is missing or the load is all
 * zero. It then either updates the inherited ownedCSObjects entry at modifyIndex or creates a new
 * load object. In both cases it stamps the load with this component's InstanceGuid and returns it
 * wrapped in a goo type.
 */
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.Util;
using Pangolin.Parameters;
using Grasshopper.Kernel.Types;
using System;
using Rhino.Geometry;
using LoadAlias = DalraVan.ModelObjects.Load;
using Pangolin.DataTypes;
using CSPrescribedDisplacement = DalraVan.ModelObjects.Load.PrescribedDisplacement;

namespace Pangolin.Components.Load
{
    /// <summary>
    /// PrescribedDisplacement Component -> Create.
    /// </summary>
    public class PrescribedDisplacementComponent : CSObjectCreatorComponent<CSPrescribedDisplacement>
    {
        public PrescribedDisplacementComponent()
            : base(Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementComponent_Name,
                   Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementNick,
                   Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementComponent_Desc,
                   "Pangolin",
                   "05 | Load")
        { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.PrescribedDisplacementComponent;

        public override Guid ComponentGuid => new Guid("6ed0906f-c7ac-4c21-9767-1aa848cfc2a6");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // paramIndex tracks the index of the input just added, so Optional can be set on the
            // plane, which ends up at index 4.
            int paramIndex = 0;
            pManager.AddTextParameter(
                "Name", "N",
                "Name of the created Prescribed Displacement.",
                GH_ParamAccess.item,
                "");
            paramIndex++;

            pManager.AddParameter(
                (IGH_Param)new CSLoadCaseParam(),
                "LoadCase", "LC", "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramIndex++;

            pManager.AddParameter(
                (IGH_Param)new CSStructuralObjectParam(),
                "StructuralObject", "SO",
                "The structural object on which this load should act.",
                GH_ParamAccess.item);
            paramIndex++;

            pManager.AddParameter(
                (IGH_Param)new CSPointParam(),
                "ActionPoint", "P",
                "The action point of this load. Note: the action point must be on the " +
                "structural object's reference geometry. " +
                "(Hint: you can connect a CSPointSupport or other point like objects directly here.)",
                GH_ParamAccess.item);
            paramIndex++;

            pManager.AddPlaneParameter(
                "CoordinateSystem", "CS",
                "The coordinate system in which the load is interpreted. " +
                "If left empty, defaults to World XY.",
                GH_ParamAccess.item);
            // Only the plane is optional. The six number inputs default to 0, so they always yield
            // a value, and the others must be connected.
            pManager[paramIndex].Optional = true;
            paramIndex++;


            pManager.AddNumberParameter("X [mm]", "X",
                "Prescribed displacement in mm, in X direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;

            pManager.AddNumberParameter("Y [mm]", "Y",
                "Prescribed displacement in mm, in Y direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;

            pManager.AddNumberParameter("Z [mm]", "Z",
                "Prescribed displacement in mm, in Z direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;

            pManager.AddNumberParameter("XX [deg]", "XX",
                "Prescribed displacement in degrees, around X direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;

            pManager.AddNumberParameter("YY [deg]", "YY",
                "Prescribed displacement in degrees, around Y direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;

            pManager.AddNumberParameter("ZZ [deg]", "ZZ",
                "Prescribed displacement in degrees, around Z direction of the local coordinate system.",
                GH_ParamAccess.item, 0);
            paramIndex++;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter((IGH_Param)(new PrescribedDisplacementParam()),
                "PrescribedDisplacement", "PD",
                "The created NorroRex Prescribed Displacement.", GH_ParamAccess.item);
        }

        protected override GH_Goo<CSPrescribedDisplacement> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType loadCaseType = null;
            DalraVan.ModelObjects.Structural.IStructuralObject structuralObject = null;
            CSPointType pointType = null;
            // Plane.Unset marks that no plane was supplied.
            Plane planeType = Plane.Unset;
            double dX = 0, dY = 0, dZ = 0, fiX = 0, fiY = 0, fiZ = 0;

            int paramIndex = 0;
            // The read order must match the registration order in RegisterInputParams. Any
            // required read that fails ends the solve with null.
            if (!DA.GetData(paramIndex++, ref name)) return null;
            if (!DA.GetData(paramIndex++, ref loadCaseType)) return null;
            if (!DA.GetData(paramIndex++, ref structuralObject)) return null;
            if (!DA.GetData(paramIndex++, ref pointType)) return null;
            // The plane's read result is ignored because the input is optional; planeType stays
            // Unset when nothing is connected.
            DA.GetData(paramIndex++, ref planeType);
            if (!DA.GetData(paramIndex++, ref dX)) return null;
            if (!DA.GetData(paramIndex++, ref dY)) return null;
            if (!DA.GetData(paramIndex++, ref dZ)) return null;
            if (!DA.GetData(paramIndex++, ref fiX)) return null;
            if (!DA.GetData(paramIndex++, ref fiY)) return null;
            if (!DA.GetData(paramIndex++, ref fiZ)) return null;

            // An unconnected plane is fine, but a connected plane that is not valid is reported as
            // an error.
            if (planeType != Plane.Unset && !planeType.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane object!");
                return null;
            }

            LoadAlias.LoadCase loadCase = loadCaseType.Value;
            DalraVan.ModelObjects.Geometry.Node point = pointType.Value;
            // A point with no owner is claimed by this component.
            if (point.OwnerGuid == Guid.Empty) point.SetOwnerGuid(this.InstanceGuid, false);
            Plane smPlane = planeType == Plane.Unset ? Plane.WorldXY : planeType;
            DalraVan.CsMath.Plane csPlane = Util.Adapter.PlaneToPlane(smPlane);
            // Keeps the X and Y axes of the chosen plane but moves its origin to the action point.
            // Example: with no plane and a point at (1,2,0), the result is the World XY axes with
            // origin (1,2,0).
            csPlane = new DalraVan.CsMath.Plane(point.Value, csPlane.X, csPlane.Y);

            // *** CREATE MODEL OBJECT ********************************************
            //----------------------------------------------------------------------
            if (fiX == 0 && fiY == 0 && fiZ == 0
                && dX == 0 && dY == 0 && dZ == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                                    "No load provided!");
                return null;
            }

            CSPrescribedDisplacement prDisp = null;
            // While owned objects remain, the one at modifyIndex is updated in place instead of
            // creating a new object. modifyIndex is then incremented, so the next call takes the
            // next owned object.
            if (this.modifyIndex < ownedCSObjects.Count)
            {
                // The reused object must still belong to this component instance; otherwise an
                // exception is thrown.
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                prDisp = (CSPrescribedDisplacement)ownedCSObjects[modifyIndex++];
                prDisp.Name = name;
                prDisp.LoadCase = loadCase;
                prDisp.StructuralMember = structuralObject;
                prDisp.Point = point;
                prDisp.LocalCoordinateSystem.Value = csPlane;
                // Inputs are read as double and narrowed to float for the model object.
                prDisp.X = (float)dX;
                prDisp.Y = (float)dY;
                prDisp.Z = (float)dZ;
                prDisp.XX = (float)fiX;
                prDisp.YY = (float)fiY;
                prDisp.ZZ = (float)fiZ;
            }
            else
            {
                prDisp = new CSPrescribedDisplacement()
                {
                    LoadCase = loadCase,
                    StructuralMember = structuralObject,
                    Point = point,

                    X = (float)dX,
                    Y = (float)dY,
                    Z = (float)dZ,
                    XX = (float)fiX,
                    YY = (float)fiY,
                    ZZ = (float)fiZ,

                    Name = name,
                };
                // The coordinate system is set after the initializer by assigning the Value of the
                // object's LocalCoordinateSystem.
                prDisp.LocalCoordinateSystem.Value = csPlane;
            }
            // Runs on both the reuse and the create path, so every returned load carries this
            // component's InstanceGuid.
            prDisp.SetOwnerGuid(this.InstanceGuid, true);

            return new PrescribedDisplacementType(prDisp);
        }
    }

    /// <summary>
    /// Pretension Component -> Create
    /// </summary>
    public class PretensionComponent : CSObjectCreatorComponent<DalraVan.ModelObjects.Load.Pretension>
    {
        public PretensionComponent()
            : base(Resources.Strings.Loads.Pretension.PretensionComponent_Name,
                   Resources.Strings.Loads.Pretension.PretensionNick,
                   Resources.Strings.Loads.Pretension.PretensionComponent_Desc,
                   "Pangolin",
                   "05 | Load")
        { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.TensionForceComponent2;

        public override Guid ComponentGuid => new Guid("4db9f848-5e56-48f6-9808-107b1db9b318");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int paramIndex = 0;
            pManager.AddTextParameter(
                "Name", "N",
                "Name of the created pretension load.",
                GH_ParamAccess.item,
                "");
            paramIndex++;

            pManager.AddParameter(
                (IGH_Param)new CSLoadCaseParam(),
                "LoadCase", "LC", "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramIndex++;

            pManager.AddParameter(
                (IGH_Param)new CSBeamParam(),
                "Beam", "B",
                "The beam on which this load should act.",
                GH_ParamAccess.item);
            paramIndex++;

            // Defaults to 0, so an unconnected force reaches the zero check below and reports an
            // error.
            pManager.AddNumberParameter(
                "F [kN]", "F", 
                "Tension force, in kN. Positive values represent tension.", 
                GH_ParamAccess.item, 0);
            paramIndex++;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter((IGH_Param)(new PretensionParam()),
                "Pretension", "P",
                "The created NorroRex pretension Load.", GH_ParamAccess.item);
        }

        protected override GH_Goo<DalraVan.ModelObjects.Load.Pretension> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadAlias.LoadCase loadCase = null;
            DalraVan.ModelObjects.Structural.Beam beam = null;
            double force = 0;

            int paramIndex = 0;
            if (!DA.GetData(paramIndex++, ref name)) return null;
            // The load case and beam are read directly as model objects, unlike the displacement
            // component, which unwraps a LoadCaseType.
            if (!DA.GetData(paramIndex++, ref loadCase)) return null;
            if (!DA.GetData(paramIndex++, ref beam)) return null;
            if (!DA.GetData(paramIndex++, ref force)) return null;

            // A zero force is rejected; negative values pass and, per the input's description,
            // mean compression rather than tension.
            if (force == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                                    "No load provided!");
                return null;
            }

            DalraVan.ModelObjects.Load.Pretension pretension = null;
            // Same reuse scheme as the displacement component: the owned object at modifyIndex is
            // updated and the index advances, and only when none remain is a new Pretension
            // created.
            if (this.modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
    
                pretension = (DalraVan.ModelObjects.Load.Pretension)ownedCSObjects[modifyIndex++];
                pretension.Name = name;
                pretension.LoadCase = loadCase;
                pretension.Beam = beam;
                pretension.Force = (float)force;
            }
            else
            {
                pretension = new DalraVan.ModelObjects.Load.Pretension()
                {
                    LoadCase = loadCase,
                    Beam = beam,

                    Force = (float)force,

                    Name = name,
                };
            }
            // Stamps the owner on both paths.
            pretension.SetOwnerGuid(this.InstanceGuid, true);

            return new PretensionType(pretension);
        }
    }
}
