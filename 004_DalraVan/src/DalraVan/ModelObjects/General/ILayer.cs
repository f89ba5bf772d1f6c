namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// A model object that other objects can be placed on as their layer (Layer, LoadCase, Section).
    /// </summary>
    public interface ILayer : IModelObject
    {
    }
}
