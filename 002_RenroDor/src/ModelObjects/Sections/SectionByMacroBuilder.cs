/*
 * Wraps the static SectionBuilder behind the IBuildByMacro interface through one lazily created
 * instance, so code that holds the interface reaches the same macro-based section build.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.Constants;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections.SectionBank;

namespace RenroDor.ModelObjects.Sections
{
    public class SectionByMacroBuilder : DalraVan.ModelObjects.Sections.SectionBank.SectionPreview.IBuildByMacro
    {
        private static SectionByMacroBuilder _instance;
        public static SectionByMacroBuilder Instance
        {
            get
            {
                // Created on the first read of Instance; every later read returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new SectionByMacroBuilder();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private SectionByMacroBuilder() { }

        public DalraVan.ModelObjects.Sections.Section BuildSectionByMacro(SectionMacro sectionMacro, ISteel material, string name, eShapingMethod shapingMethod, out string problems,
            DalraVan.ModelObjects.Sections.Section toBeModified = null, SectionType sectionType = SectionType.OPEN, eThicknessToleranceType thTolerance = eThicknessToleranceType.ELIMINATE,
            string origin = "API", bool createRotatedCopy = false)
        {
            // Passes the other arguments through unchanged, but sends null and false in place of
            // toBeModified and createRotatedCopy, so those two parameters have no effect here.
            return SectionBuilder.BuildSectionByMacro(sectionMacro, material, name, shapingMethod, out problems, null, sectionType, thTolerance, origin, false);
        }
    }
}
