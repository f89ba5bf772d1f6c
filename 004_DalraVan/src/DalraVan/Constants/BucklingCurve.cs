/*
 * Numbers the buckling curves A0 to D as 1 to 5, and keeps INVALID at -1 apart from UNSET at 0,
 * the default value.
 */
namespace DalraVan.Constants
{
    public enum BucklingCurve
    {
        INVALID = -1,
        UNSET = 0,
        BucklingCurve_A0 = 1,
        BucklingCurve_A = 2,
        BucklingCurve_B = 3,
        BucklingCurve_C = 4,
        BucklingCurve_D = 5        
    }
}
