using DalraVan.ModelObjects.Geometry;

namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// For objects that carry their own local coordinate system.
    /// </summary>
    public interface ILocalCoordinateSystem
    {
        CoordinateSystem LocalCoordinateSystem { get; }
    }
}
