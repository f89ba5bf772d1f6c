/*
 * Lets an implementing object expose its BoundingBox through one read-only property.
 */
using DalraVan.CsMath;

namespace DalraVan.ModelObjects.General
{
    public interface IBoundingBox
    {
        BoundingBox BoundingBox { get; }
    }
}
