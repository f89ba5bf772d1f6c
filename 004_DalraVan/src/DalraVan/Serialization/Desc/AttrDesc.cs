/*
 * Describes one attribute in a schema: either a free-form name or an AttributeName value, whose
 * text becomes the name. ToString renders it as a braced, semicolon-separated group of name, value
 * type and unit, and ObjDesc.ToString joins these groups. When an enum type is set, its name takes
 * the unit's place, for example {Name;Int;SomeEnum}.
 */
using System;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace DalraVan.Serialization.Desc;

public class AttrDesc : DynamicAttrDesc
{
    public AttrDesc(string attrName, AttrValueType attrValueType, Unit unit, string enumType = "") : base(attrName, unit,
        attrValueType, enumType)
    {
        // Every attribute built from a plain string shares the Dynamic_Attr tag, so only AttrName
        // tells such attributes apart.
        AttributeName = AttributeName.Dynamic_Attr;
    }

    public AttrDesc(AttributeName attributeName, AttrValueType attrValueType, Unit unit = Unit.noUnit) : base(
        attributeName.ToString(), unit, attrValueType, "")
    {
        AttributeName = attributeName;
    }

    public AttrDesc(AttributeName attributeName, AttrValueType attrValueType, string enumType) : base(
        attributeName.ToString(), Unit.noUnit, attrValueType, enumType)
    {
        AttributeName = attributeName;
    }

    /// <summary>
    /// For the two AttributeName constructors, this holds the value passed in, and the base
    /// AttrName holds its ToString text.
    /// </summary>
    public override AttributeName AttributeName { get; }


    public override string ToString()
    {
        try
        {
            string unitVal = Unit.ToString();
            // Replaces the unit only when EnumType holds a value; the constructors shown pass ""
            // by default, which keeps the unit.
            if (!string.IsNullOrEmpty(EnumType)) unitVal = EnumType;
            return SchemaDesc.groupBegin + AttrName + SchemaDesc.delimiter +
                   AttrValueType.ToString() + SchemaDesc.delimiter + unitVal + SchemaDesc.groupEnd;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
