/*
 * Tags attribute value types; INVALID_VALUE is 0, so an unset tag reads as invalid, and the rest
 * run from eINT at 1 to ePNG at 13.
 */
namespace DalraVan.Serialization.Desc
{
    public enum AttrValueType
    {
        INVALID_VALUE = 0,
        eINT,
        eINTARR,
        eENUMARR,
        eFLOAT,
        eFLOATARR,
        eDOUBLE,
        eDOUBLEARR,
        eSTRING,
        eSTRINGARR,
        eARGB,
        eGUID,
        eGUIDARR,
        ePNG
    }
}
