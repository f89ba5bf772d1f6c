/*
 * Supplies a stream together with attribute proxies and schema-based object descriptions for
 * diffing.
 */
using System.IO;

namespace DalraVan.Serialization.Diff;

public interface IDiffReader
{
    Stream Stream { get; }
    DiffProxy.IAttrProxy GetAttr(DynamicDesc.DynamicAttrDesc attrValueType);
    DynamicDesc.DynamicObjDesc GetObjDesc(DynamicSchema schema);
}
