using NorroRex.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.ModelObjects.Structural;
using DalraVan.CsMath;
using System.Collections;

namespace DalraVan.ModelObjects.Geometry
{
    /// <summary>
    /// Straight edge between two owned nodes. Its local coordinate system is derived from the nodes
    /// and recalculated when either node, the coordinate system or the line itself raises a change.
    /// </summary>
    public class Line : ModelObjectWithLayer, IEdge
    {
        private ModObjRef<Node> _start;
        private ModObjRef<Node> _end;
        private ModObjRef<CoordinateSystem> _localCSCoordSys;


        public CoordinateSystem LocalCoordinateSystem => _localCSCoordSys;

        public Node StartNode
        {
            get => _start;
            // Copies the point into the node this line already owns instead of replacing the
            // reference. The node's change event then fires, and the line keeps ownership.
            set => _start.Get.Value = value.Value;
        }

        public Node EndNode
        {
            get => _end;
            set => _end.Get.Value = value.Value;
        }


        public class CSLineProxy : CSModelObjectLayeredProxy<Line>
        {
            public Node Start { get; set; }
            public Node End { get; set; }
            public CoordinateSystem CSCoordinateSystem { get; set; }
            protected override Line DeserializeLayeredDerived()
            {
                if (IsSetDerived)
                {
                    var ret = new Line(Start, End, CSCoordinateSystem, InstanceGuid, OwnerGuid);
                    return ret;
                } else return null;
            }

            protected override bool IsSetDerived => Start != null && End != null && CSCoordinateSystem != null;
        }

        /// <summary>
        /// Zero when both nodes coincide.
        /// </summary>
        public double Length => (_end.Get.Value - _start.Get.Value).Length;

        public Vector3D LineVector
        {
            get
            {
                // Runs from the end node to the start node. A missing node gives NaN components
                // instead of an exception.
                return (StartNode?.Value ?? new Point3D(double.NaN, double.NaN, double.NaN)) - (EndNode?.Value ?? new Point3D(double.NaN, double.NaN, double.NaN));
            }
        }

        public Plane StartCrossSectionPlane
        {
            get
            {
                // The plane spans local X and Y, so it lies across the line. The end plane uses
                // the same axes, so both cross-sections have the same orientation.
                return new Plane(StartNode.Value, LocalCoordinateSystem.Value.X, LocalCoordinateSystem.Value.Y);
            }
        }

        public Plane EndCrossSectionPlane
        {
            get
            {
                return new Plane(EndNode.Value, LocalCoordinateSystem.Value.X, LocalCoordinateSystem.Value.Y);
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                var owner = StartNode?.Value;
                var owner2 = EndNode?.Value;
                // Returns BoundingBox.Unset when either node is missing.
                if (owner.HasValue && owner2.HasValue)
                    return new BoundingBox(owner.GetValueOrDefault(), owner2.GetValueOrDefault());
                return BoundingBox.Unset;
            }
        }

        /// <summary>
        /// Nodes and coordinate system are created as owned references. Handlers are attached only
        /// after the initial Set calls, so those calls do not recalculate the coordinate system.
        /// </summary>
        public Line() : base()
        {
            _start = new ModObjRef<Node>(this, eReferenceType.eOwn);
            _end = new ModObjRef<Node>(this, eReferenceType.eOwn);
            _localCSCoordSys = new ModObjRef<CoordinateSystem>(this, eReferenceType.eOwn);

            _start.Set(new Node());
            _end.Set(new Node());
            _localCSCoordSys.Set(new CoordinateSystem());

            _end.ValueChanged += HandleValueChange;
            _start.ValueChanged += HandleValueChange;
            _localCSCoordSys.ValueChanged += HandleValueChange;
            ValueChanged += HandleValueChange;
        }

        public Line(Point3D start, Point3D end) : this()
        {
            _start.Get.Value = start;
            _end.Get.Value = end;

            ValueChanged += HandleValueChange;

            // Runs once both points are in place, so the system matches the final start and end.
            CalcLocalCoordSys();
        }

        public Line(Point3D start, Point3D end, Guid ownerGuid) : this(start, end)
        {
            SetOwnerGuid(ownerGuid, true);
        }

