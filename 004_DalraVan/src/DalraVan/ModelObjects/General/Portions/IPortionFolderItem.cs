namespace DalraVan.ModelObjects.General.Portions;

/// <summary>
/// An item a portion folder can hold: a portion or another folder.
/// </summary>
public interface IPortionFolderItem : IModelObject
{
}
