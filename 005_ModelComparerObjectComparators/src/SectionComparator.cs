/*
 * Compares two sections, with a shortcut for standard steel profiles.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;

namespace ModelComparer.ObjectComparators;

internal class SectionComparator : IModelObjectComparator
{
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        if (a is Section sectionA && b is Section sectionB)
        {
            return AreEqual(sectionA, sectionB);
        }

        return false;
    }

    public bool AreEqual(Section a, Section b)
    {
        // When both are standard steel, only Name matters: two such sections with the same name
        // match whatever their Parameters.
        if (a.SectionType == SectionType.Steel_Standard && b.SectionType == SectionType.Steel_Standard)
        {
            return a.Name == b.Name;
        }
        else
        {
            // Otherwise type and Parameters must both match, with Parameters compared by ==.
            return a.SectionType == b.SectionType && a.Parameters == b.Parameters;
        }
    }
}
