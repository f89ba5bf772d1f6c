/*
 * Ties one polygon and one material to the Section it belongs to. The section link is owned-by,
 * the polygon is owned, and the material reference has no ownership type. The public constructor
 * also puts the polygon on the section's layer, while the private one, used by SectionItemProxy
 * during deserialization, only restores the references and GUIDs.
 */
using System;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Geometry;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Sections
{
    [CustomSerializedName("SECTIONITEM")]
    public class SectionItem : ModelObject
    {
        private readonly ModObjRef<Section> _section; //2-way own with Section
        private readonly ModObjRef<Polygon> _polygon; //2-way own with Polygon
        private readonly ModObjRef<IMaterial> _material; //1-way unknown with CSMaterial
        [CustomSerializedName("SECTIONITEM_SectionID")]
        public Section Section { get => _section; set => _section.Set(value); }
        [CustomSerializedName("SECTIONITEM_PolygonID")]
        public Polygon Polygon { get => _polygon; set => _polygon.Set(value); }
        [CustomSerializedName("SECTIONITEM_MaterialID")]
        public IMaterial Material { get => _material.Get; set => _material.Set(value); }
        public SectionItem() : base()
        {
            _section = new ModObjRef<Section>(this, eReferenceType.eOwnedBy);
            _polygon = new ModObjRef<Polygon>(this, eReferenceType.eOwn);
            _material = new ModObjRef<IMaterial>(this, eReferenceType.eNotSet);
        }
        /// <summary>
        /// Polygon is assigned before SetLayer is called through the property, so cSPolygon and
        /// section must not be null; a missing ownerGuid becomes Guid.Empty.
        /// </summary>
        public SectionItem(Section section, Polygon cSPolygon, IMaterial cSSteel, Guid? ownerGuid = null) : this()
        {
            OwnerGuid = ownerGuid ?? Guid.Empty;
            Polygon = cSPolygon;
            Polygon.SetLayer(section, true);
            Material = cSSteel;
            Section = section;
        }
        /// <summary>
        /// Only the polygon and material are checked, and either being null makes the item invalid;
        /// the Section link is not examined.
        /// </summary>
        public override bool IsValid()
        {
            return (Polygon?.IsValid() ?? false) &&
                   (Material?.IsValid() ?? false);
        }
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        private SectionItem(Section cSSection, Polygon cSPolygon, IMaterial cSMaterial, Guid instGuid, Guid ownerGuid) : this()
        {
            InstanceGuid = instGuid;
            OwnerGuid = ownerGuid;
            Section = cSSection;
            Polygon = cSPolygon;
            Material = cSMaterial;
        }
        public class SectionItemProxy : CSModelObjectProxy<SectionItem>
        {
            public Section SectionBackRef { get; set; } = null;
            public Polygon Polygon { get; set; } = null;
            public IMaterial Material { get; set; } = null;

            /// <summary>
            /// All three references must have been read; DeserializeDerived tests this directly and
            /// returns null otherwise.
            /// </summary>
            protected override bool IsSetDerived => SectionBackRef != null && Polygon != null && Material != null;

            protected override SectionItem DeserializeDerived()
            {
                if (IsSetDerived)
                    return new SectionItem(SectionBackRef, Polygon, Material, InstanceGuid, OwnerGuid);
                return null;
            }
        }
    }
}
