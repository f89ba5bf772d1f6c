/*
 * Section shapes count up from SectionShape_FreeForm at 1, so SectionShape_CHS is 9 and
 * SectionShape_L is 16, with INVALID at -1; inserting a member shifts every later value.
 */
namespace DalraVan.Constants
{
    public enum eSectionShape
    {
        INVALID = -1,
        SectionShape_FreeForm = 1,
        SectionShape_ParallelFlanged_I,
        SectionShape_SlopeFlanged_I,
        SectionShape_HotRolled_L,
        SectionShape_RHS,
        SectionShape_HotRolled_C,
        SectionShape_HotRolled_U,
        SectionShape_Welded_I,
        SectionShape_CHS,
        SectionShape_Plate,
        SectionShape_Welded_Box,
        SectionShape_Cable,
        SectionShape_C,
        SectionShape_Z,
        SectionShape_U,
        SectionShape_L
    }
}
