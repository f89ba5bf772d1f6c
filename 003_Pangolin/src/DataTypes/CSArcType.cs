/*
 * Wraps a model arc as Grasshopper goo so that it can flow through Grasshopper parameters, be
 * converted to Rhino arcs and curves, and be drawn in the viewport. Parameters() reflects the
 * model arc's start, end, origin and clockwise properties into Grasshopper parameter descriptors.
 * CastToDerived first turns the model arc into a Rhino arc by rotating the arc's plane to the
 * start angle and signing the sweep by direction. The curve cast and the wire preview both reuse
 * that arc conversion, so any change to the angle handling affects casting and drawing alike.
 */
using NorroRex.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.ModelObjects.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Pangolin.DataTypes
{
    public class CSArcType
        : BaseCSLayeredType<DalraVan.ModelObjects.Geometry.Arc>, ICSEdgeType,
        IGH_PreviewData
    {

        #region Parameter definition

        #region Input / Output parameters
        /// <summary>
        /// Builds a new list on each call, in a fixed order: start point, end point, origin point,
        /// clockwise flag. Each entry pairs a model Arc property, found by reflection from its
        /// name, with a Grasshopper parameter of item access that carries it.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            List<NorroRexPropertyParameter> retval = new List<NorroRexPropertyParameter>();

            // Start node
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Arc).GetProperty(nameof(Value.StartPoint)), new CSPointParam
            {
                Name = Resources.Strings.Geometry.Arc.StartPoint_Name,
                NickName = Resources.Strings.Geometry.Arc.StartPoint_NickName,
                Description = Resources.Strings.Geometry.Arc.StartPoint_Description,
                Access = GH_ParamAccess.item,
            }));

            // End node
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Arc).GetProperty(nameof(Value.EndPoint)), new CSPointParam
            {
                Name = Resources.Strings.Geometry.Arc.EndPoint_Name,
                NickName = Resources.Strings.Geometry.Arc.EndPoint_NickName,
                Description = Resources.Strings.Geometry.Arc.EndPoint_Description,
                Access = GH_ParamAccess.item,
            }));

            // Origo node
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Arc).GetProperty(nameof(Value.OrigoPoint)), new CSPointParam
            {
                Name = Resources.Strings.Geometry.Arc.OrigoPoint_Name,
                NickName = Resources.Strings.Geometry.Arc.OrigoPoint_NickName,
                Description = Resources.Strings.Geometry.Arc.OrigoPoint_Description,
                Access = GH_ParamAccess.item,
            }));

            // Clockwise
            retval.Add(new NorroRexPropertyParameter(typeof(DalraVan.ModelObjects.Geometry.Arc).GetProperty(nameof(Value.Clockwise)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Geometry.Arc.Clockwise_Name,
                    NickName = Resources.Strings.Geometry.Arc.Clockwise_NickName,
                    Description = Resources.Strings.Geometry.Arc.Clockwise_Description,
                    Access = GH_ParamAccess.item,
                }));

            return retval;
        }
        #endregion

        #endregion

        /// <summary>
        /// Explicit interface implementation that exposes the typed arc as a general edge, so
        /// CSEdgeType can read the model object without knowing its concrete type.
        /// </summary>
        DalraVan.ModelObjects.Geometry.IEdge ICSEdgeType.Value => this.Value;

        #region Constructor

        public CSArcType()
        {
            this.Value = null;
        }

        public CSArcType(DalraVan.ModelObjects.Geometry.Arc cSArc)
        {
            this.Value = cSArc;
        }

        /// <summary>
        /// Copy constructor used by Duplicate; the new wrapper is given the source's Value.
        /// </summary>
        public CSArcType(CSArcType source)
        {
            this.Value = source.Value;
        }

        #endregion

        public override IGH_Goo Duplicate() => new CSArcType(this);

        /// <summary>
        /// Handles casts to its own type, to the generic edge wrapper, to GH_Arc and to GH_Curve;
        /// returning false means no conversion to Q was made here.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(CSArcType))
            {
                target = (Q)(object)this;
                return true;
            }

            if (typeof(Q) == typeof(CSEdgeType))
            {
                // Builds the edge wrapper from the model value, and its setter then picks a new
                // CSArcType again through CreateCSEdgeType.
                target = (Q)(object)new CSEdgeType(this.Value);
                return true;
            }

            // Converts to a Rhino arc: the arc's plane is rotated about its own Z axis by the
            // start angle, so the rotated X axis points at the start, and the arc then sweeps
            // AngleRadian from there.
            if (typeof(Q) == typeof(GH_Arc))
            {
                Rhino.Geometry.Arc arc;
                var location = Adapter.PlaneToPlane(this.Value.Plane);

                // True when the end angle is below the start angle; in both direction branches the
                // two sub-branches build the arc the same way.
                bool negativeStart = this.Value.EndAngleRad < this.Value.StartAngleRad;

                // A full circle ignores the start angle and sweeps 2π on the unrotated plane.
                if (this.Value.IsCircle)
                {
                    arc = new Rhino.Geometry.Arc(Adapter.PlaneToPlane(this.Value.Plane), this.Value.Radius, 2 * Math.PI);
                }
                else if (this.Value.Clockwise == DalraVan.Constants.eBool.TRUE)
                {
                    // Clockwise arcs pass the sweep negated, e.g. AngleRadian 1.0 becomes -1.0
                    // from the rotated X axis.
                    if (negativeStart)
                    {
                        var newXDirection = location.Clone();
                        Rhino.Geometry.Transform rotationTransform = Transform.Rotation(this.Value.StartAngleRad, newXDirection.ZAxis, newXDirection.Origin);
                        newXDirection.Transform(rotationTransform);

                        double angle = -this.Value.AngleRadian;
                        arc = new Rhino.Geometry.Arc(newXDirection, this.Value.Radius, angle);
                    }
                    else
                    {
                        var newXDirection = location.Clone();
                        Rhino.Geometry.Transform rotationTransform = Transform.Rotation(this.Value.StartAngleRad, newXDirection.ZAxis, newXDirection.Origin);
                        newXDirection.Transform(rotationTransform);

                        double angle = -this.Value.AngleRadian;
                        arc = new Rhino.Geometry.Arc(newXDirection, this.Value.Radius, angle);
                    }
                }
                else if (negativeStart)
                {
                    // Counterclockwise case, e.g. start 0.5 rad and AngleRadian 1.0: the plane
                    // turns by 0.5 and the arc sweeps +1.0 from there.
                    var newXDirection = location.Clone();
                    Rhino.Geometry.Transform rotationTransform = Transform.Rotation(this.Value.StartAngleRad, newXDirection.ZAxis, newXDirection.Origin);
                    newXDirection.Transform(rotationTransform);

                    double angle = this.Value.AngleRadian;
                    arc = new Rhino.Geometry.Arc(newXDirection, this.Value.Radius, angle);
                }
                else
                {
                    var newXDirection = location.Clone();
                    Rhino.Geometry.Transform rotationTransform = Transform.Rotation(this.Value.StartAngleRad, newXDirection.ZAxis, newXDirection.Origin);
                    newXDirection.Transform(rotationTransform);

                    double angle = this.Value.AngleRadian;
                    arc = new Rhino.Geometry.Arc(newXDirection, this.Value.Radius, angle);
                }

                var x = new GH_Arc(arc);
                target = (Q)(object)x;

                return true;
            }

            // Goes through the GH_Arc conversion above and lets GH_Curve cast from that arc, so
            // both casts always share one geometry.
            if (typeof(Q) == typeof(GH_Curve))
            {
                GH_Arc arc = new GH_Arc();
                this.CastTo(ref arc);

                GH_Curve target2 = new GH_Curve();
                target2.CastFrom(arc);

                target = (Q)(object)target2;
                return true;
            }

            return false;
        }

        #region type properties

        public override string TypeName => Resources.Strings.Geometry.Arc.Arc_Nick;

        public override string TypeDescription => Resources.Strings.Geometry.Arc.Arc_Name;

        /// <summary>
        /// Not fitted to the arc itself: it covers the origin offset by ±1.5 × radius along the
        /// local X and Y axes, then grows by 1 in every direction. For radius 2 at the world origin
        /// with world axes, the points span (-3,-3,0) to (3,3,0), and after Inflate the box runs
        /// from (-4,-4,-1) to (4,4,1).
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                var origo = this.Value.OrigoNode.Value;

                Rhino.Geometry.Point3d[] points = new Rhino.Geometry.Point3d[] {
                        Adapter.Point3dToPoint3d(origo + this.Value.LocalCoordinateSystem.Value.X * this.Value.Radius * 1.5),
                        Adapter.Point3dToPoint3d(origo + this.Value.LocalCoordinateSystem.Value.X * -1.0 * this.Value.Radius * 1.5),
                        Adapter.Point3dToPoint3d(origo + this.Value.LocalCoordinateSystem.Value.Y * this.Value.Radius * 1.5),
                        Adapter.Point3dToPoint3d(origo + this.Value.LocalCoordinateSystem.Value.Y * -1.0 * this.Value.Radius * 1.5),
                    };

                Rhino.Geometry.BoundingBox boundingBox = new BoundingBox(points);

                boundingBox.Inflate(1);

                return boundingBox;
            }
        }

        /// <summary>
        /// Null when the model layer is not of this Layer class.
        /// </summary>
        public DalraVan.ModelObjects.General.Layer Layer => this.Value.Layer as DalraVan.ModelObjects.General.Layer;

        #endregion

        public override string ToString() => this.Value.ToString();

        /// <summary>
        /// Draws the same arc that the GH_Arc cast yields, so what is drawn matches what casting
        /// produces.
        /// </summary>
        protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args)
        {
            GH_Arc arcGoo = new GH_Arc();
            this.CastTo(ref arcGoo);
            args.Pipeline.DrawArc(arcGoo.Value, args.Color);
        }

        protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// Hands the model arc itself, not the wrapper, to the serializer.
        /// </summary>
        public void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this.Value);
        }
    }
}
