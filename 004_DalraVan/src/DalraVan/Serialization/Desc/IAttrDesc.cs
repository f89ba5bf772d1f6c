/*
 * Describes an attribute by its name, value type and measurement unit.
 */
namespace DalraVan.Serialization.Desc;

public interface IAttrDesc
{
    AttributeName AttributeName { get; }
    AttrValueType AttrValueType { get; }
    Unit Unit { get; }
}
