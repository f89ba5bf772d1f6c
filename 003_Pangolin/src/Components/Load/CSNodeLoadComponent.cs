/*
 * Creates or updates a point load on a beam or plate from component inputs: load case, target
 * object, action point, coordinate system choice, three forces, three moments, a multiplier and
 * eccentricity settings. Inputs are read in registration order. The method then derives a
 * direction type and a plane located at the action point, and checks that the point lies within
 * 1e-4 of the object's reference geometry. It rejects loads whose six components are all zero or
 * whose multiplier is zero. It reuses the next owned object through modifyIndex or builds a new
 * one, and stamps it with the instance GUID.
 */
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System.Drawing;
using System.Linq;
using System;
using Plane = Rhino.Geometry.Plane;
using NodeLoadStrings = Pangolin.Resources.Strings.Loads.NodeLoad;

namespace Pangolin.Components.Load
{
    public class CSNodeLoadComponent : CSObjectCreatorComponent<NodeLoad>
    {
        public CSNodeLoadComponent() : base(
            NodeLoadStrings.CSNodeLoadComponent_Name,
            NodeLoadStrings.NodeLoadNick,
            NodeLoadStrings.CSNodeLoadComponent_Desc,
            "Pangolin",
            "05 | Load"
        )
        { }

        protected override Bitmap Icon => Properties.Resources.NodeLoadComponent;
        public override Guid ComponentGuid => new Guid("9d48c4b7-17bc-4af4-bd31-b1be424d3b5f");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // j is read only to mark the coordinate system input (index 5) optional and to place
            // the enum parameter, so it must be incremented after every add.
            var j = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
            j++;
            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
            j++;
            pManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item);
            j++;
            pManager.AddParameter(new CSPointParam(), "ActionPoint", "P", "The action point of this load. Note: the action point must be on the structural object's reference geometry. (Hint: you can connect a CSPointSupport or other point like objects directly here.)", GH_ParamAccess.item);
            j++;
            pManager.AddBooleanParameter("Use LCS", "LCS", "If set to true, the load will be interpreted in the given structural object's own local coordinate system, and the passed in coordinate system parameter will be ignored.", GH_ParamAccess.item, false);
            j++;
            pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: if use local coordinate system is true, this will have no effect. If left empty and use LCS is false, defaults to World XY.", GH_ParamAccess.item);
            pManager[j].Optional = true;
            j++;
            pManager.AddNumberParameter("X [kN]", "X", "Force in kN -s acting along the x axis.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("Y [kN]", "Y", "Force in kN -s acting along the y axis.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("Z [kN]", "Z", "Force in kN -s acting along the z axis.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("Mx [kNm]", "Mx", "Bending moment in kNm -s acting around the x axis.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("My [kNm]", "My", "Bending moment in kNm -s acting around the y axis.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("Mz [kNm]", "Mz", "Bending moment in kNm -s acting around the z axis.", GH_ParamAccess.item, 0);
            j++;
            // The input defaults to 1; the local in SolveInstanceDerived starts at 0 but is
            // overwritten whenever the read succeeds.
            pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1);
            j++;
            AddEnumParam(pManager, j, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.EccType_C);
            j++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            j++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            j++;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSNodeLoadParam(), "CSNodeLoad", "NL", "The created NorroRex Node Load.", GH_ParamAccess.item);
        }

        protected override GH_Goo<NodeLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            var name = "";
            LoadCaseType? loadCase = null;
            CSStructuralObjectType? structObj = null;
            CSPointType? gh_point = null;
            bool useLCS = false;
            var gh_coordSyst = Plane.Unset;
            double fx = 0.0, fy = 0, fz = 0, mx = 0, my = 0, mz = 0, multiplier = 0, eccZ = 0, eccY = 0;
            var eccType = eEccType.EccType_C;
            int i = 0;

            // Read order must match RegisterInputParams. The coordinate system read is the only
            // unchecked one, leaving gh_coordSyst as Plane.Unset when nothing is connected, which
            // later selects World XY.
            if (!DA.GetData(i++, ref name)) return null;
            if (!DA.GetData(i++, ref loadCase)) return null;
            if (!DA.GetData(i++, ref structObj)) return null;
            if (!DA.GetData(i++, ref gh_point)) return null;
            if (!DA.GetData(i++, ref useLCS)) return null;
            DA.GetData(i++, ref gh_coordSyst);
            if (!DA.GetData(i++, ref fx)) return null;
            if (!DA.GetData(i++, ref fy)) return null;
            if (!DA.GetData(i++, ref fz)) return null;
            if (!DA.GetData(i++, ref mx)) return null;
            if (!DA.GetData(i++, ref my)) return null;
            if (!DA.GetData(i++, ref mz)) return null;
            if (!DA.GetData(i++, ref multiplier)) return null;
            if (!GetEnumParam(i++, out eccType, DA, "Eccentricity Type, E")) return null;
            if (!DA.GetData(i++, ref eccY)) return null;
            if (!DA.GetData(i++, ref eccZ)) return null;

