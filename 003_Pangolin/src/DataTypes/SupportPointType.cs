/*
 * Wraps a SupportPoint model object as Grasshopper goo so that it can pass through parameters, be
 * cast to related goo types and be previewed in the Rhino viewport. Parameters supplies the
 * bindings between the SupportPoint properties and the parameters that edit them. Casting builds
 * point or support goo from the wrapped value. The wire preview builds a plane at the point from
 * the local axes, moves it across the beam section when the object is a beam, draws the support
 * there and draws a line back to the point. The preview and bounding-box members read Value
 * directly, so they need it set.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using SupportPointStrings = Pangolin.Resources.Strings.Struct.SupportPoint;

namespace Pangolin.DataTypes
{
    public class SupportPointType : BaseCSType<SupportPoint>, IGH_PreviewData
    {
        /// <summary>
        /// Each entry binds a SupportPoint property, looked up by reflection, to the Grasshopper
        /// parameter that edits it. The enum parameters default to Global and EccType_C.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            // Every call creates new parameter instances, so each caller gets its own objects to
            // attach to a component.
            var p = new List<NorroRexPropertyParameter>();
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.Name)), new Param_String()
                
            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.Name_Name,
                NickName = SupportPointStrings.Name_NickName,
                Description = SupportPointStrings.Name_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.StructuralObject)), new CSStructuralObjectParam()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.StructuralObject_Name,
                NickName = SupportPointStrings.StructuralObject_NickName,
                Description = SupportPointStrings.StructuralObject_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.CSPoint)), new CSPointParam()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.CSPoint_Name,
                NickName = SupportPointStrings.CSPoint_NickName,
                Description = SupportPointStrings.CSPoint_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.Support)), new CSSupportParam()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.Support_Name,
                NickName = SupportPointStrings.Support_NickName,
                Description = SupportPointStrings.Support_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.LocalCoordinateSystem)), new Param_Plane()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.LocalCoordinateSystem_Name,
                NickName = SupportPointStrings.LocalCoordinateSystem_NickName,
                Description = SupportPointStrings.LocalCoordinateSystem_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.EccType)), new EnumParam<eEccType>(eEccType.EccType_C)

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.EccType_Name,
                NickName = SupportPointStrings.EccType_NickName,
                Description = SupportPointStrings.EccType_Description
            }));
            // EccY and EccZ only affect the wire preview, where they are added to the offset when
            // EccType is not EccType_C.
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.EccY)), new Param_Number()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.EccY_Name,
                NickName = SupportPointStrings.EccY_NickName,
                Description = SupportPointStrings.EccY_Description
            }));
            p.Add(new NorroRexPropertyParameter(typeof(SupportPoint).GetProperty(nameof(SupportPoint.EccZ)), new Param_Number()

            {
                Access = GH_ParamAccess.item,
                Name = SupportPointStrings.EccZ_Name,
                NickName = SupportPointStrings.EccZ_NickName,
                Description = SupportPointStrings.EccZ_Description
            }));
            return p;
        }

        public SupportPointType()
        {
            Value = null;
        }
        public SupportPointType(SupportPoint value)
        {
            Value = value;
        }
        /// <summary>
        /// Only the reference to the SupportPoint is copied, so both goo objects share one model
        /// object.
        /// </summary>
        public SupportPointType(SupportPointType source)
        {
            Value = source.Value;
        }

        /// <summary>
        /// Because this goes through the copy constructor, a change made to the model object
        /// through the duplicate also shows through the original.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new SupportPointType(this);
        }

        /// <summary>
        /// The type patterns match only a non-null target of that runtime type. When target is
        /// null, as the default for a reference Q, only the typeof(Q) case can succeed.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            switch (target)
            {
                case CSPointType p:
                    // This wraps the CSPoint itself rather than a copy of it.
                    target = (Q)(object)new CSPointType(Value.CSPoint);
                    return true;

                case GH_Point p:
                    // The GH_Point is built from Value.Point through the adapter, not from the
                    // CSPoint wrapper.
                    target = (Q)(object)new GH_Point(Util.Adapter.Point3dToPoint3d(Value.Point));
                    return true;

                // This matches any Q that a SupportType can be assigned to. It also uses
                // Value?.Support, so a null Value gives a SupportType around a null support
                // instead of failing here.
                case var _ when typeof(Q).IsAssignableFrom(typeof(SupportType)):
                    target = (Q)(object)new SupportType(Value?.Support);
                    return true;

                default:
                    return false;
            }
        }


        public override string TypeName => SupportPointStrings.SupportPointNick;

        public override string TypeDescription => SupportPointStrings.SupportPointName;

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            var pointTfm = Util.Adapter.Point3dToPoint3d(Value.CSPoint.Value);
            // The Plane constructor takes the local X and Y axes as directions, so the support
            // symbol follows the point's local coordinate system.
            var pxyplane = new Plane(pointTfm, Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X), Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));

            if (Value.StructuralObject is Beam b)
            {
                var bGhType = new BeamType(b);
                // The offset is applied only when the beam finds a rotated section plane at this
                // point. Otherwise the plane stays on the point.
                if (bGhType.GetRotatedSectionPlaneAtPoint(out var plane, pointTfm))
                {
                    var section = new SectionType(b.Section);
                    double Ey = 0, Ez = 0;
                    // With EccType_C (the beam axis), Ey and Ez stay 0, so the symbol sits on the point itself. Any
                    // other mode adds the corner offset, the support point's own eccentricity and
                    // the beam's eccentricity. For example, a corner offset of 0.1 plus EccY 0.02
                    // plus Eccentricity_Y 0.03 gives Ey = 0.15.
                    if (Value.EccType != eEccType.EccType_C)
                    {
                        bGhType.TranslationBySectionCorner(Value.EccType, pointTfm, out Ey, out Ez);
                        Ey += Value.EccY + b.Eccentricity_Y;
                        Ez += Value.EccZ + b.Eccentricity_Z;
                    }
                    // Ey moves the plane along the section plane's X axis and Ez along its Y axis.
                    // With Ey = 0.15 and Ez = 0, the origin shifts 0.15 along section X.
                    pxyplane.Translate(plane.XAxis * Ey);
                    pxyplane.Translate(plane.YAxis * Ez);
                }

                // The rotation comes after the translation, so the plane turns by Direction_Rad
                // about its own X axis through the shifted origin. Since this sits inside the beam
                // branch, a support point on any other object is never rotated.
                if (Value.DirectionType == eDirectionType.Local)
                {
                    pxyplane.Transform(Transform.Rotation(b.Direction_Rad, pxyplane.XAxis, pxyplane.Origin));

                }
            }



            SupportType.DrawSupportWires(Value.Support, pxyplane, args, false);

            // This line joins the original point to the shifted origin and has zero length when no
            // offset was applied.
            var lineFrom = Util.Adapter.Point3dToPoint3d(Value.CSPoint.Value);
            var lineTo = pxyplane.Origin;
            var line2 = new Line(lineFrom, lineTo);
            args.Pipeline.DrawLine(line2, SupportType.DisplayColor);
        }

        /// <summary>
        /// The meshes use only the point and its local axes, without the beam offset or rotation
        /// that the wire preview applies.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            SupportType.DrawSupportMeshes(Value.Support,
                new Plane(Util.Adapter.Point3dToPoint3d(Value.CSPoint.Value),
                Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X),
                Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y)),
                args);
        }

        public BoundingBox Boundingbox
        {
            get
            {
                // The box spans one unit from the point along each axis. A point at (2,3,4) gives
                // a box from (2,3,4) to (3,4,5).
                var p = Util.Adapter.Point3dToPoint3d(Value.Point);
                return new BoundingBox(p.X, p.Y, p.Z, p.X + 1, p.Y + 1, p.Z + 1);
            }
        }

        /// <summary>
        /// Clipping uses the same one-unit box as the bounding box.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;
    }
}
