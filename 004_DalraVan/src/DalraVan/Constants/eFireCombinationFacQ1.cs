/*
 * Offers two choices at 1 and 2, with INVALID at -1; no member is 0.
 */
namespace DalraVan.Constants
{
    public enum eFireCombinationFacQ1
    {
        INVALID = -1,
        LG_FIRE_Psi11Q1 = 1,
        LG_FIRE_Psi21Q1 = 2
    }
}
