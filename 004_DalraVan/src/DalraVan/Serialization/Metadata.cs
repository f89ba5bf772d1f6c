/*
 * Reads and writes the archive's metadata JSON: a required source and an optional converter, each
 * with a name and a version. The string constructor parses and checks the JSON with the SimpleJson
 * library, and ToJSON builds the same shape that constructor reads. The key names come from
 * JSON_Metadata_Keys.
 */
using System;
using DalraVan.Util.SimpleJson;

namespace DalraVan.Serialization
{
    public static class JSON_Metadata_Keys
    {
        /// <summary>
        /// The source and converter objects use the same inner keys, "name" and "version".
        /// </summary>
        public static string Meta_Source = "source";
        public static string Meta_Source_Name = "name";
        public static string Meta_Source_Version = "version";

        public static string Meta_Converter = "converter";
        public static string Meta_Converter_Name = "name";
        public static string Meta_Converter_Version = "version";
    }

    public class Source
    {
        public string Name { get; set; }
        public string Version { get; set; }

        public Source() { }

        public Source(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public override bool Equals(object obj)
        {
            // The `as` cast gives null for null or any other type, so those compare unequal.
            // Equality needs both name and version to match, using ordinal string comparison.
            if (!((obj as Source) is Source metaObj)) return false;

            bool name = metaObj.Name.Equals(Name);
            bool version = metaObj.Version.Equals(Version);

            return name && version;
        }
    }

    public class Converter
    {
        public string Name { get; set; }
        public string Version { get; set; }

        public Converter() { }

        public Converter(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public override bool Equals(object obj)
        {
            if (!((obj as Converter) is Converter metaObj)) return false;

            bool name = metaObj.Name.Equals(Name);
            bool version = metaObj.Version.Equals(Version);

            return name && version;
        }
    }


    public class Metadata
    {
        public Source Source { get; set; }
        public Converter Converter { get; set; }

        public Metadata(Source source, Converter converter = null)
        {
            // Source is required, so null throws here; Converter may stay null.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Converter = converter;
        }

        public Metadata(string jsonString)
        {
            // Null, empty and whitespace-only input is rejected before parsing.
            if (string.IsNullOrWhiteSpace(jsonString)) throw new ArgumentException("JSON string cannot be null or empty.", nameof(jsonString));

            var jsonNode = JSON.Parse(jsonString);

            // Parse Source
            if (!jsonNode.HasKey(JSON_Metadata_Keys.Meta_Source)) throw new Exception("Metadata source key is missing in the JSON.");

            // The SimpleJson indexer returns a JSONNode, which is turned into a string by its
            // implicit conversion when assigned below.
            var sourceNode = jsonNode[JSON_Metadata_Keys.Meta_Source];
            // A source that lacks either key throws, because Source is required.
            if (!sourceNode.HasKey(JSON_Metadata_Keys.Meta_Source_Name) || !sourceNode.HasKey(JSON_Metadata_Keys.Meta_Source_Version)) throw new Exception("Metadata source is invalid. Name or Version key is missing.");

            Source = new Source
            {
                Name = sourceNode[JSON_Metadata_Keys.Meta_Source_Name],
                Version = sourceNode[JSON_Metadata_Keys.Meta_Source_Version]
            };

            // Parse Converter if exists
            if (jsonNode.HasKey(JSON_Metadata_Keys.Meta_Converter))
            {
                var converterNode = jsonNode[JSON_Metadata_Keys.Meta_Converter];

                // A converter that lacks either key is skipped without error and leaves Converter
                // null, unlike the source, which throws.
                if (converterNode.HasKey(JSON_Metadata_Keys.Meta_Converter_Name) && converterNode.HasKey(JSON_Metadata_Keys.Meta_Converter_Version))
                {
                    Converter = new Converter
                    {
                        Name = converterNode[JSON_Metadata_Keys.Meta_Converter_Name],
                        Version = converterNode[JSON_Metadata_Keys.Meta_Converter_Version]
                    };
                }
            }

        }

        /// <summary>
        /// Builds {"source":{"name":N,"version":V}}, adding a "converter" object of the same shape
        /// only when Converter is set.
        /// </summary>
        public JSONNode ToJSON()
        {
            // Ensure Source is not null
            if (Source == null) throw new InvalidOperationException("Source cannot be null.");


            var jsonNode = new JSONObject();

            // Source
            var sourceNode = new JSONObject
            {
                [JSON_Metadata_Keys.Meta_Source_Name] = Source.Name,
                [JSON_Metadata_Keys.Meta_Source_Version] = Source.Version
            };
            jsonNode[JSON_Metadata_Keys.Meta_Source] = sourceNode;

            // Converter
            if (Converter != null)
            {
                var converterNode = new JSONObject
                {
                    [JSON_Metadata_Keys.Meta_Converter_Name] = Converter.Name,
                    [JSON_Metadata_Keys.Meta_Converter_Version] = Converter.Version
                };
                jsonNode[JSON_Metadata_Keys.Meta_Converter] = converterNode;
            }
            return jsonNode;
        }

        public override string ToString()
        {
            // Formats the JSON with an indent of 2.
            return ToJSON().ToString(2);
        }

        public override bool Equals(object obj)
        {
            if (!((obj as Metadata) is Metadata metaObj)) return false;

            // A null Source on this instance never counts as equal, even when the other Metadata
            // also has a null Source.
            bool source = this.Source != null && this.Source.Equals(metaObj.Source);
            // Two null converters match. A converter on only one side makes the objects unequal.
            bool converter = (this.Converter == null && metaObj.Converter == null) || (this.Converter != null && this.Converter.Equals(metaObj.Converter));

            return source && converter;
        }
    }
}
