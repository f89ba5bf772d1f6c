/*
 * Reads and writes model files made of the ElroFenFile.ElroFenHeader bytes followed by a zip
 * archive. The archive holds a schema entry, a binary data entry and optional preview, log and
 * metadata entries. Every Save overload ends in the Stream-based one, which serializes the
 * objects, builds the archive in a memory buffer and then writes the header and the archive to the
 * target. The file-path and Stream loaders copy their source into a MemoryStream rewound to
 * position 0. They hand it to DBDeSerializer either for the full model with its errors, logs and
 * metadata, or for the metadata alone.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using NorroRex.Serialization;
using System.Collections.Generic;
using System.Linq;
using DalraVan.ModelObjects.Sections;

namespace DalraVan.IO
{
    public static class ElrofenIOHandler
    {
        public static NorroRexModel? DeserializeStream(MemoryStream stream)
        {
            return DeserializeStream(stream, out _, out _, out _);
        }

        public static NorroRexModel? DeserializeStream(MemoryStream stream, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            DBDeSerializer deserializer = new DBDeSerializer();

            return deserializer.DeserializeElroFenStream(stream, out errors, out logs, out metadata);
        }

        public static void LoadMetadataFromStream(MemoryStream stream, out Metadata metadata)
        {
            var cs = new DBDeSerializer();
            cs.DeserializeElroFenStreamOnlyMetadata(stream, out metadata);
        }

        public static void Save(NorroRexModel model, string filePath, byte[]? previewPNG = null, string? logs = null, Metadata? metadata = null, Action<Dictionary<Guid, ISerializable>, IModelObject>? differentObjsSameGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            // DirectoryInfo.Create makes the target directory and any missing parents, and does
            // nothing if it already exists. FileMode.Create then overwrites any existing file.
            var dirInfo = new DirectoryInfo(new FileInfo(filePath).DirectoryName);
            dirInfo.Create();
            using var str = new FileStream(filePath, FileMode.Create);
            Save(model, str, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        public static void Save(IEnumerable<ISerializable> model, string filePath, byte[]? previewPNG = null, string? logs = null, Metadata? metadata = null, Action<Dictionary<Guid, ISerializable>, IModelObject>? differentObjsSameGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            // Items are gathered into a fresh NorroRexModel and saved through the file-path
            // overload.
            var cm = new NorroRexModel();
            foreach (var item in model)
            {
                cm.Add(item as ModelObject);
            }
                Save(cm ,filePath, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        public static void Save(IEnumerable<ModelObject> model, Stream stream, byte[]? previewPNG = null, string? logs = null, Metadata? metadata = null, Action<Dictionary<Guid, ISerializable>, IModelObject>? differentObjsSameGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            NorroRexModel cm = new NorroRexModel(model.ToList());
            Save(cm, stream, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        public static void Save(NorroRexModel model, Stream stream, byte[]? previewPNG = null, string? logs = null, Metadata? metadata = null, Action<Dictionary<Guid, ISerializable>, IModelObject>? differentObjsSameGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            // The default owner Guid and the optional handler for distinct objects that share a
            // Guid are set on the serializer before any object is passed to it.
            var ser = new DBSerializer() { DefaultOwnerGuid = defaultOwnerGuid };
            if (differentObjsSameGuidHandler != null) ser.HandleDifferentObjectsSameGuid = differentObjsSameGuidHandler;

            // Objects that are ILayered with a Section as their Layer are left out. Null entries
            // are skipped by the ?. call.
            foreach (var obj in model.AsList)
                if (obj is not ILayered { Layer: Section })
                    obj?.Serialize(ser);

            // The archive is built entirely in memory and copied to the target only after the
            // header.
            var ms = new MemoryStream(1024 * 1024);

            var fileHeader = ElroFenFile.Encoding.GetBytes(ElroFenFile.ElroFenHeader);

            // leaveOpen true keeps ms usable after the archive is disposed. Disposal finishes the
            // zip, so the copy below must come after this block.
            using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                // The schema and data entries are always written; the preview, log and metadata
                // entries are written only when their arguments are non-null.
                using (var f = archive.CreateEntry(ElroFenFile.SCHEMAFILE, CompressionLevel.Fastest).Open())
                {
                    ser.WriteSchema(f, false);
                }

                using (var f = archive.CreateEntry(ElroFenFile.DATAFILE, CompressionLevel.Fastest).Open())
                    ser.WriteBinaryData(f, false);

                if (previewPNG != null)
                    using (Stream st = archive.CreateEntry(ElroFenFile.PREVIEW_PNG, CompressionLevel.Fastest).Open())
                        st.Write(previewPNG, 0, previewPNG.Length);

                if (logs != null)
                    using (StreamWriter sw = new StreamWriter((archive.CreateEntry(ElroFenFile.LOGFILE, CompressionLevel.Fastest).Open())))
                        sw.Write(logs);

                if (metadata != null)
                    using (StreamWriter sw = new StreamWriter(archive.CreateEntry(ElroFenFile.METADATAFILE, CompressionLevel.Fastest).Open(), ElroFenFile.Encoding, 1024, true))
                        sw.Write(metadata.ToString());
            }

            // The header bytes go first, then the whole archive from its start. The target stream
            // is neither rewound nor closed here.
            stream.Write(fileHeader, 0, fileHeader.Length);
            ms.Seek(0, SeekOrigin.Begin);
            ms.CopyTo(stream);
        }

        public static NorroRexModel LoadImportFile(string filePath)
        {
            return LoadImportFile(filePath, out _, out _, out _);
        }

        public static void LoadImportMetadata(string filePath, out Metadata metadata)
        {
            // The file is opened read-only and is closed when the method returns.
            using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            LoadMetadata(fs, out metadata);
        }

        public static NorroRexModel LoadImportFile(string filePath, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            return LoadImportFile(fs, out errors, out logs, out metadata);
        }

        public static NorroRexModel LoadImportFile(Stream stream)
        {
            return LoadImportFile(stream, out _, out _, out _);
        }

        public static void LoadMetadata(Stream stream, out Metadata metadata)
        {
            // The source is copied from its current position into memory and rewound, so the
            // deserializer always starts reading at position 0.
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;
            ElrofenIOHandler.LoadMetadataFromStream(ms, out metadata);
        }

        public static NorroRexModel LoadImportFile(Stream stream, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            // Same copy-and-rewind step as in LoadMetadata, here before the full model is
            // deserialized.
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;

            return ElrofenIOHandler.DeserializeStream(ms, out errors, out logs, out metadata);
        }
    }
}
