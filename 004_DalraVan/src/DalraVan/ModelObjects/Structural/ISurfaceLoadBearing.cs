/*
 * A model object with a local coordinate system that exposes a Polygon.
 */
using NorroRex.Serialization;

using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;

namespace DalraVan.ModelObjects.Structural
{
    public interface ISurfaceLoadBearing : IModelObject, ILocalCoordinateSystem
    {
        Polygon Polygon { get; }
    }
}
