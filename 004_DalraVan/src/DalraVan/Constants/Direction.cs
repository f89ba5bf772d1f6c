/*
 * Groups the direction enums: an axis or sign, how a direction is measured, and load distribution
 * methods. eDirection reserves -1 for INVALID, but eDirectionType starts at Global = 0, so a
 * default eDirectionType is Global.
 */
namespace DalraVan.Constants
{
    public enum eDirection
    {
        INVALID = -1,
        X = 1,
        Y = 2,
        Z = 3,
        L = 4,
        Positive = 5,
        Negative = 6
    }

    public enum eDirectionType
    {
        Global = 0,
        Local = 1,
        UserCoordSys = 2,
        Projected = 3,
        Bracing = 4
    }

    public enum eDistMethod
    {
        DisMethodUniform = 1,
        DisMethodStructPoint = 2,
    }

    public enum DistMethodOptions
    {
        eLTSDistmethodAll = 31
    }
}
