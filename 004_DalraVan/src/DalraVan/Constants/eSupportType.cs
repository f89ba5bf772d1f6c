/*
 * SupportPoint, SupportEdge and SupportSurface are 0 to 2; SupportPoint is the default.
 */
namespace DalraVan.Constants
{
    public enum eSupportType
    {
        SupportPoint,
        SupportEdge,
        SupportSurface
    }
}
