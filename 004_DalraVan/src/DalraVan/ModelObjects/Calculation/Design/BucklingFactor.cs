/*
 * First is set to 1, so Choosen is 2 and Auto is 3.
 */
namespace DalraVan.ModelObjects.Calculation.Design
{
    public enum BucklingFactor
    {
        First = 1,
        Choosen,
        Auto
    }
}
