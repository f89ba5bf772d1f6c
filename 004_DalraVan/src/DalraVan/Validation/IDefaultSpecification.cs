/*
 * Exposes a default Specification over the type parameter and string.
 */
namespace DalraVan.Validation;

public interface IDefaultSpecification<ICSModelObject>
{
    Specification<ICSModelObject, string> DefaultSpecification { get; }
}
