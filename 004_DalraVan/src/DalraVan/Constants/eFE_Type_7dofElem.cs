/*
 * FE_Type_First holds 0, so an unset field takes it; the other element types run from 1 to 6.
 */
namespace DalraVan.Constants
{
    public enum eFE_Type_7dofElem
    {
        FE_Type_First = 0,
        FE_Type_7dofElem = 1,
        FE_Type_6dofElem = 2,
        FE_Type_6dofElem_WithoutShearDef = 3,
        FE_Type_TensionBar = 4,
        FE_Type_XBrace = 5,
        FE_Type_Shell = 6,
    }
}
