/*
 * TopBottom is 1 and LeftRight is 2; 0 names no direction.
 */
namespace DalraVan.ModelObjects.Load
{
    public enum ThermalDirection
    {
        TopBottom = 1,
        LeftRight
    }
}
