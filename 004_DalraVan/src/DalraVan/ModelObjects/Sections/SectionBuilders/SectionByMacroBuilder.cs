/*
 * Exposes the static SectionBuilder operations through the IBuildByMacro interface, via a single
 * lazily created instance. The two macro-based methods forward their arguments to SectionBuilder,
 * which also fills the problems text. The section-based method first recovers the macro, material,
 * name, shaping method, thickness tolerance and origin from the section's owned-by back
 * references, then builds a section with a rotated copy.
 */
using System.Linq;
using NorroRex.ModelObjects.Sections;
using DalraVan.Constants;
using DalraVan.ModelObjects.Material;

namespace DalraVan.ModelObjects.Sections.SectionBuilders
{
    /// <summary>
    /// Builds sections by macro.
    /// </summary>
    public class SectionByMacroBuilder : SectionBank.SectionPreview.IBuildByMacro
    {
        // Singleton pattern
        private static SectionByMacroBuilder _instance;
        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards. The private
        /// constructor makes this the only way to obtain one.
        /// </summary>
        public static SectionByMacroBuilder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SectionByMacroBuilder();
                }
                return _instance;
            }
        }

        private SectionByMacroBuilder()
        {

        }

        public Section BuildSectionByMacro(SectionMacro sectionMacro, ISteel material, string name, eShapingMethod shapingMethod, out string problems, Section toBeModified = null, SectionType sectionType = SectionType.Steel_StandardMacro, eThicknessToleranceType thTolerance = eThicknessToleranceType.ThicknessTolerance_Normal, string origin = "API", bool createRotatedCopy = false)
        {
            // Forwards to SectionBuilder, which produces the section and the problems text.
            return SectionBuilder.BuildSectionByMacro(sectionMacro, material, name, shapingMethod, out problems, null, sectionType, thTolerance, origin);
        }

        public SectionGroupColdFormed BuildSectionWithRotatedCopyByMacro(SectionMacro sectionMacro, ISteel material, string name, eShapingMethod shapingMethod, out string problems, Section toBeModified = null, eThicknessToleranceType thTolerance = eThicknessToleranceType.ThicknessTolerance_Normal, string origin = "API")
        {
            return SectionBuilder.BuildSectionWithRotatedCopyByMacro(sectionMacro, material, name, shapingMethod, out problems, null, SectionType.Steel_StandardMacro, thTolerance, origin);
        }

        public SectionGroupColdFormed BuildSectionWithRotatedCopyBySection(Section Section, out string problems)
        {
            // Takes the first owning SectionMacro and the first owning SectionDesignParam_Steel,
            // looking the latter up twice. If no design parameter exists, the property access
            // throws NullReferenceException, and a material that is not ISteel fails the cast. The
            // built section is typed Steel_Standard.
            return SectionBuilder.BuildSectionWithRotatedCopyByMacro(Section.GetBackRefHoldersWhere<SectionMacro>(General.eReferenceType.eOwnedBy).FirstOrDefault(), (ISteel)Section.Material, Section.Name, Section.GetBackRefHoldersWhere<SectionDesignParam_Steel>(General.eReferenceType.eOwnedBy).FirstOrDefault().ShapingMethod, out problems, null, SectionType.Steel_Standard, Section.GetBackRefHoldersWhere<SectionDesignParam_Steel>(General.eReferenceType.eOwnedBy).FirstOrDefault().ThicknessToleranceType, Section.Origin);
        }
    }
}
