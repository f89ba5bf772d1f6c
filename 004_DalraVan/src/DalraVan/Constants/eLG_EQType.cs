/*
 * Numbering starts at 1 with LG_EQ_NotSet, so LG_EQ_ResSpectr is 2, LG_EQ_Manual is 3, and 0 names
 * no member.
 */
namespace DalraVan.Constants
{
    public enum eLG_EQType
    {
        LG_EQ_NotSet = 1,
        LG_EQ_ResSpectr,
        LG_EQ_Manual
    }
}
