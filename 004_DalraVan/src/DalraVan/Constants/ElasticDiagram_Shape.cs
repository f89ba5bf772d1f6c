/*
 * Whether an elastic diagram is symmetric, which is 0 and the default, or asymmetric.
 */
namespace DalraVan.Constants
{
    public enum ElasticDiagram_Shape
    {
        ElasticDiagram_Symmetric = 0,
        ElasticDiagram_Asymmetric = 1
    }
}
