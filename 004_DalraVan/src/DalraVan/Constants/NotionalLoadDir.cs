/*
 * Notional load directions with implicit values from 0, which makes DirAuto the default.
 */
namespace DalraVan.Constants
{
    public enum NotionalLoadDir
    {
        DirAuto,
        Positive_X,
        Negative_X,
        Positive_Y,
        Negative_Y,
        Positive_Z,
        Negative_Z
    }
}
