/*
 * Builds a schema of object and attribute descriptors by acting as a serialization writer that
 * records attribute metadata and never reads the values. Objects serialize themselves into it one
 * after another. An int attribute named INVALID_ATTR opens each object and carries its type id.
 * Every later SerializeAttr call, up to the next marker, adds one descriptor to that type's
 * description. A type id already present in Schema.ObjDescs turns recording off until the next
 * marker. Enum-valued attributes also register their enum type in Schema.EnumTypes.
 */
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;
using System.Linq;
using Unit = DalraVan.Serialization.Desc.Unit;

namespace DalraVan.Serialization
{
    public class CSDBSchemaParser : ICSDBWriter
    {
        /// <summary>
        /// The result, filled in while objects are written. It is created over _objDescs, which
        /// only the marker branch adds to. The other overloads look entries up through
        /// Schema.ObjDescs.
        /// </summary>
        public CSDBSchema Schema { get; }

        Dictionary<int, DynamicObjDesc> _objDescs = new Dictionary<int, DynamicObjDesc>();
        /// <summary>
        /// Holds, per type id, the same list object that is handed to that type's descriptor.
        /// </summary>
        Dictionary<int, List<DynamicAttrDesc>> _attrDescsByObjType = new Dictionary<int, List<DynamicAttrDesc>>();

        /// <summary>
        /// currentObjID and unKnownObj are set only by the INVALID_ATTR marker. unKnownObj starts
        /// false, so any attribute written before the first marker is dropped.
        /// </summary>
        private int currentObjID;
        private bool unKnownObj;
        /// <summary>
        /// Supplies the type name for ids that are not ObjectType members. It is called once for
        /// each such id when that id is first seen.
        /// </summary>
        private Func<int, string> getDynamicObjectType;

        public CSDBSchemaParser(Func<int, string> getDynamicObjectType)
        {
            this.getDynamicObjectType = getDynamicObjectType;
            Schema = new CSDBSchema(_objDescs, new Dictionary<string, IReadOnlyDictionary<string, int>>(), ElroFenVersion.Current);
        }

        /// <summary>
        /// Non-numeric overloads like this one always record Unit.noUnit. The value argument is
        /// never read, so only the attribute name and the declared value type reach the schema.
        /// </summary>
        public void SerializeAttr(string attrName, AttrValueType attrValueType, Guid value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<Guid> value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IModelObject value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<IModelObject> value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, bool value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        /// <summary>
        /// This overload doubles as the object marker. When attrName is INVALID_ATTR, value is the
        /// object type id rather than attribute data, and no descriptor is recorded for the marker
        /// itself.
        /// </summary>
        public void SerializeAttr(string attrName, AttrValueType attrValueType, int value, Unit unit = Unit.noUnit)
        {
            if (attrName == "INVALID_ATTR")
            {
                if (Schema.ObjDescs.ContainsKey(value)){
                    unKnownObj = false; //a SerializableObj ctor és serialize() dirty trükkösen megcsinálja a schemát
                }
                else
                {
                    // For a new type id, recording is switched on and a fresh attribute list is
                    // created. The later calls append to this list until the next marker.
                    unKnownObj = true;
                    List<DynamicAttrDesc> attrDescs = new List<DynamicAttrDesc>();
                    // The same list instance is passed to the descriptor built below, so both
                    // dictionaries refer to one list for this id.
                    _attrDescsByObjType.Add(value, attrDescs);

                    currentObjID = value;
                    // An id that names an ObjectType member gets a typed ObjDesc. Any other id,
                    // for example one past the enum's last member, is named by the callback and
                    // gets a DynamicObjDesc.
                    if (Enum.IsDefined(typeof(ObjectType), value))
                    {
                        _objDescs.Add(value, new ObjDesc((ObjectType)value, attrDescs));
                    }
                    else
                    {
                        _objDescs.Add(value, new DynamicObjDesc(getDynamicObjectType(value), value, attrDescs));
                    }
                }
                    
            }
            else
            {
                if (unKnownObj)
                {
                    // A plain int attribute inside an object being recorded. Numeric overloads
                    // keep the caller's unit, which defaults to Unit.noUnit.
                    Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
                }
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<int> value, Unit unit = Unit.noUnit)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, float value, Unit unit = Unit.noUnit)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<float> value, Unit unit = Unit.noUnit)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, double value, Unit unit = Unit.noUnit)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<double> value, Unit unit = Unit.noUnit)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, unit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, string value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<string> value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, Enum value)
        {
            if (unKnownObj)
            {
                // Each enum type is listed once in EnumTypes, however many attributes use it. The
                // descriptor carries the enum type's full name as text.
                if (!Schema.EnumTypes.Contains(value.GetType()))
                    Schema.EnumTypes.Add(value.GetType());
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType, value.GetType().ToString()));
            }
        }

        public void SerializeAttr<T>(string attrName, AttrValueType attrValueType, IEnumerable<T> value) where T : Enum
        {
            if (unKnownObj)
            {
                // The element type is taken from the generic argument T, whatever the runtime
                // collection type is.
                if (!Schema.EnumTypes.Contains(typeof(T)))
                    Schema.EnumTypes.Add(typeof(T));
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType, typeof(T).ToString()));
            }
        }

        /// <summary>
        /// Byte arrays, like Color below, record only the attribute name and value type, with no
        /// unit.
        /// </summary>
        public void SerializeAttr(string attrName, AttrValueType attrValueType, Byte[] value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, Color value)
        {
            if (unKnownObj)
            {
                Schema.ObjDescs[currentObjID].AddAttrDesc(new DynamicAttrDesc(attrName, Unit.noUnit, attrValueType));
            }
        }
    }
}