            var gh_loadCase = loadCase.Value;
            var structuralObject = structObj.Value;
            var actionPoint = gh_point.Value;
            IEdge? edge = null;
            // Precedence: Use LCS wins, then a connected plane gives UserCoordSys, otherwise
            // Global. For example, useLCS false with no plane yields Global and a World XY plane.
            var directionType = useLCS ? eDirectionType.Local : (gh_coordSyst != Plane.Unset) ? eDirectionType.UserCoordSys : eDirectionType.Global;
            var coordSyst = Adapter.PlaneToPlane(gh_coordSyst == Plane.Unset ? Plane.WorldXY : gh_coordSyst);
            if (useLCS)
            {
                // A connected plane is discarded when Use LCS is true, and the warning reports
                // that.
                if (gh_coordSyst != Plane.Unset)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
                }

                // The object's local system at the action point overwrites coordSyst. If it cannot
                // be computed the solve stops, and DA.Iteration in the message identifies which
                // data item failed.
                if (!structuralObject.GetLocalCoordinateSystemAtPoint(out coordSyst, actionPoint.Value))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not calculate the local coordinate system at the specified point. Iteration: " + DA.Iteration);
                    return null;
                }
            }
            else
            {
                // Keeps the chosen plane's X and Y axes but moves its origin to the action point;
                // World XY with a point at (2, 3, 0) becomes a plane at (2, 3, 0) with world axes.
                coordSyst = new(actionPoint.Value, coordSyst.X, coordSyst.Y);
            }

            // Only beams and plates are accepted, and any other structural object type throws. For
            // beams the edge under the point is stored on the load; for plates edge stays null.
            if (structuralObject is Beam beam)
            {
                // The point must lie within 1e-4 of a reference edge; a null result means it is
                // off the beam's reference geometry.
                edge = beam.GetReferenceEdgeAtPoint(actionPoint.Value, 1e-4);

                if (edge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }
            }
            else if (structuralObject is Plate plate)
            {
                // The plate polygon is cast to a Grasshopper surface so its closest point can be
                // found. The same 1e-4 tolerance as for beams applies to the distance from the
                // action point to that closest point.
                var polygon = new CSPolygonType(plate.Polygon);
                Grasshopper.Kernel.Types.GH_Surface? srf = null;
                polygon.CastTo(ref srf);
                var point = Adapter.Point3dToPoint3d(actionPoint.Value);
                var dist = srf!.Value.ClosestPoint(point) - point;

                if(dist.Length > 1e-4)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                    return null;
                }


                // Eccentricity values are still stored on the load, but for plates any non-default
                // value raises this warning.
                if (eccY != 0 || eccZ != 0 || eccType != eEccType.EccType_C)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else
            {
                throw new NotImplementedException("Structural object of this type is not implemented: " + structuralObject.GetType());
            }

            // The comparisons are exact, so any nonzero component, however small, counts as a
            // load.
            if (fx == 0.0 && fy == 0.0 && fz == 0.0 && mx == 0.0 && my == 0.0 && mz == 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided!");
                return null;
            }

            // A zero multiplier would cancel every component, so it is rejected; negative
            // multipliers pass.
            if (multiplier == 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces!");
                return null;
            }

            NodeLoad? structuralPointLoad = null;
            // Reuse path: the next owned object is taken through modifyIndex, which is then
            // advanced, and every field is overwritten with this solve's values.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Refuses to overwrite an object whose owner GUID is not this component instance.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                structuralPointLoad = (NodeLoad)ownedCSObjects[modifyIndex++];
                structuralPointLoad!.Name = name;
                structuralPointLoad!.LoadCase = gh_loadCase;
                structuralPointLoad!.StructuralObject = structuralObject;
                structuralPointLoad!.Point = actionPoint;
                // Only the Value of the existing coordinate system object is replaced, not the
                // object itself.
                structuralPointLoad!.LocalCoordinateSystem.Value = coordSyst;
                structuralPointLoad!.DirectionType = directionType;
                structuralPointLoad!.Edge = edge;
                structuralPointLoad!.X = fx;
                structuralPointLoad!.Y = fy;
                structuralPointLoad!.Z = fz;
                structuralPointLoad!.Mx = mx;
                structuralPointLoad!.My = my;
                structuralPointLoad!.Mz = mz;
                structuralPointLoad!.Multiplier = multiplier;
                structuralPointLoad!.EccType = eccType;
                structuralPointLoad!.EccY = eccY;
                structuralPointLoad!.EccZ = eccZ;
            }
            else
            {
                // The nested initializer sets Value on the LocalCoordinateSystem instance the
                // object already holds rather than assigning a new one, matching the reuse path.
                structuralPointLoad = new NodeLoad(
                    gh_loadCase,
                    structuralObject,
                    actionPoint,
                    edge,
                    fx,
                    fy,
                    fz,
                    mx,
                    my,
                    mz,
                    multiplier,
                    eccType,
                    eccY,
                    eccZ,
                    directionType,
                    name)
                {
                    LocalCoordinateSystem = { Value = coordSyst }
                };
            }

            // Ownership is stamped on both paths before the load is wrapped for output.
            structuralPointLoad.SetOwnerGuid(InstanceGuid, true);
            return new NodeLoadType(structuralPointLoad);
        }
    }
}
