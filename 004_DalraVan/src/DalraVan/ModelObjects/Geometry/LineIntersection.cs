/*
 * Answers intersection queries for one fixed Line against another Line or an Arc, returning a list
 * of IntersectionData that is empty when nothing meets. For two lines, IsIntersection first
 * rejects non-coplanar or non-touching pairs, using a 1D parameter overlap when all four endpoints
 * are collinear and a 2D orientation test otherwise. Intersect then picks the kind of result:
 * parallel lines give a shared segment or a single shared node, while crossing lines give one
 * point found from shared nodes or by similar triangles. For an arc, the arc centre is projected
 * onto the line and the chord half-length follows from Pythagoras.
 */
using DalraVan.CsMath;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalraVan.ModelObjects.Geometry
{
    public class LineIntersection : IIntersection
    {
        /// <summary>
        /// The edge every query is measured from; set only by the constructor and never changed
        /// afterwards.
        /// </summary>
        private readonly Line line;
        private enum Orientation
        {
            Clockwise,
            Counterclockwise,
            Collinear
        }

        /// <summary>
        /// The three points count as collinear when any one of them lies within tolerance of the
        /// segment joining the other two. For example, with p=(0,0), q=(1,0) and r=(2,0), q lies on
        /// segment p–r. Only when none of the three checks passes does the sign of val choose the
        /// turn direction.
        /// </summary>
        private Orientation GetOrientation(Point3D p, Point3D q, Point3D r, double tolerance = 0.0001)
        {
            // Only X and Y are read, so callers must first map the points into a common plane.
            double val = (q.Y - p.Y) * (r.X - q.X) - (q.X - p.X) * (r.Y - q.Y);

            // If the points are collinear...
            if (new Line(p, q).PointDistanceFromLine(r, tolerance).EqualsWithTolerance(0, tolerance) ||
                new Line(p, r).PointDistanceFromLine(q, tolerance).EqualsWithTolerance(0, tolerance) ||
                new Line(r, q).PointDistanceFromLine(p, tolerance).EqualsWithTolerance(0, tolerance))
                return Orientation.Collinear;

            return val > 0 ? Orientation.Clockwise : Orientation.Counterclockwise;
        }

        public IList<IntersectionData> Intersect(Line other, double tolerance = 0.0001)
        {
            List<IntersectionData> ret = new List<IntersectionData>();

            // Disjoint or non-coplanar pairs are rejected here, so the steps below can assume the
            // lines meet.
            if (!IsIntersection(other, tolerance))
                return ret;

            // Parallel lines cannot be handled by the projection below, because P and Q would lie
            // at equal distances from the line and give no crossing.
            if (line.IsParalell(other.LineVector, tolerance))
            {
                // Edges coincide
                if (line.IsPointOnEdge(other.StartNode.Value) && line.IsPointOnEdge(other.EndNode.Value))
                {
                    // The other line lies wholly on this one, so the overlap is the other line
                    // itself.
                    ret.Add(new IntersectionData(line, other, other, 0.0001));
                    return ret;
                }
                if (other.IsPointOnEdge(line.StartNode.Value) && other.IsPointOnEdge(line.EndNode.Value))
                {
                    // This line lies wholly on the other one, so the overlap is this line.
                    ret.Add(new IntersectionData(line, other, line, 0.0001));
                    return ret;
                }

                // Parallel edges share an end at centerline
                if (line.StartNode.Value.EqualsWithTolerance(other.StartNode.Value, tolerance))
                {
                    // A dot product of -1 means the unit vectors point in opposite directions from
                    // the shared start node, so the lines touch only at that node.
                    if (line.LineVector.UnitVector.DotProduct(other.LineVector.UnitVector).EqualsWithTolerance(-1, tolerance))
                    {
                        ret.Add(new IntersectionData(line, other, line.StartNode.Value, false, 0.0001));
                        return ret;
                    }
                }

                if (line.EndNode.Value.EqualsWithTolerance(other.EndNode.Value, tolerance))
                {
                    if (line.LineVector.UnitVector.DotProduct(other.LineVector.UnitVector).EqualsWithTolerance(-1, tolerance))
                    {
                        ret.Add(new IntersectionData(line, other, line.EndNode.Value, false, 0.0001));
                        return ret;
                    }
                }

                // In this case the other line continues onward from this line's end node in the
                // same direction (dot product 1), so the two lines meet only at that node.
                if (line.EndNode.Value.EqualsWithTolerance(other.StartNode.Value, tolerance))
                {
                    if (line.LineVector.UnitVector.DotProduct(other.LineVector.UnitVector).EqualsWithTolerance(1, tolerance))
                    {
                        ret.Add(new IntersectionData(line, other, line.EndNode.Value, false, 0.0001));
                        return ret;
                    }
                }

                if (line.StartNode.Value.EqualsWithTolerance(other.EndNode.Value, tolerance))
                {
                    if (line.LineVector.UnitVector.DotProduct(other.LineVector.UnitVector).EqualsWithTolerance(1, tolerance))
                    {
                        ret.Add(new IntersectionData(line, other, line.StartNode.Value, false, 0.0001));
                        return ret;
                    }
                }

                // Parallel edges with one end resting on one another
                if (line.IsPointOnEdge(other.StartNode.Value))
                {
                    // One end of each line lies inside the other line, so the overlap runs between
                    // those two ends.
                    if (other.IsPointOnEdge(line.StartNode.Value))
                        ret.Add(new IntersectionData(line, other, new Line(line.StartNode.Value, other.StartNode.Value), 0.0001));
                    else
                        ret.Add(new IntersectionData(line, other, new Line(line.EndNode.Value, other.StartNode.Value), 0.0001));
                } else if (line.IsPointOnEdge(other.EndNode.Value))
                {
                    if (other.IsPointOnEdge(line.StartNode.Value))
                        ret.Add(new IntersectionData(line, other, new Line(line.StartNode.Value, other.EndNode.Value), 0.0001));
                    else
                        ret.Add(new IntersectionData(line, other, new Line(line.EndNode.Value, other.EndNode.Value), 0.0001));
                }
                // A parallel pair that matched none of the cases above yields an empty list.
                return ret;
            }

            // Check for common end nodes
            if (line.StartNode.Value.EqualsWithTolerance(other.StartNode.Value, tolerance))
            {
                // A node shared within tolerance is returned directly; this avoids the division
                // below when both dSA and dEB are zero.
                ret.Add(new IntersectionData(line, other, line.StartNode.Value, false, tolerance));
                return ret;
            }
            if (line.StartNode.Value.EqualsWithTolerance(other.EndNode.Value, tolerance))
            {
                ret.Add(new IntersectionData(line, other, line.StartNode.Value, false, tolerance));
                return ret;
            }
            if (line.EndNode.Value.EqualsWithTolerance(other.StartNode.Value, tolerance))
            {
                ret.Add(new IntersectionData(line, other, line.EndNode.Value, false, tolerance));
                return ret;
            }
            if (line.EndNode.Value.EqualsWithTolerance(other.EndNode.Value, tolerance))
            {
                ret.Add(new IntersectionData(line, other, line.EndNode.Value, false, tolerance));
                return ret;
            }

            // Project the start and endpoints of 'other' onto this line
            var P = line.ProjectPointOntoEdge(other.StartNode.Value);
            // ProjectPointOntoEdge does not clamp to the segment, so P and Q are feet of
            // perpendiculars on the infinite line.
            var Q = line.ProjectPointOntoEdge(other.EndNode.Value);

            // Calculate distances
            var dSA = (other.StartNode.Value - P).Length;
            var dEB = (other.EndNode.Value - Q).Length;
            var dAB = (P - Q).Length;

            // Check for zero-length line (single point intersection)
            if (0d.EqualsWithTolerance(dAB, 0.0001))
            {
                // Both endpoints of the other line project to the same point, so the other line is
                // perpendicular to this one and crosses it at P.
                ret.Add(new IntersectionData(line, other, P, false, tolerance));
                return ret;
            }

            var directionOfLine = Q - P;

            // By similar triangles, the crossing divides P→Q in the ratio dSA:dEB. For example,
            // with this line from (0,0,0) to (10,0,0) and the other from (2,3,0) to (6,-1,0):
            // P=(2,0,0), Q=(6,0,0), dSA=3, dEB=1 and dAB=4, so the distance is 4·3/4=3 and the
            // crossing is (5,0,0).
            var DistanceToKnownPoint = ((dAB * dSA) / (dSA + dEB));

            var pointOfIntersection = P + (directionOfLine.UnitVector * DistanceToKnownPoint);

            ret.Add(new IntersectionData(line, other, pointOfIntersection, false, tolerance));

            return ret;
        }

        /// <summary>
        /// Used only when all four endpoints are collinear. It maps the other line's endpoints to
        /// parameters along this line, where 0 is the start node and 1 is the end node, and then
        /// tests whether that range overlaps [0,1].
        /// </summary>
        private bool IsIntersectionIn1D(Line other, double tolerance = 0.0001)
        {
            Point3D A = line.StartNode.Value;
            Point3D B = line.EndNode.Value;
            Point3D C = other.StartNode.Value;
            Point3D D = other.EndNode.Value;

            // Direction vector of the base line
            Vector3D AB = B - A;
            double abLengthSq = AB.LengthSquared;

            // Throws for a degenerate base line instead of dividing by a near-zero squared length.
            if (AB.Length < tolerance)
                throw new ArgumentException("Line is degenerate (zero length).");

            // Function to map a point onto parameter space
            double parameterCD(Point3D P) => (P - A).DotProduct(AB) / abLengthSq;

            // Map C and D to 1D parameter space
            double t0 = parameterCD(C);
            double t1 = parameterCD(D);

            // Normalize the range [t0, t1] to [0, 1]
            double tMin = Math.Min(t0, t1);
            double tMax = Math.Max(t0, t1);

            // Check for intersection between [tMin, tMax] and [0, 1]
            double intersectionStart = Math.Max(0, tMin);
            // Example: with A=(0,0,0), B=(10,0,0), C=(12,0,0) and D=(8,0,0), t0=1.2 and t1=0.8, so
            // the overlap is [0.8, 1] and the method returns true.
            double intersectionEnd = Math.Min(1, tMax);

            // Return true if the ranges overlap or touch within tolerance
            return intersectionStart <= intersectionEnd + tolerance;
        }

        private bool IsIntersection(Line other, double tolerance = 0.0001)
        {
            Plane plane;
            // When the other start node is collinear with this line, it cannot fix a plane, so the
            // other end node is used instead; when both are collinear the problem drops to one
            // dimension.
            if (Point3D.IsCollinear(line.StartNode.Value, line.EndNode.Value, other.StartNode.Value, tolerance))
            {
                if (Point3D.IsCollinear(line.StartNode.Value, line.EndNode.Value, other.EndNode.Value, tolerance))
                    return IsIntersectionIn1D(other, tolerance);
                else
                    plane = new Plane(line.StartNode.Value, line.EndNode.Value, other.EndNode.Value);
            }
            else
            {
                plane = new Plane(line.StartNode.Value, line.EndNode.Value, other.StartNode.Value);
                // If the fourth point is off the plane formed by the other three, the lines are
                // skew and cannot meet.
                if (!plane.IsPointOnPlane(other.EndNode.Value, tolerance))
                    return false;
            }

            // The endpoints are mapped through a transform built from the shared plane, so that
            // GetOrientation, which reads only X and Y, can compare them.
            var transform = Transform.WorldToPlane(plane).GetInverse();
            var l1sp = line.StartNode.Value * transform;
            var l1ep = line.EndNode.Value * transform;
            var l2sp = other.StartNode.Value * transform;
            var l2ep = other.EndNode.Value * transform;

            // General case
            Orientation o1 = GetOrientation(l1sp, l1ep, l2sp, tolerance);
            Orientation o2 = GetOrientation(l1sp, l1ep, l2ep, tolerance);
            Orientation o3 = GetOrientation(l2sp, l2ep, l1sp, tolerance);
            Orientation o4 = GetOrientation(l2sp, l2ep, l1ep, tolerance);

            // The classic segment test: each line's endpoints fall on opposite sides of the other
            // line.
            if (o1 != o2 && o3 != o4) return true;

            // Special Cases
            if (o1 == Orientation.Collinear && line.IsPointOnEdge(other.StartNode.Value, tolerance)) return true; // p1, q1 and p2 are collinear and p2 lies on segment p1q1
            if (o2 == Orientation.Collinear && line.IsPointOnEdge(other.EndNode.Value, tolerance)) return true; // p1, q1 and q2 are collinear and q2 lies on segment p1q1
            if (o3 == Orientation.Collinear && other.IsPointOnEdge(line.StartNode.Value, tolerance)) return true; // p2, q2 and p1 are collinear and p1 lies on segment p2q2
            if (o3 == Orientation.Collinear && other.IsPointOnEdge(line.EndNode.Value, tolerance)) return true;

            return false; // Doesn't fall in any of the above cases
        }

        public IList<IntersectionData> Intersect(Arc arc, double tolerance = 0.0001)
        {
            List<IntersectionData> ret = new List<IntersectionData>();

            // The projection is the point on the infinite line closest to the arc centre.
            var proj = line.ProjectPointOntoEdge(arc.OrigoPoint);
            var distFromOrigo = (proj - arc.OrigoPoint).Length;

            // At exactly radius distance the line touches the circle at a single point; this is
            // the only case that passes true to IntersectionData.
            if (distFromOrigo.EqualsWithTolerance(arc.Radius, tolerance))
            {
                if (arc.IsPointOnEdge(proj, tolerance) && line.IsPointOnEdge(proj, tolerance))
                    ret.Add(new IntersectionData(line, arc, proj, true, tolerance));
                return ret;
            } else if (distFromOrigo > arc.Radius)
                return ret;

            // Half-chord length from Pythagoras; for example, radius 5 at distance 3 gives 4, so
            // the candidates lie 4 units either side of proj.
            var dist = (Math.Sqrt(arc.Radius * arc.Radius - distFromOrigo * distFromOrigo));

            var p1 = proj + line.LineVector.UnitVector * dist;
            var p2 = proj + line.LineVector.UnitVector * dist * -1;

            // Each candidate must lie on both the arc and the finite segment, so zero, one or two
            // points may be returned.
            if (arc.IsPointOnEdge(p1, tolerance) && line.IsPointOnEdge(p1, tolerance))
                ret.Add(new IntersectionData(line, arc, p1, false, tolerance));

            if (arc.IsPointOnEdge(p2, tolerance) && line.IsPointOnEdge(p2, tolerance))
                ret.Add(new IntersectionData(line, arc, p2, false, tolerance));

            return ret;
        }

        public LineIntersection(Line _line) { line = _line; }
    }
}
