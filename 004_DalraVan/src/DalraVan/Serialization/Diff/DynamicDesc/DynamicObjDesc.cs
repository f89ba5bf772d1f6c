/*
 * Describes a dynamic object type by name, serialized ID and ordered attribute descriptors. Those
 * descriptors are kept both as a list for stable ordering and as a dictionary keyed by attribute
 * name for lookup. Both collections are filled by the constructor and by AddAttrDesc, which must
 * keep them in step. The description can be written to JSON, and a nested comparer treats two
 * descriptions as equal by type name alone.
 */
using DalraVan.Serialization.Desc;
using DalraVan.Util.SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Diff.DynamicDesc
{
    public class DynamicObjDesc
    {
        public virtual ObjectType ObjectType {get => ObjectType.DYNAMIC_OBJ; }

        public virtual string ObjType { get; }
        public virtual int ObjSerializedID { get; }
        public IReadOnlyDictionary<string, DynamicAttrDesc> AttrDescs { get => _attrDescs; }
        public IReadOnlyList<DynamicAttrDesc> AttrDescList { get => _attrDescList; }

        protected Dictionary<string,DynamicAttrDesc> _attrDescs = new Dictionary<string, DynamicAttrDesc> ();
        protected List<DynamicAttrDesc> _attrDescList = new List<DynamicAttrDesc>();

        public DynamicObjDesc(string objType, int serializedObjID, IEnumerable<DynamicAttrDesc> attrDescs)
        {
            // ToList copies the sequence, so later changes to the caller's collection do not
            // affect this description.
            _attrDescList = attrDescs.ToList();
            ObjType = objType;
            ObjSerializedID = serializedObjID;

            foreach (var attrDesc in AttrDescList)
            {
                // Dictionary.Add throws ArgumentException when two descriptors share an AttrName.
                _attrDescs.Add(attrDesc.AttrName, attrDesc);
            }
        }

        /// <summary>
        /// Appends to both the ordered list and the name lookup. This also throws on a duplicate
        /// name, but only after the list has already been extended.
        /// </summary>
        internal void AddAttrDesc(DynamicAttrDesc attrDesc)
        {
            _attrDescList.Add(attrDesc);
            _attrDescs.Add(attrDesc.AttrName, attrDesc);
        }


        public JSONNode ToJSON()
        {
            JSONNode objDesc = new JSONObject();
            objDesc[JSON_Schema_Keys.ObjTypeName] = ObjType;
            objDesc[JSON_Schema_Keys.ObjTypeID] = ObjSerializedID;

            int i = 0;
            foreach (var attrDesc in AttrDescList)
            {
                // Attribute JSON is written at consecutive indexes in AttrDescList order.
                objDesc[JSON_Schema_Keys.ObjTypeAttrs][i++] = attrDesc.ToJSON();
            }

            return objDesc;
        }

        public override string ToString()
        {
            return ObjType + string.Concat(AttrDescs.Select(ad => Environment.NewLine + ad.ToString()));
        }

        /// <summary>
        /// Equality and hash use only ObjType and ignore the serialized ID and the attributes, so
        /// same-named types from two schemas compare equal.
        /// </summary>
        public class ObjTypeEqualityComparer : EqualityComparer<DynamicObjDesc>
        {
            /// <summary>
            /// Returns a new comparer on each access.
            /// </summary>
            public static ObjTypeEqualityComparer Get { get => new ObjTypeEqualityComparer(); }

            public override bool Equals(DynamicObjDesc x, DynamicObjDesc y)
            {
                return x.ObjType == y.ObjType;
            }

            public override int GetHashCode(DynamicObjDesc obj)
            {
                return obj.ObjType.GetHashCode();
            }
        }
    }
}
