/*
 * Portion, Storey and Portion2D are numbered 0 to 2; Portion is the default.
 */
namespace DalraVan.ModelObjects.General.Portions
{
    public enum PortionType
    {
        Portion, Storey, Portion2D
    }
}
