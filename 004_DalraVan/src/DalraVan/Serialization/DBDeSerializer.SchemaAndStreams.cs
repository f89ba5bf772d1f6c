/*
 * Reads a container file that may start with a fixed header, followed by a zip archive holding a
 * JSON schema, a binary data entry and optional logs and metadata entries. The schema JSON becomes
 * a DynamicSchema of enum tables and type descriptors. BuildStaticSchema maps the type and
 * attribute names it recognises onto ObjDesc and AttrDesc and inverts each enum table into
 * name-to-value form. DeserializeBinaryStream then reads objects one after another, using a
 * dispatch table chosen by the schema's major version, and registers each object by InstanceGuid.
 * Calls must run in this order: unzip, parse schema, build static schema, read binary data.
 */
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff;
using DalraVan.Serialization.Errors;
using DynamicDesc = DalraVan.Serialization.Diff.DynamicDesc;
using DiffProxy = DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Util.SimpleJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace DalraVan.Serialization
{
    public partial class DBDeSerializer
    {

        #region Serilaization Desc Import
        /// <summary>
        /// Returns a table mapping each object type to the model type it produces and the function
        /// that reads it. Older files get older readers. For example, a major version of 2 replaces
        /// the LINK, STRUCTURAL_MEMBER, SECTIONMACRO and SECTIONCOMPOSITE entries, while a major
        /// version of 5 replaces only the two section entries.
        /// </summary>
        public static IReadOnlyDictionary<ObjectType, KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>>
            BuildSpecificDeserializerDict(DynamicSchema schema)
        {
            // ToDictionary builds a new dictionary, so the version overrides below never change
            // the shared CurrentDeserializerFunctions table.
            var dict = CurrentDeserializerFunctions.ToDictionary(kv => kv.Key, kv => kv.Value);

            ElroFenVersion ver = schema.Version;
            if (ver.Major < 3)
            {
                dict[ObjectType.LINK] = new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(typeof(ModelObjects.Structural.Link), DeserializeLinkPre_2_4_0);
            }

            if (ver.Major < 4)
            {
                dict[ObjectType.STRUCTURAL_MEMBER] = new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(typeof(ModelObjects.Structural.Beam), DeserializeCSBeam_Pre_4_0_0);
            }

            if (ver.Major < 6)
            {
                dict[ObjectType.SECTIONMACRO] = new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(typeof(SectionMacro), DeserializeSectionMacro_Pre_6_0_0);
                dict[ObjectType.SECTIONCOMPOSITE] = new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(typeof(SectionMacro), DeserializeCompositeParams_Pre_6_0_0); ;
            }

            // The lambda captures this file's schema so that dynamic objects are read against it.
            // It also passes the reader's guid-to-object context, which DeserializeBinaryStream
            // fills as objects arrive.
            dict[ObjectType.DYNAMIC_OBJ] = new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(typeof(DiffProxy.ObjProxy), (r, o, eH) =>
            {
                return DeserializeDynamicObject(r, schema, o, eH, r.DeserializationContext);
            });

            return dict;
        }
        #endregion

        #region DYNAMIC schema deserialization

        public static DynamicSchema ReadDynamicSchemaJSON(Stream stream)
        {
            // leaveOpen is true, so disposing the reader would not close the caller's stream. Byte
            // order mark detection is on, so a BOM overrides ElroFenFile.Encoding.
            JSONNode root = JSON.Parse(new StreamReader(stream, ElroFenFile.Encoding, true, 1024, true).ReadToEnd());

            JSONNode jsonSchema = root[JSON_Schema_Keys.ELROFEN_Schema];
            JSONNode jsonSource = root[JSON_Schema_Keys.ELROFEN_Source];
            // The version comes from the agent string and the major, minor and patch numbers under
            // the source node. The change log is not read from the file.
            ElroFenVersion version = new ElroFenVersion(
                (string)jsonSource[JSON_Schema_Keys.ELROFEN_Agent],
                (int)jsonSource[JSON_Schema_Keys.ELROFEN_Version][JSON_Schema_Keys.ELROFEN_Version_Major],
                (int)jsonSource[JSON_Schema_Keys.ELROFEN_Version][JSON_Schema_Keys.ELROFEN_Version_Minor],
                (int)jsonSource[JSON_Schema_Keys.ELROFEN_Version][JSON_Schema_Keys.ELROFEN_Version_Patch],
                "ChangeLog is not deserialized");
            
            DynamicSchema schema = new DynamicSchema(version, root);

            // Enums are read before object descriptors because each attribute's unit string is
            // checked against enum names in EnumTable. A repeated enum name, or a repeated integer
            // value inside one enum, makes Dictionary.Add throw.
            foreach (JSONNode enumDesc in jsonSchema[JSON_Schema_Keys.EnumDescriptors].AsArray.Values)
            {
                string enumName = (string)enumDesc[JSON_Schema_Keys.EnumTypeName];
                Dictionary<int, string> currentEnum = new Dictionary<int, string>();
                schema.EnumTable.Add(enumName, currentEnum);

                foreach (JSONNode enumValueDesc in enumDesc[JSON_Schema_Keys.EnumValues].AsArray.Values)
                {
                    string jsonEnumName = (string)enumValueDesc[JSON_Schema_Keys.EnumValueName];
                    int jsonEnumValue = enumValueDesc[JSON_Schema_Keys.EnumValue].AsInt;
                    // Each table is keyed by integer value, so it maps a stored number to its
                    // name.
                    currentEnum.Add(jsonEnumValue, jsonEnumName);
                }
            }

            foreach (JSONNode objDesc in jsonSchema[JSON_Schema_Keys.ObjectDescriptors].AsArray.Values)
            {
                string currentObjTypeName = (string)objDesc[JSON_Schema_Keys.ObjTypeName];
                int currentObjTypeID = objDesc[JSON_Schema_Keys.ObjTypeID].AsInt;

                JSONArray attributesArray = objDesc[JSON_Schema_Keys.ObjTypeAttrs].AsArray;

                List<DynamicDesc.DynamicAttrDesc> attrDSCs = new List<DynamicDesc.DynamicAttrDesc>();
                string jsonAttrName;
                AttrValueType jsonAttrValueType;
                foreach (JSONNode attrDesc in attributesArray.Values)
                {
                    jsonAttrName = (string)attrDesc[JSON_Schema_Keys.AttrName];
                    jsonAttrValueType = GetEnumFromStrProp<AttrValueType>((string)attrDesc[JSON_Schema_Keys.AttrValueType]);

                    string attrUnitStr = (string)attrDesc[JSON_Schema_Keys.AttrUnit];

                    string enumTypeName = "";
                    Unit attrUnit;
                    // Resolves the unit string in three ways. If it parses as Unit, that unit is
                    // used and enumTypeName stays empty. If it names a declared enum, it becomes
                    // the enum type. If it matches a value name in exactly one enum, it becomes an
                    // alias of that enum. Whenever parsing fails, attrUnit keeps the default Unit
                    // value.
                    if (!Enum.TryParse(attrUnitStr, out attrUnit)) // non valid Unit, maybe re-declared enum in dynamicSchema
                    {
                        if (schema.EnumTable.ContainsKey(attrUnitStr))
                        {
                            enumTypeName = attrUnitStr;
                        }
                        else if (schema.EnumTable.SelectMany(kvPair => kvPair.Value.Values).Contains(attrUnitStr))
                        {
                            enumTypeName = attrUnitStr;

                            // Finds the enums whose values include this name. If "X" occurs in
                            // enums A and B, the count is 2 and the code throws. If it occurs only
                            // in A, A's dictionary is also registered under the key "X".
                            var parantEnumQuery = schema.EnumTable.Where(kvPair => kvPair.Value.ContainsValue(attrUnitStr)).Distinct();
                            if (parantEnumQuery.Count() == 1)
                            {
                                // After this registration, later attributes with the same string
                                // match the ContainsKey branch. That keeps Add from being called
                                // twice for the same key.
                                schema.EnumTable.Add(enumTypeName, parantEnumQuery.First().Value);
                            }
                            else
                            {
                                throw new Exception("Some sub database enum could be found in multiple different parent enums!");
                            }


                        }
                        else // if attrUnit is neither an Enum or a declared enum value of the schema file an error has occurred throw it
                        {
                            throw new ArgumentException(string.Format("Could not determine Unit enum from schema attrUnit: {0}", attrUnitStr));
                        }
                    }


                    // For enum-typed attributes, attrUnit is only the default Unit; enumTypeName
                    // carries the real type.
                    attrDSCs.Add(new DynamicDesc.DynamicAttrDesc(jsonAttrName, attrUnit, jsonAttrValueType, enumTypeName));
                }

                DynamicDesc.DynamicObjDesc objDST = new DynamicDesc.DynamicObjDesc(currentObjTypeName, currentObjTypeID, attrDSCs);

                // Descriptors are keyed by the numeric type ID used in the data stream, so a
                // repeated ID in the schema throws.
                schema.TypeIDtoName.Add(currentObjTypeID, objDST);

            }

            return schema;
        }

        /// <summary>
        /// Turns the parsed dynamic schema into the static schema the binary reader uses. The
        /// original dynamic schema is also passed along inside the result.
        /// </summary>
        public static CSDBSchema BuildStaticSchema(DynamicSchema dynamicSchema)
        {
            Dictionary<int, DynamicDesc.DynamicObjDesc> unidentifiedObjectTypes = new Dictionary<int, DynamicDesc.DynamicObjDesc>();
            Dictionary<int, DynamicDesc.DynamicObjDesc> identifiedObjectTypes = new Dictionary<int, DynamicDesc.DynamicObjDesc>(); // to be placed to schema

            Dictionary<string, IReadOnlyDictionary<string, int>> enumContext = new Dictionary<string, IReadOnlyDictionary<string, int>>();
            foreach (var kvPair in dynamicSchema.EnumTable)
            {
                // Inverts each enum into a name-to-value map for the reader. If two values of one
                // enum share a name, ToDictionary throws. An alias registered during parsing
                // shares the same dictionary and is inverted separately.
                enumContext.Add(kvPair.Key, kvPair.Value.ToDictionary(kv => kv.Value, kv => kv.Key));
            }

            foreach (var kv in dynamicSchema.TypeIDtoName)
            {
                ObjectType objectType;
                // The parse is case-sensitive. Types whose name is not an ObjectType member stay
                // out of identifiedObjectTypes.
                if (!Enum.TryParse(kv.Value.ObjType, false, out objectType)) // Unidentified Object Type (could only be imported as dynamicObject)
                {
                    unidentifiedObjectTypes.Add(kv.Key, kv.Value); // kv.key is the typeID
                }
                else
                {
                    List<DynamicDesc.DynamicAttrDesc> attrDesccList1 = new List<DynamicDesc.DynamicAttrDesc>();

                    foreach (DynamicDesc.DynamicAttrDesc attr in kv.Value.AttrDescList)
                    {
                        AttributeName attributeName;
                        // Attribute names that AttributeName does not know keep their original
                        // dynamic descriptor. Known names become AttrDesc. If the attribute has an
                        // enum type, that type is used instead of its Unit.
                        if (!Enum.TryParse(attr.AttrName, out attributeName)) // unidentified attribute
                        {
                            attrDesccList1.Add(attr);
                        }
                        else
                        {
                            DynamicDesc.DynamicAttrDesc castedAttibuteDescriptor;
                            if (attr.EnumType != "")
                            {
                                castedAttibuteDescriptor = new AttrDesc(attributeName, attr.AttrValueType, attr.EnumType);
                            }
                            else
                            {
                                castedAttibuteDescriptor = new AttrDesc(attributeName, attr.AttrValueType, attr.Unit);
                            }

                            attrDesccList1.Add(castedAttibuteDescriptor);
                        }
                    }

                    // The key is the file's type ID, not the ObjectType value, so the reader looks
                    // descriptors up by the ID found in the data.
                    identifiedObjectTypes.Add(kv.Key, new ObjDesc(objectType, attrDesccList1));
                }
            }
            return new CSDBSchema(identifiedObjectTypes, enumContext, dynamicSchema.Version, dynamicSchema);
        }

        #endregion

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        /// member of T.
        /// </summary>
        public static T GetEnumFromStrProp<T>(string prop)
        {
            return (T)Enum.Parse(typeof(T), prop);
        }

        /// <summary>
        /// Reads only the optional metadata entry, using the same header handling as UnzipElroFen.
        /// The stream is expected to start at position 0, because the remaining length is computed
        /// from Length and not from Position.
        /// </summary>
        private static void UnzipMetadata(MemoryStream elroFen, out Metadata metadata)
        {
            int headerSize = ElroFenFile.Encoding.GetByteCount(ElroFenFile.ElroFenHeader);
            byte[] headerBytes = new byte[headerSize];
            elroFen.Read(headerBytes, 0, headerSize);
            // If the header is absent, the stream is rewound so the zip starts where reading
            // began. If it is present, the remaining bytes are copied into a fresh stream that
            // starts at the zip data.
            if (ElroFenFile.Encoding.GetString(headerBytes) != ElroFenFile.ElroFenHeader)
            {
                elroFen.Position -= headerSize;
            }
            else
            {
                byte[] buffer = new byte[elroFen.Length - headerBytes.Length];
                elroFen.Read(buffer, 0, (int)(elroFen.Length - headerBytes.Length));
                elroFen = new MemoryStream(buffer);
            }

            ZipArchive archive = new ZipArchive(elroFen);
            try
            {
                metadata = null;
                // Name is the file-name part of an entry path, so entries with the same file name
                // in different folders all match. If there is more than one match, Single throws.
                if (archive.Entries.Any(e => e.Name == ElroFenFile.METADATAFILE))
                {
                    using (StreamReader readerMetadata = new StreamReader(archive.Entries.Single(e => e.Name == ElroFenFile.METADATAFILE).Open(), ElroFenFile.Encoding, true, 1024, true))
                    {
                        try
                        {
                            string metadataJSON = readerMetadata.ReadToEnd();
                            metadata = new Metadata(metadataJSON);
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is wrapped here and then wrapped again by the outer
                            // catch. Callers therefore find the parse error two levels down in
                            // InnerException.
                            throw new ApplicationException("Could not parse metadata entry", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not determine metadata entry", ex);
            }
        }

        /// <summary>
        /// Exactly one schema entry and exactly one data entry are required; zero or more than one
        /// of either throws. Logs and metadata are optional and come back as null when absent. The
        /// schema is parsed only after every entry has been located and read.
        /// </summary>
        public static void UnzipElroFen(MemoryStream elroFen, out DynamicSchema dynamicSchema, out Stream dataStream, out string logs, out Metadata metadata)
        {
            int headerSize = ElroFenFile.Encoding.GetByteCount(ElroFenFile.ElroFenHeader);
            byte[] headerBytes = new byte[headerSize];
            elroFen.Read(headerBytes, 0, headerSize);
            if (ElroFenFile.Encoding.GetString(headerBytes) != ElroFenFile.ElroFenHeader)
            {
                elroFen.Position -= headerSize;
            }
            else
            {
                byte[] buffer = new byte[elroFen.Length - headerBytes.Length];
                elroFen.Read(buffer, 0, (int)(elroFen.Length - headerBytes.Length));
                elroFen = new MemoryStream(buffer);
            }

            ZipArchive archive = new ZipArchive(elroFen);
            ZipArchiveEntry schemaEntry;
            try
            {
                schemaEntry = archive.Entries.Single(e => e.Name == ElroFenFile.SCHEMAFILE);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not determine schema entry", ex);
            }

            ZipArchiveEntry dataEntry;
            try
            {
                dataEntry = archive.Entries.Single(e => e.Name == ElroFenFile.DATAFILE);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not determine data entry", ex);
            }

            try
            {
                logs = null;
                if (archive.Entries.Any(e => e.Name == ElroFenFile.LOGFILE))
                {
                    // This reader uses StreamReader's default encoding with BOM detection, not
                    // ElroFenFile.Encoding as the metadata reader does.
                    using (StreamReader readerLogs = new StreamReader(archive.Entries.Single(e => e.Name == ElroFenFile.LOGFILE).Open()))
                    {
                        logs = readerLogs.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not determine logs entry", ex);
            }

            try
            {
                metadata = null;
                if (archive.Entries.Any(e => e.Name == ElroFenFile.METADATAFILE))
                {
                    using (StreamReader readerMetadata = new StreamReader(archive.Entries.Single(e => e.Name == ElroFenFile.METADATAFILE).Open(), ElroFenFile.Encoding, true, 1024, true))
                    {
                        try
                        {
                            string metadataJSON = readerMetadata.ReadToEnd();
                            metadata = new Metadata(metadataJSON);
                        }
                        catch (Exception ex)
                        {
                            throw new ApplicationException("Could not parse metadata entry", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not determine metadata entry", ex);
            }


            dynamicSchema = ReadDynamicSchemaJSON(schemaEntry.Open());
            dataStream = new MemoryStream();
            // The data is copied into memory so that DeserializeBinaryStream can compare Position
            // with Length, which a zip entry stream does not offer.
            dataEntry.Open().CopyTo(dataStream);
            // Reset positions
            dataStream.Position = 0;
        }

        /// <summary>
        /// Runs the whole load: unzip the file, build the static schema, then read the binary
        /// objects.
        /// </summary>
        public NorroRexModel DeserializeElroFenStream(MemoryStream stream, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            DynamicSchema dynamicSchema;
            Stream dataStream;
            UnzipElroFen(stream, out dynamicSchema, out dataStream, out logs, out metadata);

            CSDBSchema schema = BuildStaticSchema(dynamicSchema);

            // deserialize dataStream
           return  DeserializeBinaryStream(dataStream, schema, out errors);
        }

        /// <summary>
        /// Returns only the metadata. The schema and the data entry are never parsed.
        /// </summary>
        public void DeserializeElroFenStreamOnlyMetadata(MemoryStream stream, out Metadata metadata)
        {
            UnzipMetadata(stream, out metadata);
        }

        public NorroRexModel DeserializeBinaryStream(Stream dataStream, CSDBSchema schema, out IErrorLog errors)
        {
            // Data is read only if its version passes CompatibleWithCurrent; otherwise the final
            // throw reports the data's major version.
            if (schema.Version.CompatibleWithCurrent())
            {
                NorroRexModel norroRexModel = new NorroRexModel();
                // Reinitialize Binary reader for data section
                CSDBBinaryReader dataReader = new CSDBBinaryReader(dataStream, schema.EnumContext);

                // Each entry pairs the object already registered under a guid with a later object
                // that reused that guid.
                Dictionary<IModelObject, IModelObject> oldNewObjects = new Dictionary<IModelObject, IModelObject>();

                var deserializerDict = BuildSpecificDeserializerDict(schema.DynamicSchema);

                BasicErrorHandler errorHandler = new BasicErrorHandler();
                // Each Deserialize call reads one object record. The loop ends when the stream is
                // fully consumed.
                while (dataStream.Position != dataStream.Length)
                {
                    ModelObject currentEntity = Deserialize(dataReader, schema, errorHandler, deserializerDict);
                    if (currentEntity is null)
                    {
                        continue; // some currentEntity types are not implemented (SurfaceLoads etc.), so deserializer returns null reference
                    }

                    norroRexModel.Add(currentEntity);

                    // On a repeated guid, the first object stays in the context and the pair is
                    // recorded. Both objects have already been added to the model.
                    if (dataReader.DeserializationContext.ContainsKey(currentEntity.InstanceGuid) == true)
                    {
                        oldNewObjects.Add(dataReader.DeserializationContext[currentEntity.InstanceGuid], currentEntity);
                    }
                    else
                    {
                        // Guids in NotFoundReferences were referenced before their object was
                        // read. This is logged as an ordering error and does not stop the load.
                        if (dataReader.NotFoundReferences.Contains(currentEntity.InstanceGuid))
                        {
                            errorHandler.ObjectsInWrongOrder(currentEntity);
                        }

                        dataReader.DeserializationContext.Add(currentEntity.InstanceGuid, currentEntity);
                    }
                }

                // Duplicates fail only after the whole stream has been read, so the exception's
                // Data entry lists every pair at once.
                if (oldNewObjects.Count != 0) // means that objects with duplicate indexes have been saved
                {
                    InvalidDataException exception = new InvalidDataException("There are duplicate instance guids in the model! ");
                    exception.Data["oldNewObjects"] = oldNewObjects;
                    throw exception;
                }

                errors = errorHandler;

                // Runs after every object has been added, so folder roots can be resolved against
                // the complete model.
                DeserializeHelper.UpdateLoadedPortionFolderRoots(norroRexModel);

                return norroRexModel;
            }

            throw new ApplicationException("Error: the incoming data is not backwards compatible with the current version. " +
                "Major version of the data: " + schema.Version.Major);
        }
    }
}
