/*
 * Rebuilds a generic model object from a diff reader using only a dynamic descriptor. For each
 * attribute, in descriptor order, it reads a value. GUIDs that match objects in the context become
 * object references. Integer values of enum-typed attributes become named enum attributes through
 * the schema's enum table. The InstanceGuid attribute supplies the proxy's own InstanceGuid, and
 * the resulting Attrs dictionary is keyed by attribute name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace DalraVan.Serialization.Diff.DiffProxy;

public class ObjProxy : ModelObject
{
    public ObjProxy()
    {
        // This is an empty placeholder until InitFromReader assigns the real descriptor.
        Desc = new DynamicObjDesc("", 0, new DynamicAttrDesc[0]);
    }

    public DynamicObjDesc Desc { get; private set; }

    public Dictionary<string, IAttrProxy> Attrs { get; private set; } = new Dictionary<string, IAttrProxy>();

    public static ObjProxy InitFromReader(DynamicSchema schema, DynamicObjDesc desc, IDiffReader reader,
        Dictionary<Guid, IModelObject> context)
    {
        var newObjProxy = new ObjProxy();
        var attrList = new Dictionary<string, IAttrProxy>();
        var guid = Guid.Empty;
        foreach (var attrDesc in desc.AttrDescList)
        {
            // GetAttr is called exactly once per descriptor, in list order.
            IAttrProxy newAttr = reader.GetAttr(attrDesc);
            // The object's own GUID is stored as a plain GuidAttr and skips reference conversion,
            // even if the context contains it. A non-GUID value here falls through to the normal
            // handling.
            if (attrDesc.AttrName == AttributeName.InstanceGuid.ToString())
            {
                if (newAttr is GuidAttr guidAttr)
                {
                    guid = guidAttr.Value;
                    attrList.Add(attrDesc.AttrName, newAttr);

                    continue;
                }
            }


            if (newAttr is GuidAttr guidVal)
            {
                // A GUID that is not in the context stays a plain GuidAttr.
                if (context.ContainsKey(guidVal.Value))
                {
                    newAttr = new DynamicModObjRef(attrDesc, newObjProxy, context[guidVal.Value].AsModelObject);
                }
            }
            else if (newAttr is GuidListAttr guidListAttr)
            {
                // The list is converted only if at least one GUID resolves. Unknown GUIDs become
                // null entries so positions are kept: [g1, gX, g2] with gX unknown gives [obj1,
                // null, obj2]. A sibling attribute Name_ERROR_NOT_ALL_GUID_REFERENCES_FOUND then
                // holds [gX].
                if (guidListAttr.Value.Any(guid => context.ContainsKey(guid)))
                {
                    var refList = new DynamicModObjRefList(attrDesc, newObjProxy, 0);
                    refList.AddMultiple(guidListAttr.Value.Select(guid =>
                    {
                        if (!context.ContainsKey(guid)) return null;
                        return context[guid];
                    }).ToList());

                    newAttr = refList;

                    var listWithoutContext = guidListAttr.Value.Where(guid => !context.ContainsKey(guid));
                    if (listWithoutContext.Any())
                    {
                        var errorDesc = new DynamicAttrDesc(attrDesc.AttrName + "_ERROR_NOT_ALL_GUID_REFERENCES_FOUND",
                            attrDesc.Unit, attrDesc.AttrValueType, attrDesc.EnumType);
                        // The error entry is added before the main attribute. Dictionary.Add
                        // throws ArgumentException if that name is already present.
                        attrList.Add(errorDesc.AttrName,
                            new GuidListAttr(errorDesc, listWithoutContext.ToList<Guid>()));
                    }
                }
            }

            // An empty EnumType marks a non-enum attribute. A value missing from the table is
            // labelled "Unset" when it is 0 and "INVALID" otherwise, -1 included.
            if (attrDesc.EnumType != "" && newAttr is IntAttr intAttr)
            {
                // Indexing EnumTable throws KeyNotFoundException if the schema has no table for
                // this enum type name.
                if (!schema.EnumTable[attrDesc.EnumType].ContainsKey(intAttr.Value))
                {
                    switch (intAttr.Value)
                    {
                        case -1:
                            newAttr = new EnumAttr(attrDesc, "INVALID", intAttr.Value);
                            break;
                        case 0:
                            newAttr = new EnumAttr(attrDesc, "Unset", intAttr.Value);
                            break;
                        default:
                            newAttr = new EnumAttr(attrDesc, "INVALID", intAttr.Value);
                            break;
                    }
                }
                else
                {
                    newAttr = new EnumAttr(attrDesc, schema.EnumTable[attrDesc.EnumType][intAttr.Value], intAttr.Value);
                }
            }

            if (attrDesc.EnumType != "" && newAttr is IntListAttr intListAttr)
            {
                var enumTable = schema.EnumTable[attrDesc.EnumType];
                newAttr = new EnumListAttr(attrDesc,
                    intListAttr.Value.Select(i => enumTable.ContainsKey(i) ? enumTable[i] : i.ToString())
                        .ToList(), intListAttr.Value);
            }

            // Add throws ArgumentException if the descriptor list repeats an attribute name.
            attrList.Add(attrDesc.AttrName, newAttr);
        }

        newObjProxy.Desc = desc;
        newObjProxy.Attrs = attrList;
        // This stays Guid.Empty if no InstanceGuid attribute was read as a GuidAttr.
        newObjProxy.InstanceGuid = guid;

        return newObjProxy;
    }

    public override string ToString()
    {
        return Desc.ObjType + " " + InstanceGuid.ToString();
    }

    public override bool IsValid()
    {
        return true;
    }

    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        
    }
}
