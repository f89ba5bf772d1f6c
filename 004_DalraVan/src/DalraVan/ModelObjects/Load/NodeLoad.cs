/*
 * A load applied at a node is defined by three force and three moment components scaled by
 * Multiplier, optional eccentricities, a load case, the structural object it acts on and the edge
 * of that object that carries the point. The point and structural-object references are given
 * HandleValueChange as their callback, which derives local axes and the edge from those two.
 * Public construction and the private constructor used by DeserializationProxy both pass through
 * the parameterless constructor, which creates every reference and an owned default coordinate
 * system. Validity needs every reference valid, a nonzero multiplier and at least one nonzero
 * component.
 */
using System;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using CsMath = DalraVan.CsMath;
using Beam = DalraVan.ModelObjects.Structural.Beam;

namespace DalraVan.ModelObjects.Load;

/// <summary>
/// Node load class. Point should be placed on a member / assembly, or physically match one on it.
/// </summary>
public class NodeLoad : ModelObjectWithName, ILoad
{
    #region Serializable Properties
    public override string Name { get; set; }

    private readonly ModObjRef<CoordinateSystem> _localCoordSys;

    /// <summary>
    /// Stores point coordinates in 3D space relative to the global coordinate system.
    /// </summary>
    public CoordinateSystem LocalCoordinateSystem
    {
        get => _localCoordSys;
        // Copies only the plane value into the owned coordinate system, so the owned object stays
        // the same instance and the assigned one is not kept.
        set => _localCoordSys.Get.Value = value.Value;
    }

    private readonly ModObjRef<LoadCase> _loadCase;

    /// <summary>
    /// ID of the <see cref="LoadCase"/> in model to which this <see cref="NodeLoad"/> belongs.
    /// </summary>
    public LoadCase LoadCase
    {
        get => _loadCase;
        set => _loadCase.Set(value);
    }

    private readonly ModObjRef<Node> _point;

    /// <summary>
    /// ID of the <see cref="Geometry.Node"/> in model to which this <see cref="NodeLoad"/> belongs.
    /// </summary>
    public Node Point
    {
        get => _point;
        set => _point.Set(value);
    }

    private readonly ModObjRef<IStructuralObject> _structuralObject;

    public IStructuralObject StructuralObject
    {
        get => _structuralObject.Get;
        set => _structuralObject.Set(value);
    }
    
    private readonly ModObjRef<IEdge> _edge;

    public IEdge Edge
    {
        get => _edge.Get;
        set => _edge.Set(value);
    }

    /// <summary>
    /// DirectionType of the <see cref="NodeLoad"/> - global/local
    /// </summary>
    public eDirectionType DirectionType { get; set; }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public double Mx { get; set; }
    public double My { get; set; }
    public double Mz { get; set; }

    public double EccY { get; set; }

    public double EccZ { get; set; }

    public double Multiplier { get; set; } = 1.0;

    /// <summary>
    /// Loads can be centered <see cref="eEccType.EccType_C"/> or eccentric <see cref="eEccType.EccType_D"/>
    /// </summary>
    public eEccType EccType { get; set; } = eEccType.EccType_C;

    #endregion

    /// <summary>
    /// Node load parameterless constructor for deserization.
    /// </summary>

    #region Constructors

    public NodeLoad()
    {
        // The owned coordinate system is filled at once, so LocalCoordinateSystem is non-null
        // after construction and HandleValueChange can read its origin.
        _localCoordSys = new ModObjRef<CoordinateSystem>(this, eReferenceType.eOwn);
        _localCoordSys.Set(new CoordinateSystem());
        
        _loadCase = new ModObjRef<LoadCase>(this , eReferenceType.eNotSet);
        // Only the point and structural object carry HandleValueChange, so changing the load case
        // or edge derives nothing.
        _point = new ModObjRef<Node>(this, HandleValueChange, eReferenceType.eOwn);
        _edge = new ModObjRef<IEdge>(this, eReferenceType.eNotSet);
        _structuralObject = new ModObjRef<IStructuralObject>(this, HandleValueChange, eReferenceType.eNotSet);
    }

    public NodeLoad(LoadCase loadCase, IStructuralObject structuralObject, Node point3D, IEdge edge = null, double x = 0,
        double y = 0, double z = 0, double mx = 0, double my = 0, double mz = 0, double multiplier = 1.0, 
        eEccType eccType = eEccType.EccType_C, double eccY = 0, double eccZ = 0, 
        eDirectionType directionType = eDirectionType.Global, string name = "") : this()
    {
        // DirectionType is assigned before Point and StructuralObject so that the callback given
        // to those references already sees whether local axes are requested.
        DirectionType = directionType;
        // Point is assigned before StructuralObject, so a callback for the point finds no
        // structural object yet, and the edge it computes is null until StructuralObject is set.
        Point = point3D;
        StructuralObject = structuralObject;
        LoadCase = loadCase;
        // A null edge keeps the edge computed by HandleValueChange from the point and the
        // structural object.
        Edge = edge ?? Edge;
        X = x;
        Y = y;
        Z = z;
        Mx = mx;
        My = my;
        Mz = mz;
        Multiplier = multiplier;
        EccType = eccType;
        EccY = eccY;
        EccZ = eccZ;
        Name = name;
    }
    
