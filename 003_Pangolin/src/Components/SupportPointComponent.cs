/*
 * Builds a SupportPoint that ties a support model to a point on a beam or plate, with orientation
 * and eccentricity settings. It first checks that the support model is of point type. For a beam,
 * the point must lie exactly on the reference geometry, and the matching edge is kept. For a
 * plate, the point must lie within 0.0001 of its surface, and eccentricities are ignored. It then
 * picks the direction type and the coordinate plane: the member's local system, the supplied plane
 * or world XY. Finally it either updates the next previously owned SupportPoint in place or
 * constructs a new one owned by this component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.Struct.SupportPoint;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using System;

namespace Pangolin.Components
{
    /// <summary>
    /// Creates supports attached to beams (same as on the support interface, these are all-inclusive definition for a support of a beam, including position) 
    /// </summary>
    public class SupportPointComponent : CSObjectCreatorComponent<SupportPoint>
    {
        public SupportPointComponent()
            : base(SupportPointComponent_Name, SupportPointNick,
                   SupportPointComponent_Desc, "Pangolin", "04 | Structural")
        {
        }

        public override Guid ComponentGuid => new Guid("e7384ea4-77ed-4fe0-a950-1a9a074189d5");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PointSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs are read back by position in SolveInstanceDerived, so this order must stay in
            // step with the reads there.
            int i = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            i++;
            pManager.AddParameter(new CSStructuralObjectParam(), "Structural object", "SO", "The supported structural object.", GH_ParamAccess.item);
            i++;
            pManager.AddPointParameter("Position", "P", "Reference point on the structural member", GH_ParamAccess.item);
            i++;
            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            i++;
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the structural member's local coordinate system, Specify true for \"Use Local Coordinate System\" in that case, this is ignored.", GH_ParamAccess.item);
            // The plane is the only input marked optional and it has no default. When it is left
            // empty, the variable stays Plane.Unset, which later selects global directions.
            pManager[i].Optional = true;
            i++;
            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the structural member's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            i++;
            AddEnumParam<eEccType>(pManager, i, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, eEccType.EccType_C);
            i++;
            pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0);
            i++;
            pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0.0);
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportPointParam(), SupportPointNick, "SP", "The created NorroRex support point.", GH_ParamAccess.item);
        }

        protected override GH_Goo<SupportPoint> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int i = 0;

            // Data
            string name = null;
            CSStructuralObjectType cso = null;
            CSPointType cs_point = null;
            SupportType cs_support = null;
            // Plane.Unset serves as the "no plane supplied" marker for the direction type and
            // plane logic below.
            Rhino.Geometry.Plane coordinateSystem = Rhino.Geometry.Plane.Unset;
            bool useLCS = false;

            eEccType eccType = eEccType.EccType_C;
            double ecc_y = 0.0, ecc_z = 0.0;
            
            // Input
            #region Input
            if (!DA.GetData(i++, ref name)) return null;
            if (!DA.GetData(i++, ref cso)) return null;
            if (!DA.GetData(i++, ref cs_point)) return null;
            if (!DA.GetData(i++, ref cs_support)) return null;
            // The result is not checked because the plane is optional; a failed read leaves the
            // Unset marker in place.
            DA.GetData(i++, ref coordinateSystem);
            if (!DA.GetData(i++, ref useLCS)) return null;
            if (!GetEnumParam(i++, out eccType, DA, "Eccentricity Type, E")) return null;
            if (!DA.GetData(i++, ref ecc_y)) return null;
            if (!DA.GetData(i++, ref ecc_z)) return null;
            #endregion

            // These are the point and support model unwrapped from their Grasshopper wrappers;
            // every later check and the constructor use them.
            Point3D reference_point = cs_point.Value.Value;
            Support cs = cs_support.Value;
            
            // Check the support type
            if (cs.SupportType != eSupportType.SupportPoint)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of SupportPoint type.");
                return null;
            }


            var structural_object    = cso.Value;

            #region Get reference edge and input checks
            IEdge edge = null;
            // The type test decides which placement rule applies. Only beams set an edge, so for
            // plates the edge passed on stays null.
            if (cso.Value is Beam beam)
            {
                // A tolerance of 0.0 means the point must lie exactly on the reference geometry. A
                // point that is only nearly on it gives a null edge and an error that names the
                // iteration.
                edge = structural_object.GetReferenceEdgeAtPoint(reference_point , tolerance:0.0);
                if (edge is null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The specified point is not on the structural objects reference geometry. Iteration: " + DA.Iteration);
                    return null;
                }
            }
            else if (cso.Value is Plate plate)
            {
                GH_Surface gh_srf = null;
                // The plate is cast to a surface so the point can be projected with ClosestPoint.
                // For example, a point 0.001 away from its projection exceeds 0.0001 and is
                // rejected.
                cso.CastTo(ref gh_srf);
                if ((gh_srf.Value.ClosestPoint(Util.Adapter.Point3dToPoint3d(reference_point)) - Util.Adapter.Point3dToPoint3d(reference_point)).Length > 0.0001)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The point is not on the plate surface.");
                    return null;
                }

                // The warning fires only when an eccentricity input differs from its default (0, 0
                // and EccType_C); the values are still passed on unchanged.
                if (ecc_y != 0 || ecc_z != 0 || eccType != eEccType.EccType_C)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
                }
            }
            else
                throw new NotImplementedException("No implementation for this structural object class: " + structural_object.GetType());

            #endregion

            #region Get direction type
            // The local system takes precedence. Otherwise an unset plane means Global and a
            // supplied plane means UserCoordSys. For example, useLCS false with a plane wired
            // gives UserCoordSys.
            var dirType = useLCS ? eDirectionType.Local :
                (coordinateSystem == Rhino.Geometry.Plane.Unset) ? eDirectionType.Global : eDirectionType.UserCoordSys;
            #endregion

            #region Get CS
            // This starts from world XY when no plane was given and converts it to the library
            // plane type used by SupportPoint.
            var cs_plane = Util.Adapter.PlaneToPlane((coordinateSystem == Rhino.Geometry.Plane.Unset) ? Rhino.Geometry.Plane.WorldXY : coordinateSystem);
            if (useLCS)
            {
                if (coordinateSystem != Rhino.Geometry.Plane.Unset)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because " +
                        "Use Local Coordinate System is set to true. " +
                        "The structural object's coordinate system will be used insetad.");

                // On success the out parameter replaces cs_plane with the member's local frame at
                // the point; a failure stops the solve.
                if (!structural_object.GetLocalCoordinateSystemAtPoint(out cs_plane, reference_point))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not calculate the local coordinate system at the specified point. Iteration: " + DA.Iteration);
                    return null;
                }
            }
            else
                cs_plane = new DalraVan.CsMath.Plane(reference_point, cs_plane.X, cs_plane.Y);
            #endregion

            // This reuses the next owned object in order, as long as earlier ones remain, so its
            // GUID stays stable across recomputes.
            SupportPoint support_point = modifyIndex < ownedCSObjects.Count
                                         ? (SupportPoint) ownedCSObjects[modifyIndex++]
                                         : null;
            if (support_point != null)
            {
                if (support_point.OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                // reassign to the old object, without changing it's GUID
                support_point.Name = name;
                support_point.StructuralObject = structural_object;
                support_point.Edge = edge;
                // This writes into the existing CSPoint's value instead of replacing the point
                // object.
                support_point.CSPoint.Value = reference_point;
                support_point.Support = cs;
                support_point.CoordinateSystem = cs_plane;
                support_point.EccType = eccType;
                support_point.EccY = ecc_y;
                support_point.EccZ = ecc_z;
                support_point.DirectionType = dirType;
            }
            else
                support_point = new SupportPoint(name, structural_object, edge, reference_point, cs, cs_plane, eccType, ecc_y, ecc_z, dirType, InstanceGuid);

            return new SupportPointType(support_point);
        }
    }
}
