using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load
{
    /// <summary>
    /// Something a mass combination item can refer to: a mass case or a load case.
    /// </summary>
    public interface IMassCase : IModelObject
    {
    }
}
