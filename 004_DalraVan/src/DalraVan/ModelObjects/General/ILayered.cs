/*
 * Lets an object report its Layer, set it with recursion off unless asked, and expose an
 * AsCSModelObjectLayered view.
 */
namespace DalraVan.ModelObjects.General
{
    public interface ILayered
    {
        ILayer Layer { get; }
        void SetLayer(ILayer layer, bool recursive = false);
        ModelObjectWithLayer AsCSModelObjectLayered { get; }
    }
}
