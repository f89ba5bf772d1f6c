using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.ModelObjects.Geometry
{
    public class ArcIntersection : IIntersection
    {
        private readonly Arc arc;

        public IList<IntersectionData> Intersect(Line line, double tolerance = MathUtil.Tolerance3D)
        {
            return new LineIntersection(line).Intersect(arc, tolerance);
        }

        public IList<IntersectionData> Intersect(Arc other, double tolerance = MathUtil.Tolerance3D)
        {
            List<IntersectionData> result = new List<IntersectionData>();

            double distance = (arc.OrigoPoint - other.OrigoPoint).Length;
            Vector3D distVector = (other.OrigoPoint - arc.OrigoPoint).UnitVector;
            // Point on this arc's circle facing the other centre; it is the touching point when
            // the distance equals the sum of the radii.
            Point3D emb1 = arc.OrigoPoint + distVector * arc.Radius;
            // Circles that are farther apart than the sum of their radii by more than the
            // tolerance give no crossing here; outer touching within tolerance is caught by the
            // next check.
            if (distance - tolerance > (arc.Radius + other.Radius))
                return result;

            if (MathUtil.EqualsWithTolerance(distance, arc.Radius + other.Radius, tolerance)
                && arc.IsPointOnEdge(emb1, tolerance)
                && other.IsPointOnEdge(emb1, tolerance))
            {
                result.Add(new IntersectionData(arc, other, emb1, true, tolerance));
                return result;
            }

            // Same centre, same radius and same plane means the arcs lie on one circle, so the
            // result is an overlap arc rather than points.
            if (MathUtil.EqualsWithTolerance(arc.OrigoPoint, other.OrigoPoint, tolerance) &&
                MathUtil.EqualsWithTolerance(arc.Radius, other.Radius, tolerance) &&
                arc.IsOnPlane(other.OrigoPoint, other.LocalCoordinateSystem.Z, tolerance))
            {
                // A full circle covers the whole other arc, so the overlap is the other arc
                // itself.
                if (arc.IsCircle)
                {
                    result.Add(new IntersectionData(arc, other, other, tolerance));
                    return result;
                }
                if (other.IsCircle)
                {
                    result.Add(new IntersectionData(arc, other, arc, tolerance));
                    return result;
                }

                double relativeAngle = arc.Plane.X.GetAbsoluteAngleRad(other.Plane.X, arc.Plane.Z);
                // Both arcs are brought to clockwise direction so their angle ranges run the same
                // way before they are compared.
                Arc cArc = arc.Clockwise == eBool.TRUE ? arc : (Arc)arc.Reverse();
                Arc cOther = other.Clockwise == eBool.TRUE ? other : (Arc)other.Reverse();

                double arcStart = cArc.StartAngleRad;
                // For a clockwise arc the end angle must be below the start; when it is not, one
                // full turn is taken off, e.g. start 1.0, end 2.0 becomes end 2.0 - 2π.
                double arcEnd = cArc.StartAngleRad > cArc.EndAngleRad ? cArc.EndAngleRad : cArc.EndAngleRad - Math.PI * 2;

                double otherStart = cOther.StartAngleRad;
                double otherEnd = cOther.StartAngleRad > cOther.EndAngleRad ? cOther.EndAngleRad : cOther.EndAngleRad - Math.PI * 2;
                // The other arc's angles are shifted into this arc's X axis reference so both
                // ranges share one origin.
                otherStart += relativeAngle;
                otherEnd += relativeAngle;
                // Keeps the shifted start within one turn; start and end move together so the span
                // length is kept.
                if (otherStart > Math.PI * 2)
                {
                    otherStart -= Math.PI * 2;
                    otherEnd -= Math.PI * 2;
                }

                // Start and end taken this way with the reversed ranges bound the overlap; when
                // start is below end the ranges do not meet and no overlap is returned.
                double start = Math.Min(arcStart, otherStart);
                double end = Math.Max(arcEnd, otherEnd);

                if (start < end)
                    return result;
                Arc intArc = new Arc(cArc.Radius, start, end, cArc.Plane, true);
                // An overlap that shrinks to a point (start and end coincide) but is not a full
                // circle is dropped.
                if (!intArc.IsCircle && MathUtil.EqualsWithTolerance(intArc.StartPoint, intArc.EndPoint, MathUtil.Tolerance3D))
                    return result;
                IntersectionData data = new IntersectionData(arc, other, intArc, tolerance);
                result.Add(data);
                return result;
            }


            // Coplanar, non-concentric case: the crossing points lie on the line across the centre
            // line at distance distA from this arc's centre.
            if (arc.IsOnPlane(other.OrigoPoint, other.LocalCoordinateSystem.Z, tolerance))
            {
                // distA is the distance from this centre to the chord foot point, e.g. radii 2 and 3
                // with distance 4 give distA 1.375.
                double distA = (distance * distance + arc.Radius * arc.Radius - other.Radius * other.Radius) / (2 * distance);
                Point3D iPoint = arc.OrigoPoint + distVector * distA;
                Vector3D intNorm = (arc.LocalCoordinateSystem.Z).CrossProduct(distVector);
                Line planeLine = new Line(iPoint, iPoint + intNorm);
                // Half chord length from the foot point; e.g. radius 2 and distA 1.375 give about 1.452.
                double dist = Math.Sqrt((arc.Radius * arc.Radius) - (distA * distA));
                Point3D p1 = iPoint + planeLine.LineVector.UnitVector * dist;
                Point3D p2 = iPoint + planeLine.LineVector.UnitVector * dist * -1;
                // Each circle crossing counts only if it lies within both arcs' angular spans.
                if (arc.IsPointOnEdge(p1, tolerance) && other.IsPointOnEdge(p1, tolerance))
                    result.Add(new IntersectionData(arc, other, p1, false, tolerance));
                if (arc.IsPointOnEdge(p2, tolerance) && other.IsPointOnEdge(p2, tolerance))
                    result.Add(new IntersectionData(arc, other, p2, false, tolerance));
                return result;
            }

            // Parallel normals with the planes not coincident leave no common points.
            if ((arc.LocalCoordinateSystem.Z).IsParalell(other.LocalCoordinateSystem.Z, tolerance))
                return result;

            Vector3D arz = arc.Plane.Z;
            Vector3D orz = other.Plane.Z;
            // Direction of the line where the two arc planes meet.
            Vector3D en = ((arz).CrossProduct(orz)).UnitVector;
            Vector3D referenceAxis;
            // A reference axis nearly along the planes' meeting line would cross the other plane
            // poorly, so the axis further from it is chosen.
            if (en.GetSmallerAngleRad(arc.Plane.X) < (Math.PI / 4))
                referenceAxis = arc.Plane.Y;
            else
                referenceAxis = arc.Plane.X;
            // A point on the meeting line of the two planes, found by hitting the other plane from
            // this arc's centre along the reference axis.
            Point3D l1 = Intersect(other.Plane, new Line(arc.OrigoPoint, arc.OrigoPoint + referenceAxis), tolerance);
            // The meeting line is extended 2 radii each way so it spans this arc's whole circle.
            Line iLine = new Line(l1 + (en * 2 * arc.Radius), l1 + (en * (-2) * arc.Radius));
            IList<IntersectionData> iArc = iLine.Intersect(arc, tolerance: MathUtil.Tolerance3D);
            IList<IntersectionData> iOther = iLine.Intersect(other, tolerance: MathUtil.Tolerance3D);

            // A single tangential touch on either arc is settled there; the second call runs only
            // when the first returns false.
            if (ArcProjectedIntersect(iArc, arc, other, out result, tolerance) || ArcProjectedIntersect(iOther, arc, other, out result, tolerance))
                return result;

            // Points where the meeting line crosses this arc are kept only if they also lie on the
            // other arc.
            foreach (IntersectionData item in iArc)
            {
                if (item.SinglePoint.HasValue)
                {
                    if (arc.IsPointOnEdge(item.SinglePoint.Value, tolerance) && other.IsPointOnEdge(item.SinglePoint.Value, tolerance))
                        result.Add(new IntersectionData(arc, other, item.SinglePoint.Value, false, tolerance));
                }
            }
            return result;
        }

        /// <summary>
        /// Line and plane intersection; a line parallel to the plane makes the divisor zero.
        /// </summary>
        private Point3D Intersect(Plane plane, Line line, double tolerance = MathUtil.Tolerance3D)
        {
            Vector3D planeNormal = plane.Z;
            Vector3D planePoint = plane.O - Plane.GlobalXY.O;
            Vector3D linePoint = line.StartNode.Value - Plane.GlobalXY.O;
            Vector3D lineVec = line.LineVector.UnitVector;
            double distance = (planeNormal.DotProduct(planePoint) - planeNormal.DotProduct(linePoint)) / planeNormal.DotProduct(lineVec);
            return line.StartNode.Value + lineVec * distance;
        }

        public ArcIntersection(Arc _arc)
        {
            arc = _arc;
        }

        /// <summary>
        /// Returns true only for a single tangential hit, which then decides the result even when
        /// the point is not on the other arc and the list stays empty.
        /// </summary>
        internal static bool ArcProjectedIntersect(IList<IntersectionData> intersections, Arc checkedArc, Arc otherArc, out List<IntersectionData> result, double tol = MathUtil.Tolerance3D)
        {
            result = new List<IntersectionData>();
            if (intersections.Count == 1)
            {
                if (intersections[0].Tangential)
                {
                    if (intersections[0].SinglePoint.HasValue)
                    {
                        Point3D p = intersections[0].SinglePoint.Value;
                        if (checkedArc.IsPointOnEdge(p, tol) && otherArc.IsPointOnEdge(p, tol))
                            result.Add(new IntersectionData(checkedArc, otherArc, p, true, tol));
                    }
                    return true;
                }
                else
                    return false;
            }
            return false;
        }
    }

    public class CoordinateSystem : ModelObjects.General.ModelObject
    {
        private Plane value;

        /// <summary>
        /// Providet value defines the <see cref="CoordinateSystem"/>. Defines origo, and X, Y axis directions.
        /// </summary>
        public Plane Value
        {
            get { return value; }
            // Every assignment, including in the public constructors, raises the change notice.
            set { this.value = value; OnValueChanged(null, null); }
        }
        
        /// <summary>
        /// Origo of <see cref="CoordinateSystem"/>.
        /// </summary>
        public Point3D O { get { return Value.O; } }

        /// <summary>
        /// X axis of <see cref="CoordinateSystem"/>.
        /// </summary>
        public Vector3D X { get { return Value.X; } }

        /// <summary>
        /// Y axis of <see cref="CoordinateSystem"/>.
        /// </summary>
        public Vector3D Y { get { return Value.Y; } }

        /// <summary>
        /// Z axis of <see cref="CoordinateSystem"/>.
        /// </summary>
        public Vector3D Z { get { return Value.Z; } }

        /// <summary>
        /// For internal use only
        /// </summary>
        public override void Serialize(NorroRex.Serialization.ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public override bool IsValid()
        {
            return true;
        }
        #region Constructors

		/// <summary>
		/// Constructs an instance with the identity (X=(1, 0, 0), Y=(0, 1, 0), O=(0, 0, 0)) transformation.
		/// New instance refering to the global coordinate system. No parent <see cref="CSGuidable"/>
		/// </summary>
        public CoordinateSystem()
        {
            Value = Plane.GlobalXY;
        }
		
		/// <summary>
		/// Constructs an instance using the supplied coordinate frame axes and origin position. No parent <see cref="CSGuidable"/>
		/// </summary>
		/// <param name="x">Vector along the coordinate systems x-axis. Together with y-axis will form the plane of the coordinate system.</param>
		/// <param name="y">Vector along the coordinate systems y-axis. Together with x-axis will form the plane of the coordinate system.</param>
		/// <param name="o">Origo of the coordinate system</param>
        public CoordinateSystem(Vector3D x, Vector3D y, Point3D o) 
        { 
            Value = new Plane(o, x, y);
        }

		/// <summary>
		/// Constructs an instance using the supplied <see cref="Plane"/>. No parent <see cref="CSGuidable"/>
		/// </summary>
        public CoordinateSystem(Plane coordinateSystem)
        {
            Value = coordinateSystem;
        }
		
		/// <summary>
		/// Constructs an instance using the supplied <see cref="Plane"/>. Parent reference supplied trough the <see cref="ownerGuid"/> parameter. 
		/// </summary>
        public CoordinateSystem(Plane coordinateSystem, Guid ownerGuid) : this (coordinateSystem)
        {
            OwnerGuid = ownerGuid;
		}
		
		/// <summary>
		/// Constructs an instance using the supplied coordinate frame axes and origin position. Parent reference
		/// supplied trough the <see cref="ownerGuid"/> parameter. 
		/// </summary>
		/// <param name="x">Vector along the coordinate systems x-axis. Together with y-axis will form the plane of the coordinate system.</param>
		/// <param name="y">Vector along the coordinate systems y-axis. Together with x-axis will form the plane of the coordinate system.</param>
		/// <param name="o">Origo of the coordinate system</param>
        public CoordinateSystem(Vector3D x, Vector3D y, Point3D o, Guid ownerGuid) : this (x, y, o)
        {
            OwnerGuid = ownerGuid;
        }
        #endregion


        public override string ToString()
        {
            return string.Format("CSCoordinateSystem: {0} Guid: {1}", Value.ToString(), InstanceGuid.ToString());
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {

        }

        /// <summary>
        /// Used by deserialization; sets the field directly so no change notice is raised.
        /// </summary>
        private CoordinateSystem(Plane value, Guid instanceGuid, Guid ownerGuid)
        {
            this.value = value;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        #region Proxy
        public class CSMatrixProxy : ModelObject.CSModelObjectProxy<CoordinateSystem>
        {
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Xx { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Xy { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Xz { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Yx { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Yy { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Yz { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Zx { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Zy { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Zz { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Ox { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Oy { get; set; } = double.NaN;
            /// <summary>
            /// Matrix element
            /// </summary>
            public double Oz { get; set; } = double.NaN;


            public CSMatrixProxy() : base()
            {
            }

            protected override CoordinateSystem DeserializeDerived()
            {
                if (IsSetDerived)
                {
                    Vector3D x = new Vector3D(Xx, Xy, Xz);
                    Vector3D y = new Vector3D(Yx, Yy, Yz);
                    Vector3D z = new Vector3D(Zx, Zy, Zz);
                    // Stored Z must equal X cross Y within tolerance, otherwise loading fails.
                    if (!MathUtil.EqualsWithTolerance(x.CrossProduct(y), z, MathUtil.Tolerance3D))
                        throw new ArithmeticException("Deserialized plane vectors do not create a right handed coordinate system.");
                    return new CoordinateSystem(new Plane(new Point3D(Ox, Oy, Oz), x, y), InstanceGuid, OwnerGuid);
                }
                else
                    return null;
            }

            /// <summary>
            /// All twelve values must be present; any NaN leaves the proxy unset and
            /// deserialization returns null.
            /// </summary>
            protected override bool IsSetDerived
            {
                get { return !double.IsNaN(Xx) && !double.IsNaN(Xy) && !double.IsNaN(Xz) && !double.IsNaN(Yx) && !double.IsNaN(Yy) && !double.IsNaN(Yz)
                            && !double.IsNaN(Zx) && !double.IsNaN(Zy) && !double.IsNaN(Zz) && !double.IsNaN(Ox) && !double.IsNaN(Oy) && !double.IsNaN(Oz); }
            }
        }
        #endregion
    }
}
