/*
 * Initial-value choice for an elastic diagram; Average is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum ElasticDiagram_InitialValue
    {
        ElasticDiagram_Average = 0,
        ElasticDiagram_Positive = 1,
        ElasticDiagram_Negative = 2
    }
}
