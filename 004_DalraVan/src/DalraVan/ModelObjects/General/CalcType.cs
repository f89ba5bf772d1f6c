/*
 * Elastic or plastic calculation; CalcElastic is 0 and the default.
 */
namespace DalraVan.ModelObjects.General
{
    public enum CalcType
    {
        CalcElastic, CalcPlastic
    }
}
