/*
 * Elastic diagram kind, either force against deflection (0, the default) or moment against
 * rotation.
 */
namespace DalraVan.Constants
{
    public enum ElasticDiagram_Type
    {
        ElasticDiagram_ForceDeflection = 0,
        ElasticDiagram_MomentRotation = 1
    }
}
