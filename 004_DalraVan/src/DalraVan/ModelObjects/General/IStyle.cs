/*
 * Exposes a read-only Style for the implementing object.
 */
namespace DalraVan.ModelObjects.General
{
    public interface IStyle
    {
        Style Style { get; }
    }
}
