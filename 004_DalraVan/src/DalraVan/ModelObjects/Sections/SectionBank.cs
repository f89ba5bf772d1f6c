/*
 * Reads saved sections from a section bank file or stream and keeps a read-only list of
 * lightweight previews, one per stored Section. Each SectionPreview holds the Section together
 * with the SectionMacro and SectionDesignParam_Steel that are back-referenced as owned by it. It
 * exposes their key values and can rebuild a fresh Section through a caller-supplied
 * IBuildByMacro. One of the LoadSectionPreviews overloads must run before SectionPreviews holds
 * anything.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.IO;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.Constants;

namespace DalraVan.ModelObjects.Sections
{
    public class SectionBank
    {
        /// <summary>
        /// Empty until a load succeeds; each call to either LoadSectionPreviews overload replaces
        /// the whole list rather than appending to it.
        /// </summary>
        public IReadOnlyList<SectionPreview> SectionPreviews => _sections;

        private IReadOnlyList<SectionPreview> _sections = new List<SectionPreview>();

        /// <summary>
        /// Loads preview informations about each saved section from the provided .sb file.
        /// </summary>
        /// <param name="path">The path to the saved sectionBank.sb file.</param>
        public void LoadSectionPreviews(string path = "sectionBank.sb")
        {
            // A null path falls back to the same default file name as the optional parameter.
            IReadOnlyList<Section> fromStreamSections = ElrofenIOHandler.LoadImportFile(path ?? "sectionBank.sb").GetObjectList<Section>();
            // ToList builds every preview once here, so enumerating SectionPreviews later does not
            // wrap the sections again.
            _sections = fromStreamSections.Select(o => new SectionPreview(o)).ToList().AsReadOnly();
        }
        /// <summary>
        /// Loads preview informations about each saved section from the provided stream.
        /// </summary>
        /// <param name="stream">The stream, containing the saved sectionBank.sb file</param>
        public void LoadSectionPreviews(Stream stream)
        {
            IReadOnlyList<Section> fromStreamSections = ElrofenIOHandler.LoadImportFile(stream).GetObjectList<Section>();
            _sections = fromStreamSections.Select(o => new SectionPreview(o)).ToList().AsReadOnly();
        }
        /// <summary>
        /// A default(SectionPreview) has a null section, so the getters below return an empty
        /// string, Unset or INVALID for it.
        /// </summary>
        public readonly struct SectionPreview
        {
            private readonly Section _section;
            private readonly SectionMacro? _sectionMacro;
            private readonly SectionDesignParam_Steel? _sectionDesignParam_Steel;
            public string Name => _section?.Name ?? "";
            public string Origin => _section?.Origin ?? "";
            public SectionMacroCode MacroCode => _sectionMacro?.SectionMacroCode ?? SectionMacroCode.Unset;
            public eShapingMethod ShapingMethod => _sectionDesignParam_Steel?.ShapingMethod ?? eShapingMethod.INVALID;
            public SectionType SectionType => _section?.SectionType ?? SectionType.INVALID;
            public eThicknessToleranceType ThicknessTolerance => _sectionDesignParam_Steel.ThicknessToleranceType;
            /// <summary>
            /// Returns a deep copy so callers cannot change the macro this preview keeps.
            /// </summary>
            public SectionMacro? SectionMacro => _sectionMacro?.DeepValueCopy();
            internal SectionPreview(Section section)
            {
                _section = section;
                // First needs each loaded section to have at least one owned-by SectionMacro and
                // one owned-by SectionDesignParam_Steel; if either is absent, First throws and the
                // whole load fails.
                _sectionMacro = _section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).First();
                _sectionDesignParam_Steel = _section.GetBackRefHoldersWhere<SectionDesignParam_Steel>(eReferenceType.eOwnedBy).First();
            }
            public Section? CreateSection(ISteel? steel, IBuildByMacro builder)
            {
                if (_section is not null)
                {
                    // The builder gets a deep copy of the stored macro plus the stored name,
                    // shaping method, section type, thickness tolerance and origin, with the
                    // caller's steel; the builder's problems text is discarded and GroupName is
                    // copied afterwards. Null is returned only for a default preview.
                    Section section = builder.BuildSectionByMacro(_sectionMacro.DeepValueCopy(), steel, _section.Name, _sectionDesignParam_Steel.ShapingMethod, out _, sectionType: _section.SectionType, thTolerance: _sectionDesignParam_Steel.ThicknessToleranceType, origin: _section.Origin);
                    section.GroupName = _section.GroupName;
                    return section;
                }
                return null;
            }

            public override string ToString()
            {
                return $"{Name}; underlying macro: {_sectionMacro.SectionMacroCode}";
            }
            public interface IBuildByMacro
            {
                Section BuildSectionByMacro(SectionMacro sectionMacro, ISteel? material, string name, eShapingMethod shapingMethod, out string problems, Section? toBeModified = null, SectionType sectionType = SectionType.Steel_StandardMacro, eThicknessToleranceType thTolerance = eThicknessToleranceType.ThicknessTolerance_Normal, string origin = "API", bool createRotatedCopy = false);
            }
        }
    }
}
