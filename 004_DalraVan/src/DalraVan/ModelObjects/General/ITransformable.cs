/*
 * Applies a Transform and returns the result typed as T, which each implementer chooses.
 */
using DalraVan.CsMath;

namespace DalraVan.ModelObjects.General
{
    public interface ITransformable<T>
    {
        T Transform(Transform transformation);
    }
}
