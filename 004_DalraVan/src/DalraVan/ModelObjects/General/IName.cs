namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// For objects that expose a name.
    /// </summary>
    public interface IName
    {
        string Name { get; }
    }
}
