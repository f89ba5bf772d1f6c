/*
 * Represents a closed, planar loop of line and arc edges, with optional hole polygons and a local
 * coordinate system worked out from the edges. Edges, holes and the coordinate system are kept in
 * owned reference containers that report changes through OnValueChanged. HandleValueChange clears
 * the cached validity and recomputes the coordinate system when it is subscribed to ValueChanged.
 * Methods that write several parts at once unhook it first, so the recompute does not run partway
 * through. The nested proxy rebuilds a polygon from serialized parts through the private
 * constructors.
 */
using DalraVan.CsMath;
using DalraVan.Serialization.Diff.DiffProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.ModelObjects.General;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Geometry
{
    public class Polygon : ModelObjectWithLayer, ILocalCoordinateSystem, IBoundingBox, ITransformable<Polygon>
    {
        public class CSPolygonProxy : CSModelObjectLayeredProxy<Polygon>
        {
            public CoordinateSystem LocalCoordSys { get; set; }
            public POLYGON_type Polygon_Type { get; set; }
            /// <summary>
            /// A proxy counts as set only when it has at least one edge. Otherwise
            /// DeserializeLayeredDerived yields null.
            /// </summary>
            protected override bool IsSetDerived => Edges != null && Edges.Count() > 0;

            public List<IEdge> Edges { get; set; } = new List<IEdge>();
            public List<Polygon> Holes { get; set; } = new List<Polygon>();

            protected override Polygon DeserializeLayeredDerived()
            {
                if (IsSetDerived)
                {
                    // Having any holes selects the constructor that forces the normal type and
                    // then calls SetHoles, so Polygon_Type is not used in that case. Without
                    // holes, the stored type is passed on.
                    return Holes != null && Holes.Count() > 0 ?
                    new Polygon(Edges, Holes, LocalCoordSys, InstanceGuid, OwnerGuid) :
                    new Polygon(Edges, LocalCoordSys, InstanceGuid, OwnerGuid, Polygon_Type);
                }
                return null;
            }
        }

        /// <summary>
        /// Readonly, so it is assigned only in constructors. The parameterless constructor leaves
        /// the enum's default value.
        /// </summary>
        private readonly POLYGON_type polygonType;

        private ModelObject.ModObjRefList<IEdge>    _edges;
        private ModelObject.ModObjRefList<Polygon>  _holes;

        private ModelObject.ModObjRef<CoordinateSystem> _coordinateSystem;
        public POLYGON_type PolygonType => polygonType;

        /// <summary>
        /// The edges are order in a right hand system
        /// A positive curved edge has a ccw normal vector of the edge in the orientation of the polygon
        /// A negative curved edge has a cw normal vector of the eghe in the orientation of teh polygon
        /// </summary>
        public IReadOnlyList<IEdge> Edges => _edges;
        public IReadOnlyList<Polygon> Holes => _holes;
        public CoordinateSystem LocalCoordinateSystem => (CoordinateSystem)_coordinateSystem;

        /// <summary>
        /// Cached result of IsValid. Null means it must be computed again, and every edit path
        /// resets it to null.
        /// </summary>
        private bool? ValidUntilChange;

        public Polygon()
        {
            _edges =          new ModelObject.ModObjRefList<IEdge>(this, eReferenceType.eOwn, 0, OnValueChanged);
            _holes =          new ModelObject.ModObjRefList<Polygon>(this, eReferenceType.eOwn, 0, OnValueChanged);
            _coordinateSystem = new ModelObject.ModObjRef<CoordinateSystem>(this, OnValueChanged, eReferenceType.eOwn);
            // Gives LocalCoordinateSystem a value before any edge-based constructor calls
            // CalcLocalCoordSys, which reads LocalCoordinateSystem.Value.
            _coordinateSystem.Set(new CoordinateSystem());
        }

        /// <summary>
        /// Edges are added in the given order, with no sorting or checks. Closure and planarity are
        /// checked later by IsValid.
        /// </summary>
        public Polygon(IEnumerable<IEdge> edges, POLYGON_type type = POLYGON_type.normal)
            : this()
        {
            foreach (var edge in edges)
            {
                _edges.Add(edge);
            }

            this.polygonType = type;

            // Besides computing the plane, CalcLocalCoordSys ends by subscribing
            // HandleValueChange, so later edits trigger recomputation.
            this.CalcLocalCoordSys();
        }

        public Polygon(IEnumerable<IEdge> edges, System.Guid ownerGuid, POLYGON_type type = POLYGON_type.normal)
            : this(edges, type)
        {
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Always builds a normal-type outline. SetHoles throws if any supplied polygon is not of
        /// hole type.
        /// </summary>
        public Polygon(IEnumerable<IEdge> edges, IEnumerable<Polygon> holes, System.Guid ownerGuid)
            : this(edges, POLYGON_type.normal)
        {
            OwnerGuid = ownerGuid;
            SetHoles(holes);
        }

        public Polygon(Arc cSArc)
            : this()
        {
            this._edges.Add(cSArc);
            // A full circle is already closed as one edge. For an open arc, a line from its end
            // back to its start closes the loop into two edges.
            if (!cSArc.IsCircle)
            {
                Line closingLine = new Line(cSArc.EndPoint, cSArc.StartPoint);
                _edges.Add(closingLine);
            }
            this.CalcLocalCoordSys();
        }

        /// <summary>
        /// Sets the edges wit ha sorting algorithm
        /// OBS: Only works in the global CS for the moment
        /// </summary>
        /// <param name="edges"></param>
        /// <returns>False if edges cannot be arranged as a continios polygon (unchanged list)</returns>
        public bool SetEdges(IEnumerable<IEdge> edges)
        {
            // Greedy chaining: each step appends the first remaining edge whose start matches the
            // current end within 0.0001. Edges are never reversed, so the input must already run
            // head to tail. For A(0→1), B(1→2), C(2→0): i=0 appends B, i=1 appends C, and at i=2
            // C's end equals A's start, so the method returns true.
            List<IEdge> sortedEdges = new List<IEdge>();
            List<IEdge> listToSort = edges.ToList();
            
            // Add the first edge in the list
            sortedEdges.Add(listToSort[0]);
            listToSort.RemoveAt(0);

            for (int i = 0; i < edges.Count(); i++)
            {
                // This works as at least one edge has been added within for loop...
                if (sortedEdges.Count != i + 1)
                {
                    return false; // degenerated edges or no edges
                }

                // Go through the remaining edges and check if they are equals within tolerance
                // Important that the coordinateSystem is the same in edges.
                for (int j = 0; j < listToSort.Count(); j++)
                {
                    if (MathUtil.EqualsWithTolerance(sortedEdges[i].EndNode.Value, listToSort[j].StartNode.Value, 0.0001)) //OBS Not taking character line into account
                    {
                        sortedEdges.Add(listToSort[j]);
                        listToSort.RemoveAt(j);
                        break;
                    }
                }

                // This compares sortedEdges[i], the edge just chained from, with the first edge's
                // start. So closure is detected one pass after the closing edge is appended.
                if (MathUtil.EqualsWithTolerance(sortedEdges[i].EndNode.Value, sortedEdges[0].StartNode.Value, 0.0001))
                {
                    //Done
                    ValidUntilChange = null;
                    // The handler is unhooked while the list is replaced, so no recompute runs on
                    // a half-filled list. One change is then signalled through OnValueChanged once
                    // the handler is back.
                    ValueChanged -= HandleValueChange;
                    _edges.Clear();
                    _edges.AddMultiple(sortedEdges);
                    ValueChanged += HandleValueChange;
                    OnValueChanged(null, null);
                    return true;
                }
            }
            // Running out of passes without closing the loop leaves the edges unchanged.
            return false;
        }

        public void SetHoles(IEnumerable<Polygon> holes)
        {
            ValidUntilChange = null;
            // The old holes are cleared first. If an exception is thrown, the holes accepted
            // before the offending one stay in the list.
            _holes.Clear();
            foreach (var hole in holes)
            {
                if(hole.PolygonType == POLYGON_type.hole)
                {
                    _holes.Add(hole);
                }
                else
                {
                    throw new ArgumentException("Can only set holes with hole type polygons!");
                }
            }
        }

        public void SetCoordinateSystem(CoordinateSystem target)
        {
            ValidUntilChange = null;
            Vector3D normal = target.Value.Z.UnitVector;

            // Only the normal direction is compared. A dot product of ±1 within 0.0001 passes, so
            // both the same normal and a flipped normal are accepted.
            if(Math.Abs(Math.Abs(normal.DotProduct(LocalCoordinateSystem.Value.Z.UnitVector))-1) > 0.0001) 
            {
                throw new ArgumentException("Target coordinate system must have same XY plane as the polygon plane");
            }
            // We have verified that the target coordinate system is parallell to the current one
             if (_edges[0] is Arc arc && arc.IsCircle)
             {
                 ValueChanged -= HandleValueChange;
                 _coordinateSystem.Set(target);
                 arc.SetLocalCSCoordSysOrientation(target.Value); // Keep the global coordinate of the arc middle point and adjust the orientation
                 ValueChanged += HandleValueChange;
             }
             else // No arc has its own coordinate system
             {
                 // The handler stays hooked here. If this set raises ValueChanged,
                 // CalcLocalCoordSys keeps the target only while its origin lies in the edges'
                 // plane and its Z is parallel.
                 _coordinateSystem.Set( target);
             }
            
        }
        private void HandleValueChange(object sender, EventArgs e)
        {
            ValidUntilChange = null;
            CalcLocalCoordSys();
        }
        public override string ToString()
        {
            return "CS Polygon, Lines: " + this._edges.Count.ToString() + " Holes: " + Holes.Count.ToString() + " Guid: " + InstanceGuid.ToString();
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public void CalcLocalCoordSys()
        {
            // With no edges there is nothing to derive, and the current system is kept.
            if(this.Edges.Count() == 0)
            {
                return;
            }
            Plane coordSys;
            // A lone full circle has no distinct vertices to span a plane, so its own arc plane is
            // used.
            if ((Edges[0]  as Arc)?.IsCircle ?? false)
            {
                coordSys = (Edges[0] as Arc).LocalCoordinateSystem.Value;
            }
            else
            {

                // Find an other coordinate on the polygon to know where up is.
                // It is importan to take the orientation of the arcs into account
                // But only if the orientation was created by the user
                Point3D zero = Edges[0].StartNode.Value;
                Point3D one = Edges[0].EndNode.Value;
                // When the first edge is a line, two starts equal to zero. That forces the loop
                // below to pick a third point from the later edges.
                Point3D two = (Edges[0] as Arc)?.GetMiddlePointOnArc() ?? zero;

                int i = 1;
                // Walks the edges, taking arc midpoints or line ends, until a point is neither at
                // zero nor collinear with zero and one. If every edge is exhausted, the method
                // returns and leaves the system unchanged.
                while (MathUtil.EqualsWithTolerance(zero, two, 0.0001) || Point3D.IsCollinear(zero, one, two, 0.0001))
                {
                    if (i >= _edges.Count)
                    {
                        return;
                    }
                    two = Edges[i] is Arc ? ((Arc)Edges[i]).MidPoint : Edges[i].EndNode.Value;
                    i++;
                }

                // Unit square (0,0)→(1,0)→(1,1)→(0,1): two becomes (1,1). Then xVector=(-1,0,0),
                // cross=(0,-1,0), normal=(0,0,1) and yVector=(0,1,0). The vertex average gives the
                // origin (0.5,0.5,0).
                var xVector = (zero - one).UnitVector;
                var cross = (one - two).UnitVector;

                var normal = xVector.CrossProduct(cross).UnitVector;
                var yVector = xVector.CrossProduct(normal).UnitVector;

                Vector3D tmp = new Vector3D(0, 0, 0);
                foreach (IEdge edge in Edges)
                {
                    tmp += (Vector3D)edge.StartNode.Value;
                }
                tmp /= Edges.Count;
                coordSys = new Plane((Point3D)tmp, xVector, yVector);
            }
            

            ValueChanged -= HandleValueChange;
            // An existing system is replaced only if the edges' plane actually moved or tilted.
            // This keeps an origin or axes chosen through SetCoordinateSystem while edits stay in
            // the same plane.
            if(LocalCoordinateSystem.Value.O.IsOnPlane(coordSys.O, coordSys.Z, 0.0001) && LocalCoordinateSystem.Value.Z.IsParalell(coordSys.Z, 0.0001))
            {
                // Keep original coordinate system
            }
            else
            {
                LocalCoordinateSystem.Value = coordSys;
            }

            // A coordinate system without an owner takes the polygon's owner.
            if (LocalCoordinateSystem.OwnerGuid == Guid.Empty)
                LocalCoordinateSystem.SetOwnerGuid(this.OwnerGuid, false);

            ValueChanged += HandleValueChange;
            ValidUntilChange = null;
        }

        public override bool IsValid()
        {
            if(ValidUntilChange.HasValue)
            {
                return ValidUntilChange.Value;
            }

            // The && order matters: the count check runs first because IsOnePlane indexes the
            // first edge. Later checks are skipped once one fails, and the combined result is
            // cached.
            ValidUntilChange = Edges.Count >= 1 &&
                                 IsOnePlane() &&
                                 IsClosed() &&
                                 !IsSelfIntersecting() &&
                                 base.IsValid();

            return ValidUntilChange.Value;
        }

        private bool IsClosed()
        {
            return IsClosed(Edges);
        }
        private bool IsClosed(IEnumerable<IEdge> edges)
        {
            // Special case part off circle on plane
            if (edges.Count() == 1)
            {
                if(edges.First() is Arc arc && arc.IsCircle)
                {
                    return true;
                }
                return false;
            }

            // Collects distinct endpoints within 0.0001. A closed loop has as many vertices as
            // edges; for example, a triangle has 3 edges and 3 points. An open chain of 3 edges
            // has 4 points and fails.
            List<Point3D> pointList = new List<Point3D>();
            var edgeList = edges.ToList();

            foreach (var edge in edgeList)
            {
                Point3D startPoint = edge.StartNode.Value;
                if (!startPoint.IsInWithTolerance(pointList, 0.0001))
                {
                    pointList.Add(startPoint);
                }

                Point3D endPoint = edge.EndNode.Value;
                if(!endPoint.IsInWithTolerance(pointList, 0.0001))
                {
                    pointList.Add(endPoint);
                }
            }

            return pointList.Count() == edgeList.Count();
        }

        private bool IsSelfIntersecting()
        {
            return IsSelfIntersecting(Edges);
        }
        private bool IsSelfIntersecting(IEnumerable<IEdge> edges)
        {
            List<IEdge> edgeList = edges.ToList();
            // Tests each unordered pair once with tolerance 0.01. Neighbouring edges meet at a
            // shared vertex, which is allowed below.
            for (int i = 0; i < edgeList.Count() - 1; i++)
            {
                IEdge left = edgeList[i];
                for (int j = i + 1; j < edgeList.Count(); j++)  // i + 1: To avoid double comparision
                {
                    IEdge right = edgeList[j];
                    var intersections = left.Intersect(right, 0.01);
                    if(intersections.Count != 0)
                    {
                        // Two or more contact points between one pair, such as a line cutting an
                        // arc twice, count as a crossing.
                        if(intersections.Count > 1)
                        {
                            return true;
                        }
                        else
                        {
                            var intersetion = intersections.First();
                            // An overlap always counts as a crossing. A tangency is allowed only
                            // at an edge endpoint, and then falls through to the endpoint tests.
                            if (intersetion.IsOverlap  || intersetion.Tangential)
                            {
                                if (intersetion.Tangential)
                                {
                                    if (!intersetion.IsAtEdgeEndpoint())
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            
                            // A contact at one of left's ends is allowed only if it is also at an
                            // end of right, which is the shared-vertex case.
                            if (intersetion.IsOnEdgeStartPoint || intersetion.IsOnEdgeEndPoint)
                            {
                                if (!intersetion.IsOnOtherStartPoint && !intersetion.IsOnOtherEndPoint)
                                {
                                    return true;
                                }
                            }
                            else if(intersetion.IsOnOtherStartPoint && intersetion.IsOnOtherEndPoint)
                            {
                                if (!intersetion.IsOnEdgeStartPoint && !intersetion.IsOnEdgeEndPoint)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private bool IsOnePlane()
        {
            return IsOnePlane(Edges);
        }
        private bool IsOnePlane(IEnumerable<IEdge> edges)
        {
            List<IEdge> edgeList = edges.ToList();
            var p1 = edgeList[0].StartNode.Value;
            var p2 = edgeList[0].EndNode.Value;

            #region p3 setter
            // Third point for the reference plane: the first arc midpoint in the list, or else the
            // first line end not collinear with the first edge. The origin is the fallback.
            Point3D getC()
            {
                foreach (var e in edgeList)
                {
                    if (e is Arc cc)
                    {
                        return cc.MidPoint;
                    }
                    else if (e is Line cl)
                    {
                        if (!Point3D.IsCollinear(p1, p2, cl.EndNode.Value, 0.0001))
                        {
                            return cl.EndNode.Value;
                        }
                    }
                }
                return new Point3D();
            }
            #endregion

            var p3 = getC();

            // A lone full circle starts and ends at the same point, which would make p2 - p1 zero.
            // A point at parameter 0.3 along it is used instead.
            if (edgeList.Count == 1 && edgeList[0] is Arc wholeArc)
            {
                wholeArc.EvaluateEdgeAtParameter(out p2, 0.3);
            }

            var plane = new Plane(p1, p2 - p1, p3 - p1);

            foreach (var edge in edgeList)
            {
                // Each edge must lie within 0.01 of the plane through p1, spanned by the two
                // difference vectors.
                if (!edge.IsOnPlane(plane.O, plane.Z, 0.01))
                {
                    return false;
                }
            }

            return true;
        }

        /// <returns>True if the point is on one of the edges</returns>
        public bool IsPointOnEdge(Point3D point, double tolerance = 0.0001)
        {
            // Only the outer edges are searched, not holes, unlike GetEdgeAtPoint.
            foreach (var edge in Edges)
            {
                if(edge.IsPointOnEdge(point,tolerance))
                {
                   return true;
                }
            }
            return false;
        }

        public bool IsPointOnPolygon(Point3D point, double tolerance = 0.0001)
        {
            // Vertex hits are counted only when the touched edge leaves toward one fixed side of
            // the ray. Where the outline crosses the ray, exactly one of the two edges meeting
            // there qualifies, giving a count of 1. Where it only touches the ray, both or neither
            // qualify, so the parity is unchanged.
            bool OtherGoesDown(IEdge crossedEdge, Line other, bool startPoint)
            {
                Point3D pointOnOtherEnd = GetPointOnOtherEnd(crossedEdge, startPoint);
                return IsPointUnderLine(other, pointOnOtherEnd);
            }

            Point3D GetPointOnOtherEnd(IEdge crossedEdge, bool startPoint)
            {
                if (crossedEdge is Line edgeLine)
                {
                    return startPoint ? edgeLine.EndNode.Value : edgeLine.StartNode.Value;
                }
                if (crossedEdge is Arc edgeArc)
                {
                    // For arcs, the point is sampled just next to the hit end (0.01 or 0.99). The
                    // arc's far endpoint may lie on the other side even though the arc leaves the
                    // vertex toward this side.
                    if (edgeArc.EvaluateEdgeAtParameter(out Point3D pointOnArc, startPoint ? 0.01 : 0.99))
                    {
                        return pointOnArc;
                    }
                }
                return new Point3D();
            }

            bool IsPointUnderLine(Line ray, Point3D testPoint)
            {
                // This plane contains the ray and the polygon normal, so its Z is the in-plane
                // direction perpendicular to the ray. The test point counts as under when its
                // offset from the projection points along that Z.
                Plane putOurPoint = new Plane(ray.StartNode.Value, ray.LineVector, LocalCoordinateSystem.Z);
                Point3D projectedPoint = putOurPoint.ProjectPointOntoPlane(testPoint);
                return MathUtil.EqualsWithTolerance(putOurPoint.Z, (testPoint - projectedPoint).UnitVector, 0.0001);
            }

            Plane plane = this.LocalCoordinateSystem.Value;
            if (!plane.IsPointOnPlane(point, tolerance))
            {
                return false; // Not in the polygon plane
            }
            
            // Points on the boundary count as inside.
            if (IsPointOnEdge(point, tolerance))
            {
                return true;
            }

            var bb = this.BoundingBox;
            if (!bb.Contains(point, tolerance))
            {
                return false;
            }

            // Create a line segment outside the poylgon
            var distanceMax = (bb.Max - bb.Min).Length;
            // Casts a segment from the point along the in-plane X+Y diagonal, scaled by the box
            // diagonal length. Crossings are then counted by parity, and only outer Edges are
            // used, not Holes.
            var p2 = point + LocalCoordinateSystem.X * distanceMax + LocalCoordinateSystem.Y * distanceMax;
            var line = new Line(point, p2);

            int crossings = 0;

            foreach (var edge in Edges)
            {
                var lines = line.Intersect(edge, tolerance); // Chekc for intersections with a circular arc
                // A segment starting inside a whole circle crosses it once, so a single
                // non-tangent hit returns true at once, without counting the other edges.
                if (edge is Arc arc && arc.IsCircle && lines.Count == 1)
                {
                    if(!lines[0].Tangential)
                    {
                        return true; // A single crossing of a whole circle, the point is inside it
                    }
                }

                foreach (var intr in lines)
                {
                    if (intr.IsOverlap || intr.Tangential)
                    {
                        // Doesn't count for the purposes of determining point in polygon, 
                        // increasing the crossing accoridng to algorithm would errnously togle result
                        continue;
                    }

                    if (intr.IsOnOtherStartPoint) // Edge start
                    {
                        if (OtherGoesDown(edge, line, true))
                        {
                            crossings ++;
                        }
                    }
                    else if (intr.IsOnOtherEndPoint)
                    {
                        if (OtherGoesDown(edge, line, false))
                        {                            
                            crossings ++;
                        }
                    }
                    else // Not on end nodes
                    {                        
                       crossings ++;
                    }
                }
            }
            // Odd parity means inside. For example, a point in a square whose ray leaves through
            // one edge interior gives 1 crossing.
            return crossings % 2 == 1;
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            ModelObject.SetOwnerGuidRecursive(ownerGuid, LocalCoordinateSystem, alreadyDone);
            // The foreach cast requires every edge to be a ModelObject; otherwise an
            // InvalidCastException is thrown.
            foreach (ModelObject edge in _edges)
            {
                ModelObject.SetOwnerGuidRecursive(ownerGuid, edge, alreadyDone);
            }
            foreach (var hole in Holes)
            {
                ModelObject.SetOwnerGuidRecursive(ownerGuid, hole, alreadyDone);
            }
        }

        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            // Unlike the owner propagation above, the coordinate system is not given the layer.
            foreach (ModelObjectWithLayer edge in _edges)
            {
                SetLayerRecursive(layer, edge, alreadyDone);
            }
            foreach (var hole in Holes)
            {
                SetLayerRecursive(layer, hole, alreadyDone);
            }
        }

        public Polygon Transform(Transform transformation)
        {
            var edges = new List<IEdge>();
            foreach (var edge in Edges)
            {
                edges.Add(edge.Transform(transformation));
            }
            // The constructor recomputes the coordinate system from the moved edges instead of
            // transforming the old one. A new InstanceGuid is not copied from this polygon.
            Polygon p = new Polygon(edges, PolygonType)
            {
                Layer = Layer,
                OwnerGuid = OwnerGuid
            };
            foreach (var attr in DynamicAttrs)
            {
                p.DynamicAttrs.Add(attr.Key, attr.Value);
            }
            // Holes keep their hole type through their own Transform, so SetHoles accepts them.
            p.SetHoles(Holes.Select(h => h.Transform(transformation)).ToList());
            return p;
        }

        public double Length
        {
            get
            {
                // Sums only the outer edges; for a unit square this is 4. Hole perimeters are not
                // included.
                double length = 0;
                foreach (var edge in _edges)
                {
                    length += edge.Length;
                }
                return length;
            }
        }
        public BoundingBox BoundingBox
        {
            get
            {
                // Starts from Unset and grows by union with each outer edge's box. With no edges
                // it stays Unset.
                BoundingBox total = BoundingBox.Unset;
                foreach (var edge in Edges)
                {
                    total += edge.BoundingBox;
                }
                return total;
            }
        }
        /// <summary>
        /// The default tolerance of 0 asks for an exact hit. Outer edges are searched first, then
        /// holes recursively, and null is returned if nothing matches.
        /// </summary>
        public IEdge GetEdgeAtPoint(Point3D point, double tolerance = 0)
        {
            foreach (IEdge edge in Edges)
            {
                if (edge.IsPointOnEdge(point,tolerance))
                {
                    return edge;
                }
            }
            foreach (Polygon hole in Holes)
            {
                IEdge res = hole.GetEdgeAtPoint(point, tolerance);
                if (res != null)
                {
                    return res;
                }
            }
            return null;
        }

        public bool IsEdge(IEdge edge)
        {
            foreach (IEdge e in Edges)
            {
                // With interface operands, == compares references, so only the very same edge
                // instance matches, not an equal copy.
                if (e == edge)
                {
                    return true;
                }
            }
            foreach (Polygon hole in Holes)
            {
                if (hole.IsEdge(edge))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by the proxy when holes are present. The outline is forced to the normal type
        /// before the holes are attached.
        /// </summary>
        private Polygon(IEnumerable<IEdge> edges, IEnumerable<Polygon> holes, CoordinateSystem cSCoordinateSystem, Guid instGuid, Guid ownerGuid) 
            : this(edges, cSCoordinateSystem, instGuid, ownerGuid, POLYGON_type.normal)
        {
            SetHoles(holes);
        }
        /// <summary>
        /// The chained constructor has already computed a system from the edges. The stored one
        /// replaces it with the handler unhooked, so the deserialized system is kept as is. A null
        /// input gets a fresh system recomputed from the edges.
        /// </summary>
        private Polygon(IEnumerable<IEdge> edges, CoordinateSystem cSCoordinateSystem, Guid instGuid, Guid ownerGuid, POLYGON_type polygonType) : this(edges, ownerGuid, polygonType)
        {
            InstanceGuid = instGuid;
            if (cSCoordinateSystem != null)
            {
                ValueChanged -= HandleValueChange;
                _coordinateSystem.Set(cSCoordinateSystem);
                ValueChanged += HandleValueChange;
            }
            else
            {
                _coordinateSystem.Set(new CoordinateSystem()); CalcLocalCoordSys();
            }
        }
    }
}
