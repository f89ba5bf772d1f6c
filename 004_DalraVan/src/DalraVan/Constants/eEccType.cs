/*
 * Gives thirteen eEccType values numbered 1 to 13, with INVALID at -1; no member has the value 0,
 * so an unset field matches none of them.
 */
namespace DalraVan.Constants
{
    public enum eEccType
    {
        INVALID = -1,
        EccType_C = 1,
        EccType_BL = 2,
        EccType_BM = 3,
        EccType_BR = 4,
        EccType_ML = 5,
        EccType_MM = 6,
        EccType_MR = 7,
        EccType_TL = 8,
        EccType_TM = 9,
        EccType_TR = 10,
        EccType_TWeb = 11,
        EccType_MWeb = 12,
        EccType_BWeb = 13
    }
}
