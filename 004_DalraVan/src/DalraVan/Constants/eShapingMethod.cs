/*
 * Shaping methods have explicit values 1 to 5 and INVALID at -1, so moving members around keeps
 * their numbers.
 */
namespace DalraVan.Constants
{
    public enum eShapingMethod
    {
        INVALID = -1,
        ShapingMethod_ColdFormed = 1,
        ShapingMethod_PressBroken = 2,
        ShapingMethod_OtherColdFormed = 3,
        ShapingMethod_HotRolled = 4,
        ShapingMethod_Welded = 5
    }
}
