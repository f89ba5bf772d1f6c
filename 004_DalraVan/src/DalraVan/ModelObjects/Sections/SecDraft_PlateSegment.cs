/*
 * Holds one plate of a section draft: its edge, a thickness, an eccentricity and a list of
 * buckling types. The public constructor creates the owning edge reference. The private
 * constructor chains to it before filling the values, and only the deserialization proxy calls it.
 * The proxy builds a segment only when an edge, a positive thickness and a non-INVALID
 * eccentricity are all present, and returns null otherwise.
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
    /// One plate of a thin-walled section draft: an edge (line or arc) with a thickness, an
    /// eccentricity and the buckling types the design applies to it. The segment owns its edge.
    /// </summary>
    [CustomSerializedName("SECDRAFT_PLATE_SEGMENT")]
    public class SecDraft_PlateSegment : ModelObject, IDesignPlateSegment
    {
        /// <summary>
        /// Readonly and created in the constructor with this segment as holder. Edge reads through
        /// it.
        /// </summary>
        private readonly ModObjRef<IEdge> _edge;

        [CustomSerializedName("SECDRAFT_PLATESEGMENT_EdgeID")]
        public IEdge Edge => _edge.Get;
        [CustomSerializedName("SECDRAFT_PLATESEGMENT_Thickness")]
        public float Thickness { get; private set; }
        [CustomSerializedName("SECDRAFT_PLATESEGMENT_Eccentricity")]
        public PlateEccentricity Eccentricity { get; private set; } = PlateEccentricity.INVALID;
        [CustomSerializedName("SECDRAFT_PLATESEGMENT_BucklingTypes")]
        public IReadOnlyList<PlateBucklingType> BucklingTypes { get; private set; } = new List<PlateBucklingType>();

        public SecDraft_PlateSegment() : base()
        {
            // eOwn marks the edge as owned by this segment rather than merely referenced.
            _edge = new(this, eReferenceType.eOwn);
        }

        /// <summary>
        /// Chaining to this() creates _edge first, so the Set call below has a reference to fill.
        /// </summary>
        private SecDraft_PlateSegment(IEdge edge, float thickness, PlateEccentricity eccentricity, List<PlateBucklingType> bucklingTypes, Guid instanceGuid, Guid ownerGuid) : this()
        {
            _edge.Set(edge);
            Thickness = thickness;
            Eccentricity = eccentricity;
            BucklingTypes = bucklingTypes;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Example: a valid edge with Thickness 0 gives false, and so does a null Edge.
        /// </summary>
        public override bool IsValid() => Edge?.IsValid() == true && Thickness > 0 && Eccentricity != PlateEccentricity.INVALID;

        /// <summary>
        /// Passing this picks the serializer's SecDraft_PlateSegment overload.
        /// </summary>
        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);

        #region Deserialization
        public class DeserializationProxy : CSModelObjectProxy<SecDraft_PlateSegment>
        {
            public IEdge Edge { get; set; }
            public float Thickness { get; set; }
            public PlateEccentricity Eccentricity { get; set; } = PlateEccentricity.INVALID;
            /// <summary>
            /// Empty by default, so a segment read without buckling types gets an empty list, not
            /// null.
            /// </summary>
            public List<PlateBucklingType> BucklingTypes { get; set; } = [];

            protected override bool IsSetDerived => Edge != null && Thickness > 0 && Eccentricity != PlateEccentricity.INVALID;
            /// <summary>
            /// IsSetDerived is checked again here, so an incomplete proxy yields null instead of an
            /// invalid segment.
            /// </summary>
            protected override SecDraft_PlateSegment DeserializeDerived()
                => IsSetDerived ? new SecDraft_PlateSegment(Edge, Thickness, Eccentricity, BucklingTypes, InstanceGuid, OwnerGuid) : null;
        }
        #endregion Deserialization
    }
}
