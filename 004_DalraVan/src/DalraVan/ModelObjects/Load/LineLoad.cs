/*
 * Represents a distributed force along one edge of a structural object, attached to a load case.
 * The intensity runs linearly from (X1, Y1, Z1) to (X2, Y2, Z2), scaled by Multiplier.
 * DirectionType chooses the frame the forces are read in: Global installs a global XY frame, and
 * Local derives the frame from the edge or plate through HandleValueChange, which the edge and
 * structural-object references also carry. The split methods cut the load at points on its edge or
 * at a polygon's boundary. They build new LineLoad pieces on sub-edges, and each cut's force comes
 * from GetForcesAtPoint.
 */
using System;
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load
{
    [CustomSerializedName("MEMBERFORCE")]
    public class LineLoad : ModelObjectWithName, ILoad, IPortionable, ILocalCoordinateSystem
    {
        #region references

        [CustomSerializedName("MEMBERFORCE_Name")]
        public override string Name { get; set; }

        /// <summary>
        /// Created in the constructor as an owned (eOwn) reference. It has no public setter and
        /// changes only through DirectionType, SetUserCoordinateSystem, HandleValueChange and the
        /// private constructor.
        /// </summary>
        private readonly ModObjRef<CoordinateSystem> _localCoordSys;
        [CustomSerializedName("MEMBERFORCE_MatrixID")]
        public CoordinateSystem LocalCoordinateSystem => _localCoordSys;


        private readonly ModObjRef<LoadCase> _loadCase;
        [CustomSerializedName("MEMBERFORCE_LoadCaseID")]
        public LoadCase LoadCase
        {
            get => _loadCase;
            set => _loadCase.Set(value);
        }

        /// <summary>
        /// The parameterless constructor registers HandleValueChange with this reference and with
        /// _structuralObject, so a Local frame is tied to the current edge and structural object.
        /// </summary>
        private readonly ModObjRef<IEdge> _edge;
        [CustomSerializedName("MEMBERFORCE_EdgeID")]
        public IEdge Edge
        {
            get => _edge.Get;
            set => _edge.Set(value);
        }

        private readonly ModObjRef<IStructuralObject> _structuralObject;
        [CustomSerializedName("MEMBERFORCE_ForceOnID")]
        public IStructuralObject StructuralObject
        {
            get => _structuralObject.Get;
            set => _structuralObject.Set(value);
        }
        #endregion

        private eDirectionType _directionType;
        [CustomSerializedName("MEMBERFORCE_DirType")]
        public eDirectionType DirectionType
        {
            get => _directionType;
            set
            {
                _directionType = value;
                if (value == eDirectionType.Local)
                {
                    // Called after _directionType is stored, so HandleValueChange sees the new
                    // direction and derives the Local frame.
                    HandleValueChange(this, EventArgs.Empty);
                }
                else
                {
                    // Any non-Local direction, UserCoordSys included, replaces the frame with a
                    // fresh global XY frame carrying OwnerGuid. SetUserCoordinateSystem overwrites
                    // its Value afterwards.
                    _localCoordSys.Set(new CoordinateSystem(Plane.GlobalXY, OwnerGuid));
                }
            }
        }
        /// <summary>
        /// X1..Z1 are the intensities in kN/m at the start of the load, and X2..Z2 those at the
        /// end. GetForcesAtPoint interpolates between them.
        /// </summary>
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_X1")]
        public double X1 { get; set; }
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_Y1")]
        public double Y1 { get; set; }
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_Z1")]
        public double Z1 { get; set; }
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_X2")]
        public double X2 { get; set; }
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_Y2")]
        public double Y2 { get; set; }
        [CustomSerializedUnit(Unit.kN_over_m)]
        [CustomSerializedName("MEMBERFORCE_Z2")]
        public double Z2 { get; set; }

        /// <summary>
        /// Defaults to 1.0; IsValid rejects a load whose multiplier is 0.
        /// </summary>
        [CustomSerializedName("MEMBERFORCE_MulFac")]
        public double Multiplier { get; set; } = 1.0;

        #region load placement
        /// <summary>
        /// End1 and End2 name the edge end that Pos1 and Pos2 are measured from. A Relative End2
        /// measures Pos2 from the resolved start point. IsValid rejects a Relative End1.
        /// </summary>
        [CustomSerializedName("MEMBERFORCE_End2")]
        public eEnd End2 { get; set; } = eEnd.EndB;
        [CustomSerializedName("MEMBERFORCE_End1")]
        public eEnd End1 { get; set; }
        [CustomSerializedName("MEMBERFORCE_Pos1")]
        public double Pos1 { get; set; }
        [CustomSerializedName("MEMBERFORCE_Pos2")]
        public double Pos2 { get; set; }

        /// <summary>
        /// Eccentricities are serialized in millimetres; EccType defaults to EccType_C.
        /// </summary>
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("MEMBERFORCE_EccY")]
        public double EccY { get; set; }
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("MEMBERFORCE_EccZ")]
        public double EccZ { get; set; }
        [CustomSerializedName("MEMBERFORCE_EccType")]
        public eEccType EccType { get; set; } = eEccType.EccType_C;
        #endregion
        /// <summary>
        /// Every reference is created here before any setter runs, because the property setters
        /// call Set on them. The frame reference is owned and starts with a default
        /// CoordinateSystem. The load case is a plain reference, and the edge and structural object
        /// also call back HandleValueChange.
        /// </summary>
        public LineLoad()
        {
            _localCoordSys = new ModObjRef<CoordinateSystem>(this, eReferenceType.eOwn);
            _localCoordSys.Set(new CoordinateSystem());

            _loadCase = new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);

            _edge = new ModObjRef<IEdge>(this, HandleValueChange, eReferenceType.eNotSet);

            _structuralObject = new ModObjRef<IStructuralObject>(this, HandleValueChange, eReferenceType.eNotSet);
        }

        public LineLoad(LoadCase loadCase, IStructuralObject structuralObject, IEdge edge = null,
            double x1 = 0, double y1 = 0, double z1 = 0, double x2 = 0, double y2 = 0, double z2 = 0,
            double multiplier = 1.0, eEnd end1 = eEnd.EndA, eEnd end2 = eEnd.EndB, double pos1 = 0, double pos2 = 0,
            eEccType eccType = eEccType.EccType_C, double eccY = 0, double eccZ = 0,
            eDirectionType directionType = eDirectionType.Global, string name = "") : this()
        {
            // DirectionType is assigned before StructuralObject and Edge. With Local,
            // HandleValueChange first runs while both references are still unset.
            this.DirectionType = directionType;
            this.LoadCase = loadCase;
            StructuralObject = structuralObject;
            Edge = edge;
            X1 = x1;
            Y1 = y1;
            Z1 = z1;
            X2 = x2;
            Y2 = y2;
            Z2 = z2;
            Multiplier = multiplier;
            End1 = end1;
            End2 = end2;
            Pos1 = pos1;
            Pos2 = pos2;
            EccType = eccType;
            EccY = eccY;
            EccZ = eccZ;

            Name = name;
        }

        /// <summary>
        /// Runs the public constructor, then restores the instance and owner GUIDs. A non-null
        /// plane replaces the frame. Otherwise the frame built during construction is re-owned by
        /// ownerGuid.
        /// </summary>
        private LineLoad(LoadCase loadCase, IStructuralObject structuralObject, Guid instanceGuid, Guid ownerGuid,
            CoordinateSystem plane, IEdge edge = null, double x1 = 0, double y1 = 0, double z1 = 0, double x2 = 0,
            double y2 = 0, double z2 = 0, double multiplier = 1.0, eEnd end1 = eEnd.EndA, eEnd end2 = eEnd.EndB,
            double pos1 = 0, double pos2 = 0, eEccType eccType = eEccType.EccType_C, double eccY = 0,
            double eccZ = 0, eDirectionType directionType = eDirectionType.Global, string name = "") : this(loadCase, structuralObject, edge, x1, y1, z1, x2, y2, z2, multiplier, end1, end2, pos1, pos2, eccType, eccY, eccZ, directionType, name)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;

            if (plane != null)
            {
                _localCoordSys.Set(plane);
            }
            else
            {
                _localCoordSys.Get.SetOwnerGuid(ownerGuid);
            }
        }

        /// <summary>
        /// The order matters. Setting DirectionType installs a new global frame, so the plane has
        /// to be written after it. Reversed, the setter would discard the plane.
        /// </summary>
        public void SetUserCoordinateSystem(Plane plane)
        {
            this.DirectionType = eDirectionType.UserCoordSys;
            LocalCoordinateSystem.Value = plane;
        }

        /// <summary>
        /// With End1 at EndA, Pos1 is translated from the start node in the forward sense.
        /// Otherwise it is translated from the end node, with false passed as the last argument.
        /// The method fails, leaving GlobalOrigo, when End1 is Relative, Edge is null or the
        /// translation fails.
        /// </summary>
        public bool TryGetRealStartPoint(out Point3D startPoint)
        {
            Point3D relativePoint = Point3D.GlobalOrigo;
            if (End1 != eEnd.Relative)
            {
                if (Edge?.TryGetPointTranslatedAlongEdge(out relativePoint, End1 == eEnd.EndA ? Edge.StartNode.Value : Edge.EndNode.Value, Pos1, End1 == eEnd.EndA) ?? false)
                {
                    startPoint = relativePoint;
                    return true;
                }
            }
            startPoint = Point3D.GlobalOrigo;
            return false;
        }
        
        /// <summary>
        /// An absolute End2 resolves like the start point. A Relative End2 first resolves the start
        /// point, then translates Pos2 forward from it. Any failure leaves GlobalOrigo and returns
        /// false.
        /// </summary>
        public bool TryGetRealEndPoint(out Point3D endPoint)
        {
            Point3D realPoint = Point3D.GlobalOrigo;
            if (End2 != eEnd.Relative)
            {
                if (Edge?.TryGetPointTranslatedAlongEdge(out realPoint, End2 == eEnd.EndA ? Edge.StartNode.Value : Edge.EndNode.Value, Pos2, End2 == eEnd.EndA) ?? false)
                {
                    endPoint = realPoint;
                    return true;
                }
            }
            if (End2 == eEnd.Relative)
            {
                if (TryGetRealStartPoint(out realPoint))
                {
                    if (Edge?.TryGetPointTranslatedAlongEdge(out realPoint, realPoint, Pos2, true) ?? false)
                    {
                        endPoint = realPoint;
                        return true;
                    }
                }
            }

            endPoint = Point3D.GlobalOrigo;
            return false;
        }

        /// <summary>
        /// Acts only for Local loads. On a plate, the plate's reference edge takes the edge's own
        /// frame and any other edge takes the plate's frame. For non-plate objects, the frame comes
        /// from Edge, or is set to null when there is no edge.
        /// </summary>
        private void HandleValueChange(object sender, EventArgs e)
        {
            if (DirectionType == eDirectionType.Local)
            {
                if (StructuralObject is Plate g)
                {
                    if (g.IsReferenceEdge(Edge))
                    {
                        _localCoordSys.Set(Edge?.LocalCoordinateSystem);
                    }
                    else
                    {
                        _localCoordSys.Set(g.LocalCoordinateSystem);
                    }
                }
                else
                {
                    _localCoordSys.Set(Edge?.LocalCoordinateSystem);
                }
            }
        }

        /// <summary>
        /// A missing reference makes the ?? false branch fail the check. At least one of the six
        /// force components must be non-zero; for example, all zero except Z2 = -1 still passes.
        /// </summary>
        public override bool IsValid()
        {
            return (LocalCoordinateSystem?.IsValid() ?? false)
                && (LoadCase?.IsValid() ?? false)
                && (StructuralObject?.IsValid() ?? false)
                && (Edge?.IsValid() ?? false)
                && End1 != eEnd.Relative
                && Multiplier != 0
                && ((X1 != 0) || (Y1 != 0) || (Z1 != 0) || (X2 != 0) || (Y2 != 0) || (Z2 != 0));
        }

        /// <summary>
        /// The ratio spans the whole edge from its start node, not Pos1..Pos2. On a Line it is the
        /// straight distance over the length: X1 = 2, X2 = 6, length 4 and a point 1 from the start
        /// give 2 + 4·1/4 = 3. On an Arc it is the swept radian over the total angle. The method
        /// returns false with zeros when the point is off the edge, using a tolerance of 0.0001, or
        /// the edge is neither a Line nor an Arc.
        /// </summary>
        public bool GetForcesAtPoint(Point3D point, out double x, out double y, out double z)
        {
            x = y = z = 0;
            if (Edge.IsPointOnEdge(point, 0.0001))
            {
                if (Edge is Line line)
                {
                    var distance = (point - line.StartNode.Value).Length;
                    x = X1 + ((X2 - X1) * distance / line.Length);
                    y = Y1 + ((Y2 - Y1) * distance / line.Length);
                    z = Z1 + ((Z2 - Z1) * distance / line.Length);
                    return true;
                }
                if (Edge is Arc c)
                {
                    c.GetRadianAtPoint(point, out var radian);
                    x = X1 + ((X2 - X1) * radian / c.AngleRadian);
                    y = Y1 + ((Y2 - Y1) * radian / c.AngleRadian);
                    z = Z1 + ((Z2 - Z1) * radian / c.AngleRadian);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A point off the edge returns false with two empty loads. A point at the start node
        /// returns a null startLoad with this as endLoad, and a point at the end node does the
        /// reverse; no copy is made in either case. Otherwise both pieces are new loads that meet
        /// at the cut with equal forces.
        /// </summary>
        public bool SplitLoadByPoint(Point3D point, out LineLoad startLoad, out LineLoad endLoad)
        {
            startLoad = new LineLoad();
            endLoad = new LineLoad();

            if (!Edge.IsPointOnEdge(point, 0.0001))
            {
                return false;
            }

            if (MathUtil.EqualsWithTolerance(point, Edge.StartNode.Value, 0.0001))
            {
                startLoad = null;
                endLoad = this;
                return true;
            }

            if (MathUtil.EqualsWithTolerance(point, Edge.EndNode.Value, 0.0001))
            {
                endLoad = null;
                startLoad = this;
                return true;
            }

            // The interpolated force at the cut becomes the end value of the first piece and the
            // start value of the second, so the force stays continuous across the split.
            GetForcesAtPoint(point, out var x1, out var y1, out var z1);

            // Eccentricity, load case, name, direction, multiplier, EccType, structural object,
            // user frame and forces are copied; each piece spans its whole new edge from EndA to EndB.
            endLoad.EccY = startLoad.EccY = EccY;
            endLoad.EccZ = startLoad.EccZ = EccZ;     
            endLoad.LoadCase = startLoad.LoadCase = LoadCase;
            endLoad.Name = startLoad.Name = Name;
            endLoad.DirectionType = startLoad.DirectionType = DirectionType;
            endLoad.Multiplier = startLoad.Multiplier = Multiplier;
            endLoad.EccType = startLoad.EccType = EccType;
            endLoad.End1 = startLoad.End1 = eEnd.EndA;
            endLoad.End2 = startLoad.End2 = eEnd.EndB;
            endLoad.StructuralObject = startLoad.StructuralObject = StructuralObject;
            // Only a user frame is copied explicitly. A Local piece gets its frame from the
            // DirectionType setter and the HandleValueChange callbacks on its own StructuralObject
            // and Edge references.
            if (DirectionType == eDirectionType.UserCoordSys)
            {
                startLoad.SetUserCoordinateSystem(LocalCoordinateSystem.Value);
                endLoad.SetUserCoordinateSystem(LocalCoordinateSystem.Value);
            }
            startLoad.X1 = X1;  startLoad.Y1 = Y1; startLoad.Z1 = Z1;
            startLoad.X2 = endLoad.X1 = x1;  startLoad.Y2 = endLoad.Y1 = y1; startLoad.Z2 = endLoad.Z1 = z1;
            endLoad.X2 = X2;  endLoad.Y2 = Y2; endLoad.Z2 = Z2;

            // The line pieces run from the start node to the cut and from the cut to the end node,
            // matching End1 = EndA and End2 = EndB set above.
            if (Edge is Line line)
            {
                startLoad.Edge = new Line(line.StartNode.Value, point);
                endLoad.Edge = new Line(point, line.EndNode.Value);
            }
            else if (Edge is Arc arc)
            {
                arc.GetRadianAtPoint(point, out var radian);
                // The split angle steps from the start angle by the swept radian, downward for
                // clockwise arcs. For example, a start of 1.0 rad and a sweep of 0.4 give 0.6
                // clockwise and 1.4 counterclockwise.
                var m = arc.Clockwise == eBool.TRUE ? 1 : -1;
                var startAngle = arc.StartAngleRad - m * radian;
                startLoad.Edge = new Arc(arc.Radius, arc.StartAngleRad, startAngle, arc.Plane, arc.Clockwise == eBool.TRUE);
                endLoad.Edge = new Arc(arc.Radius, startAngle, arc.EndAngleRad, arc.Plane, arc.Clockwise == eBool.TRUE);
            }
            else
            {
                // Reached for edges other than Line or Arc; the pieces keep the fields copied
                // above but have no edge.
                return false;
            }
            return true;
        }

        /// <summary>
        /// The points are swapped into edge order first, then both must lie on the edge. The load
        /// is cut at the first point, and the remaining tail is cut at the second. The return value
        /// is that of the second cut.
        /// </summary>
        public bool SplitLoadByTwoPoints(Point3D firstPoint, Point3D secondPoint, out LineLoad startLoad, out LineLoad midLoad, out LineLoad endLoad)
        {
            startLoad = new LineLoad();
            midLoad = new LineLoad();
            endLoad = new LineLoad();

            // The points are ordered along the edge.
            if (PositionAlongEdge(firstPoint) > PositionAlongEdge(secondPoint))
            {
                var tempPoint = firstPoint;
                firstPoint = secondPoint;
                secondPoint = tempPoint;
            }

            if (!Edge.IsPointOnEdge(firstPoint, 0.0001) || !Edge.IsPointOnEdge(secondPoint, 0.0001))
            {
                return false;
            }

            SplitLoadByPoint(firstPoint, out startLoad, out var nextPortion);

            return nextPortion.SplitLoadByPoint(secondPoint, out midLoad, out endLoad);
        }

        /// <summary>
        /// The edge must lie in the polygon's plane, given by its frame origin and Z axis;
        /// otherwise the method returns false with both lists empty. It returns true when at least
        /// one piece falls in overlappedLoads.
        /// </summary>
        public bool SplitLoadByPolygon(Polygon polygon, out List<LineLoad> overlappedLoads, out List<LineLoad> remainedLoads)
        {
            overlappedLoads = new List<LineLoad>();
            remainedLoads = new List<LineLoad>();

            if (!Edge.IsOnPlane(polygon.LocalCoordinateSystem.O, polygon.LocalCoordinateSystem.Z, 0.0001))
            {
                return false;
            }

            // Only single-point crossings with the polygon's edges become cut candidates.
            var res = GetPointsBetweenPolygonAndLoad(polygon);
            var loadStartPoint = Edge.StartNode.Value;
            var loadEndPoint = Edge.EndNode.Value;

            // Cuts are sorted along the edge, so each split acts on the remaining tail.
            res.Sort((p1, p2) => PositionAlongEdge(p1).CompareTo(PositionAlongEdge(p2)));
            // The inside or outside state of each stretch is taken from just after its start.
            bool isLoadOverlapsPolygon = LoadBetweenTwoIntersectionPointIsOverlap(polygon);
            LineLoad startLoad = this;
            Point3D? lastPoint = null;
            foreach (Point3D point in res)
            {
                // Points at the load's start and repeats of the previous cut are skipped, within
                // 0.0001. Reaching the end point stops the loop, because no tail remains to cut.
                if (MathUtil.EqualsWithTolerance(point, loadStartPoint, 0.0001)) continue;
                if (lastPoint.HasValue && MathUtil.EqualsWithTolerance(point, lastPoint.Value, 0.0001)) continue;
                lastPoint = point;
                if (MathUtil.EqualsWithTolerance(point, loadEndPoint, 0.0001)) break;
                // startLoad is reassigned to the tail after the cut, and midLoad is the piece
                // before it. Each later cut therefore acts on what remains.
                startLoad.SplitLoadByPoint(point, out var midLoad, out startLoad);
                if (isLoadOverlapsPolygon)
                {
                    // Pieces outside the polygon are added to remainedLoads.
                    overlappedLoads.Add(midLoad);
                }
                else
                {
                    remainedLoads.Add(midLoad);
                }

                // The next stretch is classified from its own start. The loop ends if the cut left
                // no tail.
                isLoadOverlapsPolygon = startLoad?.LoadBetweenTwoIntersectionPointIsOverlap(polygon) ?? false;
                if (startLoad == null) break;
            }

            // The last tail, or the whole load when there were no usable cuts, is classified by
            // the state computed last.
            if (isLoadOverlapsPolygon)
            {
                overlappedLoads.Add(startLoad);
            }
            else
            {
                remainedLoads.Add(startLoad);
            }
            return overlappedLoads.Count > 0;
        }

        /// <summary>
        /// Intersections that are not single points, such as overlaps reported by Intersect, add no
        /// points.
        /// </summary>
        private List<Point3D> GetPointsBetweenPolygonAndLoad(Polygon intersectionPolygon)
        {
            List<Point3D> points = new List<Point3D>();
            List<IntersectionData> intersections = new List<IntersectionData>();
            foreach (IEdge edge in intersectionPolygon.Edges)
            {
                intersections.AddRange(edge.Intersect(Edge, 0.0001));
            }
            foreach (IntersectionData intersectionPoint in intersections)
            {
                if (intersectionPoint.IsSinglePoint)
                {
                    Point3D? point = intersectionPoint.SinglePoint;
                    if (point != null)
                    {
                        points.Add((Point3D)point);
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Orders points along the edge: the distance from the start on a line, the angle swept
        /// from the start on an arc.
        /// </summary>
        private double PositionAlongEdge(Point3D point)
        {
            if (Edge is Arc arc)
            {
                arc.GetRadianAtPoint(point, out var radian);
                return radian;
            }
            return (point - Edge.StartNode.Value).Length;
        }

        /// <summary>
        /// The stretch counts as overlapping only when both the edge's start node and its point at
        /// parameter 0.001 pass the polygon's IsPointOnPolygon test with tolerance 0.0001. If the
        /// parameter cannot be evaluated, it counts as not overlapping.
        /// </summary>
        private bool LoadBetweenTwoIntersectionPointIsOverlap(Polygon intersectionPolygon)
        {
            bool result = false;
            if (Edge.EvaluateEdgeAtParameter(out Point3D point, 0.001))
            {
                result = intersectionPolygon.IsPointOnPolygon(Edge.StartNode.Value, 0.0001) && intersectionPolygon.IsPointOnPolygon(point, 0.0001);
            }
            return result;
        }

        /// <summary>
        /// Delegates to the serializer, which writes the fields under the MEMBERFORCE names given
        /// by the attributes.
        /// </summary>
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
