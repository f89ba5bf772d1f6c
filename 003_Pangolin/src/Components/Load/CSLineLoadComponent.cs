/*
 * Builds a structural line load from Grasshopper inputs, checks it, and outputs it wrapped as a
 * LineLoadType. RegisterInputParams fixes an index for each input, and SolveInstanceDerived reads
 * the inputs back by those same indices. It then picks the edge the load acts on: a beam's own
 * edge, or the part of a supplied curve that overlaps a plate's outline. Next it either updates
 * the LineLoad this component already owns at modifyIndex or creates a new one, and marks it with
 * the component's InstanceGuid. Finally it rejects the load unless its computed start and end
 * points lie on the edge in increasing parameter order.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using DalraVan;
using Constants = DalraVan.Constants;
using CsMath = DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Components.Load
{
    /// <summary>
    /// Line load component
    /// </summary>
    public class CSLineLoadComponent : Pangolin.Components.General.CSObjectCreatorComponent<LineLoad>
    {
        /// <summary>
        /// Passes the display name, nickname and description from the resource strings to the base
        /// creator, together with the category "Pangolin" and the subcategory "05 | Load".
        /// </summary>
        public CSLineLoadComponent() : base(
            Pangolin.Resources.Strings.Loads.LineLoad.LineLoadComponent_Name,
            Pangolin.Resources.Strings.Loads.LineLoad.LineLoadNick,
            Pangolin.Resources.Strings.Loads.LineLoad.LineLoadComponent_Desc,
            "Pangolin",
            "05 | Load")
        {
        }

        ///<inheritdoc/>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LineLoadComponent;

        ///<inheritdoc/>
        public override Guid ComponentGuid => new Guid("d18c3666-297b-40a6-a66e-9aab208a0f86");

        ///<inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The count always holds the index of the parameter just added, so that Optional can
            // be set on it. This registration order defines the indices that SolveInstanceDerived
            // reads with count++, so moving one input means changing both methods.
            int count = 0;
            pManager.AddTextParameter(
                "Name",
                "N",
                "Name of the created Line load.",
                GH_ParamAccess.item,
                ""
                );
            count++;
            pManager.AddParameter(
                new CSLoadCaseParam(),
                "LoadCase",
                "LC",
                "The Case which this load should belong to.",
                GH_ParamAccess.item
                );
            count++;
            pManager.AddParameter(
                new CSStructuralObjectParam(),
                "StructuralObject",
                "SO",
                "The structural object on which this load should act.",
                GH_ParamAccess.item
                );
            count++;
            pManager.AddParameter(
                new CSEdgeParam(),
                "ActionEdge",
                "AE",
                "The edge on which this load should act. Note: only taken into account in case of structural plates. In case of structural beams, the load always acts on the beam's reference edge.",
                GH_ParamAccess.item
                );
            // ActionEdge is optional because beams ignore it. For plates a missing edge is
            // rejected later with an error, not here.
            pManager[count].Optional = true;
            count++;
            // The direction type defaults to Global, so the CoordinateSystem input is only used
            // when UserCoordSys is picked.
            AddEnumParam<Constants.eDirectionType>(
                pManager,
                count,
                "DirectionType",
                "DT",
                "Load direction type: Global=global coord sys, Local=structural object's coord sys, User=provided coord sys in next param, Projection=the force is projected onto the global coordinate system (eg EN snow load).",
                GH_ParamAccess.item,
                Constants.eDirectionType.Global
                );
            count++;
            pManager.AddPlaneParameter(
                "CoordinateSystem",
                "CS",
                "The coordinate system in which the load is interpreted. Note: Only taken into account if DirectionType is set to UserCoordinateSystem. The provided coordinate system will be projected so that it's X axis is tangential to the referenced edge's X axis.",
                GH_ParamAccess.item
                );
            // The plane is optional. When it is missing, SolveInstanceDerived sees Plane.Unset and
            // warns or falls back to WorldXY depending on the direction type.
            pManager[count].Optional = true;
            count++;
            pManager.AddNumberParameter(
                "X1 [kN/m]",
                "X1",
                "Force in kN/m -s acting along the x axis, at the line load's start point.",
                GH_ParamAccess.item,
                0
                );
            count++;
            pManager.AddNumberParameter(
                "Y1 [kN/m]",
                "Y1",
                "Force in kN/m -s acting along the y axis, at the line load's start point.",
                GH_ParamAccess.item,
                0
                );
            count++;
            pManager.AddNumberParameter(
                "Z1 [kN/m]",
                "Z1",
                "Force in kN/m -s acting along the z axis, at the line load's start point.",
                GH_ParamAccess.item,
                0
                );
            count++;
            pManager.AddNumberParameter(
                "X2 [kN/m]",
                "X2",
                "Force in kN/m -s acting along the x axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.",
                GH_ParamAccess.item
                );
            // The end forces get no default value, so an empty input leaves the NaN sentinel set
            // in SolveInstanceDerived untouched. That lets the code tell "not given" apart from an
            // explicit 0.
            pManager[count].Optional = true;
            count++;
            pManager.AddNumberParameter(
                "Y2 [kN/m]",
                "Y2",
                "Force in kN/m -s acting along the y axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.",
                GH_ParamAccess.item
                );
            pManager[count].Optional = true;
            count++;
            pManager.AddNumberParameter(
                "Z2 [kN/m]",
                "Z2",
                "Force in kN/m -s acting along the z axis, at the line load's end point. If left empty, the load will be constant along the edge. If specified, the load will linearly change from the start to the endpoint.",
                GH_ParamAccess.item
                );
            pManager[count].Optional = true;
            count++;
            // Defaults to 1. A value of 0 is rejected during solving because it would cancel every
            // force.
            pManager.AddNumberParameter(
                "Multiplier",
                "Mul",
                "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.",
                GH_ParamAccess.item,
                1
                );
            count++;
            AddEnumParam(
                pManager,
                count,
                "Eccentricity type",
                "E",
                "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.",
                GH_ParamAccess.item,
                Constants.eEccType.EccType_C
                );
            count++;
            pManager.AddNumberParameter(
                "EccentricityY [mm]",
                "EY",
                "Eccentricity in Y direction.",
                GH_ParamAccess.item,
                0
                );
            count++;
            pManager.AddNumberParameter(
                "EccentricityZ [mm]",
                "EZ",
                "Eccentricity in Z direction.",
                GH_ParamAccess.item,
                0
                );
            count++;
            // End1's choices come from the nested eEndNotRelative enum (EndA, EndB). End2 is
            // registered with Constants.eEnd instead.
            AddEnumParam(
                pManager,
                count,
                "End1",
                "E1",
                "From which end is the line load startpoint offset by the Pos1 distance below.",
                GH_ParamAccess.item,
                eEndNotRelative.EndA
                );
            count++;
            pManager.AddNumberParameter(
                "Pos1 [mm]",
                "P1",
                "Offset position of the line load's startpoint, as measured from the end specified by End1, in mm-s.",
                GH_ParamAccess.item,
                0
                );
            count++;
            AddEnumParam(
                pManager,
                count,
                "End2",
                "E2",
                "From which end is the line load endpoint offset by the Pos2 distance below. Note: the endpoint can be relative to the startpoint.",
                GH_ParamAccess.item,
                Constants.eEnd.EndB
                );
            count++;
            pManager.AddNumberParameter(
                "Pos2 [mm]",
                "P2",
                "Offset position of the line load's endpoint, as measured from the end specified by End2, in mm-s.",
                GH_ParamAccess.item,
                0
                );
            count++;
        }



        ///<inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // One LineLoad is produced per solve iteration, matching the single LineLoadType
            // returned by SolveInstanceDerived.
            pManager.AddParameter(
                new CSLineLoadParam(),
                "CSLineLoad",
                "LL",
                "The created NorroRex Line Load.",
                GH_ParamAccess.item
                );
        }

        ///<inheritdoc/>
        protected override GH_Goo<LineLoad> SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            LoadCaseType cType = null;
            CSStructuralObjectType structObjType = null;
            CSEdgeType actionEdgeTypeIn = null;
            Constants.eDirectionType directionType = Constants.eDirectionType.Global;
            Plane coordinateSystem = Plane.Unset;
            double X1 = 0;
            double Y1 = 0;
            double Z1 = 0;
            // The NaN defaults mark an end force as not supplied. After reading the inputs, each
            // NaN is replaced by the matching start value. For example, X1=5 with X2 empty gives
            // X2=5, a constant load, while X2=3 gives a load varying linearly from 5 to 3.
            double X2 = double.NaN;
            double Y2 = double.NaN;
            double Z2 = double.NaN;
            double m = 0;
            Constants.eEnd e1 = Constants.eEnd.EndA;
            Constants.eEnd e2 = Constants.eEnd.EndB;
            double pos1 = 0;
            double pos2 = 0;
            double eccY = 0;
            double eccZ = 0;
            Constants.eEccType eccType = Constants.eEccType.EccType_C;

            // Reads inputs in the same order they were registered. A required input that fails to
            // read makes the solve return null. The optional ones (ActionEdge, CoordinateSystem,
            // X2, Y2, Z2) are read without checking the result, so their defaults survive when
            // they are empty.
            int count = 0;
            // Get input values
            if (!DA.GetData(count++, ref name)) { return null; }
            if (!DA.GetData(count++, ref cType)) { return null; }
            if (!DA.GetData(count++, ref structObjType)) { return null; }
            DA.GetData(count++, ref actionEdgeTypeIn);
            // GetEnumParam is the base helper for enum inputs. The label string identifies the
            // input in any message it reports.
            if (!GetEnumParam(count++, out directionType, DA, "DirectionType, DT")) { return null; }
            DA.GetData(count++, ref coordinateSystem);
            if (!DA.GetData(count++, ref X1)) { return null; }
            if (!DA.GetData(count++, ref Y1)) { return null; }
            if (!DA.GetData(count++, ref Z1)) { return null; }
            DA.GetData(count++, ref X2);
            DA.GetData(count++, ref Y2);
            DA.GetData(count++, ref Z2);
            if (!DA.GetData(count++, ref m)) { return null; }
            if (!GetEnumParam(count++, out eccType, DA, "Eccentricity Type, E")) { return null; }
            if (!DA.GetData(count++, ref eccY)) { return null; }
            if (!DA.GetData(count++, ref eccZ)) { return null; }
            if (!GetEnumParam(count++, out e1, DA, "End1, E1")) { return null; }
            if (!DA.GetData(count++, ref pos1)) { return null; }
            if (!GetEnumParam(count++, out e2, DA, "End2, E2")) { return null; }
            if (!DA.GetData(count++, ref pos2)) { return null; }

            // Make sure some values are well set
            X2 = double.IsNaN(X2) ? X1 : X2;
            Y2 = double.IsNaN(Y2) ? Y1 : Y2;
            Z2 = double.IsNaN(Z2) ? Z1 : Z2;

            // Select values
            LoadCase loadCase = cType.Value;
            IStructuralObject structObj = structObjType.Value;
            // Uses a null-conditional because ActionEdge is optional and may not have been read.
            IEdge actionEdge = actionEdgeTypeIn?.Value;

            // Coordinate system & overall loadtype handling
            if (directionType == Constants.eDirectionType.Local && coordinateSystem != Plane.Unset)
            {
                // Plane.Unset is the marker for "no plane supplied". These branches only warn when
                // a plane was given but the direction type ignores it, and they do not change the
                // plane.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the structural object's local coordinate system. On iteration: " + DA.Iteration);
            }
            else if (directionType == Constants.eDirectionType.Global && coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use the Global coordinate system. On iteration: " + DA.Iteration);
            }
            else if (directionType == Constants.eDirectionType.Projected && coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the provided coordinate system is not taken into account, because the DirectionType is set to use Global Projection. On iteration: " + DA.Iteration);
            }
            else if (directionType == Constants.eDirectionType.UserCoordSys && coordinateSystem == Plane.Unset)
            {
                // UserCoordSys with no plane does not fail: the load continues with the world XY
                // plane.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: DirectionType is set to UserCoordinateSystem, but no coordinate system was provided. Global coordinate system is substituted as a fallback. On iteration: " + DA.Iteration);
                coordinateSystem = Plane.WorldXY;
            }

            // Check inputs
            if (structObj is Beam beam) // Structural beam
            {
                // For beams a supplied edge is ignored with a warning; the load always uses the
                // beam's own edge.
                if (actionEdge != null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Warning: Provided edge is only taken into account in case of structural plates. In case of structural beams, the line load always acts on the beam's reference edge. On iteration: {DA.Iteration}");
                }
                // Whatever edge was supplied, a beam load is always placed on the beam's own Edge.
                actionEdge = beam.Edge;
            }
            else if (structObj is Plate plate) // Structural Plate
            {
                // A plate has no single reference edge, so without a supplied edge the load cannot
                // be placed and the iteration ends.
                if (actionEdge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: You must specify the edge on the plate on which the line load is acting. On iteration: {DA.Iteration}");
                    return null;
                }

                // First create polygon
                var polyType = new CSPolygonType(plate.Polygon);

                // Then cast it to a Grasshopper surface
                GH_Surface polySrf = null;
                // Converts the plate's polygon to a Grasshopper surface so the supplied curve can
                // be intersected with it. If this cast fails, or the edge cast or intersection
                // below fails, the supplied edge is kept unchanged.
                if (polyType.CastTo(ref polySrf))
                {
                    // If the user provided arc or line is overlapping with the edge, we can work with it
                    // Then cast the provided edge to grasshopper curve
                    GH_Curve providedEdge = null;
                    // CurveBrep with tolerance 0.0001 returns the overlapping curve pieces in
                    // crvs. A curve that only crosses the surface yields points but no curves, so
                    // it ends up in the "no overlap" branch.
                    if (actionEdgeTypeIn.CastTo(ref providedEdge)
                        && Rhino.Geometry.Intersect.Intersection.CurveBrep(providedEdge.Value, polySrf.Value, 0.0001, out Curve[] crvs, out Point3d[] pts))
                    {
                        // Check if we got a single intersection curve
                        if (crvs.Count() == 1)
                        {
                            // There is exactly one overlap. If it equals the supplied curve
                            // geometrically, the supplied edge is used as is. Otherwise only the
                            // overlapping part is turned into a new edge.
                            var overlappingCrv = crvs[0];
                            // Check if the curves are equal
                            if (GeometryBase.GeometryEquals(overlappingCrv, providedEdge.Value))
                            {
                                // Everything's fine, just add the line load
                                actionEdge = actionEdgeTypeIn.Value;
                            }
                            else // Curves are different, only some parts of the edge are on the plate
                            {
                                // The new edge is owned by InstanceGuid. A straight overlap
                                // becomes a Line between its end points, and a curved one is tried
                                // as an arc.
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"The provided edge was not completely on the plate surface. Created Line Load with new edge created from the overlapping part. On iteration: {DA.Iteration}");
                                
                                // We should create a new edge from the overlapping curve
                                
                                // First check if the curve is linear or not
                                if (overlappingCrv.IsLinear())
                                {
                                    // Linear curve -> Line
                                    actionEdge = new DalraVan.ModelObjects.Geometry.Line(Util.Adapter.Point3dToPoint3d(overlappingCrv.PointAtStart), Util.Adapter.Point3dToPoint3d(overlappingCrv.PointAtEnd), InstanceGuid);

                                }
                                else
                                {
                                    // A non-linear overlap is accepted only if it fits an arc
                                    // within 0.0001. Its radius, start and end angles and plane
                                    // are then carried over into a new Arc.
                                    if (overlappingCrv.TryGetArc(out var resultingArc, 0.0001))
                                    {
                                        // Arc
                                        actionEdge = new DalraVan.ModelObjects.Geometry.Arc(resultingArc.Radius, resultingArc.StartAngle, resultingArc.EndAngle, Util.Adapter.PlaneToPlane(resultingArc.Plane), InstanceGuid, false);
                                    }
                                    else
                                    {
                                        // The overlap is neither straight nor an arc, so no edge
                                        // can be built from it and the iteration ends.
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: could not correctly convert the overlapping curve segment into a new CSEdge object. On iteration: {DA.Iteration}");
                                        return null;
                                    }
                                    
                                }
                            } 
                        }
                        else if(crvs.Count() > 1) // we have multiple separated overlaps
                        {
                            // Two or more separate overlaps are rejected instead of picking one.
                            // The message points the user to splitting the curve first.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the provided edge has multiple separated overlaps on the plate surface. If you wish to add a line load on all the separate overlapping parts, pre-divide the line. On iteration: {DA.Iteration}");

                            return null;
                        }
                        else // there is no overlap between the edge and the plate
                        {
                            // An empty overlap list means the curve touches the plate at most at
                            // points.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the provided edge does not overlap the supported Plate. On iteration: {DA.Iteration}");

                            return null;
                        }
                    }
                }
                
                // Last guard before building the load, so that the plate path never continues
                // without an edge.
                if (actionEdge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not acquire correct overlapping edge with the provided plate. On iteration: {DA.Iteration}");

                    return null;
                }
                // Finally, check eccentricites, because they don't apply to plates
                if (eccY != 0 || eccZ != 0 || eccType != Constants.eEccType.EccType_C)
                {
                    // The warning fires when any eccentricity input differs from its default
                    // (EY=0, EZ=0, type EccType_C). The values are still stored on the load.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"In case of plates, the eccentricities are not taken into account. On iteration: {DA.Iteration}");
                }


            }
            else
            {
                // Only Beam and Plate are handled, so any other structural object stops the solve
                // with an exception rather than a runtime message.
                throw new NotImplementedException($"Structural object of this type is not implemented: {structObj.GetType()?.ToString()} On iteration: {DA.Iteration}");
            }


            // Check values
            if (X1 == 0 && Y1 == 0 && Z1 == 0 && X2 == 0 && Y2 == 0 && Z2 == 0)
            {
                // The check runs after the end values are filled in. So with X1, Y1 and Z1 all 0
                // and the ends left empty, all six values are 0 and the load is rejected.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"No load provided! On iteration: {DA.Iteration}");
                return null;
            }
            if (m == 0)
            {
                // Since the multiplier scales every force, 0 would make any load empty.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Multiplier is 0, zeroing out all the provided forces! On iteration: {DA.Iteration}");
                return null;
            }



            // Everything is fine, create (or modify) the instance
            LineLoad lLoad;
            // When this component already owns an object at modifyIndex, that LineLoad is updated
            // in place and modifyIndex moves on to the next one. Otherwise a new LineLoad is built
            // from the same values.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // The owned object at this index must belong to this component instance. A
                // different owner GUID stops the solve with an exception instead of changing
                // another component's object.
                if (((IOwnedObject)ownedCSObjects[modifyIndex]).OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                // Get an alias of the object to modify
                lLoad = (LineLoad)ownedCSObjects[modifyIndex++];
                // Every input value is copied onto the existing object, so it ends up in the same
                // state a new LineLoad built from these inputs would have.
                lLoad.Name = name;
                lLoad.LoadCase = loadCase;
                lLoad.StructuralObject = structObj;
                lLoad.Edge = actionEdge;
                lLoad.DirectionType = directionType;
                lLoad.Edge = actionEdge;
                lLoad.X1 = X1;
                lLoad.Y1 = Y1;
                lLoad.Z1 = Z1;
                lLoad.X2 = X2;
                lLoad.Y2 = Y2;
                lLoad.Z2 = Z2;
                lLoad.Multiplier = m;
                lLoad.End1 = e1;
                lLoad.End2 = e2;
                lLoad.Pos1 = pos1;
                lLoad.Pos2 = pos2;
                lLoad.EccType = eccType;
                lLoad.EccY = eccY;
                lLoad.EccZ = eccZ;
            }
            else
            {
                // The constructor takes every value except the user plane, which is set separately
                // below.
                lLoad = new LineLoad(loadCase, structObj, actionEdge, X1, Y1, Z1, X2, Y2, Z2, m, e1, e2, pos1, pos2, eccType, eccY, eccZ, directionType, name);
            }

            // Stamps the load with this component's InstanceGuid, the value the owner check
            // compares against when the object is reused.
            lLoad.SetOwnerGuid(InstanceGuid, true);

            // Set the coordinate system, if necessery
            if (directionType == Constants.eDirectionType.UserCoordSys)
            {
                coordinateSystem = coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem;
                // Only UserCoordSys loads receive a plane. The Rhino plane is converted to the
                // model's plane type first.
                lLoad.SetUserCoordinateSystem(Util.Adapter.PlaneToPlane(coordinateSystem));
            }

            // Check the correct positoning of the start and of the end
            CsMath.Point3D start = default;
            CsMath.Point3D end = default;
            // The real start and end points are computed from End1/Pos1 and End2/Pos2 on the
            // stored edge. If either one cannot be computed, the load is rejected.
            if (!lLoad.TryGetRealStartPoint(out start) || !lLoad.TryGetRealEndPoint(out end))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: invalid end positions. On iteration: {DA.Iteration}");
                return null;
            }
            GH_Curve crv = null;
            // Turns the chosen edge back into a Rhino curve so the computed points can be located
            // on it.
            if (!CSEdgeType.CreateCSEdgeType(actionEdge).CastTo(ref crv))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: could not check end positions. On iteration: {DA.Iteration}");
                return null;
            }
            var curve = crv.Value;
            // ClosestPoint with a maximum distance of 0.0001 fails when the point lies farther
            // than that from the curve. So a start point pushed off the edge by Pos1 is rejected,
            // and param1 holds its curve parameter.
            if (!curve.ClosestPoint(Util.Adapter.Point3dToPoint3d(start), out double param1, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: End1 and Pos1 defines an invalid start point On iteration: {DA.Iteration}");
                return null;
            }
            // The end point is checked the same way, giving param2.
            if (!curve.ClosestPoint(Util.Adapter.Point3dToPoint3d(end), out double param2, 0.0001))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: End2 and Pos2 defines an invalid end point On iteration: {DA.Iteration}");
                return null;
            }
            // The start must come strictly before the end along the curve. For example, on an edge
            // with domain 0 to 1, start 0.7 and end 0.3 fails, and equal parameters (a zero-length
            // load) fail too.
            if (param1 >= param2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the start point computed from End1 and Pos1 must come before the end point computed from End2 and Pos2 On iteration: {DA.Iteration}");
                return null;
            }
            

            // The validated load is wrapped for the CSLineLoad output.
            return new LineLoadType(lLoad);
        }

        /// <summary>
        /// Lists only EndA and EndB. It is used as the type of the End1 input when that input is
        /// registered.
        /// </summary>
        public enum eEndNotRelative { EndA, EndB }
    }
}
