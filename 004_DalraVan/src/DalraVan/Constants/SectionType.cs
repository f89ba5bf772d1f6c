/*
 * Section families numbered 1 to 11, with INVALID as -1. The steel variants take 1 to 6, followed
 * by concrete, composite, timber and Special_BRB.
 */
namespace DalraVan.Constants
{
    public enum SectionType
    {
        INVALID = -1,
        Steel_Standard = 1,
        Steel_StandardMacro = 2,
        Steel_Builtup = 3,
        Steel_Plated = 4,
        Steel_Model = 5,
        Steel_Riveted = 6,
        Concrete = 7,
        Composite = 8,
        Composite_Beam = 9,
        Timber = 10,
        Special_BRB = 11
    }
}
