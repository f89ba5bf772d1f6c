/*
 * Describes a support at a single point, either free on a structural object or lying on one of its
 * edges, with an eccentricity type, offsets and a direction type. Each reference is held in a
 * ModObjRef wrapper: the frame and the point node are created and owned by the support, while
 * Support, Edge and StructuralObject use eReferenceType.eNotSet. All other constructors chain to
 * the parameterless one, so these wrappers exist before any property setter runs. Setters of the
 * owned frame and point copy a Value into the owned object. The proxy constructor instead puts the
 * given objects themselves into the wrappers. The nested DeserializationProxy gathers the
 * properties read, decides when enough are present, and then builds the support through that proxy
 * constructor.
 */
using DalraVan.CsMath;
using NorroRex.Serialization;
using System;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using SerializationAtrributes = DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT")]
    public class SupportPoint : ModelObjectWithName, IPortionable, ILocalCoordinateSystem
    {
        #region PropertyBackingFields

        private ModObjRef<CoordinateSystem> _CSMatrix;
        /// <summary>
        /// readonly keeps the wrapper itself fixed, but Set can still swap the node it holds, as
        /// the proxy constructor does.
        /// </summary>
        private readonly ModObjRef<Node> _CSPoint;
        private ModObjRef<Support> _support;
        private ModObjRef<IEdge>  _edge;
        private ModObjRef<IStructuralObject> _structuralObject;

        #endregion
        
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_Name")]
        public override string Name { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_MatrixID")]
        public CoordinateSystem LocalCoordinateSystem 
        {
            // Unlike SupportEdge and SupportPlate, the frame here does not depend on
            // DirectionType; it is always the owned one.
            get { return (CoordinateSystem) _CSMatrix; }
            // Copies into the owned frame instead of replacing it; a null value fails on the
            // dereference.
            set { _CSMatrix.Get.Value = value.Value; }
        }

        public Plane CoordinateSystem
        {
            get { return LocalCoordinateSystem.Value; }
            set { LocalCoordinateSystem.Value = value; }
        }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_SupportID")]
        public Support Support
        {
            get { return (Support) _support; }
            set { _support.Set(value); }
        }

        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_PointID")]
        public Node CSPoint
        {
            get { return (Node) _CSPoint; }
            // Copies the coordinates into the owned node, so the caller's Node object is not
            // stored.
            set { _CSPoint.Get.Value = value.Value; }
        }

        public Point3D Point
        {
            get { return CSPoint.Value; }
            set { CSPoint.Value = value; }
        }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_EdgeID")]
        public IEdge Edge
        {
            get { return _edge.Get; }
            set { _edge.Set(value); }
        }

        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_EccType")]
        public eEccType EccType { get; set; } = eEccType.EccType_C;
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_EccY")]
        public double EccY { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_EccZ")]
        public double EccZ { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_StructuralID")]
        public IStructuralObject StructuralObject
        {
            get { return _structuralObject.Get; }
            set { _structuralObject.Set(value); }
        }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_POINT_DirType")]
        public eDirectionType DirectionType { get; set; }

        public override bool IsValid()
        {
            // Without an edge, the support needs only valid parts. With an edge, the point must
            // also lie on it within a tolerance of 0.1, and the edge must be a reference edge of
            // the structural object.
            if (Edge == null)
            {
                if (Support?.IsValid() ?? false)
                    if (LocalCoordinateSystem?.IsValid() ?? false)
                        if (CSPoint?.IsValid() ?? false)
                            if (StructuralObject?.IsValid() ?? false)
                                return true;
            }
            else
            {
                if (Support?.IsValid() ?? false)
                    if (LocalCoordinateSystem?.IsValid() ?? false)
                        if ((CSPoint?.IsValid() ?? false) && Edge.IsValid())
                            if ((StructuralObject?.IsValid() ?? false) && Edge.IsPointOnEdge(CSPoint.Value,0.1))
                                return StructuralObject.IsReferenceEdge(Edge);
            }

            return false;
        }
        
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        
        /// <summary>
        /// Serialization constructor
        /// </summary>
        public SupportPoint()
        {
            // The frame and the point are created here and registered as owned, so later setters
            // can write straight into them.
            _CSMatrix = new ModObjRef<CoordinateSystem>(this, eReferenceType.eOwn);
            _CSMatrix.Set(new CoordinateSystem());
            _CSPoint = new ModObjRef<Node>(this, eReferenceType.eOwn);
            _CSPoint.Set(new Node());
            // Referenced objects start empty and are filled only by the property setters or the
            // proxy constructor.
            _support = new ModObjRef<Support>(this, eReferenceType.eNotSet);
            _edge = new ModObjRef<IEdge>(this, eReferenceType.eNotSet);
            _structuralObject = new ModObjRef<IStructuralObject>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// Proxy contstuctor
        /// </summary>
        /// <param name="localCoordinateSystem"></param>
        /// <param name="support"></param>
        /// <param name="point"></param>
        /// <param name="edge"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="structuralObject"></param>
        /// <param name="directionType"></param>
        /// <param name="name"></param>
        /// <param name="instanceGuid"></param>
        /// <param name="ownerGuid"></param>
        private SupportPoint(CoordinateSystem localCoordinateSystem, Support support, Node point, IEdge edge, eEccType eccType,
            double eccY, double eccZ, IStructuralObject structuralObject, eDirectionType directionType, string name,
            Guid instanceGuid, Guid ownerGuid) : this()
        {
            // Set places the given frame and node into the wrappers as they are, replacing the
            // fresh ones from this(), so they are shared with the proxy's objects rather than
            // copied.
            _CSMatrix.Set(localCoordinateSystem);
            Support = support;
            _CSPoint.Set(point);
            Edge = edge;
            EccType = eccType;
            EccY = eccY;
            EccZ = eccZ;
            StructuralObject = structuralObject;
            DirectionType = directionType;
            Name = name;

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Constructor for edge support
        /// </summary>
        /// <param name="name"></param>
        /// <param name="structuralMember"></param>
        /// <param name="edge"></param>
        /// <param name="point"></param>
        /// <param name="support"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="directionType"></param>
        public SupportPoint(string name, IStructuralObject structuralMember, IEdge edge, Point3D point, Support support, Plane coordinateSystem, eEccType eccType,
            double eccY, double eccZ, eDirectionType directionType) : this()
        {
            Name = name;
            StructuralObject = structuralMember;
            Edge = edge;
            // Point and CoordinateSystem write through to the owned node and frame made by this().
            // Because the frame ignores DirectionType, setting DirectionType later does not change
            // where these values land.
            Point = point;
            Support = support;
            CoordinateSystem = coordinateSystem;
            EccType = eccType;
            EccY = eccY;
            EccZ = eccZ;
            DirectionType = directionType;
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="structuralMember"></param>
        /// <param name="edge"></param>
        /// <param name="point"></param>
        /// <param name="support"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="directionType"></param>
        /// <param name="ownerGuid"></param>
        public SupportPoint(string name, IStructuralObject structuralMember, IEdge edge, Point3D point, Support support,
            Plane coordinateSystem, eEccType eccType,
            double eccY, double eccZ, eDirectionType directionType, Guid ownerGuid) :
            this(name, structuralMember, edge, point, support, coordinateSystem, eccType, eccY, eccZ, directionType)
        {
            OwnerGuid = ownerGuid;
            // Both owned objects were created inside this support, so they receive the same owner
            // GUID.
            _CSMatrix.Get.SetOwnerGuid(ownerGuid, false);
            _CSPoint.Get.SetOwnerGuid(ownerGuid, false);
        }

        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Point is read without a null check, while a missing Support is simply skipped.
            return Name + " support type: " + Support?.Name + " at point: {" + Point.ToString() + "} " + InstanceGuid.ToString();
        }
        
        /// <summary>
        /// Deserialization proxy for set of edge properties of object
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<SupportPoint>
        {
            public string Name { get; set; }
            public CoordinateSystem LocalCoordinateSystem { get; set; }
            public Support Support { get; set; }
            public Node Point { get; set; }
            public IEdge Edge { get; set; }
            /// <summary>
            /// Starting at INVALID lets IsSetDerived tell whether an eccentricity type was actually
            /// read.
            /// </summary>
            public eEccType EccType { get; set; } = eEccType.INVALID;
            public double EccY { get; set; }
            public double EccZ { get; set; }
            public IStructuralObject StructuralObject { get; set; }
            public eDirectionType DirectionType { get; set; }

            protected override bool IsSetDerived
            {
                get
                {
                    // There are two ways to count as set. The first is a plate-based point support
                    // with support, frame, point and structural object all present. The second is
                    // any record with an edge and a read eccentricity type. Example: an edge plus
                    // a read EccType is enough even while Support is still null, whereas a
                    // non-Plate structural object with no edge never counts as set.
                    return (Support != null && LocalCoordinateSystem != null && 
                            Point != null && StructuralObject != null && StructuralObject is Plate)
                           || (Edge != null && EccType != eEccType.INVALID);
                }
            }

            protected override SupportPoint DeserializeDerived()
            {
                // InstanceGuid and OwnerGuid come from the base proxy class and are passed to the
                // proxy constructor together with the properties read.
                return new SupportPoint(LocalCoordinateSystem, Support, Point, Edge, EccType, EccY, EccZ,
                    StructuralObject, DirectionType, Name, InstanceGuid, OwnerGuid);
            }
        }
    }
}
