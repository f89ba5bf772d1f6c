/*
 * Edge stiffener shapes by number of foldings, valued 1 and 2, with no zero member.
 */
namespace DalraVan.Constants
{
    public enum EdgeStiffnerType
    {
        Stiffener_Edge_OneFolding = 1,
        Stiffener_Edge_TwoFoldings = 2
    }
}
