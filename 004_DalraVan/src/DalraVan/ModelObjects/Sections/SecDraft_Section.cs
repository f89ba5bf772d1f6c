/*
 * Describes a drawn cross-section made of plate segments, polygons and steel materials, each held
 * through a reference field that records the kind of link rather than through a plain list. The
 * public parameterless constructor only creates the four reference holders. The two private
 * constructors fill those holders and put each plate segment's edge on the section's layer. A
 * nested proxy collects deserialized values behind sentinel defaults. It builds the object only
 * when the section, a valid type and both drawing-origin coordinates have been read. IsValid
 * checks the object's references and its type.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Sections
{
    [CustomSerializedName("SECDRAFT_SECTION")]
    public class SecDraft_Section : ModelObject
    {
        #region Serializable Props
        [CustomSerializedName("SECDRAFT_SECTION_PolygonIDs")]
        public IReadOnlyList<Polygon> Polygons => _polygons;
        [CustomSerializedName("SECDRAFT_SECTION_MaterialIDs")]
        public IReadOnlyList<ISteel> Materials => _materials;
        [CustomSerializedName("SECDRAFT_SECTION_PlateSegmentIDs")]
        public IReadOnlyList<SecDraft_PlateSegment> PlateSegments => _plateSegments;
        [CustomSerializedName("SECDRAFT_SECTION_Type")]
        public SecDraft_SectionType Type { get; private set; }
        [CustomSerializedName("SECDRAFT_SECTION_SectionID")]
        public Section Section
        {
            get => _section;
            // Assignment goes through the reference holder instead of replacing the field, so the
            // field can stay readonly and the link keeps the eOwnedBy kind given in the
            // constructor.
            set => _section.Set(value);
        }
        [CustomSerializedName("SECDRAFT_SECTION_DrawingOrigo_X")]
        public double DrawingOrigo_X { get; }
        [CustomSerializedName("SECDRAFT_SECTION_DrawingOrigo_Y")]
        public double DrawingOrigo_Y { get; }
        #endregion Serializable Props

        #region Ref Handling Fields
        private readonly ModObjRef<Section> _section;
        private readonly ModObjRefList<SecDraft_PlateSegment> _plateSegments;
        private readonly ModObjRefList<ISteel> _materials;
        private readonly ModObjRefList<Polygon> _polygons;
        #endregion 

        public SecDraft_Section() : base()
        {
            // The reference kinds differ: the section is eOwnedBy, plate segments are eOwn, and
            // materials and polygons are eNotSet. IsValid skips the eOwnedBy kind when checking
            // targets.
            _section = new(this, eReferenceType.eOwnedBy);
            _plateSegments = new(this, eReferenceType.eOwn, 0, null);
            _materials = new(this, eReferenceType.eNotSet, 0, null);
            _polygons = new(this, eReferenceType.eNotSet, 0, null);
        }
        /// <summary>
        /// Section is assigned before the loop because each segment's edge is put on that section's
        /// layer. The cast to ILayered throws if an edge does not implement it.
        /// </summary>
        private SecDraft_Section(Section section, SecDraft_SectionType type, IEnumerable<SecDraft_PlateSegment> plateSegments, double drawingOrigo_X, double drawingOrigo_Y) : this()
        {
            Section = section;
            Type = type;
            foreach (var item in plateSegments)
            {
                _plateSegments.Add(item);
                ((ILayered)item.Edge).SetLayer(section, true);
            }
            DrawingOrigo_X = drawingOrigo_X;
            DrawingOrigo_Y = drawingOrigo_Y;
        }
        /// <summary>
        /// Called by the deserialization proxy. It also restores the instance and owner GUIDs, so
        /// the rebuilt object keeps its stored identity.
        /// </summary>
        private SecDraft_Section(Section section, SecDraft_SectionType type, IEnumerable<Polygon> polygons, IEnumerable<ISteel> materials, IEnumerable<SecDraft_PlateSegment> plateSegments, double drawingOrigo_X, double drawingOrigo_Y, Guid instanceGuid, Guid ownerGuid) : this()
        {
            Section = section;
            Type = type;
            foreach (var item in polygons)
            {
                _polygons.Add(item);
            }
            foreach (var item in materials)
            {
                _materials.Add(item);
            }
            foreach (var item in plateSegments)
            {
                _plateSegments.Add(item);
                ((ILayered)item.Edge).SetLayer(section, true);
            }
            DrawingOrigo_X = drawingOrigo_X;
            DrawingOrigo_Y = drawingOrigo_Y;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid()
        {
            foreach (var item in Refs)
            {
                if (item.ReferenceType != eReferenceType.eOwnedBy)
                {
                    var i = item.Get;
                    // A null target counts as invalid: i?.IsValid() yields null, the negation
                    // keeps null, and ?? true turns it into true, so the method returns false.
                    if (!i?.IsValid() ?? true)
                        return false;
                }
            }

            if (Type == SecDraft_SectionType.INVALID)
                return false;

            return true;
        }

        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);

        #region Deserialization
        public class DeserializationProxy : CSModelObjectProxy<SecDraft_Section>
        {
            public Section Section { get; set; }
            /// <summary>
            /// The defaults mark values that were not read: INVALID for the type and NaN for both
            /// coordinates, which IsSetDerived checks. The lists start empty, so missing
            /// collections are accepted.
            /// </summary>
            public SecDraft_SectionType Type { get; set; } = SecDraft_SectionType.INVALID;
            public List<Polygon> Polygons { get; set; } = [];
            public List<ISteel> Materials { get; set; } = [];
            public List<SecDraft_PlateSegment> PlateSegments { get; set; } = [];
            public double DrawingOrigo_X { get; set; } = double.NaN;
            public double DrawingOrigo_Y { get; set; } = double.NaN;
            protected override bool IsSetDerived => Section != null && Type != SecDraft_SectionType.INVALID && !double.IsNaN(DrawingOrigo_X) && !double.IsNaN(DrawingOrigo_Y);
            /// <summary>
            /// Returns null instead of throwing when a required value is missing.
            /// </summary>
            protected override SecDraft_Section? DeserializeDerived() 
                => IsSetDerived ? 
                new SecDraft_Section(Section, Type, Polygons, Materials, PlateSegments, DrawingOrigo_X, DrawingOrigo_Y, InstanceGuid, OwnerGuid) : null;
        }
        #endregion Deserialization
    }
}
