/*
 * Lets an object report through IsValid whether its state is valid.
 */
namespace DalraVan.ModelObjects.General
{
    public interface IValidable
    {
        bool IsValid();
    }
}
