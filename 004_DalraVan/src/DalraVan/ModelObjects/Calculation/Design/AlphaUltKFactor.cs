/*
 * Chooses SmallestPerBeam (0, the default) or SmallestInModelPortion (1).
 */
namespace DalraVan.ModelObjects.Calculation.Design
{
    public enum AlphaUltKFactor
    {
        SmallestPerBeam,
        SmallestInModelPortion
    }
}
