/*
 * Builds a uniform surface load for a Grasshopper definition from a name, a load case, a
 * load-bearing object, an optional outline polygon, a direction type, an optional plane, three
 * force components and a multiplier. SolveInstanceDerived reads the inputs in registration order
 * and returns null when a required one is absent or when the forces or the multiplier are zero. It
 * posts remarks when the direction type and the plane disagree. A supplied outline must pass
 * IsProvidedPolygonInsideLoadBearingObject, which turns both shapes into single-face surfaces and
 * checks planarity, normal direction, containment and the bearing surface's holes. The load is
 * either reused from ownedCSObjects at modifyIndex or newly constructed, then stamped with this
 * instance's GUID and wrapped as SurfaceLoadType.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components.Load
{
    /// <summary>
    /// The goo it outputs is typed as SurfaceLoad, but the object it builds or reuses is always a
    /// UniformSurfaceLoad.
    /// </summary>
    public class CSSurfaceLoadComponent : CSObjectCreatorComponent<SurfaceLoad>
    {
        /// <summary>
        /// Shared tolerance: it is read as radians in the normal-angle test and as the curve
        /// tolerance in every region and point containment test of the polygon check.
        /// </summary>
        private const double Float_Error = 0.0001;

        public CSSurfaceLoadComponent() : base(
            Resources.Strings.Loads.SurfaceLoad.SurfaceLoadComponent_Name,
            Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick,
            Resources.Strings.Loads.SurfaceLoad.SurfaceLoadComponent_Desc,
            "Pangolin", "05 | Load")
        {
        }

        protected override Bitmap Icon => Properties.Resources.SurfaceLoadComponent;

        public override Guid ComponentGuid => new Guid("908605ec-f6a6-401c-ad04-4add7b83bf40");

        /// <summary>
        /// Registration order fixes the input indices that SolveInstanceDerived reads with i++, so
        /// adding, removing or reordering a parameter here must be mirrored there; paramIndex
        /// follows the same count so that the Optional flags land on the right inputs.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramIndex = 0;
            pManager.AddTextParameter("Name", "N",
                "Name of the created Surface load.",
                GH_ParamAccess.item, "");
            paramIndex++;

            pManager.AddParameter(new CSLoadCaseParam(),
                "LoadCase", "LC",
                "The Case which this load should belong to.",
                GH_ParamAccess.item);
            paramIndex++;

            pManager.AddParameter(new CSSurfaceLoadBearingParam(),
                "LoadBearingObject", "LO",
                "The object on which this load should act. Eg.: a structural plate, or load transfer surface.",
                GH_ParamAccess.item);
            paramIndex++;

            // Registered as index 3 and optional; when it is left unset, polygonGoo stays null in
            // SolveInstanceDerived and the load is built with a null Polygon.
            pManager.AddParameter(new CSPolygonParam(),
                "Polygon", "P",
                "The polygon on which this load should act. Note: If left empty the load will act on the bearing object's whole reference polygon. Only specify this if you wish to act on a smaller part of the bearing object's surface.",
                GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;

            // Defaults to Global, so an unwired DirectionType never fails the GetEnumParam read on
            // that account.
            AddEnumParam<eDirectionType>(pManager, paramIndex,
                "DirectionType", "DT",
                "Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).",
                GH_ParamAccess.item, defaultValue: eDirectionType.Global);
            paramIndex++;

            // Index 5, optional; when unwired, coordinateSystem keeps Plane.Unset, which is the
            // value the direction-type checks compare against.
            pManager.AddPlaneParameter("CoordinateSystem", "CS",
                "The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that is's Z axis is paralell with the reference polygon's normal axis..",
                GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;

            pManager.AddNumberParameter("X [kN/m2]", "X",
                "Force in kN/m2 -s acting along the x axis.",
                GH_ParamAccess.item, 0.0);
            paramIndex++;

            pManager.AddNumberParameter("Y [kN/m2]", "Y",
                "Force in kN/m2 -s acting along the y axis.",
                GH_ParamAccess.item, 0.0);
            paramIndex++;

            pManager.AddNumberParameter("Z [kN/m2]", "Z",
                "Force in kN/m2 -s acting along the z axis.",
                GH_ParamAccess.item, 0.0);
            paramIndex++;

            // Defaults to 1; a value of exactly 0 makes SolveInstanceDerived warn and output
            // nothing.
            pManager.AddNumberParameter("Multiplier", "Mul",
                "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.",
                GH_ParamAccess.item, 1.0);
            paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSurfaceLoadParam(),
                "CSSurfaceLoad", "SL",
                "The created NorroRex Surface Load.",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Returns null, so this iteration has no output, whenever required data is absent or a
        /// validation fails; every warning and remark appends DA.Iteration so the failing iteration
        /// can be found.
        /// </summary>
        protected override GH_Goo<SurfaceLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType loadCaseGoo = null;
            SurfaceLoadBearingType surfaceLoadBearingGoo = null;
            CSPolygonType polygonGoo = null;
            eDirectionType provDirType;
            Plane coordinateSystem = Plane.Unset;
            double multiplier = 0, fx = 0, fy = 0, fz = 0;

            int i = 0;
            // Inputs are read in registration order; i++ moves past each index, and any required
            // input without data ends the iteration with null.
            if (!DA.GetData(i++, ref name))
            {
                return null;
            }

            if (!DA.GetData(i++, ref loadCaseGoo))
            {
                return null;
            }

            if (!DA.GetData(i++, ref surfaceLoadBearingGoo))
            {
                return null;
            }

            // The optional polygon's return value is ignored, so polygonGoo stays null when
            // nothing is wired.
            DA.GetData(i++, ref polygonGoo);
            if (!GetEnumParam(i++, out provDirType, DA, "DirectionType, DT"))
            {
                return null;
            }

            // The optional plane's return value is also ignored; coordinateSystem remains
            // Plane.Unset if no plane is wired.
            DA.GetData(i++, ref coordinateSystem);

            if (!DA.GetData(i++, ref fx))
            {
                return null;
            }

            if (!DA.GetData(i++, ref fy))
            {
                return null;
            }

            if (!DA.GetData(i++, ref fz))
            {
                return null;
            }

            if (!DA.GetData(i++, ref multiplier))
            {
                return null;
            }

            // Required wrappers are unwrapped directly; only the optional polygon goes through ?.,
            // so an absent outline yields a null Polygon.
            LoadCase loadCase = loadCaseGoo.Value;
            ISurfaceLoadBearing surfaceLoadBearingObj = surfaceLoadBearingGoo.Value;
            Polygon polygonSpecifierObj = polygonGoo?.Value;
            if (polygonSpecifierObj is not null)
            {
                // A supplied outline is validated against the bearing object; when it passes, the
                // check also assigns the bearing object's layer to the polygon.
                if (!IsProvidedPolygonInsideLoadBearingObject(DA, surfaceLoadBearingGoo, polygonGoo, surfaceLoadBearingObj, polygonSpecifierObj))
                {
                    return null;
                }
            }

            // Only the first matching branch runs. A plane wired together with Local, Global or
            // Projected is ignored with a remark. With UserCoordSys and no plane, WorldXY is
            // substituted, e.g. DT=UserCoordSys with CS unwired gives a remark and
            // coordinateSystem = WorldXY. UserCoordSys with a plane passes unchanged.
            if (provDirType == eDirectionType.Local && coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
            }
            else if (provDirType == eDirectionType.Global && coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
            }
            else if (provDirType == eDirectionType.Projected && coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
            }
            else if (provDirType == eDirectionType.UserCoordSys && coordinateSystem == Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    "Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
                coordinateSystem = Plane.WorldXY;
            }

            // The comparison is exact: the forces 0, 0, 0 are refused, but any nonzero component,
            // however small, is accepted.
            if ((fx == 0) && (fy == 0) && (fz == 0))
            {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "No load provided! On iteration: " + DA.Iteration);
                return null;
            }

            // This test comes after the force test, so all-zero forces report "No load provided"
            // even when the multiplier is also 0.
            if (multiplier == 0)
            {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Multiplier is 0, zeroing out all the provided forces! On iteration: " + DA.Iteration);
                return null;
            }

            UniformSurfaceLoad csSurfaceLoad = null;
            // modifyIndex walks ownedCSObjects. If modifyIndex is 1 and there are 2 owned entries,
            // the second entry is updated in place and modifyIndex becomes 2, so the next call
            // constructs a new load.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Component instance already has a previous value, just modify it.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    // An owned object stamped with another instance's GUID is treated as a hard
                    // error rather than being overwritten.
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                // The explicit cast throws InvalidCastException if the slot holds a different kind
                // of object.
                csSurfaceLoad = (UniformSurfaceLoad)ownedCSObjects[modifyIndex++];
                csSurfaceLoad.Name = name;
                csSurfaceLoad.LoadCase = loadCase;
                csSurfaceLoad.LoadBearingObject = surfaceLoadBearingObj;
                // Assigning null here clears any outline kept from an earlier solve when the
                // polygon input is now empty.
                csSurfaceLoad.Polygon = polygonSpecifierObj;
                csSurfaceLoad.DirectionType = provDirType;
                csSurfaceLoad.X = fx;
                csSurfaceLoad.Y = fy;
                csSurfaceLoad.Z = fz;
                csSurfaceLoad.Multiplier = multiplier;
            }
            else
            {
                // The constructor takes its arguments in this order: bearing object, load case,
                // the three forces, direction type, multiplier, polygon and name.
                csSurfaceLoad = new UniformSurfaceLoad(
                    surfaceLoadBearingObj, loadCase,
                    fx, fy, fz,
                    provDirType, multiplier, polygonSpecifierObj, name);
            }

            // The GUID is stamped on both paths, so a newly constructed load carries the GUID that
            // the mismatch check compares when the load is reused later.
            csSurfaceLoad.SetOwnerGuid(InstanceGuid);

            // The plane is only pushed into the load for UserCoordSys; for other direction types
            // no coordinate system is set here.
            if (provDirType == eDirectionType.UserCoordSys)
            {
                coordinateSystem = coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem;
                // The Rhino plane is converted with PlaneToPlane before it is handed to the load.
                csSurfaceLoad.SetUserCoordinateSystem(coordinateSystem.PlaneToPlane());
            }

            return new SurfaceLoadType(csSurfaceLoad);
        }

        /// <summary>
        /// Checks if the provided polygon is inside the selected LoadBearingObject. 
        /// Issues warnings and returns false if not.
        /// Has to be placed inside this CSSurfaceLoadComponent.cs, because it creates a message of its' own.
        /// </summary>
        /// <returns>Whether the provided Polygon is inside the LoadBearingObj</returns>
        private bool IsProvidedPolygonInsideLoadBearingObject(IGH_DataAccess dataAccess, SurfaceLoadBearingType cSSurfaceLoadBearingType, CSPolygonType cSPolygonType, ISurfaceLoadBearing surfaceLoadBearingObj, Polygon polygon)
        {
            // Posted on every call, that is, on every iteration that supplies an outline polygon,
            // before any check runs.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                "Note: if this component takes too long to compute, consider pre dividing the load bearing object " + Environment.NewLine +
                "to be the correct shape for the surface load, instead of specifying an additional outline polygon, which needs heavy geometry checking to ensure surface load validity.");

            // This test runs on the model polygon before any geometry conversion, so a holed
            // outline is refused without building surfaces.
            if (polygon.Holes.Count > 0)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Surface force outline specifier polygons are not allowed to have holes in them." + Environment.NewLine +
                    "If you wish to have a surface load with a hole in it, create the load bearing object with the holed polygon directly.." +
                    " On iteration: " + dataAccess.Iteration);
                return false;
            }

            // GetGHSurface yields the bearing object as a GH_Surface; if it fails, the check stops
            // with a warning.
            if (!cSSurfaceLoadBearingType.GetGHSurface(out var loadBearingSurface))
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Could not check SurfaceLoadBearingObject's geometry. On iteration: " + dataAccess.Iteration);
                return false;
            }

            GH_Surface polygonSurface = null;
            // The polygon goo is cast to a GH_Surface so that both shapes can be compared as Brep
            // faces.
            if (!cSPolygonType.CastTo(ref polygonSurface))
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Could not check the provided polygon's geometry. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // Rudimentary checks
            if (loadBearingSurface.Value.Faces.Count != 1)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: load bearing object's surface is disjoint. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // Both surfaces must have exactly one face, because the steps below read the outer
            // loop, the inner loops and the plane from a single Face.
            if (polygonSurface.Value.Faces.Count != 1)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: specified polygon's surface is disjoint. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // Loops other than the outer loop are the face's holes. These are deferred LINQ
            // queries, so To3dCurve runs each time they are enumerated; polygonHoleCrvs is
            // enumerated again for every bearing-surface hole that lies inside the outline.
            var LBSOuterLoop = loadBearingSurface.Face.OuterLoop;
            var loadbearingSurfaceHoleCrvs =
                loadBearingSurface.Face.Loops
                .Where(l => l != LBSOuterLoop)
                .Select(l => l.To3dCurve());

            // The outer boundary curves of both faces feed the containment tests below.
            var outerCurve = LBSOuterLoop.To3dCurve();

            var innerPolyOuterLoop = polygonSurface.Face.OuterLoop;

            var polygonHoleCrvs =
                polygonSurface.Face.Loops
                .Where(l => l != innerPolyOuterLoop)
                .Select(l => l.To3dCurve());

            var innerCurve = innerPolyOuterLoop.To3dCurve();

            // TryGetPlane fails for a non-planar face; when it succeeds, the bearing surface's
            // plane becomes the reference plane for every planar curve test that follows.
            if (!loadBearingSurface.Face.TryGetPlane(out Plane outerPlane))
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: load bearing object's surface is not planar. On iteration: " + dataAccess.Iteration);
                return false;
            }

            if (!polygonSurface.Face.TryGetPlane(out Plane innerPlane))
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: specified polygon's surface is not planar. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // VectorAngle lies in 0..π, and % π folds exactly π to 0. Parallel or opposite normals
            // pass: (0,0,1) against (0,0,-1) gives about π, which clears the upper bound, while
            // perpendicular normals give about 1.571 and are rejected. Only the normal directions
            // are compared.
            double ang = Math.Abs(Vector3d.VectorAngle(outerPlane.ZAxis, innerPlane.ZAxis)) % Math.PI;
            if (ang > Float_Error && ang < Math.PI - Float_Error)
            {
                // Not coplanar
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: specified polygon and load bearing surface are not coplanar. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // BInsideA means the second curve, the outline, lies inside the bearing surface's
            // outer boundary.
            var containment = Curve.PlanarClosedCurveRelationship(outerCurve, innerCurve, outerPlane, Float_Error);

            // Fallback when the region test does not report BInsideA: every NURBS control point of
            // the outline must lie inside or on the outer curve, and no control point of the outer
            // curve may lie strictly inside the outline (else an outline edge cuts across a
            // re-entrant corner). Either test passing lets the outline through.
            bool overlap =
                innerCurve.ToNurbsCurve().Points.ToList()
                .All(point =>
                {
                    // Control points are tested rather than the curve itself; for a degree-1
                    // outline these are its vertices.
                    var pointContainment = outerCurve.Contains(new Point3d(point.X, point.Y, point.Z), outerPlane, Float_Error);
                    return pointContainment == PointContainment.Coincident || pointContainment == PointContainment.Inside;
                })
                && !outerCurve.ToNurbsCurve().Points.Any(point =>
                    innerCurve.Contains(new Point3d(point.X, point.Y, point.Z), outerPlane, Float_Error) == PointContainment.Inside);

            // The outline is rejected only when both the region test and the control-point
            // fallback fail.
            if (containment != RegionContainment.BInsideA && !overlap)
            {
                // Outer not completely inside surface loadbearer surface
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    "Error: specified polygon is not completely inside the original loadbearing surface. On iteration: " + dataAccess.Iteration);
                return false;
            }

            // Outer inside, now check if it could overlap / stick into the load bearing surface's holes
            foreach (var hole in loadbearingSurfaceHoleCrvs)
            {
                // Each bearing-surface hole is related to the outline. A hole that crosses or
                // encloses the outline rejects it. A hole enclosed by the outline needs a matching
                // outline hole. Any other result lets the hole through.
                var holeContainment = Curve.PlanarClosedCurveRelationship(hole, innerCurve, outerPlane, Float_Error);
                if (holeContainment == RegionContainment.MutualIntersection)
                {
                    // Provided polygon crosses a hole of the original loadbearing surface
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning,
                        "Error: specified polygon is not completely inside the original loadbearing surface. (overlaps a hole) On iteration: " + dataAccess.Iteration);
                    return false;
                }

                if (holeContainment == RegionContainment.BInsideA)
                {
                    // Provided polygon lies inside a hole of the original loadbearing surface
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning,
                        "Error: specified polygon is not completely inside the original loadbearing surface. (is inside a hole) On iteration: " + dataAccess.Iteration);
                    return false;
                }

                if (holeContainment == RegionContainment.AInsideB)
                {
                    // The hole lies inside the provided polygon, so it has to be inside one of the polygon's own holes...
                    bool innerPolygonIsGonnaBeAtLeastInside = false;
                    // Every outline hole is scanned: a crossing aborts at once, while an enclosing
                    // hole only sets the flag, so a later crossing can still reject.
                    foreach (var polyHole in polygonHoleCrvs)
                    {
                        // AInsideB here means the bearing-surface hole lies within this outline
                        // hole.
                        var polyHoleContainment = Curve.PlanarClosedCurveRelationship(hole, polyHole, outerPlane, Float_Error);
                        if (polyHoleContainment == RegionContainment.MutualIntersection)
                        {
                            // innerpolys hole crosses this outer hole
                            this.AddRuntimeMessage(
                                GH_RuntimeMessageLevel.Warning,
                                "Error: specified polygon's hole is overlappping with loadbearing surface's hole. On iteration: " + dataAccess.Iteration);
                            return false;
                        }
                        else if (polyHoleContainment == RegionContainment.AInsideB)
                        {
                            // The outer hole is inside this hole of the provided polygon
                            innerPolygonIsGonnaBeAtLeastInside = true;
                        }
                    }

                    // No outline hole enclosed the bearing hole, so the loaded area would include
                    // that hole and the outline is rejected.
                    if (!innerPolygonIsGonnaBeAtLeastInside)
                    {
                        // The outer hole is not inside any of the provided polygon's holes, so the polygon covers it...
                        this.AddRuntimeMessage(
                            GH_RuntimeMessageLevel.Warning,
                            "Error: specified polygon is overlappping with loadbearing surface's hole. On iteration: " + dataAccess.Iteration);
                        return false;
                    }
                }
            }

            // Reached only after every check passes; the validated polygon takes the bearing
            // object's layer, so this method also changes its input.
            polygon.SetLayer(surfaceLoadBearingObj.Polygon.Layer);

            return true;
        }
    }
}