    private NodeLoad(LoadCase loadCase, IStructuralObject structuralObject, Node point3D, Guid instanceGuid, Guid ownerGuid, CoordinateSystem plane, IEdge edge = null, double x = 0,
        double y = 0, double z = 0, double mx = 0, double my = 0, double mz = 0, double multiplier = 1.0,
        eEccType eccType = eEccType.EccType_C, double eccY = 0, double eccZ = 0,
        eDirectionType directionType = eDirectionType.Global, string name = "") : this(loadCase, structuralObject, point3D, edge, x, y, z, mx, my, mz, multiplier, 
        eccType, eccY, eccZ, directionType, name)
    {
        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;

        // Runs after the chained constructor, so the deserialized plane replaces whatever axes
        // HandleValueChange wrote there.
        _localCoordSys.Set(plane);
        
    }

    #endregion
    
    #region Private Methods
    
    private void HandleValueChange(object sender, EventArgs args)
    {
        CsMath.Plane validCoordSys = CsMath.Plane.GlobalXY;
        
        // Local axes are derived only for a Local direction with a point set; for Global the
        // coordinate system is left as it is.
        if (DirectionType == eDirectionType.Local && Point != null)
        {
            // The structural object reports through its return value whether it has a coordinate
            // system at the point; on false or a null object the current axes stay.
            if (StructuralObject?.GetLocalCoordinateSystemAtPoint(out validCoordSys, Point.Value) == true)
            {
                // Keeps the current origin and takes only the X and Y axes from the structural
                // object.
                LocalCoordinateSystem.Value = new CsMath.Plane(LocalCoordinateSystem.Value.O, 
                    validCoordSys.X, validCoordSys.Y);
            }
        }

        // The edge is recomputed on every call, whatever the direction type, which overwrites any
        // edge assigned earlier.
        Edge = CalcEdge();
    }
    
    public override bool IsValid()
    {
        // Example: a load with only Mz = 5 and Multiplier 1 passes, while the same load with all
        // six components 0, or with Multiplier 0, fails. The edge is not checked.
        if (LocalCoordinateSystem?.IsValid() == true &&
            LoadCase?.IsValid() == true &&
            Point?.IsValid() == true &&
            StructuralObject?.IsValid() == true &&
            LoadCase?.IsValid() == true &&
            Multiplier != 0 &&
            (X != 0 || Y != 0 || Z != 0 || Mx != 0 || My != 0 || Mz != 0))
        {
            return true;
        }

        return false;
    }

    #endregion

    private IEdge CalcEdge()
    {
        // A null structural object matches no type pattern and falls to default, giving null.
        switch (StructuralObject)
        {
            case Beam beam:
                return beam.Edge;
            
            case Plate plate:
                // Returns the first polygon edge that holds the point within a tolerance of 1E-4;
                // if none does, or the point is unset, the result is null.
                foreach (IEdge edge in plate.Polygon.Edges)
                {
                    if (Point != null && edge.IsPointOnEdge(Point.Value, 1E-4))
                        return edge;
                }
                return null;
            
            default:
                return null;
        }
    }
    
    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        serializer.Serialize(this);
    }
    
    public class DeserializationProxy : CSModelObjectProxy<NodeLoad>
    {
        public string Name { get; set; }
        
        public CoordinateSystem LocalCoordinateSystem { get; set; }
        public LoadCase LoadCase { get; set; }

        public Node Point { get; set; }
        public IEdge Edge { get; set; }
        public IStructuralObject StructuralObject { get; set; }
        public eDirectionType DirectionType { get; set; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public double EccY { get; set; }
        public double EccZ { get; set; }
        /// <summary>
        /// The proxy defaults match the load's own, so a missing multiplier or eccentricity type
        /// reads as 1 and EccType_C.
        /// </summary>
        public double Multiplier { get; set; } = 1d;
        public eEccType EccType { get; set; } = eEccType.EccType_C;

        protected override bool IsSetDerived
        {
            get
            {
                if (LocalCoordinateSystem?.IsValid() == true &&
                    LoadCase?.IsValid() == true &&
                    Point?.IsValid() == true &&
                    StructuralObject?.IsValid() == true &&
                    LoadCase?.IsValid() == true &&
                    Multiplier != 0 &&
                    (X != 0 || Y != 0 || Z != 0 || Mx != 0 || My != 0 || Mz != 0))
                {
                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Passes a null edge so the constructor keeps the edge derived from the point and
        /// structural object, and yields null instead of a load when IsSet is false.
        /// </summary>
        protected override NodeLoad DeserializeDerived() => IsSet ?  new NodeLoad(LoadCase, StructuralObject, Point, InstanceGuid, 
            OwnerGuid, LocalCoordinateSystem, null, X, Y, Z, Mx, My, Mz, Multiplier, EccType, EccY, EccZ, DirectionType, Name) : null;
    }
}