        protected void HandleValueChange(object sender, EventArgs e)
        {
            CalcLocalCoordSys();
        }
        public override string ToString()
        {
            return "CS Line from: " + _start.Get.ToString() + " To: " + _end.Get.ToString() + " Guid: " + InstanceGuid.ToString();
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        private void CalcLocalCoordSys()
        {
            // The origin is the midpoint of the line. For example, start (0,0,0) and end (4,0,0)
            // give origin (2,0,0). The axes come from rotating about Z by theta, then about Y by
            // -fi.
            Vector3D vec = _end.Get.Value - _start.Get.Value;
            double fi;
            double theta;
            vec.GetCSAngles(out fi, out theta, false);

            var m1 = DalraVan.CsMath.Matrix4x4.ZrotateRad(theta);
            var m2 = DalraVan.CsMath.Matrix4x4.YrotateRad(-fi);
            m1 = DalraVan.CsMath.Matrix4x4.Concat(m1, m2);

            var plane = new DalraVan.CsMath.Plane(_start.Get.Value + (_end.Get.Value - _start.Get.Value) * 0.5, m1.X, m1.Y);

            // The handler is detached while the system is assigned, so writing it does not call
            // this method again.
            _localCSCoordSys.ValueChanged -= HandleValueChange;
            LocalCoordinateSystem.Value = plane;
            _localCSCoordSys.ValueChanged += HandleValueChange;
        }

        public override bool IsValid()
        {
            // A line referenced by a structural object must be at least EPS_LINE long. Every line
            // must be at least 0.0001 long and have a non-empty instance id.
            if (BackRefs.Any(r => r.Get is IStructuralObject) && Length < Values.EPS_LINE)
                return false;  
            if (Length < 0.0001 || InstanceGuid == Guid.Empty)
                return false;
            return base.IsValid();
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            SetOwnerGuidRecursive(ownerGuid, LocalCoordinateSystem, alreadyDone);
            SetOwnerGuidRecursive(ownerGuid, StartNode, alreadyDone);
            SetOwnerGuidRecursive(ownerGuid, EndNode, alreadyDone);
        }
        /// <summary>
        /// Only the nodes take the layer; the coordinate system is not relayered.
        /// </summary>
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            SetLayerRecursive(layer, StartNode, alreadyDone);
            SetLayerRecursive(layer, EndNode, alreadyDone);
        }

        public bool IsPointOnEdge(Point3D point, double tolerance = 0.0001)
        {
            return PointDistanceFromLine(point, tolerance).EqualsWithTolerance(0, tolerance);
        }

        /// <summary>
        /// Measures to the segment, not to the infinite line. The projection parameter is clamped
        /// to [0,1], so a point past an end is measured to that end. For A(0,0,0), B(10,0,0) and
        /// P(12,3,0), t clamps to 1 and the distance is sqrt(4+9) ≈ 3.61.
        /// </summary>
        public double PointDistanceFromLine(Point3D point, double tolerance = 0.0001)
        {
            Point3D A = StartNode.Value;
            Point3D B = EndNode.Value;

            // This is the plain length. It is squared in the division below, which gives the
            // parameter along A to B.
            double lengthSquared = (A - B).Length;
            if (lengthSquared.EqualsWithTolerance(0, tolerance))
            {
                return (point - A).Length;
            }

            double t = Math.Max(0, Math.Min(1, (point - A).DotProduct(B - A) / (lengthSquared * lengthSquared)));
            Point3D projection = A + t * (B - A);

            return (point - projection).Length;
        }

        public bool IsParalell(Vector3D direction, double tolerance = 0.0001)
        {
            return LineVector.IsParalell(direction, tolerance);
        }

        public bool GetCrossSectionPlaneAtPoint(out Plane plane, Point3D point)
        {
            // The plane is always built. The return value only says whether the point lies on the
            // segment.
            plane = new Plane(point, LocalCoordinateSystem.Value.X, LocalCoordinateSystem.Value.Y);
            return IsPointOnEdge(point);
        }

        /// <summary>
        /// Determines if a point can be translated along a Line by a given translation length, 
        /// considering a specified reference point and orientation. The method calculates a new 
        /// point as the result of the translation, based on the directional vector of the target 
        /// endpoint or source endpoint of the Line. If the length of the translation vector is 
        /// shorter than the specified translation distance, the resulting point is constrained 
        /// to the endpoint.
        /// </summary>
        /// <param name="newPoint">The result point after the translation along the Line.</param>
        /// <param name="referencePoint">
        /// The starting point for the translation. This is the fixed reference point from which
        /// the translation is measured.
        /// </param>
        /// <param name="translation">
        /// The desired distance to translate the point along the Line. If this distance is greater
        /// than the length of the directional vector, the resulting translation will 
        /// be constrained to the Line length.
        /// </param>
        /// <param name="towardsEndpoint">
        /// A boolean indicating whether the translation should be towards the Line's endpoint 
        /// (true) or towards the Line's start node (false).
        /// </param>
        /// <returns>
        /// True if the reference point lies on the Line; otherwise, false.
        /// </returns>
        public bool TryGetPointTranslatedAlongEdge(out Point3D newPoint, Point3D referencePoint, double translation, bool towardsEndpoint)
        {
            // The step is capped at the distance to the chosen node, so a positive translation
            // never overshoots it.
            Vector3D vector = (towardsEndpoint ? EndNode.Value - referencePoint : StartNode.Value - referencePoint);
            newPoint = referencePoint + vector.UnitVector * (vector.Length < translation ? vector.Length : translation);

            return IsPointOnEdge(referencePoint);
        }

