/*
 * Turns the component's fourteen inputs into one linear surface load. The load varies either over
 * a plane fixed by three points or along the bearing object's local X or Y axis. Inputs are read
 * in the same order they are registered, using a running index, so the two lists must stay
 * aligned. Points are projected onto the bearing object's plane and the distribution is chosen
 * from which points are set. The geometry, the optional outline polygon, the direction settings
 * and the load values are then validated, and any failure reports a runtime message and yields
 * null. Finally, either a previously owned load at modifyIndex is updated in place or a new one is
 * built, then stamped with this instance's GUID and wrapped for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.CsMath;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Plane = Rhino.Geometry.Plane;

namespace Pangolin.Components.Load
{
    /// <summary>
    /// The generic argument is the model type handled by the base creator; the solve step returns a
    /// LinearSurfaceLoad wrapped as SurfaceLoadType.
    /// </summary>
    public class CSLinearSurfaceLoadComponent : Pangolin.Components.General.CSObjectCreatorComponent<DalraVan.ModelObjects.Load.SurfaceLoad>
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CSLinearSurfaceLoadComponent"/> class.
        /// </summary>
        public CSLinearSurfaceLoadComponent()
          : base(Resources.Strings.Loads.SurfaceLoad.LinearSurfaceLoadComponent_Name, Resources.Strings.Loads.SurfaceLoad.SurfaceLoadNick,
              Resources.Strings.Loads.SurfaceLoad.LinearSurfaceLoadComponent_Desc, "Pangolin", "05 | Load")
        {
        }

        #endregion

        /// <summary>
        /// The icon comes from the project's embedded resources.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SurfaceLoadComponent;

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("5e61fafe-b8e0-4fd6-97b2-89892492112a"); }
        }

        /// <summary>
        /// Registers the inputs at indices 0 to 13; i follows the index of the parameter just added
        /// so pManager[i].Optional marks the right one.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;

            pManager.AddTextParameter("Name", "N", "Name of the created Surface load.", GH_ParamAccess.item, "");
            i++;
            pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
            i++;
            pManager.AddParameter(new CSSurfaceLoadBearingParam(), "LoadBearingObject", "LO", "The object on which this load should act. Eg.: a structural plate, or load transfer surface.", GH_ParamAccess.item);
            i++;
            pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "The polygon on which this load should act. Note: If left empty the load will act on the bearing object's whole reference polygon. Only specify this if you wish to act on a smaller part of the bearing object's surface.", GH_ParamAccess.item);
            // The polygon has no default, so it must be optional; when nothing is connected, the
            // solve leaves outlinePolygonType null.
            pManager[i].Optional = true;
            i++;
            AddEnumParam(pManager, i, "DirectionType", "DT", "Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).", GH_ParamAccess.item, eDirectionType.Global);
            i++;
            pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that is's Z axis is paralell with the reference polygon's normal axis..", GH_ParamAccess.item);
            // There is no default plane, so when this input is empty the solve keeps
            // coordinateSystem at Plane.Unset, and the direction checks later test for that
            // sentinel.
            pManager[i].Optional = true;
            i++;
            AddEnumParam(pManager, i, "LoadAxis", "LA", "The axis on which the load acts.", GH_ParamAccess.item, eAxis.Z);
            i++;
            pManager.AddPointParameter("Point1", "P1", "First point where the load is specified. Note: the point will be projected onto the plane.", GH_ParamAccess.item);
            i++;
            pManager.AddNumberParameter("Q1 [kN/m2]", "Q1", "Force in kN/m2 -s acting on P1 point.", GH_ParamAccess.item, 0.0);
            i++;
            // The default Point3d.Unset lets GetData succeed when nothing is connected; the solve
            // then tests for Unset to pick the Local_Y distribution.
            pManager.AddPointParameter("Point2", "P2", "Second point where the load is specified. Note: the point will be projected onto the plane." + Environment.NewLine + "Note: if left unset, the first and third points will be used interpreting the load as linearly changing in the local Y direction. (with the points being projected to the local Y axis)", GH_ParamAccess.item, Point3d.Unset);
            i++;
            pManager.AddNumberParameter("Q2 [kN/m2]", "Q2", "Force in kN/m2 -s acting on P2 point.", GH_ParamAccess.item, 0.0);
            i++;
            // As with Point2, the Unset default marks the third point as absent, which selects the
            // Local_X distribution.
            pManager.AddPointParameter("Point3", "P3", "Third point where the load is specified. Note: the point will be projected onto the plane." + Environment.NewLine + "Note: if left unset, the first and second points will be used interpreting the load as linearly changing in the local X direction. (with the points being projected to the local X axis)", GH_ParamAccess.item, Point3d.Unset);
            i++;
            pManager.AddNumberParameter("Q3 [kN/m2]", "Q3", "Force in kN/m2 -s acting on P3 point.", GH_ParamAccess.item, 0.0);
            i++;
            pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1.0);
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSurfaceLoadParam(), "CSSurfaceLoad", "SL", "The created NorroRex Surface Load.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Reads the inputs, chooses the load distribution, validates points and outline geometry,
        /// then updates or creates the owned load object.
        /// </summary>
        protected override GH_Goo<SurfaceLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType LCType = null;
            SurfaceLoadBearingType LBSurfaceType = null;
            CSPolygonType outlinePolygonType = null;
            eDirectionType directionType = eDirectionType.Global;
            Plane coordinateSystem = Plane.Unset;
            eAxis loadAxis = eAxis.Z;
            // The zero start value for multiplier is overwritten by the input's 1.0 default
            // whenever nothing is connected.
            double multiplier = 0.0, q1 = 0.0, q2 = 0.0, q3 = 0.0;
            Point3d P1 = Point3d.Unset, P2 = Point3d.Unset, P3 = Point3d.Unset;

            int i = 0;
            #region Getting_input

            // Each required input that fails to read ends the solve with null; i advances even on
            // the optional reads so later indices stay correct.
            if (!DA.GetData(i++, ref name))
                return null;
            if (!DA.GetData(i++, ref LCType))
                return null;
            if (!DA.GetData(i++, ref LBSurfaceType))
                return null;
            // The result is ignored because the polygon is optional; on failure outlinePolygonType
            // stays null.
            DA.GetData(i++, ref outlinePolygonType);
            if (!GetEnumParam(i++, out directionType, DA, "DirectionType, DT"))
                return null;
            // The result is ignored here too; an empty input leaves the plane as Plane.Unset.
            DA.GetData(i++, ref coordinateSystem);
            if (!GetEnumParam(i++, out loadAxis, DA, "Load Axis, LA"))
                return null;
            if (!DA.GetData(i++, ref P1))
                return null;
            if (!DA.GetData(i++, ref q1))
                return null;
            // P2 and P3 carry Unset defaults, so these reads succeed when the inputs are
            // unconnected and return the sentinel.
            if (!DA.GetData(i++, ref P2))
                return null;
            if (!DA.GetData(i++, ref q2))
                return null;
            if (!DA.GetData(i++, ref P3))
                return null;
            if (!DA.GetData(i++, ref q3))
                return null;
            if (!DA.GetData(i++, ref multiplier))
                return null;

            // The bearing object's polygon supplies the local plane that every load point is
            // projected onto.
            ISurfaceLoadBearing LBS = LBSurfaceType.Value;
            Plane LBSPlane = Adapter.PlaneToPlane(LBS.Polygon.LocalCoordinateSystem.Value);

            // ClosestPoint drops a point perpendicularly onto the plane; for example, on WorldXY
            // the point (2,3,5) becomes (2,3,0).
            P1 = LBSPlane.ClosestPoint(P1);
            // Unset points are skipped so they keep their sentinel value for the tests that
            // follow.
            if (P2 != Point3d.Unset)
                P2 = LBSPlane.ClosestPoint(P2);
            if (P3 != Point3d.Unset)
                P3 = LBSPlane.ClosestPoint(P3);

            // Starts from the three-point plane distribution; the branch below switches to an axis
            // distribution when one point is missing.
            eLinearityDirection distribution = eLinearityDirection.CustomPlaneBy3Pts;
            Point3D point1 = Adapter.Point3dToPoint3d(P1), point2 = Adapter.Point3dToPoint3d(P2);
            Point3D? point3 = null;

            // With P2 missing, the load varies along local Y between P1 and P3, and P3 is stored
            // in the second point slot. For example, P1=(0,0,0) and P3=(0,4,0) become point1 and
            // point2.
            if (P2 == Point3d.Unset)
            {
                distribution = eLinearityDirection.Local_Y;
                // The constructor and the update path both receive this value as point2, so for
                // Local_Y, Load2 pairs with the point given as P3.
                point2 = Adapter.Point3dToPoint3d(P3);
            }
            else if (P3 == Point3d.Unset)
                distribution = eLinearityDirection.Local_X;
            else
                point3 = Adapter.Point3dToPoint3d(P3);

            // This check runs after the branch above. When both points are missing, that branch
            // has already chosen Local_Y and copied the Unset P3 into point2, so it must
            // stop here before that value is used.
            if (P2 == Point3d.Unset && P3 == Point3d.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: you must provide at least the first point, and one of the second or third points!");
                return null;
            }

            // Collinearity only matters when all three points define a plane; for example,
            // (0,0,0), (1,0,0) and (2,0,0) are rejected with a 0.0001 tolerance.
            if (point3.HasValue && Point3D.IsCollinear(point1, point2, point3.Value, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the 3 points must not be equal, or collinear." + Environment.NewLine + "If you only wish to specify 2 points, leave one of the parameters inspecified.");
                return null;
            }

            // Rejects any pair of the projected points that coincide within 0.0001 in each
            // coordinate.
            if (P1.EpsilonEquals(P2, 0.0001) || P1.EpsilonEquals(P3, 0.0001) || P2.EpsilonEquals(P3, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the points must not be equal.");
                return null;
            }

            // For Local_X, the P1–P2 offset must have some extent along the plane's X axis.
            if (distribution == eLinearityDirection.Local_X)
            {
                Vector3d vec = LBSPlane.XAxis;
                // If the offset is perpendicular to X, the load has no X extent to vary over; for
                // example, with X=(1,0,0), P1=(0,0,0) and P2=(0,3,0) are rejected.
                if (vec.IsPerpendicularTo(P1 - P2))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: if using point 1 and point 2 (linearility along local X axis) point1-point2 vector must have nonzero length in local X axis!");
                    return null;
                }
            }

            // This mirrors the Local_X test, using the Y axis and the P1–P3 offset.
            if (distribution == eLinearityDirection.Local_Y)
            {
                Vector3d vec = LBSPlane.YAxis;
                if (vec.IsPerpendicularTo(P1 - P3))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: if using point 1 and point 3 (linearility along local Y axis) point1-point3 vector must have nonzero length in local Y axis!");
                    return null;
                }
            }

            #endregion

            #region Checking_input_geometry

            LoadCase LC = LCType.Value;
            // With no polygon connected this is null, and the null is passed on as the load's
            // Polygon.
            Polygon outlinePolygon = outlinePolygonType?.Value;

            if (outlinePolygon != null)
            {
                // This is a warning only; the checks that follow run for every outline polygon and
                // can be slow.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Note: if this component takes too long to compute, consider pre dividing the load bearing object " + Environment.NewLine + "to be the correct shape for the surface load, instead of specifying an additional outline polygon, which needs heavy geometry checking to ensure surface load validity.");
                // Holes in the outline are rejected; a load with a hole has to come from a bearing
                // object whose own polygon has the hole.
                if (outlinePolygon.Holes.Count > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface force outline specifier polygons are not allowed to have holes in them." + Environment.NewLine + "If you wish to have a surface load with a hole in it, create the load bearing object with the holed polygon directly.. On iteration: " + DA.Iteration);
                    return null;
                }
                GH_Surface LBSSurface;
                // The bearing object and the outline are both converted to Grasshopper surfaces so
                // Rhino's curve and plane tests can compare them.
                if (!LBSurfaceType.GetGHSurface(out LBSSurface))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not check SurfaceLoadBearingObject's geometry. On iteration: " + DA.Iteration);
                    return null;
                }

                GH_Surface outlineGHSurface = null;
                if (!outlinePolygonType.CastTo(ref outlineGHSurface))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not check the provided polygon's geometry. On iteration: " + DA.Iteration);
                    return null;
                }

                // Exactly one face is required, because the code below reads Face, OuterLoop and
                // Loops from that single face.
                if (LBSSurface.Value.Faces.Count != 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: load bearing object's surface is disjoint. On iteration: " + DA.Iteration);
                    return null;
                }

                if (outlineGHSurface.Value.Faces.Count != 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's surface is disjoint. On iteration: " + DA.Iteration);
                    return null;
                }

                // Splits each face into its outer boundary curve and its hole curves; the Where
                // clause keeps every loop except the outer one.
                BrepLoop LBSOuterLoop = LBSSurface.Face.OuterLoop;
                IEnumerable<Curve> LBSInnerLoopCrvs = LBSSurface.Face.Loops.Where(l => l != LBSOuterLoop).Select(l => l.To3dCurve());
                Curve LBSOuterLoopCrv = LBSOuterLoop.To3dCurve();

                BrepLoop innerPolyOuterLoop = outlineGHSurface.Face.OuterLoop;
                // This is a deferred LINQ query, so the hole curves are rebuilt by To3dCurve each
                // time the inner foreach below enumerates it.
                IEnumerable<Curve> outlineInnerLoopCurves = outlineGHSurface.Face.Loops.Where(l => l != innerPolyOuterLoop).Select(l => l.To3dCurve());
                Curve outlinePolyOuterLoopCrv = innerPolyOuterLoop.To3dCurve();

                Plane LBSPlaneCSPlane, outlineGHSurfacePlane;
                // TryGetPlane fails for curved faces, and the containment tests need a plane.
                if (!LBSSurface.Face.TryGetPlane(out LBSPlaneCSPlane))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: load bearing object's surface is not planar. On iteration: " + DA.Iteration);
                    return null;
                }
                if (!outlineGHSurface.Face.TryGetPlane(out outlineGHSurfacePlane))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's surface is not planar. On iteration: " + DA.Iteration);
                    return null;
                }

                // VectorAngle is in radians and is never negative. Normals more than 0.0001 apart
                // are rejected, including opposite normals, whose angle is π.
                if (Math.Abs(Vector3d.VectorAngle(LBSPlaneCSPlane.ZAxis, outlineGHSurfacePlane.ZAxis)) > 0.0001)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon and load bearing surface are not coplanar. On iteration: " + DA.Iteration);
                    return null;
                }

                // The outline's outer curve must lie strictly inside the bearing outer curve;
                // crossing, disjoint or enclosing outlines all fail.
                if (Curve.PlanarClosedCurveRelationship(LBSOuterLoopCrv, outlinePolyOuterLoopCrv, LBSPlaneCSPlane, 0.0001) != RegionContainment.BInsideA)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. On iteration: " + DA.Iteration);
                    return null;
                }
                
                // Each hole in the bearing surface is compared with the outline's outer curve to
                // find whether the load region would cover it.
                foreach (Curve l in LBSInnerLoopCrvs)
                {
                    RegionContainment innerLoopAinB = Curve.PlanarClosedCurveRelationship(l, outlinePolyOuterLoopCrv, LBSPlaneCSPlane, 0.0001);

                    // The hole's boundary crosses the outline edge, so part of the load would fall
                    // on the hole.
                    if (innerLoopAinB == RegionContainment.MutualIntersection)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. (overlaps a hole) On iteration: " + DA.Iteration);
                        return null;
                    }
                    // The outline lies entirely inside a hole of the bearing surface, so there is
                    // no material under it.
                    if (innerLoopAinB == RegionContainment.BInsideA)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is not completely inside the original loadbearing surface. (is inside a hole) On iteration: " + DA.Iteration);
                        return null;
                    }

                    // The hole lies wholly inside the outline, so an outline hole must enclose it
                    // (AInsideB), and no outline hole may cross it. A hole disjoint from the
                    // outline needs no check.
                    if (innerLoopAinB == RegionContainment.AInsideB)
                    {
                        bool overlapWithAnyHole = false;

                        foreach (Curve inner in outlineInnerLoopCurves)
                        {
                            RegionContainment relation = Curve.PlanarClosedCurveRelationship(l, inner, LBSPlaneCSPlane, 0.0001);

                            if (relation == RegionContainment.MutualIntersection)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon's hole is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
                                return null;
                            }
                            if (relation == RegionContainment.AInsideB)
                                overlapWithAnyHole = true;
                        }

                        // No outline hole contains this bearing hole, so the load would cover
                        // empty space.
                        if (!overlapWithAnyHole)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: specified polygon is overlappping with loadbearing surface's hole. On iteration: " + DA.Iteration);
                            return null;
                        }
                    }
                }
                // Gives the validated outline the bearing polygon's layer.
                outlinePolygon.SetLayer(LBS.Polygon.Layer, true);
            }

            // These branches only warn when a plane is supplied but ignored; only UserCoordSys
            // uses the plane.
            if (directionType == eDirectionType.Local && coordinateSystem != Plane.Unset)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
            else if (directionType == eDirectionType.Global && coordinateSystem != Plane.Unset)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
            else if (directionType == eDirectionType.Projected && coordinateSystem != Plane.Unset)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
            else if (directionType == eDirectionType.UserCoordSys && coordinateSystem == Plane.Unset)
            {
                // A missing plane with UserCoordSys is not an error; WorldXY is used, and the
                // assignment here is what the UserCoordSys branch near the end receives.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
                coordinateSystem = Plane.WorldXY;
            }

            // The comparison is exact; only all three loads equal to zero is rejected, so a single
            // nonzero value such as q1=0, q2=0, q3=5 passes.
            if (q1 == 0 && q2 == 0 && q3 == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No load provided! On iteration: " + DA.Iteration);
                return null;
            }

            #endregion

            // A zero multiplier would scale every load to zero and is rejected; negative values
            // pass.
            if (multiplier == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiplier is 0, zeroing out all the provided forces! On iteration: " + DA.Iteration);
                return null;
            }

            LinearSurfaceLoad load = null;

            // The base class keeps loads from earlier solves in ownedCSObjects. While modifyIndex
            // points at one of them, it is reused and updated instead of a new load being created.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // The reused object has to belong to this component instance; a mismatch throws
                // instead of overwriting another component's load.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // The cast assumes the object at this index was created by this component as a
                // LinearSurfaceLoad; modifyIndex then moves on to the next owned object.
                load = (LinearSurfaceLoad)ownedCSObjects[modifyIndex++];
                load.Name = name;
                load.LoadCase = LC;
                load.LoadBearingObject = LBS;
                load.Polygon = outlinePolygon;
                load.DirectionType = directionType;
                load.LoadDirection = loadAxis;
                load.Distribution = distribution;
                // The loads are narrowed from double to float, so, for example, 0.1 is stored as
                // the nearest float value.
                load.Load1 = (float)q1;
                load.Load2 = (float)q2;
                load.Load3 = (float)q3;
                load.Point1 = point1;
                load.Point2 = point2;
                // For the Local_X and Local_Y distributions point3 is null, so the reused object
                // loses any earlier third point.
                load.Point3 = point3;
                load.Multiplier = multiplier;
            }
            else
                load = new LinearSurfaceLoad(LBS, LC, point1, point2, point3, (float)q1, (float)q2, (float)q3, loadAxis, distribution, directionType, multiplier, outlinePolygon, name);

            // Both the reused and the new load are stamped with this instance's GUID; the owner
            // check above compares against that value on later solves.
            load.SetOwnerGuid(InstanceGuid, true);
            // Only UserCoordSys loads receive a coordinate system; the Rhino plane is converted
            // through Adapter before it is stored.
            if (directionType == eDirectionType.UserCoordSys)
            {
                coordinateSystem = coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem;
                load.SetUserCoordinateSystem(Adapter.PlaneToPlane(coordinateSystem));
            }
            // The load is returned wrapped in SurfaceLoadType, matching the CSSurfaceLoadParam
            // output.
            return new SurfaceLoadType(load);
        }
    }
}
