/*
 * Describes one dynamic attribute by its name, unit, value type and optional enum type name. It
 * can produce a matching per-element descriptor for array types, write itself to JSON, and render
 * itself as text.
 */
using DalraVan.Serialization.Desc;
using DalraVan.Util.SimpleJson;
using System;

namespace DalraVan.Serialization.Diff.DynamicDesc
{
    public class DynamicAttrDesc
    {
        public virtual AttributeName AttributeName { get => AttributeName.Dynamic_Attr; }
        

        public virtual string AttrName { get; }
        public Unit Unit { get; }
        public AttrValueType AttrValueType { get; }

        public string EnumType { get; } = "";


        /// <summary>
        /// Caches the derived element descriptor for array types so repeated calls return the same
        /// instance.
        /// </summary>
        private DynamicAttrDesc _singleItemVersion;


        public DynamicAttrDesc(string attrName, Unit unit, AttrValueType attrValueType, string enumType = "")
        {
            this.AttrName = attrName;
            this.Unit = unit;
            this.AttrValueType = attrValueType;
            EnumType = enumType;
        }

        /// <summary>
        /// Maps array value types to their element type and builds a copy with the same name, unit
        /// and enum type. For example, eENUMARR becomes eINT with EnumType kept, and eFLOATARR
        /// becomes eFLOAT. Scalar types, including eARGB and ePNG, return this without touching the
        /// cache. Any other value type throws NotImplementedException.
        /// </summary>
        public DynamicAttrDesc GetSingleItemVersion ()
        {
            if (_singleItemVersion == null)
            {
                var itemType = AttrValueType;
                switch (AttrValueType)
                {
                    case AttrValueType.eINTARR: itemType = AttrValueType.eINT; break;
                    case AttrValueType.eENUMARR: itemType = AttrValueType.eINT; break;
                    case AttrValueType.eFLOATARR: itemType = AttrValueType.eFLOAT; break;
                    case AttrValueType.eDOUBLEARR: itemType = AttrValueType.eDOUBLE; break;
                    case AttrValueType.eSTRINGARR: itemType = AttrValueType.eSTRING; break;
                    case AttrValueType.eGUIDARR: itemType = AttrValueType.eGUID; break;
                    case AttrValueType.eINT:
                    case AttrValueType.eFLOAT:
                    case AttrValueType.eDOUBLE:
                    case AttrValueType.eSTRING:
                    case AttrValueType.eARGB:
                    case AttrValueType.eGUID:
                    case AttrValueType.ePNG:
                        return this;

                    default: throw new NotImplementedException("this attrValueType is not implemented: " + AttrValueType.ToString());
                }

                _singleItemVersion = new DynamicAttrDesc(AttrName, Unit, itemType, EnumType);
            }

            return _singleItemVersion;
        }

        public override string ToString()
        {
            // EnumType defaults to "", so a trailing ";" is still appended unless EnumType was
            // explicitly passed as null.
            return AttrName + ";" + AttrValueType.ToString() + (EnumType == null ? "" : ";" + EnumType);
        }

        public virtual JSONNode ToJSON()
        {
            JSONNode objDesc = new JSONObject();

            objDesc[JSON_Schema_Keys.AttrName] = AttrName;
            objDesc[JSON_Schema_Keys.AttrValueType] = AttrValueType.ToString();

            // The unit field carries the enum type name when one is set. Otherwise it carries the
            // Unit value.
            objDesc[JSON_Schema_Keys.AttrUnit] = (EnumType == null || EnumType == "") ? Unit.ToString() : EnumType;
            

            return objDesc;
        }
    }
}
