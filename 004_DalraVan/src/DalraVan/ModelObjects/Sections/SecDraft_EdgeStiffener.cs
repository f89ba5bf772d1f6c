/*
 * Describes a folded lip at a node of a section draft with one or two foldings, each kept as one
 * entry in the Radius, Length and AngleDeg lists. The constructors chain, so the two-folding form
 * first builds the one-folding entries and then appends the second. IsValid checks that each list
 * holds as many entries as the numeric value of Type. The nested proxy rebuilds the stiffener from
 * serialized values, including the inherited name, plate segment and buckling type.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// A folded lip at the free end (Node) of a plate segment. Radius, Length and AngleDeg are
    /// parallel lists with one entry per folding, so their count follows Type.
    /// </summary>
    [CustomSerializedName("SECDRAFT_EDGE_STIFFENER")]
    public class SecDraft_EdgeStiffener : SecDraft_Stiffener
    {
        private readonly ModObjRef<Node> _node;

        [CustomSerializedName("SECDRAFT_EDGE_STIFFENER_NodeID")]
        public Node Node => _node;
        [CustomSerializedName("SECDRAFT_EDGE_STIFFENER_Type")]
        public EdgeStiffnerType Type { get; private set; }
        [CustomSerializedName("SECDRAFT_EDGE_STIFFENER_Radius")]
        public List<float> Radius { get; private set; } = [];
        [CustomSerializedName("SECDRAFT_EDGE_STIFFENER_Length")]
        public List<float> Length { get; private set; } = [];
        [CustomSerializedName("SECDRAFT_EDGE_STIFFENER_Angle")]
        public List<float> AngleDeg { get; private set; } = [];

        public SecDraft_EdgeStiffener() : base()
        {
            _node = new(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// One folding: its length, angle in degrees and radius.
        /// </summary>
        public SecDraft_EdgeStiffener(float length, float angleDeg, float radius) : this()
        {
            // The lists start empty, so each value lands at index 0.
            Type = EdgeStiffnerType.Stiffener_Edge_OneFolding;
            Length.Add(length); AngleDeg.Add(angleDeg); Radius.Add(radius);
        }

        /// <summary>
        /// Two foldings, the first one next to the plate segment.
        /// </summary>
        public SecDraft_EdgeStiffener(float length1, float angleDeg1, float radius1, float length2, float angleDeg2, float radius2) : this(length1, angleDeg1, radius1)
        {
            // Overrides the type set by the chained one-folding constructor; the second folding
            // lands at index 1 of each list.
            Type = EdgeStiffnerType.Stiffener_Edge_TwoFoldings;
            Length.Add(length2); AngleDeg.Add(angleDeg2); Radius.Add(radius2);
        }

        /// <summary>
        /// Enum.IsDefined rejects a Type outside the enum; then each list must hold exactly
        /// (int)Type entries, so a type whose numeric value is 2 needs two radii, two lengths and
        /// two angles.
        /// </summary>
        public override bool IsValid() => Enum.IsDefined(typeof(EdgeStiffnerType), Type)
            && Radius.Count == (int)Type && Length.Count == (int)Type && AngleDeg.Count == (int)Type;

        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);

        #region Deserialization
        public class DeserializationProxy : CSModelObjectProxy<SecDraft_EdgeStiffener>
        {
            public string Name { get; set; } = string.Empty;
            public SecDraft_PlateSegment PlateSegment { get; set; }
            public Node Node { get; set; }
            public PlateBucklingType BucklingType { get; set; } = PlateBucklingType.INVALID;
            public EdgeStiffnerType Type { get; set; }
            public List<float> Radius { get; set; } = [];
            public List<float> Length { get; set; } = [];
            public List<float> AngleDeg { get; set; } = [];

            /// <summary>
            /// Only a defined Type is required; the node and plate segment may be null.
            /// </summary>
            protected override bool IsSetDerived => Enum.IsDefined(typeof(EdgeStiffnerType), Type);
            protected override SecDraft_EdgeStiffener DeserializeDerived()
            {
                if (!IsSetDerived)
                    return null;
                // The proxy's lists are assigned as they are, so the stiffener holds the same list
                // instances rather than copies.
                var stiffener = new SecDraft_EdgeStiffener
                {
                    Name = Name, PlateSegment = PlateSegment, BucklingType = BucklingType, Type = Type,
                    Radius = Radius, Length = Length, AngleDeg = AngleDeg, InstanceGuid = InstanceGuid, OwnerGuid = OwnerGuid
                };
                // The node reference is readonly and created by the constructor, so it is set
                // after construction.
                stiffener._node.Set(Node);
                return stiffener;
            }
        }
        #endregion Deserialization
    }
}
