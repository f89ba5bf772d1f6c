/*
 * Three concrete diagram models, 0 to 2; DiagramRectangle is the default.
 */
namespace DalraVan.ModelObjects.Material
{
    public enum ConcreteMaterialModelType
    {
        DiagramRectangle, DiagramBilinear, DiagramParabolaRect
    }
}
