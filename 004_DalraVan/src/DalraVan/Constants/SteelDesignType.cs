/*
 * Steel design types numbered consecutively from Unset = 0 to 9, so a default-initialised value is
 * Unset.
 */
namespace DalraVan.Constants
{
    public enum SteelDesignType
    {
        Unset = 0,
        EN1993_1_1_General = 1,
        EN1993_1_1_Pure = 2,
        EN1993_1_1_Plastic = 3,
        EN1993_1_1_Conservative = 4,
        EN1993_1_1_ShearBuckling = 5,
        EN1993_1_1_Stability = 6,        
        EN1993_1_1_StableLength = 7,
        EN1993_1_1_OSRM = 8,
        EN1993_1_1_BeamDesigner = 9
    }
}
