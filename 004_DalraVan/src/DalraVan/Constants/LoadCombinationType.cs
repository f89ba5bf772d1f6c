/*
 * Load combination kinds with INVALID as 0. The ULS_ members take 1 to 7 and the SLS_ members 8 to
 * 15, so a range check on the number separates the two families.
 */
namespace DalraVan.Constants
{
    public enum LoadCombinationType
    {
        INVALID = 0,

        ULS_STR_PersistentOrTransient = 1,
        ULS_GEO_PersistentOrTransient = 2,
        ULS_EQU_PersistentOrTransient = 3,
        ULS_STRGEO_PersistentOrTransient = 4,
        ULS_Accidental = 5,
        ULS_Seismic = 6,
        ULS_Other = 7,
        SLS_Characteristic_GQ = 8,
        SLS_Frequent_GQ = 9,
        SLS_QuasiPermanent_GQ = 10,
        SLS_Characteristic_Q = 11,
        SLS_Frequent_Q = 12,
        SLS_QuasiPermanent_Q = 13,
        SLS_Seismic = 14,
        SLS_Other = 15,
    }
}
