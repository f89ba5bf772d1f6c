/*
 * Exposes an attribute's dynamic description and value, and compares values with another proxy.
 */
namespace DalraVan.Serialization.Diff.DiffProxy;

public interface IAttrProxy
{
    DynamicDesc.DynamicAttrDesc Desc { get; }
    bool ValueEquals(IAttrProxy other);
    object Value { get; }
}
