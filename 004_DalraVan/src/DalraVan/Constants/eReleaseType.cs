/*
 * Release kinds run from Fix at 1 to ElasticDiagram at 6, with INVALID at -1; no member is 0.
 */
namespace DalraVan.Constants
{
    public enum eReleaseType
    {
        INVALID = -1,
        Fix = 1,
        Free = 2,
        Elastic = 3,
        ContactNegative = 4,
        ContactPositive = 5,
        ElasticDiagram = 6
    }
}
