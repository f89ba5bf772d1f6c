/*
 * Models a structural beam as a model object placed on an edge. It holds its section, end
 * releases, structural group and reinforcement through reference wrappers that name the beam as
 * holder, and reads its layer and local coordinate system from the edge instead of storing them.
 * Constructors chain from the parameterless one, which fills in a default line, releases and
 * section, through overloads that replace those defaults and then set scalar options. A nested
 * proxy gathers deserialized values, checks them and builds the beam through the private
 * constructor, which also restores guids. Other methods validate the beam, find haunches, swap
 * tapering and derive rotated end cross-section planes.
 */
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;

using DalraVan.CsMath;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural.Concrete;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.ModelObjects.Sections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.ModelObjects.Structural
{
    public class Beam : ModelObjectWithLayer, IStructuralObject
    {
        /// <summary>
        /// Each wrapper is created in the parameterless constructor with this beam as holder, and
        /// the public properties read and write only through them, so the wrappers must exist
        /// before any property setter runs.
        /// </summary>
        private ModObjRef<IEdge> _edge;
        private ModObjRef<Section> _section;
        private ModObjRef<Release> _releaseStart;
        private ModObjRef<Release> _releaseEnd;
        private ModObjRef<StructuralGroup> _structuralGroup;
        private ModObjRef<IReinforcement> _reinforcement;
        /// <summary>
        /// The rotation is kept only in radians, and Direction_Deg converts on every read and
        /// write, so the two properties cannot disagree.
        /// </summary>
        private double direction_Rad;
        private int _finiteElementCount;

        /// <summary>
        /// The beam has no layer of its own: reading returns the edge's layer and writing forwards
        /// to the edge. A null edge reads as null and ignores writes, while an edge that is not
        /// ILayered makes the explicit cast throw.
        /// </summary>
        public override ILayer Layer
        {
            get
            {
                return Edge?.Layer;
            }
            set
            {
                ((ILayered)Edge)?.SetLayer(value, true);
            }
        }
        public IEdge Edge
        {
            get
            {
                return _edge.Get;
            }
            set
            {
                _edge.Set(value);
            }
        }

        public IReinforcement Reinforcement
        {
            get
            {
                return _reinforcement.Get;
            }
            set
            {
                _reinforcement.Set(value);
            }
        }

        public CoordinateSystem LocalCoordinateSystem
        {
            get
            {
                return Edge?.LocalCoordinateSystem;
            }
        }

        public Section Section
        {
            get
            {
                return _section;
            }
            set
            {
                _section.Set(value);
            }
        }
        public Release ReleaseStart
        {
            get
            {
                return _releaseStart;
            }
            set
            {
                _releaseStart.Set(value);
            }
        }
        public Release ReleaseEnd
        {
            get
            {
                return _releaseEnd;
            }
            set
            {
                _releaseEnd.Set(value);
            }
        }

        public StructuralGroup StructuralGroup
        {
            get
            {
                return _structuralGroup;
            }
            set
            {
                _structuralGroup.Set(value);
            }
        }
        /// <summary>
        /// Eccentricity_Z is also shifted by ChangeTapering, which adds and subtracts
        /// tapered-member adjustments on top of the value set here.
        /// </summary>
        public double Eccentricity_Y { get; set; } = 0;
        public double Eccentricity_Z { get; set; } = 0;
        public double Direction_Rad
        {
            get
            {
                return direction_Rad;
            }
            set
            {
                direction_Rad = value;
            }
        }

        public double Direction_Deg
        {
            get
            {
                return MathUtil.RadToDeg(direction_Rad);
            }
            set
            {
                direction_Rad = MathUtil.DegToRad(value);
            }
        }
        /// <summary>
        /// The setter clamps instead of rejecting: -3 stores 0, 40 stores 32 and 12 stores 12.
        /// </summary>
        public int FiniteElementCount
        {
            get
            {
                return _finiteElementCount;
            }
            set
            {
                if (value < 0)
                {
                    _finiteElementCount = 0;
                }
                else if (value > 32)
                {
                    _finiteElementCount = 32;
                }
                else
                {
                    _finiteElementCount = value;
                }
            }
        }
        public double BowImperfectionY { get; set; } = 0;
        public double BowImperfectionZ { get; set; } = 0;

        public string Name { get; set; } = "";
        public eEccType EccType { get; set; } = eEccType.EccType_C;
        public eFE_Type_7dofElem FiniteElementType { get; set; } = eFE_Type_7dofElem.FE_Type_7dofElem;

        /// <summary>
        /// Every wrapper is created first because the property setters below call Set on them. The
        /// beam then gets a default Line edge, two new releases and a new section, so a fresh beam
        /// starts with all of them.
        /// </summary>
        public Beam()
            : base()
        {
            _edge = new ModObjRef<IEdge>(this, eReferenceType.eNotSet);
            _section = new ModObjRef<Section>(this, eReferenceType.eNotSet);
            _releaseStart = new ModObjRef<Release>(this, eReferenceType.eNotSet);
            _releaseEnd = new ModObjRef<Release>(this, eReferenceType.eNotSet);
            _structuralGroup = new ModObjRef<StructuralGroup>(this, eReferenceType.eNotSet);
            _reinforcement = new ModObjRef<IReinforcement>(this, eReferenceType.eNotSet);
            Edge = new Line();
            ReleaseStart = new Release();
            ReleaseEnd = new Release();
            Section = new Section();
        }
        /// <summary>
        /// Reads section.Material, so section must not be null. Concrete material switches the
        /// element type to the 6-dof kind. The longer constructors run this first and then
        /// overwrite FiniteElementType with their fEType argument.
        /// </summary>
        public Beam(IEdge edge, Section section, Release releaseStart, Release releaseEnd)
            : this()
        {
            Edge = edge;
            Section = section;
            ReleaseStart = releaseStart;
            ReleaseEnd = releaseEnd;
            if(section.Material is Material.Concrete)
            {
                FiniteElementType = eFE_Type_7dofElem.FE_Type_6dofElem;
            }
        }
        public Beam(IEdge edge, Section section, Release releaseStart, Release releaseEnd, 
                    string name = "Beam",
                    double direction_Rad = 0,
                    int finiteElementCount = 0,
                    double bowImperfectionY = 0, double bowImperfectionZ = 0,
                    eFE_Type_7dofElem fEType = eFE_Type_7dofElem.FE_Type_7dofElem)
                    : this(edge, section, releaseStart, releaseEnd)
        {
            Name = name;
            Direction_Rad = direction_Rad;
            FiniteElementCount = finiteElementCount;
            BowImperfectionY = bowImperfectionY;
            BowImperfectionZ = bowImperfectionZ;
            FiniteElementType = fEType;
        }
        /// <summary>
        /// Besides the public overload's values, this restores the instance and owner guids and
        /// both eccentricities. DeserializationProxy builds beams through it.
        /// </summary>
        private Beam(IEdge edge, Section section, Release releaseStart, Release releaseEnd,
                    Guid instanceGuid, Guid ownerGuid,
                    string name = "Beam",
                    double eccentricity_Y = 0, double eccentricity_Z = 0,
                    double direction_Rad = 0, 
                    int finiteElementCount = 0, 
                    double bowImperfectionY = 0, double bowImperfectionZ = 0, 
                    eFE_Type_7dofElem fEType = eFE_Type_7dofElem.FE_Type_7dofElem)
                    : this(edge, section, releaseStart, releaseEnd, name, direction_Rad, finiteElementCount, bowImperfectionY, bowImperfectionZ, fEType)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
            Eccentricity_Y = eccentricity_Y;
            Eccentricity_Z = eccentricity_Z;
        }

        /// <summary>
        /// Collects deserialized values with plain setters, apart from the edge and
        /// coordinate-system reconciliation. IsSetDerived decides whether the values suffice, and
        /// DeserializeDerived turns them into a Beam.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<Beam>
        {
            private CoordinateSystem _matrix;
            private IEdge _edge;
            public string Name { get; set; }
            public IEdge Edge
            {
                get
                {
                    return _edge;
                }
                set
                {
                    // When the Matrix is a different instance from the new edge's coordinate
                    // system but its orientation matches within 0.0001, the edge's own instance is
                    // adopted as Matrix; otherwise Matrix is left as it was. _edge is assigned
                    // first so that the Matrix setter's reference check sees the new edge and does
                    // not throw.
                    if(value != null && Matrix != null)
                    {
                        if(!ReferenceEquals(Matrix, value?.LocalCoordinateSystem))
                        {
                            if (MathUtil.PlaneOrientationEqualsWithTolerance(Matrix.Value, value.LocalCoordinateSystem.Value, 0.0001))
                            {
                                _edge = value;
                                this.Matrix = _edge.LocalCoordinateSystem;
                            }
                            else
                            {
                                _edge = value;
                            }
                            return;
                        }
                    }
                    _edge = value;
                }
            }
            public StructuralGroup StructuralGroup { get; set; }

            public CoordinateSystem Matrix
            {
                get
                {
                    return _matrix;
                }
                set
                {
                    // With no edge yet, any value is accepted and is reconciled later when Edge is
                    // set. Once an edge exists, the value must be that edge's own
                    // coordinate-system instance, or the setter throws.
                    if (Edge != null && !ReferenceEquals(Edge.LocalCoordinateSystem, value))
                    {
                        throw new NotImplementedException("Beams with differenct local coordinate systems as their edges are not implemented");
                    }
                    _matrix = value;
                }
            }
            public Section Section { get; set; }
            public IReinforcement Reinforcement { get; set; }

            public Release ReleaseStart { get; set; }
            public Release ReleaseEnd { get; set; }
            public double Eccentricity_Y { get; set; }
            public double Eccentricity_Z { get; set; }
            public double Direction_Rad { get; set; }
            public int FiniteElementCount { get; set; }
            public double BowImperfectionY { get; set; }
            public double BowImperfectionZ { get; set; }
            public eEccType EccType { get; set; } = eEccType.EccType_C;
            public eFE_Type_7dofElem FiniteElementType { get; set; } = eFE_Type_7dofElem.FE_Type_7dofElem;

            /// <summary>
            /// A proxy is complete only with an edge, both releases, a section and a count within
            /// 0..32. A count of 33 fails here even though the Beam setter would clamp it.
            /// </summary>
            protected override bool IsSetDerived
            {
                get
                {
                    return Edge != null
                        && ReleaseEnd != null
                        && ReleaseStart != null &&
                        Section != null &&
                        FiniteElementCount >= 0 &&
                        FiniteElementCount <= 32;
                }
            }
            /// <summary>
            /// StructuralGroup, Reinforcement and EccType are not constructor parameters, so they
            /// are applied through the initializer after the private constructor has set the guids
            /// and eccentricities.
            /// </summary>
            protected override Beam DeserializeDerived()
            {
                return new Beam(Edge, Section, ReleaseStart, ReleaseEnd, InstanceGuid, OwnerGuid, Name, Eccentricity_Y, Eccentricity_Z, Direction_Rad, FiniteElementCount, BowImperfectionY, BowImperfectionZ, FiniteElementType)
                {
                    StructuralGroup = this.StructuralGroup,
                    Reinforcement = this.Reinforcement,
                    EccType = this.EccType,
                };
            }
        }
        public override string ToString()
        {
            return Name + " Beam with section: " + Section?.Name + " on edge: {" + Edge?.ToString() + "} guid: " + InstanceGuid.ToString();
        }
        /// <summary>
        /// Each nullable check compares with true, so a missing edge, release or section makes the
        /// beam invalid instead of throwing. Because Section is tested first, short-circuiting
        /// keeps IsEccTypeAppropiated, which reads Section unchecked, from running when it is null.
        /// </summary>
        public override bool IsValid()
        {
            return base.IsValid()
                && Edge?.IsValid() == true
                && ReleaseStart?.IsValid() == true
                && ReleaseEnd?.IsValid() == true
                && Section?.IsValid() == true
                && !double.IsNaN(this.Direction_Deg)
                && IsEccTypeAppropiated();
        }
        private bool IsEccTypeAppropiated()
        {
            if (!(EccType == eEccType.EccType_BWeb || EccType == eEccType.EccType_MWeb || EccType == eEccType.EccType_TWeb))
            {
                return true;
            }

            SectionMacroCode? code = Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).FirstOrDefault()?.SectionMacroCode;
            return code == SectionMacroCode.eWeldedIorH_101 || code == SectionMacroCode.eWeldedIorH_Slant_118;
        }

        /// <summary>
        /// Lazily yields each back-referencing haunch whose start and end points both resolve, when
        /// the point's distances to them sum to at most L plus 0.0001. For ends 2 apart, the
        /// midpoint gives 1 + 1 = 2, while a point 0.5 beside that midpoint gives about 2.236.
        /// Haunches without both points are skipped.
        /// </summary>
        public IEnumerable<HaunchedMember> GetHaunchesOverlappingPoint(Point3D point)
        {
            foreach (var haunch in this.GetBackRefHoldersWhere<HaunchedMember>())
            {
                if (haunch.TryGetStartPoint(out Point3D haunchStart)
                    && haunch.TryGetEndPoint(out Point3D haunchEnd))
                {
                    double distToStart = (point - haunchStart).Length;
                    double distToEnd = (point - haunchEnd).Length;
                    if( haunch.L >= (distToStart + distToEnd - 0.0001) ){ yield return haunch; }
                }
            }
        }

        /// <summary>
        /// Detaches every owned tapered member and takes back its adjustment, then attaches the new
        /// one and adds its adjustment; a null argument only detaches. ToList fixes the list before
        /// any detaching. For example, Eccentricity_Z 10, old adjustment 4 and new 6 give 12.
        /// Passing the already attached member leaves the value unchanged.
        /// </summary>
        public void ChangeTapering(TaperedMember taperedMember)
        {
            foreach (var toBeRemoved in this.GetBackRefHoldersWhere<TaperedMember>(eReferenceType.eOwnedBy).ToList())
            {
                Eccentricity_Z -= toBeRemoved.CalcEccAdjustment();
                toBeRemoved.Beam = null;
            }

            if (taperedMember == null)
            {
                return;
            }
            taperedMember.Beam = this;
            Eccentricity_Z += taperedMember.CalcEccAdjustment();
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        /// <summary>
        /// Pushes the owner guid to the section, both releases and the edge, sharing alreadyDone
        /// across the calls. Edge must not be null here.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            SetOwnerGuidRecursive(ownerGuid, this.Section, alreadyDone);
            SetOwnerGuidRecursive(ownerGuid, this.ReleaseStart, alreadyDone);
            SetOwnerGuidRecursive(ownerGuid, this.ReleaseEnd, alreadyDone);
            SetOwnerGuidRecursive(ownerGuid, this.Edge.AsModelObject, alreadyDone);
        }
        /// <summary>
        /// The layer goes only to the edge, matching the Layer property, which keeps it there.
        /// </summary>
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            SetLayerRecursive(layer, this.Edge.AsCSModelObjectLayered, alreadyDone);
        }

        public bool IsPointOnReferenceGeometry(Point3D point, double tolerance = 0)
        {
            return Edge.IsPointOnEdge(point, tolerance);
        }
        public bool IsReferenceEdge(IEdge edge)
        {
            return ReferenceEquals(this.Edge, edge);
        }
        /// <summary>
        /// A beam has a single reference edge. It is returned when the point lies on it within tol,
        /// otherwise null is returned.
        /// </summary>
        public IEdge GetReferenceEdgeAtPoint(Point3D point, double tolerance = 0)
        {
            const double tol = 0.0001;
            if (Edge.IsPointOnEdge(point, tol))
            {
                return Edge;
            }
            return null;
        }

        public bool GetLocalCoordinateSystemAtPoint(out Plane lcs, Point3D point)
        {
            return Edge.GetCrossSectionPlaneAtPoint(out lcs, point);
        }

        /// <summary>
        /// Builds a plane at the start node from the Y and Z axes of the edge's start cross-section
        /// plane, then rotates it about its own Z by Direction_Rad.
        /// </summary>
        public Plane StartCrossSectionPlane
        {
            get
            {
                var start = new Plane(Edge.StartNode.Value, Edge.StartCrossSectionPlane.Y, Edge.StartCrossSectionPlane.Z);
                start = start.RotateAbs(start.Z, Direction_Rad);
                return start;
            }
        }
        /// <summary>
        /// Mirrors StartCrossSectionPlane at the end node, using the edge's end cross-section axes
        /// and the same rotation.
        /// </summary>
        public Plane EndCrossSectionPlane
        {
            get
            {
                var end = new Plane(Edge.EndNode.Value, Edge.EndCrossSectionPlane.Y, Edge.EndCrossSectionPlane.Z);
                end = end.RotateAbs(end.Z, Direction_Rad);
                return end;
            }
        }
    }
}
