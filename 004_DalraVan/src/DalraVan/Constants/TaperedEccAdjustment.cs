/*
 * Eccentricity adjustment choice for tapered members; SecSmaller is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum TaperedEccAdjustment
    {
        SecSmaller = 0,
        SecBigger = 1,
        SecOriginal = 2
    }
}
