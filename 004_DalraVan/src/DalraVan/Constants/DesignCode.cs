/*
 * Names the supported design standards, numbered from 1, with INVALID as -1.
 */
namespace DalraVan.Constants
{
    public enum DesignCode
    {
        INVALID = -1,
        Standard_EN1993_1_1 = 1,
        Standard_EN1993_1_3 = 2,
        Standard_EN1993_1_5 = 3,
    }
}
