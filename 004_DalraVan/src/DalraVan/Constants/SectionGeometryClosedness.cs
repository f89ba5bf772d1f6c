/*
 * Whether a section's geometry is open, closed or unknown, numbered from 1 with INVALID as -1.
 */
namespace DalraVan.Constants
{
    public enum SectionGeometryClosedness
    {
        INVALID = -1,
        SectionType_Unknown = 1,
        SectionType_Open = 2,
        SectionType_Closed = 3,
    }
}
