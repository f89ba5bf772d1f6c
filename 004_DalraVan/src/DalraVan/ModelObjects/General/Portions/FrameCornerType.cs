/*
 * Seven frame corner kinds; the four Warping_ members come first, so Warping_NotSet is 0 and the
 * default.
 */
namespace DalraVan.ModelObjects.General.Portions
{
    public enum FrameCornerType
    {
        Warping_NotSet, Warping_Equal, Warping_Reverse, Warping_Zero, Diagonal, Box, BoxAndDiagonal
    }
}
