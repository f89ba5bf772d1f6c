/*
 * Describes a stiffener placed inside a plate segment of a section draft by end, distance and
 * plate side, with the shape dimensions its type uses. A doubled stiffener holds a second instance
 * as its partner: the full constructor builds one when asked, and InitDouble can attach one later.
 * The partner is not linked back, so only the first of the pair reports IsDouble. The nested proxy
 * rebuilds the plain values and the inherited name, plate segment and buckling type, but no
 * partner.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.Serialization.SerializationAtrributes;
using System;

namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// A stiffener inside a plate segment, placed at Distance from the end chosen by DistanceFrom
    /// on one side of the plate. Which of the dimensions matter depends on Type. A doubled
    /// stiffener keeps its partner, which a macro stores in the slot after it.
    /// </summary>
    [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER")]
    public class SecDraft_IntermediateStiffener : SecDraft_Stiffener
    {
        /// <summary>
        /// Null for a single stiffener; the partner is a plain field, not a model reference,
        /// carries no serialized name and is not restored by the proxy.
        /// </summary>
        private SecDraft_IntermediateStiffener _double;

        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Type")]
        public IntermediateStiffnerType Type { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_DistanceFromEnd")]
        public eEnd DistanceFrom { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Distance")]
        public float Distance { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_PlateSide")]
        public PlateSide PlateSide { get; private set; } = PlateSide.INVALID;
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Diameter")]
        public float Diameter { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Length1")]
        public float Length1 { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Length2")]
        public float Length2 { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Height")]
        public float Height { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Alpha")]
        public float Alpha { get; private set; }
        [CustomSerializedName("SECDRAFT_INTERMEDIATE_STIFFENER_Radius")]
        public float Radius { get; private set; }

        public bool IsDouble => _double != null;

        public SecDraft_IntermediateStiffener() : base() { }

        /// <summary>
        /// A doubled stiffener gets its partner, of the same type and dimensions, at distance2 on plateSide2.
        /// </summary>
        public SecDraft_IntermediateStiffener(eEnd distanceFrom, float distance, PlateSide plateSide, IntermediateStiffnerType type,
            float diameter, float length, float height, float alpha, float radius, bool doubled, float distance2, PlateSide plateSide2) : this()
        {
            DistanceFrom = distanceFrom; Distance = distance; PlateSide = plateSide; Type = type;
            Diameter = diameter; Length1 = length; Height = height; Alpha = alpha; Radius = radius;
            // The partner is built with doubled false, so the chain stops after one level; it
            // takes distance2 and plateSide2 but the same end, type and dimensions, so a pair at
            // distance 100 and distance2 100 differs only in plate side.
            if (doubled)
                InitDouble(new SecDraft_IntermediateStiffener(distanceFrom, distance2, plateSide2, type, diameter, length, height, alpha, radius, false, 0, plateSide2));
        }

        /// <summary>
        /// Takes the partner of a doubled stiffener, e.g. the one a macro keeps in the next slot.
        /// </summary>
        public void InitDouble(SecDraft_IntermediateStiffener partner) => _double = partner;

        /// <summary>
        /// Returns null when the stiffener is not doubled, including for a partner built by the
        /// constructor, which has no partner of its own.
        /// </summary>
        public SecDraft_IntermediateStiffener GetDoubledStiffener() => _double;

        /// <summary>
        /// A missing plate segment passes, since null?.IsValid() gives null, which is not false;
        /// only a present but invalid segment fails. A negative Distance fails, while 0 passes.
        /// </summary>
        public override bool IsValid() => Enum.IsDefined(typeof(IntermediateStiffnerType), Type) && Distance >= 0 && PlateSegment?.IsValid() != false;

        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);

        #region Deserialization
        /// <summary>
        /// Being nested, the proxy can set the stiffener's private setters in its initializer.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<SecDraft_IntermediateStiffener>
        {
            public string Name { get; set; } = string.Empty;
            public SecDraft_PlateSegment PlateSegment { get; set; }
            public PlateBucklingType BucklingType { get; set; } = PlateBucklingType.INVALID;
            public IntermediateStiffnerType Type { get; set; }
            public eEnd DistanceFrom { get; set; }
            public float Distance { get; set; }
            public PlateSide PlateSide { get; set; } = PlateSide.INVALID;
            public float Diameter { get; set; }
            public float Length1 { get; set; }
            public float Length2 { get; set; }
            public float Height { get; set; }
            public float Alpha { get; set; }
            public float Radius { get; set; }

            /// <summary>
            /// Only a defined Type is required; an undefined one makes DeserializeDerived return
            /// null.
            /// </summary>
            protected override bool IsSetDerived => Enum.IsDefined(typeof(IntermediateStiffnerType), Type);
            /// <summary>
            /// The rebuilt stiffener is never doubled; a partner must be attached afterwards with
            /// InitDouble.
            /// </summary>
            protected override SecDraft_IntermediateStiffener DeserializeDerived()
                => IsSetDerived ? new SecDraft_IntermediateStiffener
                {
                    Name = Name, PlateSegment = PlateSegment, BucklingType = BucklingType, Type = Type,
                    DistanceFrom = DistanceFrom, Distance = Distance, PlateSide = PlateSide, Diameter = Diameter,
                    Length1 = Length1, Length2 = Length2, Height = Height, Alpha = Alpha, Radius = Radius,
                    InstanceGuid = InstanceGuid, OwnerGuid = OwnerGuid
                } : null;
        }
        #endregion Deserialization
    }
}
