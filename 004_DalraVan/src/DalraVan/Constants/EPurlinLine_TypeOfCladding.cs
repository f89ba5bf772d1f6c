/*
 * Cladding types for a purlin line; TrapezoidalSheet is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum EPurlinLine_TypeOfCladding
    {
        TrapezoidalSheet = 0,
        SandwichPanel = 1
    }
}
