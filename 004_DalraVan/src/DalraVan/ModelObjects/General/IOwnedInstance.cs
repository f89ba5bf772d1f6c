namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// An object with both an owner Guid and an instance Guid.
    /// </summary>
    public interface IOwnedInstance : IOwnedObject, IInstanceObject
    {
    }
}
