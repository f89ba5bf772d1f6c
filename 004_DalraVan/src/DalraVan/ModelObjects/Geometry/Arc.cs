/*
 * Represents a circular arc or full circle as a plane, a radius, start and end angles measured
 * from the plane's X axis about its Z axis, and a turning direction; points, sweep and length are
 * all derived from these. The start, end and centre nodes and a local coordinate system are kept
 * as mirrors. HandleValueChange rewrites them from the angles when the arc or one of them raises
 * ValueChanged and the handler is attached, so a position written to a node is replaced by the
 * computed one. A nested proxy rebuilds an arc from serialized nodes. The IEdge members evaluate,
 * test, split, reverse, transform and intersect the arc.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization;



namespace DalraVan.ModelObjects.Geometry
{
    public class Arc : ModelObjectWithLayer, IEdge
    {
        /// <summary>
        /// Holds serialized arc data until every required piece is present, then builds the arc
        /// through the node-based constructor.
        /// </summary>
        public class CSArcProxy : CSModelObjectLayeredProxy<Arc>
        {
            /// <summary>
            /// LocalCoordsys is not required here because the node-based constructor creates a
            /// fresh coordinate system when it receives null.
            /// </summary>
            protected override bool IsSetDerived => Start != null && End != null && Origo != null && Clockwise != null;


            public Node Start { get; set; }
            public Node End { get; set; }
            public Node Origo { get; set; }
            public CoordinateSystem LocalCoordsys { get; set; }
            public bool? Clockwise { get; set; }

            protected override Arc DeserializeLayeredDerived()
            {
                // The cast of Clockwise is only reached once IsSet has confirmed it is non-null;
                // an incomplete proxy yields null instead of an arc.
                if (IsSet)
                {
                    return new Arc(LocalCoordsys, Start, End, Origo, InstanceGuid, OwnerGuid, (bool)Clockwise);
                }
                return null;
            }
        }

        /// <summary>
        /// This is the same instance the arc listens to. If it raises ValueChanged, the handler
        /// recomputes it from the chord, so only SetLocalCSCoordSysOrientation leaves a custom
        /// orientation in place until the next change.
        /// </summary>
        public CoordinateSystem LocalCoordinateSystem { get { return _LocalCoordinateSystem; } }

        public Point3D StartPoint
        {
            get
            {
                // Every point is plane.X scaled by the radius, rotated by its angle about plane.Z
                // and moved to the plane origin; angles are absolute in the plane frame whatever
                // the turning direction.
                Transform transform = CsMath.Transform.CreateRotationTransform(plane.Z, startAngleRad);
                return plane.X * radius * transform + plane.O;
            }
        }
        public Point3D EndPoint
        {
            get
            {
                Transform transform = CsMath.Transform.CreateRotationTransform(plane.Z, endAngleRad);
                return plane.X * radius * transform + plane.O;
            }
        }

        public Point3D MidPoint
        {
            get
            {
                // The half sweep is subtracted for a clockwise arc and added otherwise; a
                // clockwise arc starting at π with a sweep of π/2 gives π − π/4 = 3π/4.
                int dAng = (clockwise) ? -2 : 2;
                Transform transform = CsMath.Transform.CreateRotationTransform(plane.Z, startAngleRad + AngleRadian / dAng);
                return plane.X * radius * transform + plane.O;
            }
        }

        public Point3D OrigoPoint { get { return plane.O; } }

        public Node StartNode { get { return _startCSPoint; } }
        /// <summary>
        /// A full circle has a single node, so the end node is the start node.
        /// </summary>
        public Node EndNode { get { return IsCircle ? _startCSPoint : _endCSPoint; } }
        public Node OrigoNode
        {
            get { return _origoCSPoint; }
            // Only the plane origin is moved and the node object is kept; its position is
            // rewritten from plane.O by the change handler.
            set { Plane = new Plane(value.Value, plane.X, plane.Y); }
        }

        /// <summary>
        /// Placeholder nodes at the origin; the node-based constructor replaces these objects with
        /// the caller's.
        /// </summary>
        private Node _startCSPoint = new Node(0, 0, 0);
        private Node _endCSPoint = new Node(0, 0, 0);
        private Node _origoCSPoint = new Node(0, 0, 0);

        private CoordinateSystem _LocalCoordinateSystem = new CoordinateSystem();

        private Plane plane;
        private double startAngleRad;
        private double endAngleRad;
        private double radius;
        private bool clockwise;

        public Constants.eBool Clockwise
        {
            get { return clockwise ? Constants.eBool.TRUE : Constants.eBool.FALSE; }
            // Any value other than TRUE counts as counterclockwise.
            set { clockwise = value == Constants.eBool.TRUE; OnValueChanged(); }
        }

        /// <summary>
        /// The sweep runs from start to end in the turning direction: counterclockwise 0 → π/2
        /// gives π/2, and clockwise π/2 → 0 gives π/2 as well.
        /// </summary>
        public double AngleRadian { get { return MathUtil.NormaliseAngleRadInclusive(clockwise ?
            StartAngleRad - EndAngleRad : EndAngleRad - StartAngleRad); } }
        public double AngleDeg { get { return MathUtil.RadToDeg(AngleRadian); } }
        public Plane Plane { get => plane;
            set { plane = value; OnValueChanged(); }
        }
        public double Radius { get => radius;
            set { radius = value; OnValueChanged(); }
        }
        public double StartAngleRad { get => startAngleRad;
            // Angle setters store the normalised value and raise a change, so each one can trigger
            // a node refresh on its own.
            set { startAngleRad = MathUtil.NormaliseAngleRadInclusive(value); OnValueChanged(); }
        }
        public double StartAngleDeg { get { return MathUtil.RadToDeg(StartAngleRad); } }
        public double EndAngleRad { get => endAngleRad;
            set { endAngleRad = MathUtil.NormaliseAngleRadInclusive(value); OnValueChanged(); }
        }
        public double EndAngleDeg => MathUtil.RadToDeg(EndAngleRad);

        public double Length
        {
            get { return AngleRadian * Radius; }
        }

        public bool IsCircle
        {
            // True only when the normalised sweep lies within EPSILON of 2π, which the node
            // constructor produces by setting the end angle to 2π.
            get { return Math.Abs(AngleRadian - Math.PI * 2.0) < EPSILON; }
        }

        public Plane StartCrossSectionPlane
        {
            get
            {
                Plane localCS = new Plane(LocalCoordinateSystem.Value.O,
                    LocalCoordinateSystem.Value.X, LocalCoordinateSystem.Value.Y);

                // The section plane is rotated about its normal until its Y matches the direction
                // from the start point to the centre, then moved onto the start point.
                Plane crossSection = new Plane(plane.O, localCS.X, localCS.Y);

                Transform rotation = CsMath.Transform.CreateRotationTransform
                    (crossSection.Z, crossSection.Y.GetAbsoluteAngleRad(OrigoPoint - StartPoint, crossSection.Z, EPSILON));
                Plane cs = crossSection * rotation;
                return new Plane(StartPoint, cs.X, cs.Y);
            }
        }
        public Plane EndCrossSectionPlane
        {
            get
            {
                // Uses the local system directly rather than copying its axes as the start version
                // does; only X and Y are taken, so the result is the same.
                Plane localCS = LocalCoordinateSystem.Value;

                Plane crossSection = new Plane(plane.O, localCS.X, localCS.Y);

                Transform rotation = CsMath.Transform.CreateRotationTransform
                    (crossSection.Z, crossSection.Y.GetAbsoluteAngleRad(OrigoPoint - EndPoint, crossSection.Z, EPSILON));
                Plane cs = crossSection * rotation;
                return new Plane(EndPoint, cs.X, cs.Y);
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                // The four corners of a square of half-side R around the centre cover the whole
                // circle, not just the swept part.
                Point3D p1 = OrigoPoint +  Plane.Y * Radius + Plane.X * Radius;
                Point3D p2 = OrigoPoint -  Plane.Y * Radius + Plane.X * Radius;
                Point3D p3 = OrigoPoint +  Plane.Y * Radius - Plane.X * Radius;
                Point3D p4 = OrigoPoint -  Plane.Y * Radius - Plane.X * Radius;
                return new BoundingBox(p1, p3) + p2 + p4;
            }
        }

        public Arc() : base()
        {
            _startCSPoint.ValueChanged += HandleValueChange;
            _endCSPoint.ValueChanged += HandleValueChange;
            _origoCSPoint.ValueChanged += HandleValueChange;
            _LocalCoordinateSystem.ValueChanged += HandleValueChange;
        }
        /// <summary>
        /// Create new circular arc.
        /// </summary>
        /// <param name="radius">Radius of arc.</param>
        /// <param name="startAngleRad">Start angle of arc to the local X vector of plane.</param>
        /// <param name="endAngleRad">End angle of arc to the local X vector of plane.</param>
        /// <param name="plane">Reference plane of the arc.</param>
        public Arc(double radius, double startAngleRad, double endAngleRad, Plane plane, bool clockwise = true)
        {
            // These setters raise changes before the handler is subscribed below, so the nodes are
            // only synchronised by the final OnValueChanged.
            Plane = plane;
            Radius = radius;
            StartAngleRad = startAngleRad;
            EndAngleRad = endAngleRad;
            Clockwise = clockwise ? Constants.eBool.TRUE : Constants.eBool.FALSE;
            _startCSPoint.ValueChanged += HandleValueChange;
            _endCSPoint.ValueChanged += HandleValueChange;
            _origoCSPoint.ValueChanged += HandleValueChange;
            _LocalCoordinateSystem.ValueChanged += HandleValueChange;
            ValueChanged += HandleValueChange;
            OnValueChanged();
        }
        /// <summary>
        /// Create new circular arc.
        /// </summary>
        /// <param name="radius">Radius of arc.</param>
        /// <param name="startAngleRad">Start angle of arc to the local X vector of plane.</param>
        /// <param name="endAngleRad">End angle of arc to the local X vector of plane.</param>
        /// <param name="plane">Reference plane of the arc.</param>
        public Arc(double radius, double startAngleRad, double endAngleRad, Plane plane, Guid ownerGUID,
            bool clockwise = true) : this(radius, startAngleRad, endAngleRad, plane, clockwise)
        {
            SetOwnerGuid(ownerGUID);
        }

        public Arc(CoordinateSystem cSCoordinateSystem, Node start, Node end, Node origo, Guid instGuid, Guid ownerGuid, bool clockwise)
        {
            // A null system is replaced by a fresh one owned by ownerGuid, which is why the proxy
            // may leave it unset.
            if (cSCoordinateSystem == null)
            {
                cSCoordinateSystem = new CoordinateSystem();
                cSCoordinateSystem.SetOwnerGuid(ownerGuid, false);
            }
            plane = new Plane(origo.Value, cSCoordinateSystem.Value.X, cSCoordinateSystem.Value.Y);
            // The radius comes from the start node alone; the end node only supplies a direction
            // and is moved onto the circle by the handler.
            radius = (start.Value - origo.Value).Length;
            this.clockwise = clockwise;

            Vector3D toEnd = (end.Value - origo.Value).UnitVector;
            Vector3D toStart = (start.Value - origo.Value).UnitVector;
            Vector3D endNormal = plane.X.UnitVector.CrossProduct(toEnd);
            Vector3D startNormal = plane.X.UnitVector.CrossProduct(toStart);

            // A full circle is recognised only when both nodes are the same object; two distinct
            // nodes at one position are treated as an open arc.
            if (ReferenceEquals(start, end))
            {
                // The plane is turned so its X axis points at the start node; the start angle
                // keeps its default of 0 and the end angle becomes 2π.
                plane = plane.Rotate(plane.Z, plane.X.GetAbsoluteAngleRad(start.Value - origo.Value, plane.Z, EPSILON));
                EndAngleRad = Math.PI * 2.0;
            }
            else
            {
                // Acos only yields 0 to π, so the side is read from plane.X × direction: for a
                // direction along −Y, acos gives π/2, the cross product points along −Z, and the
                // angle becomes 2π − π/2 = 3π/2.
                if (MathUtil.EqualsWithTolerance(endNormal.UnitVector, plane.Z.UnitVector, EPSILON))
                    EndAngleRad = Math.Acos(plane.X.UnitVector.DotProduct(toEnd));
                else
                    EndAngleRad = Math.PI * 2.0 - Math.Acos(plane.X.UnitVector.DotProduct(toEnd));

                if (MathUtil.EqualsWithTolerance(startNormal.UnitVector, plane.Z.UnitVector, EPSILON))
                    StartAngleRad = Math.Acos(plane.X.UnitVector.DotProduct(toStart));
                else
                    StartAngleRad = Math.PI * 2.0 - Math.Acos(plane.X.UnitVector.DotProduct(toStart));
            }

            // The caller's nodes replace the placeholders and are subscribed to; the final
            // OnValueChanged then snaps their values onto the computed circle.
            _startCSPoint = start;
            _endCSPoint = end;
            _origoCSPoint = origo;
            _LocalCoordinateSystem = cSCoordinateSystem;
            _startCSPoint.ValueChanged += HandleValueChange;
            _endCSPoint.ValueChanged += HandleValueChange;
            _origoCSPoint.ValueChanged += HandleValueChange;
            _LocalCoordinateSystem.ValueChanged += HandleValueChange;
            ValueChanged += HandleValueChange;
            OwnerGuid = ownerGuid;
            InstanceGuid = instGuid;
            OnValueChanged();
        }

        public Point3D GetMiddlePointOnArc()
        {
            // With the chord-based local system, Y points away from the bulge of a
            // counterclockwise arc: for an arc from (R,0) to (0,R), Y is along (−1,−1) and centre
            // − Y·R lands at 45°, the arc's middle.
            return OrigoNode.Value + _LocalCoordinateSystem.Value.Y * (clockwise ? Radius : -Radius);
        }

        public void SetLocalCSCoordSysOrientation(Plane target)
        {
            // Only a parallel normal is accepted; an opposite one first flips the arc so its
            // normal agrees with the target.
            if (target.Z.IsParalell(plane.Z, EPSILON))
            {
                if (!MathUtil.EqualsWithTolerance(target.Z.UnitVector, plane.Z, EPSILON))
                    FlipPlane();
                // The handler is detached so that writing the custom orientation does not trigger
                // a chord-based recomputation that would overwrite it.
                LocalCoordinateSystem.ValueChanged -= HandleValueChange;
                _LocalCoordinateSystem.Value = new Plane(plane.O, target.X, target.Y);
                LocalCoordinateSystem.ValueChanged += HandleValueChange;
            }
            else
            {
                throw new ArgumentException("New orientation must have same xy plane" +
                    " as the circle base plane.");
            }
        }

        public void FlipPlane()
        {
            // Mirroring the Y axis, the turning direction and each angle as 2π − a keeps the same
            // points: a point at π/2 on the old Y sits at 3π/2 on the new −Y.
            clockwise = !clockwise;
            plane = new Plane(plane.O, plane.X, -1.0 * plane.Y);
            StartAngleRad = Math.PI * 2.0 - startAngleRad;
            EndAngleRad = Math.PI * 2.0 - endAngleRad;
        }

        /// <summary>
        /// Detaches itself from the local system's change event while it writes. For an open arc,
        /// X runs along the chord from start to end, the origin sits at the chord middle, and Y
        /// lies in the arc plane perpendicular to the chord.
        /// </summary>
        private void CalcLocalCoordSys()
        {
            LocalCoordinateSystem.ValueChanged -= HandleValueChange;
            // A full circle has no chord, so the arc plane itself serves as the local system.
            if (IsCircle)
                LocalCoordinateSystem.Value = plane;
            else
            {
                Vector3D StartEnd = EndPoint - StartPoint;
                // Z × chord is the chord turned a quarter turn counterclockwise about the normal:
                // a chord along X gives Y along plane Y.
                Vector3D Y = -1.0 * StartEnd.CrossProduct(plane.Z);
                Point3D O = StartPoint + StartEnd / 2.0;
                LocalCoordinateSystem.Value = new Plane(O, StartEnd.UnitVector, Y.UnitVector);
            }
            LocalCoordinateSystem.ValueChanged += HandleValueChange;
        }

        /// <summary>
        /// Listeners are detached while the nodes and the local system are rewritten from the
        /// angles, so that the writes do not call this handler again; CalcLocalCoordSys detaches
        /// and reattaches the local system's own. The angles, radius and plane are the source of
        /// truth, and values put directly on a node are overwritten.
        /// </summary>
        protected void HandleValueChange(object sender, EventArgs e)
        {
            _startCSPoint.ValueChanged -= HandleValueChange;
            _endCSPoint.ValueChanged -= HandleValueChange;
            _origoCSPoint.ValueChanged -= HandleValueChange;

            _startCSPoint.Value = StartPoint;
            _endCSPoint.Value = EndPoint;
            _origoCSPoint.Value = plane.O;

            CalcLocalCoordSys();

            _startCSPoint.ValueChanged += HandleValueChange;
            _endCSPoint.ValueChanged += HandleValueChange;
            _origoCSPoint.ValueChanged += HandleValueChange;
        }
        public override bool IsValid()
        {
            // An arc referenced by a structural object must also reach Values.EPS_LINE in length;
            // every arc needs length of at least EPSILON and a non-empty instance id.
            if (BackRefs.Any(r => r.ReferenceHolder is IStructuralObject) && Length < Values.EPS_LINE)
                return false;
            if (Length < EPSILON || InstanceGuid == Guid.Empty)
                return false;
            return base.IsValid();
        }
        public void Translate(double x, double y, double z)
        {
            // Going through the Plane setter raises a change, so the nodes and local system follow
            // the translation.
            Plane *= CsMath.Transform.Translation(x, y, z);
        }
        public override string ToString()
        {
            // Degrees are computed inline as sweep / 2π × 360.
            return "Arc, angle: " + ((AngleRadian / Math.PI / 2.0) * 360).ToString() + " Radius: " +
                Radius.ToString() +
                " InstanceGuid: " + InstanceGuid;
        }
        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            // The shared alreadyDone set is passed on to each call; the local system receives the
            // owner but not the layer below.
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _startCSPoint, alreadyDone);
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _endCSPoint, alreadyDone);
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _origoCSPoint, alreadyDone);
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _LocalCoordinateSystem, alreadyDone);
        }

        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            ModelObjectWithLayer.SetLayerRecursive(layer, _startCSPoint, alreadyDone);
            ModelObjectWithLayer.SetLayerRecursive(layer, _endCSPoint, alreadyDone);
            ModelObjectWithLayer.SetLayerRecursive(layer, _origoCSPoint, alreadyDone);
        }

        public bool IsPointOnEdge(Point3D point, double tolerance = EPSILON)
        {
            Vector3D v = point - OrigoPoint;
            // The point must lie at the radius from the centre and in the arc plane, both within
            // EPSILON; the tolerance argument is not used in these checks.
            if (MathUtil.EqualsWithTolerance(v.Length, Radius, EPSILON) &&
                MathUtil.EqualsWithTolerance(v.DotProduct(plane.Z), 0, EPSILON))
            {
                if (IsCircle)
                {
                    return true;
                }

                // The point's absolute angle in the plane frame is compared first with both end
                // angles so that endpoints match despite wrap-around.
                double angle = MathUtil.NormaliseAngleRad(plane.X.GetAbsoluteAngleRad(v, plane.Z, EPSILON));

                if (MathUtil.EqualsWithTolerance(angle, MathUtil.NormaliseAngleRad(StartAngleRad), EPSILON) ||
                    MathUtil.EqualsWithTolerance(angle, MathUtil.NormaliseAngleRad(EndAngleRad), EPSILON))
                {
                    return true;
                }

                // The sweep is turned into an increasing interval: counterclockwise is [start,
                // end] and clockwise is [end, start + 2π], then kept within one turn of its lower
                // bound.
                double rotatingStart = clockwise ? EndAngleRad : StartAngleRad;
                double rotatingEnd = clockwise ? StartAngleRad + Math.PI * 2.0 : EndAngleRad;
                if (rotatingStart > rotatingEnd)
                    rotatingEnd += Math.PI * 2.0;
                while (rotatingStart + Math.PI * 2.0 < rotatingEnd)
                {
                    rotatingEnd -= Math.PI * 2.0;
                }
                // Wrapping example: counterclockwise 3π/2 → π/2 becomes [3π/2, 5π/2]; a point at 0
                // is lifted to 2π and accepted, and a point at π becomes 3π and is rejected.
                if (rotatingEnd > Math.PI * 2.0 && angle < rotatingStart)
                    angle += Math.PI * 2.0;

                return rotatingStart <= angle && angle <= rotatingEnd;
            }
            return false;
        }
        public bool GetCrossSectionPlaneAtPoint(out Plane crossSectionPlane, Point3D point)
        {

            // The section plane is built for any point; the return value only reports whether that
            // point is on the arc.
            Plane localCS = new Plane(plane.O,
                LocalCoordinateSystem.Value.X, LocalCoordinateSystem.Value.Y);

            Transform rotation = CsMath.Transform.CreateRotationTransform
                (localCS.Z, localCS.Y.GetAbsoluteAngleRad(OrigoPoint - point, localCS.Z, EPSILON));

            Plane cs = localCS * rotation;



            crossSectionPlane = new Plane(point, cs.X, cs.Y);

            return IsPointOnEdge(point);
        }


        public bool TryGetPointTranslatedAlongEdge(out Point3D newPoint, Point3D referencePoint, double translation, bool towardsEndpoint = true)
        {
            // Arc length becomes an angle by dividing by the radius: a radius of 2 and a
            // translation of 1 give 0.5 rad, negated for a clockwise arc.
            double angle = translation / Radius;

            Transform rotate = CsMath.Transform.CreateRotationTransform(Plane.Z, Clockwise == Constants.eBool.TRUE ? -angle : angle);

            newPoint = (referencePoint - OrigoPoint) * rotate + OrigoPoint;

            // The moved point is returned even when it has left the arc, in which case the result
            // is false.
            return IsPointOnEdge(newPoint);
        }

        public bool EvaluateEdgeAtParameter(out Point3D newPoint, double parameter)
        {
            // Parameter × Length / Radius equals parameter × sweep, so 0 gives the start point, 1
            // gives the end point and 0.5 on a π/2 arc turns by π/4.
            double angle = parameter * Length / Radius;

            Transform rotate = CsMath.Transform.CreateRotationTransform(Plane.Z, Clockwise == Constants.eBool.TRUE ? -angle : angle);

            newPoint = (StartPoint - OrigoPoint) * rotate + OrigoPoint;

            return IsPointOnEdge(newPoint);
        }

        public bool GetRadianAtParameter(out double radian, double parameter)
        {
            if (parameter > 1 || parameter < 0)
            {
                radian = 0;
                return false;
            }

            // Returns an absolute plane angle, not an offset from the start: clockwise from π/2
            // with a sweep of π/2 at parameter 0.5 gives π/4.
            int sign = clockwise ? -1 : 1;

            radian = MathUtil.NormaliseAngleRad(startAngleRad + parameter * AngleRadian * sign);

            return true;
        }

        public static bool BuildCSArc(out Arc arc, Plane coordinateSystem, Point3D start, Point3D end, Point3D origo, Guid ownerGuid, bool clockwise = true)
        {
            try
            {
                // The points are wrapped in new nodes owned by ownerGuid with a fresh instance id;
                // any exception from the constructor is turned into false with a null arc.
                arc = new Arc(new CoordinateSystem(coordinateSystem, ownerGuid),
                    new Node(start, ownerGuid),
                    new Node(end, ownerGuid),
                    new Node(origo, ownerGuid),
                    Guid.NewGuid(), ownerGuid,
                    clockwise);
                return true;
            }
            catch {
                arc = null;
                return false; 
            }
        }

        public bool IsOnPlane(Point3D origo, Vector3D normal, double tolerance = EPSILON)
        {
            // The arc lies on the given plane when its centre does and its normal is parallel to
            // the plane's normal.
            return Plane.O.IsOnPlane(origo, normal, tolerance) ? Plane.Z.IsParalell(normal, tolerance) : false;
        }

        public bool AreOnSamePlane(Line line)
        {
            return Plane.IsPointOnPlane(line.StartNode.Value, EPSILON) && Plane.IsPointOnPlane(line.EndNode.Value, EPSILON);
        }
        public IList<IntersectionData> Intersect(IEdge other, double tolerance = 0.0001)
        {
            // Double dispatch: the other edge receives this arc wrapped in ArcIntersection and
            // computes the intersection itself.
            return other.Intersect(new ArcIntersection(this), tolerance);
        }
        public IList<IntersectionData> Intersect(IIntersection other, double tolerance = 0.0001)
        {
            return other.Intersect(this, tolerance);
        }

        public IEdge Transform(Transform transformation)
        {
            Plane plane = Plane.TransformAbs(transformation);


            // Radius and angles are relative to the plane axes, so only the plane is transformed;
            // layer, owner and dynamic attributes are copied, but InstanceGuid and the nodes are
            // not.
            Arc returnArc = new Arc(Radius, StartAngleRad, endAngleRad, plane, Clockwise == Constants.eBool.TRUE)
            { Layer = Layer, OwnerGuid = OwnerGuid };

            foreach (var attr in DynamicAttrs)
            {
                returnArc.DynamicAttrs.Add(attr.Key, attr.Value);
            }

            return returnArc;
        }

        public bool EvaluateEdgeBetweenParameters(out IEdge newEdge, double startParameter, double endParameter)
        {
            newEdge = null;
            // Requires 0 ≤ start < end ≤ 1; counterclockwise from 0 with a sweep of π, the
            // parameters 0.25 and 0.75 give a new arc from π/4 to 3π/4 on the same plane.
            if (startParameter < 0 || startParameter > 1 || endParameter < 0 || endParameter > 1 || startParameter >= endParameter)
                return false;

            double start, end;
            if(GetRadianAtParameter(out start, startParameter) && GetRadianAtParameter(out end, endParameter))
            {
                newEdge = new Arc(Radius, start, end, Plane, Clockwise == Constants.eBool.TRUE);
                return true;
            }

            return false;
        }

        public bool GetRadianAtPoint(Point3D point, out double rad)
        {
            rad = 0;
            if (!IsPointOnEdge(point))
                return false;
            // Unlike GetRadianAtParameter, the result is the angle travelled from the start: 0 at
            // the start and the full sweep at the end.
            if (MathUtil.EqualsWithTolerance(point, StartPoint, EPSILON))
            {
                rad = 0;
                return true;
            }
            if (MathUtil.EqualsWithTolerance(point, EndPoint, EPSILON))
            {
                rad = AngleRadian;
                return true;
            }
            Vector3D v1 = point - OrigoPoint;
            Vector3D v2 = StartPoint - OrigoPoint;
            Point3D p3;
            // The point one tenth along the arc supplies an axis, v3 × v2, that carries the arc's
            // turning sense, so the measured angle follows the arc rather than the plane normal.
            EvaluateEdgeAtParameter(out p3, .1);
            Vector3D v3 = p3 - OrigoPoint;
            Vector3D v1_2 = v3.CrossProduct(v2);
            rad = v1.GetAbsoluteAngleRad(v2, v1_2, EPSILON);
            return true;
        }

        public IEdge Reverse()
        {
            // Swapping the angles and inverting the direction traces the same points backwards:
            // counterclockwise 0 → π/2 becomes clockwise π/2 → 0 with the same π/2 sweep.
            Arc reversed = new Arc(Radius, EndAngleRad, StartAngleRad, Plane, Clockwise == Constants.eBool.FALSE)
            { Layer = Layer, OwnerGuid = OwnerGuid };

            foreach (var attr in DynamicAttrs)
            {
                reversed.DynamicAttrs.Add(attr.Key, attr.Value);
            }

            return reversed;
        }
    }
}
