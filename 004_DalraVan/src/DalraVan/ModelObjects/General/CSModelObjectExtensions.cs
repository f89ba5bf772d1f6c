/*
 * Makes value copies and differences of model objects by serializing them to memory and reading
 * them back. The single-object copy borrows a writer and a reader from static pools and reads
 * against a schema that is built once and then cached. The list copy and the diff go through
 * ElrofenIOHandler instead. Copies get fresh instance GUIDs after loading, so they do not share
 * identities with the originals.
 */
using NorroRex.Serialization;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.Diffs;
using DalraVan.Serialization.Diff.Rules;
using DalraVan.Util;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;

namespace DalraVan.ModelObjects.General
{
    public static class CSModelObjectExtensions
    {

        /// <summary>
        /// The schema is built on first use: a pooled writer emits it into memory, and it is read
        /// back as JSON. Later calls reuse the result stored in _schema.
        /// </summary>
        private static CSDBSchema schema
        {
            get
            {
                if (_schema == null)
                {
                    MemoryStream memStreamSchema = new MemoryStream();
                    DBSerializer deepValueCopyWriter = _deepValueCopyWriters.Get;
                    deepValueCopyWriter.WriteSchema(memStreamSchema, false);
                    // The stream is rewound so that reading starts at the first byte, not where
                    // the writer stopped.
                    memStreamSchema.Position = 0;

                    _schema = DBDeSerializer.BuildStaticSchema(DBDeSerializer.ReadDynamicSchemaJSON(memStreamSchema));
                    _deepValueCopyWriters.Return(deepValueCopyWriter);
                }
                return _schema;
            }
        }

        /// <summary>
        /// Writers and readers are reused across calls, so each Get is paired with a Return once
        /// the instance is no longer needed.
        /// </summary>
        private static readonly ConcurrentObjectPool<DBSerializer> _deepValueCopyWriters = new ConcurrentObjectPool<DBSerializer>(() => new DBSerializer(Guid.Empty));

        private static readonly ConcurrentObjectPool<DBDeSerializer> _deepValueCopyReaders = new ConcurrentObjectPool<DBDeSerializer>(() => new DBDeSerializer());

        private static CSDBSchema _schema = null;

        public static T DeepValueCopy<T>(this T obj) where T : ModelObject
        {
            Guid originalObjID = obj.InstanceGuid;
            MemoryStream memStream = new MemoryStream();

            DBSerializer deepValueCopyWriter = _deepValueCopyWriters.Get;
            DBDeSerializer deepValueCopyReader = _deepValueCopyReaders.Get;

            obj.Serialize(deepValueCopyWriter);
            deepValueCopyWriter.WriteBinaryData(memStream, false);
            memStream.Position = 0;

            // The stream holds obj and whatever it serializes along with it, so the loaded list
            // can contain several objects.
            var copy = deepValueCopyReader.DeserializeBinaryStream(memStream, schema, out NorroRex.Serialization.CSDBDeserialization.IErrorLog log).AsList;
            // The match uses the GUIDs as read from the stream, so it must come before the reset
            // loop. First throws if no loaded object carries obj's GUID.
            var returnObj = (T)copy.First(o => o.InstanceGuid == originalObjID);
            foreach (var obje in copy)
            {
                obje.ResetInstanceGuid();
            }

            _deepValueCopyWriters.Return(deepValueCopyWriter);
            _deepValueCopyReaders.Return(deepValueCopyReader);

            return returnObj;
        }

        public static IReadOnlyDictionary<Guid, ObjDiff> Diff<T>(this T obj, T other) where T : ModelObject
        {
            MemoryStream memStream = new MemoryStream();
            MemoryStream otherMemStream = new MemoryStream();

            ElrofenIOHandler.Save(obj.Yield(), memStream);
            ElrofenIOHandler.Save(other.Yield(), otherMemStream);

            // Both streams are rewound so that the diff reads each saved object from its start.
            memStream.Seek(0, SeekOrigin.Begin);
            otherMemStream.Seek(0, SeekOrigin.Begin);

            var diff = new Serialization.Diff.ElroFenDiff(new Serialization.Diff.DiffBasis(memStream, otherMemStream), null);

            return diff.Diffs;
        }

        public static IEnumerable<T> DeepValueCopy<T>(this IEnumerable<T> objs) where T : ModelObject
        {
            // Duplicates in objs collapse here, and NorroRexModel.Add also skips a GUID it has
            // already seen, so each original yields at most one copy.
            HashSet<Guid> originalObjIDs = new HashSet<Guid>();
            foreach (var obj in objs)
            {
                originalObjIDs.Add(obj.InstanceGuid);
            }
            MemoryStream memStream = new MemoryStream();

            NorroRexModel model = new NorroRexModel();
            foreach (var obj in objs)
            {
                model.Add(obj);
            }
            ElrofenIOHandler.Save(model, memStream);
            memStream.Position = 0;

            // Only loaded objects whose GUID matches an input are returned, in loaded order rather
            // than the order of objs. Every loaded object still gets a new GUID below.
            var copy = ElrofenIOHandler.LoadImportFile(memStream).AsList;
            var returnObjs = new List<T>();
            foreach (var obj in copy)
            {
                if (originalObjIDs.Contains(obj.InstanceGuid))
                {
                    returnObjs.Add((T)obj);
                }
                obj.ResetInstanceGuid();
            }

            return returnObjs;
        }
    }
}
