/*
 * normal is 0 and hole is 0x80, a single set bit.
 */
namespace DalraVan.ModelObjects.Geometry
{
    public enum POLYGON_type
    {
        normal = 0,hole=0x80
    }
}
