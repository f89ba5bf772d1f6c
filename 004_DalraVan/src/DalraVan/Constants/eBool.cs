/*
 * A three-state boolean with eINVALID as -1 beside FALSE 0 and TRUE 1, so a default value is
 * FALSE.
 */
namespace DalraVan.Constants
{
    public enum eBool
    {
        eINVALID = -1,
        FALSE = 0,
        TRUE = 1
    }
}
