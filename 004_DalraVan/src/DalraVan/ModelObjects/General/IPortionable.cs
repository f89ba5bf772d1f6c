namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// A model object that can be listed in a model portion.
    /// </summary>
    public interface IPortionable : IModelObject
    {
    }
}
