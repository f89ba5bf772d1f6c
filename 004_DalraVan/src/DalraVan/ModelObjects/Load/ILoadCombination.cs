using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load
{
    /// <summary>
    /// Something results can be given for as a combination: a load combination or a single load case.
    /// </summary>
    public interface ILoadCombination : IModelObject
    {
    }
}
