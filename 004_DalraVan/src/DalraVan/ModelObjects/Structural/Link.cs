/*
 * Models a structural link between two model objects: an abstract base keeps the shared
 * references, and LinkPoint (two nodes) and LinkLine (two lines) narrow their types and checks.
 * Every reference is held in a ModObjRef wired to HandleValueChange, so changing an end, a
 * reference edge, the release or the coordinate system calls the virtual CalcLocalCoordSys.
 * LinkPoint overrides that to build a frame at the midpoint between its nodes. Code that sets the
 * frame itself detaches the handler around the assignment so that assignment does not trigger a
 * recalculation. DeserializationProxy checks and partly repairs read data before it chooses the
 * concrete subclass and calls its internal constructor.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.SerializationAtrributes;
using System.Collections.Generic;
using System.Linq;
using static DalraVan.ModelObjects.General.ModelObject;
using Line3d = DalraVan.CsMath.Line3D;
using Point3d = DalraVan.CsMath.Point3D;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Base for both link kinds; LinkType is overridden by each subclass and drives ToString,
    /// validity and which subclass deserialization builds.
    /// </summary>
    public abstract class Link : ModelObjectWithLayer, IName
    {
        #region properties
        public string Name { get; set; } = "";
        public virtual eLinkType LinkType { get; }
        public double RotationRad { get; set; }
        public double RotationDeg
        {
            get
            {
                return CsMath.MathUtil.RadToDeg(RotationRad);
            }
            set
            {
                RotationRad = CsMath.MathUtil.DegToRad(value);
            }
        }
        public CsMath.UnitRatio InterfacePosition { get; set; }

        /// <summary>
        /// Backing references for the public properties below; each is created with this link as
        /// holder and HandleValueChange as its change callback.
        /// </summary>
        protected ModObjRef<ModelObject> _linkA { get; }
        protected ModObjRef<ModelObject> _linkB { get; }
        protected ModObjRef<IEdge> _linkARefEdge { get; }
        protected ModObjRef<IEdge> _linkBRefEdge { get; }
        protected ModObjRef<CoordinateSystem> _localCoordSys { get; }
        protected ModObjRef<Release> _release { get; }

        public ModelObject LinkA { get => _linkA; }
        public ModelObject LinkB { get => _linkB; }
        public IEdge LinkARefEdge { get => _linkARefEdge.Get; }
        public IEdge LinkBRefEdge { get => _linkBRefEdge.Get; }
        /// <summary>
        /// Virtual so LinkLine can report no coordinate system while the backing reference still
        /// exists.
        /// </summary>
        public virtual CoordinateSystem LocalCoordSys { get => _localCoordSys; }
        public Release Release { get => _release; set => _release.Set(value); }
        #endregion

        #region constructors
        public Link() : base()
        {
            _linkA = new ModObjRef<ModelObject>(this, new(HandleValueChange), eReferenceType.eNotSet);
            _linkB = new ModObjRef<ModelObject>(this, new(HandleValueChange), eReferenceType.eNotSet);
            _linkARefEdge = new ModObjRef<IEdge>(this, new(HandleValueChange), eReferenceType.eNotSet);
            _linkBRefEdge = new ModObjRef<IEdge>(this, new(HandleValueChange), eReferenceType.eNotSet);
            _localCoordSys = new ModObjRef<CoordinateSystem>(this, new(HandleValueChange), eReferenceType.eNotSet);
            _release = new ModObjRef<Release>(this, new(HandleValueChange), eReferenceType.eNotSet);

            // Every link starts with a fresh CoordinateSystem, so LinkPoint.CalcLocalCoordSys can
            // write into LocalCoordSys.Value without a null check; at this point no ends are set,
            // so a recalculation here changes nothing.
            _localCoordSys.Set(new CoordinateSystem());
        }
        /// <summary>
        /// Shared callback of all six references: any change of an end, edge, release or frame
        /// recomputes the local frame.
        /// </summary>
        protected void HandleValueChange(object sender, System.EventArgs e)
        {
            CalcLocalCoordSys();
        }
        /// <summary>
        /// No-op by default; LinkLine keeps it, LinkPoint derives a frame from its two nodes.
        /// </summary>
        protected virtual void CalcLocalCoordSys()
        {
            return;
        }

        #endregion
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public override string ToString()
        {
            return $"Link with release " + Release?.ToString() + $" between " + (LinkType == eLinkType.Point ? "Points " : "Lines ") + LinkA?.ToString() + ", " + LinkB?.ToString() +
                $"With Guid: " + InstanceGuid.ToString();
        }

        #region overrides
        /// <summary>
        /// Layers are not pushed on to the linked objects or the frame.
        /// </summary>
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            return;
        }

        /// <summary>
        /// Only the local coordinate system takes the owner guid; LinkA and LinkB belong to other
        /// owners and are left unchanged.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(System.Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            SetOwnerGuidRecursive(ownerGuid, LocalCoordSys, alreadyDone);
            base.SetOwnerGuidRecursiveDerived(ownerGuid, alreadyDone);
        }
        #endregion

        #region deserial
        /// <summary>
        /// Flat holder for deserialized values; IsSet, which includes IsSetDerived, must be true
        /// before a Link is built from it.
        /// </summary>
        public class DeserializationProxy : CSModelObjectLayeredProxy<Link>
        {
            #region properties
            public string Name { get; set; } = "";
            public virtual eLinkType LinkType { get; set; }
            public CsMath.UnitRatio InterfacePosition { get; set; } = 0;
            public Release Release { get; set; }
            public double RotationRad { get; set; }
            public double RotationDeg
            {
                get
                {
                    return CsMath.MathUtil.RadToDeg(RotationRad);
                }
                set
                {
                    RotationRad = CsMath.MathUtil.DegToRad(value);
                }
            }
            public ModelObjectWithLayer LinkA { get; set; }
            public ModelObjectWithLayer LinkB { get; set; }
            public IEdge LinkARefEdge { get; set; }
            public IEdge LinkBRefEdge { get; set; }
            public CoordinateSystem LocalCoordSys { get; set; }
            #endregion

            protected override bool IsSetDerived { get => TryReapirAndCheck(); }
            /// <summary>
            /// Fills in missing reference edges for point links and then reports whether the data
            /// can form a valid link.
            /// </summary>
            private bool TryReapirAndCheck()
            {
                // A point link read without reference edges takes, for each node, the first Line
                // from that node's GetBackRefHoldersWhere<Line> query, or stays null if the end is
                // not a Node or none is found.
                if (LinkType == eLinkType.Point)
                {
                    if (LinkARefEdge == null)
                    {
                        LinkARefEdge = (LinkA as Node)?.GetBackRefHoldersWhere<Line>(eReferenceType.eNotSet).FirstOrDefault();
                    }
                    if (LinkBRefEdge == null)
                    {
                        LinkBRefEdge = (LinkB as Node)?.GetBackRefHoldersWhere<Line>(eReferenceType.eNotSet).FirstOrDefault();
                    }
                }

                // Point links need a valid release and two valid nodes; line links need only two
                // valid lines, and the release is not checked here. Any other type, or a point
                // link with an invalid release, yields false.
                if ((Release?.IsValid() ?? false) && LinkType == eLinkType.Point)
                {
                    return ((LinkA as Node)?.IsValid() ?? false) && ((LinkB as Node)?.IsValid() ?? false);
                }
                else if (LinkType == eLinkType.Line)
                {
                    return ((LinkA as Line)?.IsValid() ?? false) && ((LinkB as Line)?.IsValid() ?? false);
                }
                return false;
            }

            /// <summary>
            /// Returns null when the checks fail, so callers must handle a missing link.
            /// </summary>
            protected override Link DeserializeLayeredDerived()
            {
                if (IsSet == false) return null;
                switch (LinkType)
                {
                    case eLinkType.Point:
                        {
                            // Passes through the stored frame; if LocalCoordSys is null, the
                            // LinkPoint constructor computes one.
                            return new LinkPoint(LinkA as Node, LinkB as Node, LinkARefEdge, LinkBRefEdge, Release, LocalCoordSys, InterfacePosition, RotationDeg, Name, InstanceGuid, OwnerGuid);
                        }
                    case eLinkType.Line:
                        {
                            // LinkLine rejects any reference edge, frame or nonzero rotation, so
                            // line links must be read without them.
                            return new LinkLine(LinkA as Line, LinkB as Line, LinkARefEdge, LinkBRefEdge, Release, LocalCoordSys, InterfacePosition, RotationDeg, Name, InstanceGuid, OwnerGuid);
                        }
                    default: throw new System.NotImplementedException("Unknown LinkType: " + LinkType.ToString());
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Link between two lines; it has no reference edges, no local frame and no rotation.
    /// </summary>
    public class LinkLine : Link
    {
        #region properties
        public override eLinkType LinkType { get; } = eLinkType.Line;

        new public Line LinkA { get => _linkA.Get as Line; set => _linkA.Set(value); }
        new public Line LinkB { get => _linkB.Get as Line; set => _linkB.Set(value); }
        /// <summary>
        /// Hidden as private and forced to null, so callers cannot reach the reference edges
        /// through a LinkLine.
        /// </summary>
        new private IEdge LinkARefEdge { get => null; }
        new private IEdge LinkBRefEdge { get => null; }
        public override CoordinateSystem LocalCoordSys { get => null; }
        #endregion
        #region constructors 


        public LinkLine() : base() { }

        public LinkLine(Line a, Line b, Release release, CsMath.UnitRatio interfacePosition, string name = "") : this()
        {
            LinkA = a;
            LinkB = b;
            Release = release;
            InterfacePosition = interfacePosition;
            Name = name;

            LinkType = eLinkType.Line;
        }

        /// <summary>
        /// Used only by deserialization; the chained constructor has already set the ends, release,
        /// position and name.
        /// </summary>
        internal LinkLine(Line a, Line b, IEdge aRefEdge, IEdge bRefEdge, Release release, CoordinateSystem localCoordSys, CsMath.UnitRatio interfacePosition, double rotationDeg, string name, System.Guid instanceGuid, System.Guid ownerGuid) : this(a, b, release, interfacePosition, name)
        {
            if (aRefEdge != null || bRefEdge != null || localCoordSys != null)
            {
                throw new System.NotImplementedException($"This attribute is not supported in this context: {aRefEdge}{bRefEdge}{localCoordSys}");
            }
            if (rotationDeg != 0)
            {
                throw new System.NotImplementedException($"Rotation attribute is not supported for {nameof(LinkLine)} object. Passed in value: {rotationDeg}");
            }
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
            // The argument is null here because of the check above; detaching the handler stores
            // that null without running CalcLocalCoordSys.
            _localCoordSys.ValueChanged -= new(HandleValueChange);
            _localCoordSys.Set(localCoordSys);
            _localCoordSys.ValueChanged += new(HandleValueChange);
        }
        #endregion

        /// <summary>
        /// Needs two valid lines, a valid release, equal lengths and parallel directions, and then
        /// one of two pairings of endpoint distances must match within 0.0001.
        /// </summary>
        public override bool IsValid()
        {
            if (LinkA?.IsValid() ?? false)
            {
                if (LinkB?.IsValid() ?? false)
                {
                    // Lines must have equal lengths and be parallel, both within 0.0001, before
                    // the endpoint pairing is compared.
                    if ((Release?.IsValid() ?? false) && CsMath.MathUtil.EqualsWithTolerance(LinkA.Length, LinkB.Length, 0.0001) && LinkA.IsParalell(LinkB.LineVector, 0.0001))
                    {
                        // Example: A from (0,0,0) to (1,0,0) and B from (0,1,0) to (1,1,0) have
                        // equal vectors, so v3D is zero and only the start-to-start and end-to-end
                        // test runs: 1 equals 1, so the link is valid.
                        Point3d startA = LinkA.StartNode.Value;
                        Point3d endA = LinkA.EndNode.Value;

                        Point3d startB = LinkB.StartNode.Value;
                        Point3d endB = LinkB.EndNode.Value;

                        CsMath.Vector3D v3D = LinkB.LineVector - LinkA.LineVector;
                        // Opposite direction vectors lead to a test that pairs start with opposite
                        // end; if that fails, start-to-start and end-to-end distances are compared
                        // instead.
                        if (v3D != CsMath.Vector3D.globalO)
                        {
                            if (CsMath.MathUtil.EqualsWithTolerance((startA - endB).Length, (endA - startB).Length, 0.0001)) return true;
                        }
                        if (CsMath.MathUtil.EqualsWithTolerance((startA - startB).Length, (endA - endB).Length, 0.0001)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns line A moved toward line B. The shift is the vector between their midpoints
        /// times InterfacePosition. Example: A along y=0, B along y=2 and position 0.5 give a line
        /// along y=1.
        /// </summary>
        public bool TryGetReferenceLine(out Line3d line)
        {
            if (IsValid())
            {
                Point3d A0 = LinkA.StartNode.Value;
                Point3d A1 = LinkA.EndNode.Value;

                Point3d B0 = LinkB.StartNode.Value;
                Point3d B1 = LinkB.EndNode.Value;

                Point3d asMiddle = A0 + (A1 - A0) / 2;
                CsMath.Vector3D shift = (B0 + (B1 - B0) / 2 - asMiddle) * (double)InterfacePosition;
                line = new Line3d(A0 + shift, A1 + shift);
                return true;
            }
            // On failure the out value is the default Line3d and must not be used.
            line = default;
            return false;
        }
    }
    /// <summary>
    /// Link between two nodes; each node has a reference edge it must lie on, and the link can
    /// carry its own rotation and a computed local frame.
    /// </summary>
    public class LinkPoint : Link, IPortionable, IModelObject, IOwnedInstance, IOwnedObject, IInstanceObject, IValidable, ISerializable
    {
        #region properties
        public override eLinkType LinkType { get; }

        new public Node LinkA { get => _linkA.Get as Node; set => _linkA.Set(value); }
        new public Node LinkB { get => _linkB.Get as Node; set => _linkB.Set(value); }
        new public IEdge LinkARefEdge { get => base.LinkARefEdge; set => _linkARefEdge.Set(value); }
        new public IEdge LinkBRefEdge { get => base.LinkBRefEdge; set => _linkBRefEdge.Set(value); }
        #endregion
        #region constructors
        /// <summary>
        /// LinkType is fixed here because the overriding property has no setter.
        /// </summary>
        public LinkPoint() : base()
        {
            LinkType = eLinkType.Point;
        }

        /// <summary>
        /// Each setter goes through a ModObjRef, so once both nodes are set, later assignments
        /// recompute the frame.
        /// </summary>
        public LinkPoint(Node a, Node b, IEdge aRefEdge, IEdge bRefEdge, Release release, CsMath.UnitRatio interfacePosition, double rotationDeg = 0, string name = "") : this()
        {
            LinkA = a;
            LinkB = b;
            LinkARefEdge = aRefEdge;
            LinkBRefEdge = bRefEdge;
            Release = release;
            InterfacePosition = interfacePosition;
            RotationDeg = rotationDeg;
            Name = name;
        }
        internal LinkPoint(Node a, Node b, IEdge aRefEdge, IEdge bRefEdge, Release release, CoordinateSystem localCoordSys, CsMath.UnitRatio interfacePosition, double rotationDeg, string name, System.Guid instanceGuid, System.Guid ownerGuid) : this(a, b, aRefEdge, bRefEdge, release, interfacePosition, rotationDeg, name)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
            // Without a stored frame one is computed from the nodes and given the link's owner
            // guid; a stored frame is installed as read, with the handler detached so it is not
            // recomputed.
            if (localCoordSys == null)
            {
                CalcLocalCoordSys();
                _localCoordSys.Get.SetOwnerGuid(ownerGuid, false);
            }
            else
            {
                _localCoordSys.ValueChanged -= new(HandleValueChange);
                _localCoordSys.Set(localCoordSys);
                _localCoordSys.ValueChanged += new(HandleValueChange);
            }
        }
        #endregion
        /// <summary>
        /// Linear interpolation between the nodes. Example: A=(0,0,0), B=(10,0,0) and position 0.3
        /// give (3,0,0). Only node validity is checked; on failure it returns the global origin and
        /// false.
        /// </summary>
        public bool TryGetInterfaceLocation(out Point3d interfacePoint)
        {
            if (LinkA?.IsValid() ?? false)
            {
                if (LinkB?.IsValid() ?? false)
                {
                    interfacePoint = LinkA.Value + ((LinkB.Value - LinkA.Value) * (double)InterfacePosition);
                    return true;
                }
            }
            interfacePoint = Point3d.GlobalOrigo;
            return false;
        }
        /// <summary>
        /// Needs only non-null nodes. The link vector's angles give a Z rotation by phi followed by
        /// a Y rotation by -thet. The plane's origin is the midpoint of the nodes, and its axes are
        /// the rotated X and Y.
        /// </summary>
        protected override void CalcLocalCoordSys()
        {
            if (LinkB != null && LinkA != null)
            {
                CsMath.Vector3D linkVector = LinkB.Value - LinkA.Value;
                double phi, thet;
                linkVector.GetCSAngles(out thet, out phi);
                CsMath.Matrix4x4 zRot = CsMath.Matrix4x4.ZrotateRad(phi);
                CsMath.Matrix4x4 yRot = CsMath.Matrix4x4.YrotateRad(-thet);//-thet. Sign convention is wrong in old sm@d
                zRot = CsMath.Matrix4x4.Concat(zRot, yRot);
                CsMath.Plane p = new(LinkA.Value + ((LinkB.Value - LinkA.Value) * 0.5), zRot.X, zRot.Y);
                // Writes into the existing frame object; detaching the handler keeps this write
                // from re-entering CalcLocalCoordSys.
                _localCoordSys.ValueChanged -= new(HandleValueChange);
                LocalCoordSys.Value = p;
                _localCoordSys.ValueChanged += new(HandleValueChange);
            }
        }
        /// <summary>
        /// Every part must be valid, and each node must lie on its own reference edge within 0.01;
        /// the looser tolerance here is separate from the 0.0001 used by LinkLine.
        /// </summary>
        public override bool IsValid()
        {
            if (LinkA?.IsValid() ?? false)
            {
                if (LinkB?.IsValid() ?? false)
                {
                    if ((Release?.IsValid() ?? false))
                    {
                        if (LinkARefEdge?.IsValid() ?? false)
                        {
                            if (LinkBRefEdge?.IsValid() ?? false)
                            {
                                return LinkARefEdge.IsPointOnEdge(LinkA.Value, 0.01) && LinkBRefEdge.IsPointOnEdge(LinkB.Value, 0.01);
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
