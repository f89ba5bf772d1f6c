/*
 * Operational levels A to D with implicit values; Unset is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum OperationalLevel
    {
        Unset,
        MSZ27003_1_5_OperationalLevel_A,
        MSZ27003_1_5_OperationalLevel_B,
        MSZ27003_1_5_OperationalLevel_C,
        MSZ27003_1_5_OperationalLevel_D
    }
}
