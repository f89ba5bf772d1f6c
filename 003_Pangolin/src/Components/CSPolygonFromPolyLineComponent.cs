/*
 * Turns a closed, planar, non-self-intersecting Rhino curve and optional hole curves into a
 * Polygon made of line and arc edges. The main curve is split into segments and each segment is
 * turned into an Arc or Line edge, and a planar Brep is built from that curve. Each hole is
 * checked the same way and must lie wholly on the current Brep. An accepted hole is added to the
 * curve set and the Brep is rebuilt, so later holes are tested against a surface already cut by
 * earlier ones. Each hole's segments then become a hole-type Polygon, and the result either
 * updates an object held in ownedCSObjects or is newly built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;

namespace Pangolin.Components
{

    /// <summary>
    /// Creates a new polygon object in NorroRex.
    /// </summary>
    public class CSPolygonFromPolyLineComponent : BaseCSLayeredComponent<Polygon>
    {
        /// <summary>
        ///     Each implementation of GH_Component must provide a public
        ///     constructor without any arguments.
        ///     Category represents the Tab in which the component will appear,
        ///     Subcategory the panel. If you use non-existing tab or panel names,
        ///     new tabs/panels will automatically be created.
        /// </summary>
        public CSPolygonFromPolyLineComponent() : base(Resources.Strings.Geometry.Polygon.PolygonFromPolylineComponent_Name,
                 Resources.Strings.Geometry.Polygon.Polygon_Nick,
                 Resources.Strings.Geometry.Polygon.PolygonFromPolylineComponent_Description, "Pangolin", "01 | Geometry") { }

        /// <summary>
        /// nextIndex is the first free index after the inputs added by the layered base, so after
        /// one increment pManager[nextIndex] is the Hole parameter.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddCurveParameter("Polyline", "P", "Standard Rhino polyline curve", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddCurveParameter("Hole", "H", "Standard Rhino polyline curve", GH_ParamAccess.list);
            pManager[nextIndex].Optional = true;
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Parameters.CSPolygonParam(), Resources.Strings.Geometry.Polygon.Polygon_Name, Resources.Strings.Geometry.Polygon.Polygon_Nick, Resources.Strings.Geometry.Polygon.Polygon_Description, GH_ParamAccess.item);
        }

        /// <summary>
        /// nextInput starts after the base-class inputs, and reads must follow the registration
        /// order; any failed check returns null.
        /// </summary>
        protected override GH_Goo<Polygon>? SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            _ = modifyIndex;

            Curve? mainCrv = null;

            List<Curve> holeCrvList = new List<Curve>();

            if (!DA.GetData(nextInput++, ref mainCrv))
            {
                return null;
            }

            // Holes are optional; an empty list skips the hole loop entirely.
            DA.GetDataList(nextInput++, holeCrvList);

            // The checks run in order: closed, then planar at the default tolerance, then
            // self-intersection at 0.0001.
            if(mainCrv!.IsClosed is false)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be closed: {DA.Iteration}");
                return null;
            }

            if (!mainCrv.IsPlanar())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be planar: {DA.Iteration}");
                return null;
            }

            if (Rhino.Geometry.Intersect.Intersection.CurveSelf(mainCrv, 0.0001).Count > 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must not self intersect: {DA.Iteration}");
                return null;
            }

            List<Curve> curveSegmentList = new List<Curve>();

            if (!Util.Geometry.CurveSegments(curveSegmentList, mainCrv, true))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: could not subdivide contour curve: {DA.Iteration}");
                return null;
            }

            List<IEdge> edges = new List<IEdge>();

            foreach (Curve crv in curveSegmentList)
            {
                Grasshopper.Kernel.Types.GH_Curve ghCrv = new Grasshopper.Kernel.Types.GH_Curve(crv);

                Grasshopper.Kernel.Types.GH_Arc ghArc = new Grasshopper.Kernel.Types.GH_Arc();
                Grasshopper.Kernel.Types.GH_Line ghLine = new Grasshopper.Kernel.Types.GH_Line();


                // create edgeObject
                if (crv.IsArc() && (ghCrv.CastTo(ref ghArc) || ghArc.CastFrom(crv)))
                {
                    Rhino.Geometry.Arc arc = ghArc.Value;
                    DalraVan.ModelObjects.Geometry.Arc norroRexArc = new DalraVan.ModelObjects.Geometry.Arc(arc.Radius, arc.StartAngle, arc.EndAngle, Pangolin.Util.Adapter.PlaneToPlane(arc.Plane), false);
                    edges.Add(norroRexArc);
                }
                else if (crv.IsLinear() && (ghCrv.CastTo(ref ghLine) || ghLine.CastFrom(crv)))
                {
                    Rhino.Geometry.Line line = ghLine.Value;
                    DalraVan.ModelObjects.Geometry.Line norroRexLine = new DalraVan.ModelObjects.Geometry.Line(Pangolin.Util.Adapter.Point3dToPoint3d(line.From), Util.Adapter.Point3dToPoint3d(line.To));
                    edges.Add(norroRexLine);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: curve must be made of only lines and circle-arcs: {DA.Iteration}");
                    return null;
                }
            }


            // mainCurveCopy grows by one curve for each accepted hole, and breps is rebuilt from
            // it with tolerance 0.01.
            List<Curve> mainCurveCopy = new List<Curve>() { mainCrv };
            var breps = Brep.CreatePlanarBreps(mainCurveCopy, 0.01);

            List<Polygon> holes = new List<Polygon>();

            foreach (Curve? holeCrv in holeCrvList)
            {
                // Exactly one Brep is required; this check is made only when at least one hole is
                // given.
                if(breps.Length != 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not construct a single surface from provided curves.");
                    return null;
                }

                Brep brep = breps[0];

                // A null hole only warns and is skipped, and the remaining holes are still
                // processed.
                if(holeCrv is null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Warning: hole is null.{DA.Iteration}");
                    continue;
                }
                List<IEdge> holeEdges = new List<IEdge>();

                if (holeCrv.IsClosed is false)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must be closed: {DA.Iteration}");
                    return null;
                }

                // The hole uses an explicit planarity tolerance of 0.0001, unlike the main curve.
                if (!holeCrv.IsPlanar(0.0001))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must be planar: {DA.Iteration}");
                    return null;
                }

                if (Rhino.Geometry.Intersect.Intersection.CurveSelf(holeCrv, 0.0001).Count > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole must not self intersect: {DA.Iteration}");
                    return null;
                }


                // check if curve overlaps
                if (Rhino.Geometry.Intersect.Intersection.CurveBrep(holeCrv, brep, 0.0001, out var c, out var p))
                {
                    // Example: a hole of length 2.0 whose overlap with the Brep is a single curve
                    // of length 2.0 (within 0.0001) is accepted; a hole crossing the outer
                    // boundary gives a shorter overlap or several pieces, so it is rejected.
                    if (c.Length == 1 && MathUtil.EqualsWithTolerance(holeCrv.GetLength(), c[0].GetLength(), 0.0001))
                    {
                        mainCurveCopy.Add(holeCrv);
                        breps = Brep.CreatePlanarBreps(mainCurveCopy, 0.01);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Hole does not completely overlap the polygon surface.");
                        return null;
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not determine if the provided hole is on the polygon surface.");
                    return null;
                }

                List<Curve> curveSegments = new List<Curve>();

                if (!Util.Geometry.CurveSegments(curveSegments, holeCrv, true))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not digest hole curves: {DA.Iteration}");
                    return null;
                }

                // create edges
                foreach (Curve? crv in curveSegments)
                {

                    
                    Grasshopper.Kernel.Types.GH_Line ghLine = new Grasshopper.Kernel.Types.GH_Line();

                    Grasshopper.Kernel.Types.GH_Arc ghArc = new Grasshopper.Kernel.Types.GH_Arc();
                    // Because of short-circuiting, TryGetArc fills arc only when both casts fail;
                    // otherwise arc stays Unset and ghArc keeps the cast result.
                    Rhino.Geometry.Arc arc = Rhino.Geometry.Arc.Unset;

                    Grasshopper.Kernel.Types.GH_Curve ghCrv = new Grasshopper.Kernel.Types.GH_Curve(crv);

                    if (crv.IsArc() && (
                                        (ghCrv.CastTo(ref ghArc) || ghArc.CastFrom(crv)) ||
                                        crv.TryGetArc(out arc, 0.0001)
                                        ))
                    {
                        if(arc.IsValid)
                        {
                            ghArc.Value = arc;
                        }

                        // A segment becomes an arc edge only when ghArc ends up valid.
                        if (ghArc.IsValid)
                        {
                            DalraVan.ModelObjects.Geometry.Arc norroRexArc = new DalraVan.ModelObjects.Geometry.Arc(ghArc.Value.Radius, ghArc.Value.StartAngle, ghArc.Value.EndAngle, Pangolin.Util.Adapter.PlaneToPlane(ghArc.Value.Plane), false);
                            holeEdges.Add(norroRexArc);
                        }
                    }
                    else if (crv.IsLinear() && (ghCrv.CastTo(ref ghLine) || ghLine.CastFrom(crv)))
                    {
                        DalraVan.ModelObjects.Geometry.Line norroRexLine = new DalraVan.ModelObjects.Geometry.Line(Pangolin.Util.Adapter.Point3dToPoint3d(ghLine.Value.From), Util.Adapter.Point3dToPoint3d(ghLine.Value.To));
                        holeEdges.Add(norroRexLine);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: hole curve must be made of only lines and circle-arcs: {DA.Iteration}");
                        return null;
                    }
                }

                // Each hole becomes its own polygon of hole type, owned by this component's
                // instance.
                Polygon poly = new Polygon(holeEdges, InstanceGuid, POLYGON_type.hole);
                holes.Add(poly);
            }

            Polygon polygon;
            // The reused polygon gets its edges and holes replaced, not appended to, and
            // modifyIndex moves on to the next held object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                polygon = (Polygon)ownedCSObjects[modifyIndex++];
                polygon.SetEdges(edges);
                polygon.SetHoles(holes);
            }
            else
            {
                polygon = new Polygon(edges, holes, InstanceGuid);
            }

            // The owner is set on both the reused and the new polygon.
            polygon.SetOwnerGuid(InstanceGuid);
            
            return new DataTypes.CSPolygonType(polygon);
        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.PolygonFromPolylineComponent;

        /// <summary>
        /// The fixed identifier keeps the component's identity the same across sessions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e8b2ef3f-fa6d-4432-903a-bc8f0dc1f5e8");
    }
}
