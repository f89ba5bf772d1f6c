/*
 * Plate buckling treatments numbered 1 to 6, with INVALID as -1. The three PlateCalcEff members
 * split the effective calculation into general, rolled and welded variants.
 */
namespace DalraVan.Constants
{
    public enum PlateBucklingType
    {
        INVALID = -1,
        SectionDrafter_PlateCalcEff = 1,
        SectionDrafter_PlateCalcEff_Rolled = 2,
        SectionDrafter_PlateCalcEff_Welded = 3,
        SectionDrafter_PlateFullyEffective = 4,
        SectionDrafter_PlateNonEffective = 5,
        SectionDrafter_Dummy = 6,
    }
}
