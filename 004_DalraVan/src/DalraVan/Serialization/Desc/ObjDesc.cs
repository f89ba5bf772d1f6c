/*
 * Describes one object type from its ObjectType value and passes the name and numeric value to the
 * base as type name and ID. ToString emits {Name;7; followed by each attribute's group, then a
 * closing brace and a newline.
 */
using System.Collections.Generic;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace DalraVan.Serialization.Desc;

public class ObjDesc : DynamicObjDesc
{
    public ObjDesc(ObjectType objectType, List<DynamicAttrDesc> attrDescs) : base(objectType.ToString(),
        (int)objectType, attrDescs)
    {
        ObjectType = objectType;
    }

    public override string ObjType => ObjectType.ToString();

    public override ObjectType ObjectType { get; }

    public override string ToString()
    {
        string objType = SchemaDesc.groupBegin + ObjectType.ToString() + SchemaDesc.delimiter +
                         ((int)ObjectType).ToString() + SchemaDesc.delimiter;

        // The loop casts each entry to AttrDesc, so a plain DynamicAttrDesc in the list throws
        // InvalidCastException.
        foreach (AttrDesc a in AttrDescList)
        {
            objType += a.ToString();
        }

        objType += SchemaDesc.groupEnd + System.Environment.NewLine;
        return objType;
    }
}
