/*
 * Bottom, Centric and Top take the implicit values 0, 1 and 2, so Bottom is the default.
 */
namespace DalraVan.Constants
{
    public enum Placement
    {
        Bottom,
        Centric,
        Top
    }
}
