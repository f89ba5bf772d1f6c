/*
 * Plate eccentricity, numbered from 1 with INVALID as -1, using the same names and numbers as
 * PlateSide.
 */
namespace DalraVan.Constants
{
    public enum PlateEccentricity
    {
        INVALID = -1,
        Left = 1,
        Right = 2,
        Center = 3
    }
}
