// Stands in for the native section engine's managed wrappers: the geometry and result objects the section
// creator hands back (vectors, mid-line and outline edges, plate segments, rolled necks, stiffeners, design
// parameters). They only carry what mcDPSSectionCreator computed.
using NorroRex.WrappedConstants;

namespace NorroRex.ManagedWrappers
{
    public class csVector
    {
        public csVector(double x, double y, double z = 0) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class csMatrix
    {
        public csVector O { get; internal set; }
        public csVector X { get; } = new csVector(1, 0);
        public csVector Y { get; } = new csVector(0, 1);
        public csVector Z { get; } = new csVector(0, 0, 1);
    }

    /// <summary>Edges lie in the section plane (z = 0); their local matrix is the global one moved to the start point, or to the centre of an arc.</summary>
    public abstract class mcsEdge
    {
        public csVector GetA { get; internal set; }
        public csVector GetB { get; internal set; }
        public csMatrix GetMatrix => new csMatrix { O = this is mcsArc arc ? arc.GetC : GetA };
    }

    public class mcsLine : mcsEdge { }

    public class mcsArc : mcsEdge
    {
        public bool IsCircle { get; internal set; }
        public bool? Clockwise { get; internal set; }
        public csVector GetC { get; internal set; }
    }

    public class mcsPoly
    {
        internal readonly List<mcsEdge> Edges = new List<mcsEdge>();
        internal readonly List<mcsPoly> Holes = new List<mcsPoly>();
        public IList<mcsEdge> GetEdges() => Edges;
        public IList<mcsPoly> GetHoles() => Holes;
        public bool IsNull => Edges.Count == 0;
    }

    public class mDBSection
    {
        public string Name { get; internal set; }
        public SectionType Type { get; internal set; }
        public string SubType { get; internal set; }
        public string Origin { get; internal set; }
        public string Parameters { get; internal set; }
    }

    public class mDBSecDraft_Section
    {
        public SecDraft_SectionType Type { get; internal set; }
        public double DrawingOrigo_X { get; internal set; }
        public double DrawingOrigo_Y { get; internal set; }
    }

    public class mcDPSPlateSegment
    {
        public int ID { get; internal set; }
        public mcsEdge pEdge { get; internal set; }
        public float Thickness { get; internal set; }
        public PlateEccentricity Eccentricity { get; internal set; }
        public IEnumerable<PlateBucklingType> BucklingTypes { get; internal set; }
    }

    public class mRolledNeck
    {
        internal int WebID;
        internal List<int> FlangeIDs;
        public double Radius { get; internal set; }
        public int GetWebID() => WebID;
        public IEnumerable<int> GetFlangeIDs() => FlangeIDs;
    }

    public class mDBSectionDesignParam_Steel
    {
        internal List<int> ShearY, ShearZ, TopFlange, BottomFlange;
        public DesignCode DesignCode_Strength { get; internal set; }
        public DesignCode DesignCode_LocalBuckling { get; internal set; }
        public DesignCode DesignCode_GlobalBuckling { get; internal set; }
        public BucklingCurve BucklingCurveX { get; internal set; }
        public BucklingCurve BucklingCurveY { get; internal set; }
        public BucklingCurve BucklingCurveZ { get; internal set; }
        public BucklingCurve BucklingCurveLTB { get; internal set; }
        public BucklingCurve BucklingCurveLTB_Purlin { get; internal set; }
        public eLTB_CalcMode LTB_CalcMode { get; internal set; }
        public SectionGeometryClosedness SectionType { get; internal set; }
        public eSectionShape SectionShape { get; internal set; }
        public eShapingMethod ShapingMethod { get; internal set; }
        public eThicknessToleranceType ThicknessToleranceType { get; internal set; }
        public float Hd { get; internal set; }
        public float ThicknessToleranceValue { get; internal set; }
        public float NumberOf90DegreeFoldings { get; internal set; }
        public IEnumerable<int> GetShearY_PlateSegmentIDs() => ShearY;
        public IEnumerable<int> GetShearZ_PlateSegmentIDs() => ShearZ;
        public IEnumerable<int> GetTopFlangePlateIDs() => TopFlange;
        public IEnumerable<int> GetBottomFlangePlateIDs() => BottomFlange;
    }

    public interface ImStiffener { }

