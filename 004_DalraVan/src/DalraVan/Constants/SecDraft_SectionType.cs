/*
 * Section drafter section kinds, numbered from 1 with INVALID as -1.
 */
namespace DalraVan.Constants
{
    public enum SecDraft_SectionType
    {
        INVALID = -1,
        SecDraft_GeneralShape = 1,
        SecDraft_GeneralPlate = 2,
        SecDraft_OnePlate = 3
    }
}
