/*
 * Builds a line support that ties an edge-type support model to an edge of a structural plate or
 * beam, and outputs it wrapped in a SupportEdgeType. The support also carries a coordinate system
 * and eccentricities. RegisterInputParams sets nine inputs, and SolveInstanceDerived reads them
 * back in the same order by an incrementing index. For a plate, the supplied edge is intersected
 * with the plate surface and only a single overlap is accepted: the edge is kept when the overlap
 * matches it whole, otherwise a line or arc is rebuilt from the overlap. For a beam, the beam's
 * own edge is used. Owned objects at modifyIndex are updated in place before new ones are made.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Util;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Constants;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components
{
    public class SupportEdgeComponent : CSObjectCreatorComponent<SupportEdge>
    {
        public SupportEdgeComponent() : base(Resources.Strings.Struct.Edge.SupportEdgeComponent_Name, Resources.Strings.Struct.Edge.SupportEdgeNick, Resources.Strings.Struct.Edge.SupportEdgeComponent_Desc, "Pangolin", "04 | Structural") { }
        public override Guid ComponentGuid => new Guid("00ebe2c2-742e-49c3-a73c-e19fb9cae50b");
        protected override Bitmap Icon => Properties.Resources.EdgeSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // index counts slots so that the enum input lands at slot 5 and the optional edge
            // input at slot 8.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support edge. If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            index++;
            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            index++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            index++;
            // Defaults to WorldXY. SolveInstanceDerived treats an unchanged WorldXY as the global
            // system.
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the reference edge's local coordinate system, Specify true for \"Use Local Coordinate System\".", GH_ParamAccess.item, Plane.WorldXY);
            index++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the reference edge's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            index++;
            AddEnumParam<eEccType>(pManager, index, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc. Only relevant if the supported structural member is a beam.", GH_ParamAccess.item, eEccType.EccType_C);
            index++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
            index++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
            index++;
            pManager.AddParameter(new CSEdgeParam(), "Supported IEdge", "SE", "The edge to be supported. Only relevant in case of plate members. In case of structural beams, always the whole beam reference edge is used.", GH_ParamAccess.item);
            // Only this input may be left empty, since beams ignore it. Plates check for it at
            // solve time.
            pManager[index].Optional = true;
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportEdgeParam(), Resources.Strings.Struct.Edge.SupportEdgeNick, "SE", "The created NorroRex support edge.", GH_ParamAccess.item);
        }

        protected override GH_Goo<SupportEdge> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            CSStructuralObjectType objType = null;
            SupportType supportType = null;
            Plane plane = Plane.WorldXY;
            bool LCS = false;
            eEccType eccType = eEccType.EccType_C;
            double eccY = 0, eccZ = 0;
            CSEdgeType supEdgeType = null;

            // Reads the inputs in registration order. A failed read of any required input returns
            // null, so no edge support is made for that iteration.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref objType)) return null;
            if (!DA.GetData(index++, ref supportType)) return null;
            if (!DA.GetData(index++, ref plane)) return null;
            if (!DA.GetData(index++, ref LCS)) return null;
            if (!GetEnumParam(index++, out eccType, DA, "Eccentricity Type, E")) return null;
            if (!DA.GetData(index++, ref eccY)) return null;
            if (!DA.GetData(index++, ref eccZ)) return null;
            // The result of this optional read is ignored. A missing edge leaves supEdgeType null,
            // which the plate branch then reports.
            DA.GetData(index++, ref supEdgeType);

            DalraVan.ModelObjects.Geometry.IEdge baseEdge = null;
            IStructuralObject obj = objType.Value;
            if (obj is Plate plate)
            {
                if (supEdgeType == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Support edges supporting Structural Plates must specify the edge they support!");
                    return null;
                }

                GH_Surface plateSrfGoo = null;
                // Both casts and the intersection must succeed for baseEdge to be set. If any of
                // them fails, the block is skipped and the null check below reports the error.
                if (objType.CastTo(ref plateSrfGoo))
                {
                    GH_Curve supportCrvGooo = null;
                    // CurveBrep with a tolerance of 0.0001 returns the pieces of the curve that
                    // lie on the plate. Only outputCurves is used here; the points are not.
                    if (supEdgeType.CastTo(ref supportCrvGooo) &&
                        Rhino.Geometry.Intersect.Intersection.CurveBrep(supportCrvGooo.Value, plateSrfGoo.Value, 0.0001, out Rhino.Geometry.Curve[] outputCurves, out Rhino.Geometry.Point3d[] outputPoints))
                    {
                        // Exactly one overlapping piece is accepted. Zero or several pieces go to
                        // the error branch below.
                        if (outputCurves.Count() == 1)
                        {
                            Curve crv = outputCurves[0];

                            // Geometric equality with the input means the whole edge lies on the
                            // plate, so the supplied edge object is kept as it is.
                            if (Rhino.Geometry.GeometryBase.GeometryEquals(crv, supportCrvGooo.Value))
                            {
                                baseEdge = supEdgeType.Value;
                                // then we're good.
                            }
                            else
                            {
                                // DA.Iteration identifies which data item had its edge trimmed.
                                // The overlap is rebuilt as a line if it is straight, or as an arc
                                // if it fits one within 0.0001, with the start and end angles
                                // taken from the fitted arc.
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided edge was not completely on the plate surface. Created Line Support with new edge created from the overlapping part. On iteration: " + DA.Iteration);
                                // then we need to create a new IEdge :(
                                if (crv.IsLinear()) baseEdge = new global::DalraVan.ModelObjects.Geometry.Line(crv.PointAtStart.Point3dToPoint3d(), crv.PointAtEnd.Point3dToPoint3d(), InstanceGuid);
                                else if (crv.TryGetArc(out Rhino.Geometry.Arc newArc, 0.0001)) baseEdge = new global::DalraVan.ModelObjects.Geometry.Arc(newArc.Radius, newArc.StartAngle, newArc.EndAngle, newArc.Plane.PlaneToPlane(), InstanceGuid, false);
                                else
                                {
                                    // Reached when the overlap is neither straight nor an arc
                                    // within tolerance, for example a free-form piece. Only line
                                    // and arc edges are built here.
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not correctly convert the overlapping curve segment into a new CSEdge object.");
                                    return null;
                                }
                            }
                            
                        }
                        else
                        {
                            // More than one piece means the edge lies on the plate in separate
                            // runs. Zero pieces means there is no overlap at all.
                            if (outputCurves.Count() > 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge has multiple separated overlaps on the plate surface. If you wish to add an edge support on all the separate overlapping parts, pre-divide the line.");
                            else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the provided edge does not overlap the supported Plate.");
                            return null;
                        }
                    }
                }
                // Catches every path above that left baseEdge unset, such as a failed cast or an
                // intersection that returned false.
                if (baseEdge == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Could not acquire correct overlapping edge with the provided plate.");
                    return null;
                }
            }
            else if (obj is Beam beam)
            {
                // A supplied edge is ignored for beams, and this raises a warning rather than an
                // error.
                if (supEdgeType != null) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided supported edge is only taken into account on Structural Plates. In case of a beam, the beam's reference edge is the supported edge.");
                baseEdge = beam.Edge;
            }

            Support support = supportType.Value;
            // The support model must have been created as an edge type. Point and surface models
            // are rejected.
            if (support.SupportType != eSupportType.SupportEdge)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportEdge type.");
                return null;
            }

            // Use LCS takes precedence over the plane. Otherwise, only a plane equal to WorldXY,
            // origin included, counts as global. For example, LCS false with WorldXY moved up to z
            // = 3 gives UserCoordSys.
            eDirectionType supportDirType = LCS ? eDirectionType.Local : plane == Plane.WorldXY ? eDirectionType.Global : eDirectionType.UserCoordSys;

            SupportEdge outCSObj;
            // Reuse path: the object at modifyIndex must be owned by this instance, and its fields
            // are overwritten before modifyIndex advances. Otherwise a new object is constructed
            // with InstanceGuid.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                outCSObj = (SupportEdge)ownedCSObjects[modifyIndex++];
                outCSObj.Name = name;
                outCSObj.StructuralObject = obj;
                outCSObj.Edge = baseEdge;
                outCSObj.Support = support;
                outCSObj.CoordinateSystem = plane.PlaneToPlane();
                outCSObj.EccType = eccType;
                outCSObj.EccY = eccY;
                outCSObj.EccZ = eccZ;
                outCSObj.DirectionType = supportDirType;
            }
            else outCSObj = new SupportEdge(name, obj, baseEdge, support, plane.PlaneToPlane(), eccType, eccY, eccZ, supportDirType, InstanceGuid);
            // Wraps the result for the CSSupportEdgeParam output.
            return new SupportEdgeType(outCSObj);
        }
    }
}
