/*
 * Plate side, using the same names and numbers as PlateEccentricity.
 */
namespace DalraVan.Constants
{
    public enum PlateSide
    {
        INVALID = -1,
        Left = 1,
        Right = 2,
        Center = 3
    }
}
