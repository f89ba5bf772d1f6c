/*
 * Pairs a cold-formed base Section with its rotated copy and serializes the pair under custom
 * names. CanHaveRotatedCopy limits rotated copies to the Z and Zeta stiffened macro codes. IsValid
 * accepts the pair only when both sections exist, are valid and use Steel, and the base section's
 * macro allows rotation.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.Material;

namespace DalraVan.ModelObjects.Sections
{
    [CustomSerializedName("SECTIONGROUP_COLDFORMED")]
    public class SectionGroupColdFormed : ModelObject
    {
        [CustomSerializedName("SECTIONGROUP_COLDFORMED_BaseSectionID")]
        public Section BaseSection { get; set; }
        [CustomSerializedName("SECTIONGROUP_COLDFORMED_RotatedSectionID")]
        public Section RotatedSection { get; set; }
        public SectionGroupColdFormed()
        {

        }
        public SectionGroupColdFormed(Section baseSection, Section rotatedSection)
        {
            this.BaseSection = baseSection;
            this.RotatedSection = rotatedSection;
        }
        public static bool CanHaveRotatedCopy(SectionMacroCode SectionMacroCode)
        {
            // For example eColdZetaWithStiffener_125 gives true, while eColdCWithStiffener_123
            // gives false.
            if (SectionMacroCode == SectionMacroCode.eColdZWithStiffener_122 || SectionMacroCode == SectionMacroCode.eColdZetaWithStiffener_125)
                return true;
            return false;
        }
        public override bool IsValid()
        {
            // The null-conditional chain yields null when BaseSection is missing or has no
            // owned-by macro, which the final condition treats as invalid; only the base section's
            // macro is checked, not the rotated one's.
            var sectionMacro = BaseSection?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy)?.FirstOrDefault();
            return BaseSection != null && BaseSection.IsValid() && 
                   RotatedSection != null && RotatedSection.IsValid() &&
                   BaseSection.Material is Steel && RotatedSection.Material is Steel &&
                   sectionMacro != null && CanHaveRotatedCopy(sectionMacro.SectionMacroCode);
        }
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