        /// <summary>
        /// Retrieves a point on the Line at a specified parameter value. The parameter represents
        /// a normalized value along the Line where 0 corresponds to the start node of the Line
        /// and 1 corresponds to the end node of the Line.
        /// </summary>
        /// <param name="newPoint">The computed point on the Line at the specified parameter.</param>
        /// <param name="parameter">
        /// A normalized parameter (scalar) along the Line. Values range from 0 to 1 where 
        /// 0 corresponds to the start node of the Line and 1 corresponds to the end node of the Line.
        /// </param>
        /// <returns>
        /// True if the point could be evaluated on the Line; otherwise, false.
        /// </returns>
        public bool EvaluateEdgeAtParameter(out Point3D newPoint, double parameter)
        {
            // Parameter 0.5 on a line of length 10 moves 5 from the start. Parameters above 1 stop
            // at the end node.
            return TryGetPointTranslatedAlongEdge(out newPoint, StartNode.Value, Length * parameter, true);
        }

        public void Translate(double x, double y, double z)
        {
            var trans = DalraVan.CsMath.Transform.Translation(x, y, z);

            // Each node write raises its own change, so the coordinate system is recalculated
            // after each one.
            StartNode.Value *= trans;
            EndNode.Value *= trans;
        }

        public bool IsOnPlane(Point3D origo, Vector3D normal, double tolerance = 0.0001)
        {
            return StartNode.Value.IsOnPlane(origo, normal, tolerance) && EndNode.Value.IsOnPlane(origo, normal, tolerance);
        }

        public IList<IntersectionData> Intersect(IEdge other, double tolerance = 0.0001)
        {
            return other.Intersect(new LineIntersection(this), tolerance);
        }
        public IList<IntersectionData> Intersect(IIntersection other, double tolerance = 0.0001)
        {
            return other.Intersect(this, tolerance);
        }
        public Point3D ProjectPointOntoEdge(Point3D point)
        {
            // Projects onto the infinite line through the nodes, with no clamping to the segment.
            var vp = point - StartNode.Value;
            var line = LineVector.UnitVector;
            var dotProduct = vp.DotProduct(line);
            var projectedPoint = line * dotProduct;
            return StartNode.Value + projectedPoint;
        }
        public IEdge Transform(Transform transformation)
        {
            // The result has new nodes and new ids. Layer, owner and dynamic attributes are
            // copied.
            var ret = new Line(StartNode.Value * transformation, EndNode.Value * transformation) { Layer = Layer, OwnerGuid = OwnerGuid };
            foreach (var attr in DynamicAttrs)
                ret.DynamicAttrs.Add(attr.Key, attr.Value);
            return ret;
        }

        public bool EvaluateEdgeBetweenParameters(out IEdge newEdge, double startParameter, double endParameter)
        {
            newEdge = null;
            // Rejects parameters outside [0,1], and pairs where the start is not strictly below
            // the end.
            if (startParameter < 0 || startParameter > 1 || endParameter < 0 || endParameter > 1 || startParameter >= endParameter)
                return false;

            if (EvaluateEdgeAtParameter(out Point3D pt1, startParameter) && 
                EvaluateEdgeAtParameter(out Point3D pt2, endParameter))
            {
                newEdge = new Line(pt1, pt2);
                return true;
            }
            return false;
        }

        public IEdge Reverse()
        {
            // Swaps start and end, and copies layer, owner and dynamic attributes the same way as
            // Transform.
            var ret = new Line(EndNode.Value, StartNode.Value) { Layer = Layer, OwnerGuid = OwnerGuid };
            foreach (var attr in DynamicAttrs)
                ret.DynamicAttrs.Add(attr.Key, attr.Value);
            return ret;
        }

        /// <summary>
        /// Used when deserialising. Handlers are detached so that setting the stored nodes and
        /// coordinate system keeps the saved system instead of recalculating it. They are attached
        /// again afterwards.
        /// </summary>
        private Line(Node startPoint, Node endPoint, CoordinateSystem cSCoordinateSystem, Guid instanceGuid, Guid? ownerGuid) : this()
        {
            _end.ValueChanged -= HandleValueChange;
            _start.ValueChanged -= HandleValueChange;
            _localCSCoordSys.ValueChanged -= HandleValueChange;
            ValueChanged -= HandleValueChange;

            _start.Set(startPoint);
            _end.Set(endPoint);
            _localCSCoordSys.Set(cSCoordinateSystem);

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid ?? Guid.Empty;

            _end.ValueChanged += HandleValueChange;
            _start.ValueChanged += HandleValueChange;

            _localCSCoordSys.ValueChanged += HandleValueChange;
            ValueChanged += HandleValueChange;
        }
    }
}
