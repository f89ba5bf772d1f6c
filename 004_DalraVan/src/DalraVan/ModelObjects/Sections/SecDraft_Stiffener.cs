/*
 * Declares an abstract stiffener base linked to one plate segment, and the Section class, which
 * holds a named cross-section's type, descriptive texts and material. Section stores no geometry
 * itself. Its parameter string and outlines are found by asking the reference system for objects
 * that point at it with eOwnedBy, namely a section macro and section items. Its validity depends
 * on every such referencing object, plus a non-empty name and a valid material. ResetAndReloadFrom
 * clears links in both directions before copying core fields from a proxy onto the existing
 * instance. The nested proxy instead builds a fresh Section from deserialized values.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.ModelObjects.Sections
{
    /// <summary>
    /// A vékonyfalú nyírt keresztmetszetek éleihez tartozó merevítő elemek ősosztálya.
    /// </summary>
    public abstract class SecDraft_Stiffener : ModelObjectWithName, IDesignPlateSegment
    {
        /// <summary>
        /// Created with eOwnedBy, so the stiffener is recorded as owned by its plate segment. The
        /// protected setter writes through this holder.
        /// </summary>
        private readonly ModObjRef<SecDraft_PlateSegment> _plateSegment;

        public SecDraft_PlateSegment PlateSegment
        {
            get => _plateSegment;
            protected set => _plateSegment.Set(value);
        }
        /// <summary>
        /// Stays INVALID until a derived class assigns it through the protected setter.
        /// </summary>
        public PlateBucklingType BucklingType { get; protected set; } = PlateBucklingType.INVALID;

        public SecDraft_Stiffener() : base()
        {
            _plateSegment = new(this, eReferenceType.eOwnedBy);
        }
    }
    [CustomSerializedName("SECTION")]
    public class Section : ModelObject, IName, ILayer
    {
        #region Serialization Properties
        [CustomSerializedName("SECTION_Name")]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Computed on every read, not stored. It takes the first SectionMacro that references this
        /// section with eOwnedBy and formats that macro's parameters using each parameter's Nick.
        /// With no macro, or a null result, it returns an empty string.
        /// </summary>
        [CustomSerializedName("SECTION_Parameters")]
        public string Parameters =>
            GetBackRefHoldersWhere<NorroRex.ModelObjects.Sections.SectionMacro>(eReferenceType.eOwnedBy).FirstOrDefault() is NorroRex.ModelObjects.Sections.SectionMacro sm ?
            SectionMacroParameterHelper.GetParametersString(sm, param => param.MacroParamAttribute.Nick) ?? string.Empty
            : string.Empty;

        [CustomSerializedName("SECTION_Type")]
        public SectionType SectionType { get; private set; } = SectionType.INVALID;

        [CustomSerializedName("SECTION_SubType")]
        public string SubType { get; private set; } = string.Empty;

        [CustomSerializedName("SECTION_GroupName")]
        public string GroupName { get; set; } = string.Empty;

        [CustomSerializedName("SECTION_Desc")]
        public string Desc { get; private set; } = string.Empty;

        [CustomSerializedName("SECTION_Comment")]
        public string Comment { get; private set; } = string.Empty;

        [CustomSerializedName("SECTION_Origin")]
        public string Origin { get; private set; } = string.Empty;

        [CustomSerializedName("SECTION_ExportName")]
        public string ExportName { get; set; } = string.Empty;

        [CustomSerializedName("SECTION_MaterialID_For_Create")]
        public IMaterial Material { get; set; }
        #endregion 

        public Section() { }
        /// <summary>
        /// Copies the values and both GUIDs, so the copy carries the same identity as the source.
        /// No reference links are set up here.
        /// </summary>
        public Section(Section section)
        {
            Name = section.Name;
            SectionType = section.SectionType;
            SubType = section.SubType;
            GroupName = section.GroupName;
            Desc = section.Desc;
            Comment = section.Comment;
            Origin = section.Origin;
            ExportName = section.ExportName;
            Material = section.Material;
            InstanceGuid = section.InstanceGuid;
            OwnerGuid = section.OwnerGuid;
        }
        /// <summary>
        /// GroupName is not a parameter; the proxy sets it with an object initializer after
        /// construction.
        /// </summary>
        private Section(string name, SectionType sectionType, string subType, string desc, string comment, string origin, string exportName, IMaterial material, Guid instGuid, Guid ownerGuid) : base()
        {
            Name = name;
            SectionType = sectionType;
            SubType = subType;
            Desc = desc;
            Comment = comment;
            Origin = origin;
            ExportName = exportName;
            this.InstanceGuid = instGuid;
            this.OwnerGuid = ownerGuid;
            this.Material = material;
        }
        /// <summary>
        /// Returns the vector-coordinates of the Outlines.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Polygon> GetOutlines() => GetBackRefHoldersWhere<SectionItem>(eReferenceType.eOwnedBy).Select(si => si.Polygon);
        public override bool IsValid()
        {
            // Every object that references this section as its owner must itself be valid, so a
            // single invalid section item makes the section invalid.
            foreach (var item in GetBackRefsWhere(eReferenceType.eOwnedBy))
            {
                if (!item.ReferenceHolder.IsValid())
                    return false;
            }

            // A null material counts as invalid through ?? false, and an empty name fails as well.
            if (Name.Length > 0 && (Material?.IsValid() ?? false))
                return true;


            return false;
        }
        public void ResetAndReloadFrom(DeserializationProxy proxy, IMaterial material)
        {
            // ToList takes a snapshot before clearing, so the loop does not enumerate the
            // collection while Clear may change it.
            foreach (var item in GetBackRefsWhere(eReferenceType.eOwnedBy).ToList())
            {
                item.Clear();
            }
            // After the incoming owner links, the section's own outgoing references are cleared
            // too.
            foreach (var item in Refs)
            {
                item.Clear();
            }


            // Only the name, type, subtype, origin and the separately passed material are
            // reloaded. GroupName, Desc, Comment, ExportName and the GUIDs keep their current
            // values.
            Name = proxy.Name;
            SectionType = proxy.SecType;
            SubType = proxy.SubType;
            Origin = proxy.Origin;
            Material = material;
        }
        /// <summary>
        /// Parameters is recomputed on each call, so every ToString queries the back references
        /// again.
        /// </summary>
        public override string ToString() => Name + " " + Parameters + " " + InstanceGuid.ToString();
        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
        #region Serialization
        public class DeserializationProxy : CSModelObjectProxy<Section>
        {
            public string Name { get; set; } = string.Empty;
            public string GroupName { get; set; } = string.Empty;
            public SectionType SecType { get; set; } = SectionType.INVALID;
            public string SubType { get; set; } = string.Empty;
            public string Desc { get; set; } = string.Empty;
            public string Comment { get; set; } = string.Empty;
            public string Origin { get; set; } = string.Empty;
            public string Parameters { get; set; } = string.Empty;
            public string ExportName { get; set; } = string.Empty;
            public IMaterial Material { get; set; }
            /// <summary>
            /// Requires a non-empty name, a type other than INVALID and a material; the other texts
            /// may stay empty.
            /// </summary>
            protected override bool IsSetDerived => Name.Length > 0 && SecType != SectionType.INVALID && Material != null;
            protected override Section DeserializeDerived()
            {
                if (IsSetDerived)
                    return new Section(Name, SecType, SubType, Desc, Comment, Origin, ExportName, Material, InstanceGuid, OwnerGuid)
                    {
                        GroupName = GroupName
                    };

                // Returns null when a required value is missing.
                return null;
            }
        }
        #endregion Serialization
    }
}
