/*
 * Describes a surface load whose magnitude varies linearly, given by loads Load1 to Load3 and by
 * three points held as eOwn Node references. The point properties convert between plain Point3D
 * values and those nodes, creating a node on first assignment and editing it in place afterwards.
 * The internal constructor runs the public one and then swaps in caller-supplied nodes and Guids.
 * Validity adds a non-zero load check to the SurfaceLoad checks, and serialization goes through
 * the SurfaceLoad path.
 */
using System;
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load
{
    public class LinearSurfaceLoad : SurfaceLoad
    {
        public eAxis LoadDirection { get; set; }

        public eLinearityDirection Distribution { get; set; }

        /// <summary>
        /// These expose the underlying nodes, whereas Point1 to Point3 expose only their
        /// coordinates.
        /// </summary>
        public Node CSPoint1 => _point1;

        public Node CSPoint2 => _point2;

        public Node CSPoint3 => _point3;

        public Point3D? Point1
        {
            get => _point1?.Get?.Value;
            set
            {
                // A first assignment creates a node tagged with the load's current OwnerGuid.
                // Later assignments overwrite that node's coordinates, so the same Node object is
                // kept. Null drops the reference. Point2 and Point3 follow the same pattern.
                if (value.HasValue)
                {
                    if (_point1.Get == null)
                        _point1.Set(new Node(value.Value, OwnerGuid));
                    else
                        _point1.Get.Value = value.Value;
                }
                else
                {
                    _point1.Set(null);
                }
            }
        }

        public Point3D? Point2
        {
            get => _point2?.Get?.Value;
            set
            {
                if (value.HasValue)
                {
                    if (_point2.Get == null)
                        _point2.Set(new Node(value.Value, OwnerGuid));
                    else
                        _point2.Get.Value = value.Value;
                }
                else
                {
                    _point2.Set(null);
                }
            }
        }

        public Point3D? Point3
        {
            get => _point3?.Get?.Value;
            set
            {
                if (value.HasValue)
                {
                    if (_point3.Get == null)
                        _point3.Set(new Node(value.Value, OwnerGuid));
                    else
                        _point3.Get.Value = value.Value;
                }
                else
                {
                    _point3!.Set(null);
                }
            }
        }

        public float Load1 { get; set; }

        public float Load2 { get; set; }

        public float Load3 { get; set; }

        public LinearSurfaceLoad()
        {
            _point1 = new ModObjRef<Node>(this, eReferenceType.eOwn);
            _point2 = new ModObjRef<Node>(this, eReferenceType.eOwn);
            _point3 = new ModObjRef<Node>(this, eReferenceType.eOwn);
        }

        public LinearSurfaceLoad(
              ISurfaceLoadBearing loadBearer
            , LoadCase loadCase
            , Point3D point1
            , Point3D point2
            , Point3D? point3
            , float load1 = 0
            , float load2 = 0
            , float load3 = 0
            , eAxis loadDirection = eAxis.Z
            , eLinearityDirection distribution = eLinearityDirection.CustomPlaneBy3Pts
            , eDirectionType directionType = eDirectionType.Global
            , double multiplier = 1
            , Polygon polygon = null
            , string name = "")
            : this()
        {
            LoadBearingObject = loadBearer;
            LoadCase = loadCase;
            DirectionType = directionType;
            Multiplier = multiplier;
            Polygon = polygon;
            Name = name;
            Load1 = load1;
            Load2 = load2;
            Load3 = load3;
            Point1 = point1;
            Point2 = point2;
            Point3 = point3;
            LoadDirection = loadDirection;
            Distribution = distribution;
        }

        /// <summary>
        /// point1 and point2 must be non-null, because their Value is read for the chained
        /// constructor; point3 may be null. That chained call first creates fresh nodes from the
        /// coordinates, and the Set calls below replace them with the given Node objects.
        /// </summary>
        internal LinearSurfaceLoad(
              ISurfaceLoadBearing loadBearer
            , LoadCase loadCase
            , Node point1
            , Node point2
            , Node point3
            , Guid instanceGuid
            , Guid ownerGuid
            , CoordinateSystem localCoordSys = null
             , float load1 = 0
            , float load2 = 0
            , float load3 = 0
            , eAxis loadDirection = eAxis.Z
            , eLinearityDirection distribution = eLinearityDirection.CustomPlaneBy3Pts
            , eDirectionType directionType = eDirectionType.Global
            , double multiplier = 1
            , Polygon polygon = null
            , string name = "")
            : this(loadBearer, loadCase, point1.Value, point2.Value, point3?.Value, load1, load2, load3, loadDirection, distribution, directionType, multiplier, polygon, name)
        {
            // The Guids are assigned only after the chained constructor has run, so the nodes it
            // created carry the earlier OwnerGuid; the Set calls that follow take those nodes out
            // of the references.
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;

            _point1.Set(point1);
            _point2.Set(point2);
            _point3.Set(point3);

            if (localCoordSys != null)
                SetUserCoordinateSystem(localCoordSys.Value);

            // A coordinate system that still has no owner is given this load's owner Guid; one
            // that already has an owner keeps it.
            if (LocalCoordinateSystem.OwnerGuid == Guid.Empty)
                LocalCoordinateSystem.SetOwnerGuid(ownerGuid, false);
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            // The owner Guid is pushed down to the local coordinate system only when the direction
            // type is not Local. The same alreadyDone set is then passed on to the base call.
            if (DirectionType != eDirectionType.Local)
                SetOwnerGuidRecursive(ownerGuid, LocalCoordinateSystem, alreadyDone);

            base.SetOwnerGuidRecursiveDerived(ownerGuid, alreadyDone);
        }

        /// <summary>
        /// At least one load must be non-zero: loads 0, 0, 5 pass, while 0, 0, 0 fail even when the
        /// base checks pass.
        /// </summary>
        public override bool IsValid() =>
            base.IsValid() &&
            (Load1 != 0 || Load2 != 0 || Load3 != 0);

        /// <summary>
        /// The cast makes the compiler pick the serializer's SurfaceLoad overload, so this load is
        /// written through its base type.
        /// </summary>
        public override void Serialize(ISerializer serializer) =>
            serializer.Serialize((SurfaceLoad)this);

        private readonly ModObjRef<Node> _point1;
        private readonly ModObjRef<Node> _point2;
        private readonly ModObjRef<Node> _point3;
    }
}
