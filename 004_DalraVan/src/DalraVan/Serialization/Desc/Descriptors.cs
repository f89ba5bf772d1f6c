/*
 * Holds the schema of a csdb file: object descriptors keyed by numeric type ID, enum value tables,
 * a version and an optional dynamic schema. ToJSON builds a JSON tree with a source block and
 * arrays of enum and object descriptors. ToString builds a tag-wrapped text form from the
 * SchemaDesc punctuation. AddMetaData works on text that has already been serialized: it parses it
 * again, adds a metadata block and writes it back out. JSON_Schema_Keys supplies the key names
 * that these writers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.Serialization.Diff;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util;
using DalraVan.Util.SimpleJson;

namespace DalraVan.Serialization.Desc
{
    /// <summary>
    /// csdb file desciption for compatibily check
    /// </summary>
    public class CSDBSchema
    {
        public IReadOnlyDictionary<int, DynamicObjDesc> ObjDescs { get; } = new Dictionary<int, DynamicObjDesc>();
        public IReadOnlyDictionary<string, int> ObjIDs { get; } = new Dictionary<string, int>();
        /// <summary>
        /// Starts empty, and the constructor does not fill it, so enum entries appear in ToJSON and
        /// ToString only for types added to this list afterwards.
        /// </summary>
        public List<System.Type> EnumTypes { get; } = new List<System.Type>();

        public CSDBSchema(Dictionary<int, DynamicObjDesc> objDescs,
            IReadOnlyDictionary<string, IReadOnlyDictionary<string, int>> enumContext, ElroFenVersion version,
            DynamicSchema dynamicSchema = null)
        {
            ObjDescs = objDescs;
            DynamicSchema = dynamicSchema;

            EnumContext = enumContext;
            Version = version;
            // Inverts ObjDescs so an object can be looked up by its type name, for example {7:
            // desc "X"} gives {"X": 7}. ToDictionary throws ArgumentException if two descriptors
            // report the same ObjType.
            ObjIDs = objDescs.ToDictionary(kv => kv.Value.ObjType, kv => kv.Key);
        }

        public ElroFenVersion Version { get; }

        public DynamicSchema DynamicSchema { get; }
        public IReadOnlyDictionary<string, IReadOnlyDictionary<string, int>> EnumContext { get; }

        /// <summary>
        /// Produces {EnumTypeName, EnumValues: [{EnumValueName, EnumValue}, ...]}, with one entry
        /// per declared value. Names go through EnumRemap, so they may differ from the C# member
        /// names. Convert.ToInt32 throws OverflowException for an underlying value outside the int
        /// range.
        /// </summary>
        public static JSONNode EnumToJSON(System.Type enumType)
        {
            JSONObject result = new JSONObject();
            result.Add(JSON_Schema_Keys.EnumTypeName, enumType.ToString());

            JSONArray jsonEnumValues = new JSONArray();

            int i = 0;
            foreach (Enum s in enumType.GetEnumValues())
            {
                string name = EnumRemap.ToStringWithRemap(s);

                // At this point i equals the number of entries already written, so the name goes
                // into a fresh entry. The value shares the same index because i advances only
                // after the second write.
                jsonEnumValues[i][JSON_Schema_Keys.EnumValueName] = name;
                jsonEnumValues[i++][JSON_Schema_Keys.EnumValue] = Convert.ToInt32(s);
            }

            result.Add(JSON_Schema_Keys.EnumValues, jsonEnumValues);

            return result;
        }

        /// <summary>
        /// Both values are written under the Metadata key, and any existing values there are
        /// replaced. The output is rendered with an indent argument of 2 and ends in CRLF.
        /// </summary>
        public static string AddMetaData(string schema, int numberOfBeams, bool hasResults)
        {
            var root = JSONNode.Parse(schema);
            root[JSON_Schema_Keys.MetaData][JSON_Schema_Keys.Meta_NumberOfBeams] = numberOfBeams;
            root[JSON_Schema_Keys.MetaData][JSON_Schema_Keys.Meta_HasResults] = hasResults;

            var content = root.ToString(2) + "\r\n";
            return content;
        }

        public JSONNode ToJSON()
        {
            JSONNode node = new JSONObject();

            // The source block holds the running program's version (ElroFenVersion.Current), not
            // the Version property of this schema.
            node[JSON_Schema_Keys.ELROFEN_Source][JSON_Schema_Keys.ELROFEN_Agent] = ElroFenVersion.Current.Agent;
            node[JSON_Schema_Keys.ELROFEN_Source][JSON_Schema_Keys.ELROFEN_Version][
                JSON_Schema_Keys.ELROFEN_Version_Major] = ElroFenVersion.Current.Major;
            node[JSON_Schema_Keys.ELROFEN_Source][JSON_Schema_Keys.ELROFEN_Version][
                JSON_Schema_Keys.ELROFEN_Version_Minor] = ElroFenVersion.Current.Minor;
            node[JSON_Schema_Keys.ELROFEN_Source][JSON_Schema_Keys.ELROFEN_Version][
                JSON_Schema_Keys.ELROFEN_Version_Patch] = ElroFenVersion.Current.Patch;

            // The array index restarts at 0 for each array. Object descriptors follow the
            // dictionary's enumeration order, which is not sorted by ID.
            int i = 0;
            foreach (System.Type s in EnumTypes)
            {
                node[JSON_Schema_Keys.ELROFEN_Schema][JSON_Schema_Keys.EnumDescriptors][i++] = EnumToJSON(s);
            }

            i = 0;
            foreach (KeyValuePair<int, DynamicObjDesc> s in ObjDescs)
            {
                node[JSON_Schema_Keys.ELROFEN_Schema][JSON_Schema_Keys.ObjectDescriptors][i++] =
                    s.Value.ToJSON();
            }

            return node;
        }

        /// <summary>
        /// Each enum becomes one line; for an enum E with A=0 and B=1 the line is
        /// {E;ENUM;{A;0}{B;1}}. Here names come from Enum.GetName without the remap that the JSON
        /// form applies.
        /// </summary>
        public override string ToString()
        {
            var schema = SchemaDesc.schemaOpenTag + System.Environment.NewLine;
            foreach (System.Type s in EnumTypes)
            {
                schema += SchemaDesc.groupBegin + s.ToString() + SchemaDesc.delimiter +
                          SchemaDesc.enumTag + SchemaDesc.delimiter;

                // Each boxed value is unboxed to int, so only int-backed enums work; any other
                // underlying type throws InvalidCastException.
                foreach (int d in s.GetEnumValues())
                {
                    schema += SchemaDesc.groupBegin + System.Enum.GetName(s, d) + SchemaDesc.delimiter +
                              d.ToString() + SchemaDesc.groupEnd;
                }

                schema += SchemaDesc.groupEnd + System.Environment.NewLine;
            }

            // The loop casts each descriptor to ObjDesc, so a plain DynamicObjDesc in the
            // dictionary throws InvalidCastException.
            foreach (ObjDesc a in ObjDescs.Values)
            {
                schema += a.ToString();
            }

            schema += SchemaDesc.schemaCloseTag + System.Environment.NewLine;
            return schema;
        }
    }

    /// <summary>
    /// Punctuation for the text schema form, shared by CSDBSchema, ObjDesc and AttrDesc so that all
    /// three produce matching nesting.
    /// </summary>
    public struct SchemaDesc
    {
        public static readonly string groupBegin = "{";
        public static readonly string groupEnd = "}";
        public static readonly string delimiter = ";";
        public static readonly string enumTag = "ENUM"; // not a class
        public static readonly string schemaOpenTag = "<schema>";
        public static readonly string schemaCloseTag = "</schema>";
    }

    public static class JSON_Schema_Keys
    {
        /// <summary>
        /// Renaming any of these keys changes the JSON written by ToJSON, EnumToJSON and
        /// AddMetaData.
        /// </summary>
        public static string ELROFEN_Schema => "ELROFEN_Schema";

        public static string EnumTypeName => "EnumTypeName";

        public static string EnumValues => "EnumValues";

        public static string EnumValueName => "EnumValueName";

        public static string EnumValue => "EnumValue";

        public static string ObjTypeName => "ObjTypeName";
        public static string ObjTypeID => "ObjTypeID";

        public static string ObjTypeAttrs => "ObjTypeAttrs";

        public static string AttrName => "AttrName";
        public static string AttrValueType => "AttrValueType";
        public static string AttrUnit => "AttrUnit";

        public static string EnumDescriptors => "EnumDescriptors";

        public static string ObjectDescriptors => "ObjectDescriptors";

        public static string MetaData = "Metadata";
        public static string Meta_NumberOfBeams = "NumberOfBeams";
        public static string Meta_HasResults = "HasResults";

        
            /// <summary>
            /// Keys of the source block, which ToJSON fills with the running program's agent and
            /// its major, minor and patch numbers.
            /// </summary>
            public static string ELROFEN_Source = "ELROFEN_Source";
            public static string ELROFEN_Agent = "Agent";
            public static string ELROFEN_Version = "Version";
            public static string ELROFEN_Version_Major = "Major";
            public static string ELROFEN_Version_Minor = "Minor";
            public static string ELROFEN_Version_Patch = "Patch";
    }
}
