using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load
{
    /// <summary>
    /// A load spread over a surface.
    /// </summary>
    public interface ISurfaceLoad : ILoad
    {
    }
}
