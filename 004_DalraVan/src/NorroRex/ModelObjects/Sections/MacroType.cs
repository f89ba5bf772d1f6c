/*
 * Section macro families: steel is 0, concrete 1 and reinforced concrete 2.
 */
namespace NorroRex.ModelObjects.Sections
{
    public enum MacroType
    {
        Steel = 0,
        Concrete = 1,
        ReinforcedConcrete = 2
    }
}