    /// <summary>A stiffener given to the creator; the creator sets the plate segment it sits on and its own ID (shared with the plate segment IDs).</summary>
    public abstract class mStiffener : ImStiffener
    {
        internal int ID;
        public string Name { get; internal set; }
        public PlateBucklingType BucklingType { get; internal set; } = PlateBucklingType.SectionDrafter_PlateCalcEff;
        public int PlateSegmentID { get; internal set; }
        public int GetID() => ID;
    }

    /// <summary>Folds at a free plate end: one length and angle (degrees, positive turning clockwise, x across and y up) per fold.</summary>
    public class mEdgeStiffener : mStiffener
    {
        public EdgeStiffnerType Type { get; internal set; }
        public List<float> Radiuses { get; internal set; }
        public List<float> Lengths { get; internal set; }
        public List<float> Angles { get; internal set; }
        public bool FromA { get; internal set; }

        public static ImStiffener Create(string name, EdgeStiffnerType type, PlateBucklingType bucklingType, List<float> radiuses, List<float> lengths, List<float> angles)
            => new mEdgeStiffener { Name = name, Type = type, BucklingType = bucklingType, Radiuses = radiuses, Lengths = lengths, Angles = angles };
    }

    /// <summary>A fold pressed into a plate: centred at Distance (from end A, from end B, or as a ratio of the plate length), Length wide along the plate and Height deep towards PlateSideEnum.</summary>
    public class mIntermediateStiffener : mStiffener
    {
        public IntermediateStiffnerType Type { get; internal set; }
        public eEnd DistanceFrom { get; internal set; }
        public float Distance { get; internal set; }
        public PlateSide PlateSideEnum { get; internal set; }
        public float Diameter { get; internal set; }
        public float Length { get; internal set; }
        public float Height { get; internal set; }
        public float AlphaDeg { get; internal set; }
        public float Radius { get; internal set; }

        public static ImStiffener Create(string name, IntermediateStiffnerType type, eEnd distanceFrom, float distance, PlateSide plateSide, float diameter, float length, float height, float alphaDeg, float radius)
            => new mIntermediateStiffener { Name = name, Type = type, DistanceFrom = distanceFrom, Distance = distance, PlateSideEnum = plateSide, Diameter = diameter, Length = length, Height = height, AlphaDeg = alphaDeg, Radius = radius };
    }

    /// <summary>Design stiffeners carry the results of stiffener design (critical stresses, reduction factors); this stand-in computes none.</summary>
    public class mDesignStiffener
    {
        public IEnumerable<int> PlateSegmentIDs1 { get; } = new List<int>();
        public IEnumerable<int> PlateSegmentIDs2 { get; } = new List<int>();
        public int SupportedPlateID { get; }
        public int WebPlateID { get; }
        public float Hw { get; }
        public double SigmaCr_N { get; }
        public double SigmaCr_M { get; }
        public double K_N { get; }
        public double K_M { get; }
        public DesignStiffenerType Type { get; }
        public TredMethod AutoCalculate { get; }
    }

    public class mcDPSSection
    {
        internal string Problems;
        internal mDBSection DBSection;
        internal mDBSecDraft_Section SecDraft;
        internal List<mcDPSPlateSegment> PlateSegments;
        internal List<mRolledNeck> RolledNecks;
        internal mDBSectionDesignParam_Steel DesignParam;
        internal List<ImStiffener> Stiffeners;
        internal mcsPoly Polygon;

        public bool IsGeometryCheckSuccesful() => Problems == null;
        public mDBSection GetDBSection() => DBSection;
        public mDBSecDraft_Section GetDBSecDraft_Section() => SecDraft;
        public IList<mcDPSPlateSegment> GetPlateSegmentList() => PlateSegments;
        public IList<mRolledNeck> GetRolledNeckList() => RolledNecks;
        public mDBSectionDesignParam_Steel GetDBSectionDesignParam_Steel() => DesignParam;
        public List<ImStiffener> GetStiffeners() => Stiffeners;
        public List<mDesignStiffener> GetDesignStiffeners() => new List<mDesignStiffener>();
        /// <summary>The outline drawn with the nominal thickness; coated and uncoated steel give the same outline here.</summary>
        public mcsPoly GetSectionPolygon(bool coated) => Polygon;
    }
}
