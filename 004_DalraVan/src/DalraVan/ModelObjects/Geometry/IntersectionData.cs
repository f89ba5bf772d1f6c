/*
 * Holds one result of intersecting two edges: either a single point or an overlapping edge, since
 * each constructor leaves the other null. Both constructors precompute whether the result touches
 * the start or end of either edge using MathUtil.Tolerance3D; the passed tolerance is only stored.
 */
using DalraVan.CsMath;
using System;

namespace DalraVan.ModelObjects.Geometry
{
    public readonly struct IntersectionData
    {
        public Point3D? SinglePoint { get; }
        public IEdge Overlap { get; }
        public double Tolerance { get; }
        public bool IsSinglePoint => SinglePoint.HasValue;

        public bool IsOverlap => Overlap != null;

        public IEdge Edge { get; }

        public IEdge Other { get; }

        public bool Tangential { get; }

        public bool IsOnEdgeStartPoint { get; }

        public bool IsOnEdgeEndPoint { get; }

        public bool IsOnOtherStartPoint { get; }

        public bool IsOnOtherEndPoint { get; }

        public IntersectionData(IEdge edge, IEdge other, Point3D singlePoint, bool tangential, double tolerance = MathUtil.Tolerance3D)
        {
            Edge = edge;
            Other = other;
            SinglePoint = singlePoint;
            Overlap = null;
            Tangential = tangential;
            Tolerance = tolerance;

            // Each flag compares the point to one node, so a point at a shared end of both edges
            // sets one Edge flag and one Other flag.
            IsOnEdgeStartPoint = MathUtil.EqualsWithTolerance(Edge.StartNode.Value, singlePoint, MathUtil.Tolerance3D);
            IsOnEdgeEndPoint = MathUtil.EqualsWithTolerance(Edge.EndNode.Value, singlePoint, MathUtil.Tolerance3D);
            IsOnOtherStartPoint = MathUtil.EqualsWithTolerance(Other.StartNode.Value, singlePoint, MathUtil.Tolerance3D);
            IsOnOtherEndPoint = MathUtil.EqualsWithTolerance(Other.EndNode.Value, singlePoint, MathUtil.Tolerance3D);
        }

        public IntersectionData(IEdge edge, IEdge other, IEdge overlap, double tolerance = MathUtil.Tolerance3D)
        {
            Edge = edge;
            Other = other;
            Overlap = overlap;
            SinglePoint = null;
            Tangential = false;
            Tolerance = tolerance;
            // Here the flags ask whether each input endpoint lies on the overlap, e.g. an overlap
            // covering all of Edge sets both Edge flags.
            IsOnEdgeStartPoint = Overlap.IsPointOnEdge(Edge.StartNode.Value, MathUtil.Tolerance3D);
            IsOnEdgeEndPoint = Overlap.IsPointOnEdge(Edge.EndNode.Value, MathUtil.Tolerance3D);
            IsOnOtherStartPoint = Overlap.IsPointOnEdge(Other.StartNode.Value, MathUtil.Tolerance3D);
            IsOnOtherEndPoint = Overlap.IsPointOnEdge(Other.EndNode.Value, MathUtil.Tolerance3D);
        }

        public bool IsAtEdgeEndpoint()
        {
            // True only when an Edge endpoint flag and an Other endpoint flag are both set, e.g. a
            // point at Edge's start but mid-Other gives false.
            if (IsOnEdgeStartPoint)
                if (IsOnOtherStartPoint || IsOnOtherEndPoint)
                    return true;
            if (IsOnEdgeEndPoint)
                if (IsOnOtherStartPoint || IsOnOtherEndPoint)
                    return true;
            return false;
        }

        public TResult Visit<TResult>(Func<Point3D, TResult> pointIntersection, Func<IEdge, TResult> overlappingIntersection)
        {
            // A single point wins; otherwise Overlap is passed, which is null for a default
            // struct.
            if (SinglePoint is Point3D p)
                return pointIntersection(p);
            return overlappingIntersection(Overlap);
        }
    }
}
