/*
 * Talks to a NorroRex server over a named pipe, and reads and writes the model file format. Each
 * remote command opens a new pipe connection with Connect and writes a text command name. Most
 * commands then write a binary payload and the WaitForNorroRex marker, wait for the pipe to drain
 * and, for queries, read a binary reply. The connection lives in a per-thread static field, so
 * Connect and every read and write of one command must run on the same thread; this is why
 * WithTimeout wraps the whole exchange in one task. Saving writes a header followed by a zip
 * archive of schema, data and optional entries, while loading copies the source into memory and
 * hands it to DBDeSerializer.
 */
using NorroRex.Serialization;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace DalraVan.Connection
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.IO.Pipes;

    /// <summary>
    /// Handles the connection to the NorroRexWrapper Pipe Server
    /// </summary>
    public static class ConnectionHandler
    {

        /// <summary>
        /// Connect reads this on every command, so a change applies to the next connection on any
        /// thread. GetOpenPipeNames returns names that can be assigned here.
        /// </summary>
        public static string PipeName { get; set; } = "toNorroRexPipe";
        /// <summary>
        /// Each thread sees its own stream, so a stream set on one thread is null on another until
        /// Connect runs there.
        /// </summary>
        [ThreadStatic]
        private static NamedPipeClientStream toNorroRexPipe = null;

        /// <returns>List of available Pipe server names. Server pipes are the ones with "NorroRex" in their name.</returns>
        public static IReadOnlyList<string> GetOpenPipeNames()
        {
            // Server pipes are listed as entries under the local pipe namespace; only names
            // containing "NorroRex" are kept, so a renamed server would not show up here.
            // Elsewhere (Mono, .NET on Unix) a server pipe is the socket file CoreFxPipe_<name> in the temp folder.
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            // Example on Unix: the socket file CoreFxPipe_toNorroRexPipe in the temp folder yields
            // toNorroRexPipe. On Windows the file name is returned unchanged. The NorroRex filter
            // is applied to the full path, not only the name.
            return Directory.GetFiles(windows ? @"\\.\pipe\" : Path.GetTempPath(), windows ? "*" : "CoreFxPipe_*").Where(x => x.Contains("NorroRex")).Select(x => Path.GetFileName(x).Substring(windows ? 0 : "CoreFxPipe_".Length)).ToList();
        }

        // WaitForPipeDrain is Windows-only; elsewhere the socket keeps the written bytes until the server reads them.
        private static void WaitForPipeDrain() { if (Environment.OSVersion.Platform == PlatformID.Win32NT) toNorroRexPipe.WaitForPipeDrain(); }

        /// <summary>
        /// Holds every value of ObjectType; Enum.GetValues returns an ObjectType array here, so the
        /// cast holds. GetObjsByType uses this when no types are given.
        /// </summary>
        private static IEnumerable<ObjectType> _types => (IEnumerable<ObjectType>)Enum.GetValues(typeof(ObjectType));

        /// <summary>
        /// Connects to the NorroRex Pipe server
        /// </summary>
        private static void Connect(TimeSpan? _timeout = null)
        {
            // Without a timeout the connect waits 600 s, passed on as 600000 ms. DeleteAll and the
            // other commands that call Connect() with no argument get this default.
            TimeSpan timeout = _timeout ?? TimeSpan.FromSeconds(600);
            // Each command opens a new client stream in the per-thread static field, so a command
            // only uses the connection opened on its own thread.
            toNorroRexPipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.None);
            // Blocks until the server accepts; if the timeout passes first, the stream throws. The
            // milliseconds are cast to int, so the timeout must stay below about 24.8 days.
            toNorroRexPipe.Connect((int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// Requests new objects form NorroRex. If the list is null it will request every object form NorroRex.
        /// </summary>
        public static NorroRexModel GetObjsByType(IEnumerable<ObjectType> types = null, TimeSpan? timeout = null)
        {
            // Discards the error log, the logs and the metadata.
            return GetObjsByType(out _, out _, out _, types, timeout);
        }

        /// <summary>
        /// Requests new objects form NorroRex. If the list is null it will request every object form NorroRex.
        /// </summary>
        public static NorroRexModel GetObjsByType(out IErrorLog errors, out string logs, out Metadata metadata, IEnumerable<ObjectType> types = null, TimeSpan? _timeout = null)
        {
            TimeSpan timeout = _timeout ?? TimeSpan.FromSeconds(600);
            // Out parameters can't be captured by a lambda, so the error log goes through this
            // local and is copied out after the task ends. On this path logs and metadata are
            // always returned as null.
            IErrorLog _errors = null;
            logs = null;
            metadata = null;
            // The whole exchange runs on one pool thread inside WithTimeout, so Connect sets the
            // thread-static pipe on the same thread that writes and reads it.
            NorroRexModel result = WithTimeout(() =>
            {

                if (types == null)
                {
                    // A null list means every ObjectType value.
                    types = _types;
                }
                Connect(timeout);

                using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

                // The StreamWriter owns the pipe (leaveOpen is false), so disposing it when the
                // lambda ends closes the connection. The command is sent as raw UTF-16 text, and
                // Flush puts it on the pipe before the binary payload follows.
                writer1.Write(IPCCommands.SendObjsByTypes);
                writer1.Flush();

                // The type list is framed as a UInt64 byte length followed by the bytes. It is
                // built in a memory stream first because the length must be written before the
                // names. This writer leaves the pipe open, so the reply can still be read.
                using (BinaryWriter writer = new BinaryWriter(toNorroRexPipe, ElroFenFile.Encoding, true))
                {
                    MemoryStream ms1 = new MemoryStream();

                    //first the list of types
                    using (BinaryWriter list = new BinaryWriter(ms1, commandEncoding, false))
                    {
                        foreach (ObjectType t in types)
                        {
                            // Each name is a length-prefixed UTF-16 string: a 4-character name
                            // takes one prefix byte plus 8 bytes, 9 in all.
                            list.Write(t.ToString());
                        }
                        // The length is taken only after all names are written. It goes to the
                        // pipe first, and then the rewound buffer is copied after it.
                        writer.Write((UInt64)ms1.Length);
                        ms1.Position = 0;
                        ms1.CopyTo(toNorroRexPipe);
                    }

                }

                //Create Stream with data from NorroRex Answer
                BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.Encoding, true);
                //Initialize memory streams with the data from NorroRex
                //reading of schema from stream
                Int32 count = reader.ReadInt32();
                // The reply is two framed blocks, read in order: an Int32 length and the schema
                // JSON bytes, then a UInt64 length and the binary data.
                var schem_ms = new MemoryStream();
                schem_ms.Write(reader.ReadBytes(count), 0, count);
                schem_ms.Position = 0;
                //reading of data stream
                UInt64 num = reader.ReadUInt64();
                var data_ms = new MemoryStream();
                data_ms.Write(reader.ReadBytes((Int32)num), 0, (Int32)num);
                // Both blocks are copied into memory streams and rewound, so the deserializer
                // reads each one from position 0.
                data_ms.Position = 0;

                DBDeSerializer des = new DBDeSerializer();
                // The schema sent by the server is turned into a static schema, which then drives
                // the decoding of the data block.
                DynamicSchema schema = DBDeSerializer.ReadDynamicSchemaJSON(schem_ms);

                return des.DeserializeBinaryStream(data_ms, DBDeSerializer.BuildStaticSchema(schema), out _errors);
            }, timeout);
            errors = _errors;
            return result;
        }

        /// <summary>
        /// Reads all the objects from the stream.
        /// </summary>
        public static NorroRexModel DeserializeStream(MemoryStream stream)
        {
            return DeserializeStream(stream, out _, out _, out _);
        }

        /// <summary>
        /// Reads all the objects from the stream.
        /// </summary>
        public static NorroRexModel DeserializeStream(MemoryStream stream, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            DBDeSerializer des = new DBDeSerializer();
            // The file form carries its own logs and metadata, which the deserializer returns
            // through the out parameters.
            return des.DeserializeElroFenStream(stream, out errors, out logs, out metadata);
        }

        public static void LoadMetadataFromStream(MemoryStream stream, out Metadata metadata)
        {
            DBDeSerializer des = new DBDeSerializer();
            // Reads only the metadata; no model data is returned.
            des.DeserializeElroFenStreamOnlyMetadata(stream, out metadata);
        }

        /// <summary>
        /// Sends objects in two phases on one connection: ReadSchema and the schema, then
        /// ReadModelData and the data, then the end marker. Returns the objects the serializer
        /// buffered, keyed by GUID.
        /// </summary>
        private static IReadOnlyDictionary<Guid, ISerializable> SaveToModel(IEnumerable<ModelObject> modelObjects, TimeSpan? _timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            TimeSpan timeout = _timeout ?? TimeSpan.FromSeconds(600);
            return WithTimeout(() =>
            {
                Connect(timeout);

                using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

                writer1.Write(IPCCommands.ReadSchema);
                writer1.Flush();
                DBSerializer ser1 = new DBSerializer
                {
                    DefaultOwnerGuid = defaultOwnerGuid,
                };

                // Without a handler, the serializer keeps its own behaviour for different objects
                // that share a GUID.
                if (duplicateGuidHandler != null)
                {
                    ser1.HandleDifferentObjectsSameGuid = duplicateGuidHandler;
                }

                // The schema is written before any object is serialized. The boolean is true on
                // the pipe, while file saving passes false.
                ser1.WriteSchema(toNorroRexPipe, true);

                // The second command goes through the same writer after the schema bytes, and
                // Flush puts it on the pipe before the data follows.
                writer1.Write(IPCCommands.ReadModelData);
                writer1.Flush();
                foreach (ModelObject modelObject in modelObjects)
                {
                    // Null objects and objects whose IsValid returns false are not serialized.
                    if (modelObject != null && modelObject.IsValid())
                    {
                        modelObject.Serialize(ser1);
                    }
                }
                //need to retrieve buffered objects before they are written in WriteBinaryData
                IReadOnlyDictionary<Guid, ISerializable> savedObjects = ser1.GetBufferedObjects();
                ser1.WriteBinaryData(toNorroRexPipe, true);

                //This message is needed to distinguish when NorroRex has finished reading the stream.
                writer1.Write(IPCCommands.WaitForNorroRex);

                // WaitForPipeDrain blocks until the server has read all bytes written so far, so
                // the returned dictionary is only handed back after NorroRex has consumed the
                // data.
                WaitForPipeDrain();

                return savedObjects;

            }, timeout);
        }
        /// <summary>
        /// Sends the model to NorroRex
        /// </summary>
        public static IReadOnlyDictionary<Guid, ISerializable> SendModelToNorroRex(NorroRexModel model, TimeSpan? _timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            // Sends every object of model.AsList; the wire order is the one in SaveToModel.
            return SaveToModel(model.AsList, _timeout, duplicateGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Sends the model to NorroRex
        /// </summary>
        public static IReadOnlyDictionary<Guid, ISerializable> SendObjectsToNorroRex(IEnumerable<ModelObject> modelObjects, TimeSpan? _timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null, Guid defaultOwnerGuid = default)
        {
            return SaveToModel(modelObjects, _timeout, duplicateGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Sends the DeleteAll command to NorroRex.
        /// </summary>
        public static void DeleteAll()
        {
            // Runs on the caller's thread without WithTimeout, so Connect uses the default 600 s
            // and this thread's own pipe field.
            Connect();
            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.DeleteAll);
            writer1.Flush();
            // The same end marker as in SaveToModel. WaitForPipeDrain then blocks until the server
            // has read it.
            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();
        }

        /// <summary>
        /// Deletes the specified objects from NorroRex by their GUIDs.
        /// </summary>
        public static void DeleteObjects(IEnumerable<IModelObject> deletableObjects)
        {

            Connect();

            using StreamWriter writer = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);
            writer.Write(IPCCommands.DeleteByGUID);
            writer.Flush();

            //Sending the list of guids to be deleted
            using (BinaryWriter Binwriter = new BinaryWriter(toNorroRexPipe, commandEncoding, true))
            {
                // deletableObjects is enumerated twice, once for the count and once for the bytes,
                // so it must yield the same items both times.
                MemoryStream guids = new MemoryStream();
                // The GUID block is framed by an Int32 byte count of 16 per object: 3 objects send
                // 48, then 48 bytes.
                Binwriter.Write(16 * deletableObjects.Count());
                BinaryWriter guids_writer = new BinaryWriter(guids);
                foreach (ModelObject obj in deletableObjects)
                {
                    // The foreach casts each item to ModelObject, and each GUID is sent in
                    // big-endian byte order.
                    guids_writer.Write(obj.InstanceGuid.ToBigEndianByteArray());
                }
                guids.Position = 0;
                guids.CopyTo(toNorroRexPipe);
            }

            writer.Write(IPCCommands.WaitForNorroRex);

            WaitForPipeDrain();

        }

        public static void StartAnalysis(TimeSpan timeout)
        {
            // This and the next two commands each send one newline-terminated line through
            // ExecuteCSPI.
            ExecuteCSPI(timeout, "ANALYSIS RUN\n");
        }

        public static void StartDesign(TimeSpan timeout)
        {
            ExecuteCSPI(timeout, "DESIGN RUN\n");
        }

        public static void CloseNorroRex(TimeSpan timeout)
        {
            ExecuteCSPI(timeout, "EXIT\n");
        }

        /// <summary>
        /// Equal to executing a file with the Descript( "str" ) command
        /// </summary>
        public static void ExecuteDescript(TimeSpan timeout, string descriptCode)
        {
            // The code text is sent unchanged as the CSPI payload.
            ExecuteCSPI(timeout, descriptCode);
        }

        /// <summary>
        /// Equal to Executing a file with the Descript( fileInfo ) command
        /// </summary>
        public static void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile)
        {
            // Passes no predefined variables, so the count sent is "0".
            ExecuteDescriptFile(timeout, descriptFile, new Dictionary<string, string>());
        }

        /// <summary>
        /// Equal to Executing a file with the Descript( fileInfo ) command
        /// </summary>
        public static void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile, Dictionary<string, string> predefinedVariables)
        {
            WithTimeout(() =>
            {
                Connect(timeout);

                using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

                writer1.Write(IPCCommands.ExecuteDescriptFile);
                writer1.Flush();
                // The payload is the file path, the variable count as a string, then one key=value
                // string per entry in dictionary order. For example, {a: 1, b: 2} sends the path,
                // "2", "a=1" and "b=2".
                MessageHelper.WriteMessageToStream(toNorroRexPipe, writer =>
                {
                    writer.Write(descriptFile.ToString());
                    writer.Write(predefinedVariables.Count.ToString());
                    foreach (var variable in predefinedVariables)
                    {
                        writer.Write(variable.Key + "=" + variable.Value);
                    }
                });

                // The payload is drained before the end marker is written, so the marker only
                // follows a payload the server has already read.
                WaitForPipeDrain();
                writer1.Flush();
                writer1.Write(IPCCommands.WaitForNorroRex);

                WaitForPipeDrain();
            }, timeout);
        }

        /// <summary>
        /// Shared path for text commands: connect, send ExecuteCSPI and the text as one message,
        /// drain, then send the end marker and drain again, all inside WithTimeout.
        /// </summary>
        private static void ExecuteCSPI(TimeSpan timeout, string cspi)
        {
            WithTimeout(() =>
            {
                Connect(timeout);

                using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

                writer1.Write(IPCCommands.ExecuteCSPI);
                writer1.Flush();
                MessageHelper.WriteMessageToStream(toNorroRexPipe, writer =>
                {
                    writer.Write(cspi);
                });

                WaitForPipeDrain();
                writer1.Flush();
                writer1.Write(IPCCommands.WaitForNorroRex);

                WaitForPipeDrain();
            }, timeout);
        }

        /// <summary>
        /// Runs the action on a pool thread and blocks the caller until the action finishes or the
        /// timeout passes. A fault is rethrown as the task's AggregateException, which wraps the
        /// original exception. On timeout a TimeoutException is thrown, and the action is not
        /// cancelled.
        /// </summary>
        public static void WithTimeout(Action action, TimeSpan timeout)
        {
            Task task = Task.Run(action);
            // Example: with a 600 s timeout and a server that never answers, the Delay task wins
            // after 600 s and the caller gets a TimeoutException.
            if (Task.WhenAny(task, Task.Delay(timeout)).Result == task)
            {
                if (task.Exception != null)
                {
                    throw task.Exception;
                }
            }
            else
            {
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Works like the action form but returns the result. On a fault, task.Result throws an
        /// AggregateException wrapping the original exception.
        /// </summary>
        public static T WithTimeout<T>(Func<T> action, TimeSpan timeout)
        {
            Task<T> task = Task.Run(action);
            if (Task.WhenAny(task, Task.Delay(timeout)).Result == task)
            {
                return task.Result;
            }
            else
            {
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Deletes the objects owned by the given owner GUIDs from NorroRex.
        /// </summary>
        public static void DeleteOwnedObjects(IEnumerable<Guid> ownerGuids)
        {
            // Uses the same framing as DeleteObjects, but the GUIDs are written with
            // Guid.ToByteArray, whose layout stores the first three fields little-endian.
            Connect();

            using StreamWriter writer = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer.Write(IPCCommands.DeleteByOwner);
            writer.Flush();

            //Sending list of owner guids
            using (BinaryWriter Binwriter = new BinaryWriter(toNorroRexPipe, commandEncoding, true))
            {
                MemoryStream owners = new MemoryStream();
                // Example: 2 owner GUIDs send the Int32 32, then 32 bytes. ownerGuids is
                // enumerated twice.
                Binwriter.Write(16 * ownerGuids.Count());
                BinaryWriter owner_writer = new BinaryWriter(owners);
                foreach (Guid g in ownerGuids)
                {
                    owner_writer.Write(g.ToByteArray());
                }
                owners.Position = 0;
                owners.CopyTo(toNorroRexPipe);
            }

            writer.Write(IPCCommands.WaitForNorroRex);

            WaitForPipeDrain();
        }

        /// <summary>
        /// Creates a .smad.steel file with the model date and metadata.
        /// <br/> <br/>
        /// Don't forget to include Properties.is_easy_steel = 1 in the model data.
        /// </summary>
        public static void Save
        (
            NorroRexModel model,
            string filePath,
            byte[] previewPNG = null,
            string logs = null,
            Metadata metadata = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> differentObjsSameGuidHandler = null,
            Guid defaultOwnerGuid = default
        )
        {
            // Creates the target folder if it is missing; FileMode.Create then replaces any
            // existing file.
            DirectoryInfo di = new DirectoryInfo(new FileInfo(filePath).DirectoryName);
            di.Create();

            using var fs = new FileStream(filePath, FileMode.Create);

            Save(model, fs, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Creates a .smad.steel file with the model date and metadata.
        /// <br/> <br/>
        /// Don't forget to include Properties.is_easy_steel = 1 in the model data.
        /// </summary>
        public static void Save
        (
            IEnumerable<ISerializable> model,
            string filePath,
            byte[] previewPNG = null,
            string logs = null,
            Metadata metadata = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> differentObjsSameGuidHandler = null,
            Guid defaultOwnerGuid = default
        )
        {
            var _c = new NorroRexModel();
            foreach (var e in model)
            {
                // The as cast turns each item that is not a ModelObject into null.
                _c.Add(e as ModelObject);
            }

            Save(_c, filePath, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Saves with the model data and metadata in a MemoryStream. The written stream can be send to easy.steel
        /// <br/> <br/>
        /// Don't forget to include Properties.is_easy_steel = 1 in the model data.
        /// </summary>
        public static void Save
        (
            IEnumerable<ModelObject> model,
            Stream stream,
            byte[] previewPNG = null,
            string logs = null,
            Metadata metadata = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> differentObjsSameGuidHandler = null,
            Guid defaultOwnerGuid = default
        )
        {
            // Copies the objects into a list for a new NorroRexModel.
            Save(new NorroRexModel(model.ToList()), stream, previewPNG, logs, metadata, differentObjsSameGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Saves with the model data and metadata in a MemoryStream. The written stream can be send to easy.steel
        /// <br/> <br/>
        /// Don't forget to include Properties.is_easy_steel = 1 in the model data.
        /// </summary>
        public static void Save
        (
            NorroRexModel model,
            Stream stream,
            byte[] previewPNG = null,
            string logs = null,
            Metadata metadata = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> differentObjsSameGuidHandler = null,
            Guid defaultOwnerGuid = default
        )
        {
            // Every object is serialized first, so schema and data are complete before the archive
            // is written.
            DBSerializer ser1 = new DBSerializer
            {
                DefaultOwnerGuid = defaultOwnerGuid,
            };

            if (differentObjsSameGuidHandler != null)
            {
                ser1.HandleDifferentObjectsSameGuid = differentObjsSameGuidHandler;
            }

            foreach (ModelObject modelObject in model.AsList)
            {
                // Null entries are skipped; unlike SaveToModel, IsValid is not checked here.
                modelObject?.Serialize(ser1);
            }

            // The archive is built in memory with a 1048576-byte initial capacity that grows as
            // needed. A zip archive is only complete once it is disposed, which writes its central
            // directory; only then are the header and the archive copied out.
            MemoryStream elrofen_frame = new MemoryStream(1024 * 1024);

            byte[] elrofen_header = ElroFenFile.Encoding.GetBytes(ElroFenFile.ElroFenHeader);

            // leaveOpen is true, so elrofen_frame can still be read after the archive is disposed
            // at the end of this block.
            using (var archive = new ZipArchive(elrofen_frame, ZipArchiveMode.Create, true))
            {
                using (var schema = archive.CreateEntry(ElroFenFile.SCHEMAFILE, CompressionLevel.Fastest).Open())
                {
                    ser1.WriteSchema(schema, false);
                }

                using (var data = archive.CreateEntry(ElroFenFile.DATAFILE, CompressionLevel.Fastest).Open())
                {
                    ser1.WriteBinaryData(data, false);
                }
                // Preview, logs and metadata entries are added only when they are given.
                if (previewPNG != null)
                {
                    using (var previewPNG1 = archive.CreateEntry(ElroFenFile.PREVIEW_PNG, CompressionLevel.Fastest).Open())
                    {
                        previewPNG1.Write(previewPNG, 0, previewPNG.Length);
                    }
                }
                if (logs != null)
                {
                    // Logs use the StreamWriter default UTF-8 encoding, while metadata uses
                    // ElroFenFile.Encoding.
                    using (var logs1 = new StreamWriter(archive.CreateEntry(ElroFenFile.LOGFILE, CompressionLevel.Fastest).Open()))
                    {
                        logs1.Write(logs);
                    }
                }
                if (metadata != null)
                {
                    using (var metadata1 = new StreamWriter(archive.CreateEntry(ElroFenFile.METADATAFILE, CompressionLevel.Fastest).Open(), ElroFenFile.Encoding, 1024, true))
                    {
                        metadata1.Write(metadata.ToString());
                    }
                }
            }
            // Output layout: the encoded header bytes, then the whole zip archive. The output
            // stream is written from its current position and is not closed here.
            stream.Write(elrofen_header, 0, elrofen_header.Length);
            elrofen_frame.Seek(0, SeekOrigin.Begin);
            elrofen_frame.CopyTo(stream);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        /// <returns> The model data</returns>
        public static NorroRexModel LoadImportFile(string filePath)
        {
            // Discards the error log, the logs and the metadata.
            return LoadImportFile(filePath, out _, out _, out _);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        public static void LoadImportMetadata(string filePath, out Metadata metadata)
        {
            // Opens the file read-only; it is closed when the method returns.
            using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            LoadMetadata(fs, out metadata);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        public static NorroRexModel LoadImportFile(string filePath, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            return LoadImportFile(fs, out errors, out logs, out metadata);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        /// <returns> The model data</returns>
        public static NorroRexModel LoadImportFile(Stream stream)
        {
            return LoadImportFile(stream, out _, out _, out _);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        public static void LoadMetadata(Stream stream, out Metadata metadata)
        {
            // The source is copied into memory from its current position to its end and then
            // rewound, so the deserializer gets a seekable stream at position 0.
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;
            LoadMetadataFromStream(ms, out metadata);
        }

        /// <summary>
        /// Loads a .smad.steel file. This can be an ImportExportFile.
        /// </summary>
        /// <returns> The model data</returns>
        public static NorroRexModel LoadImportFile(Stream stream, out IErrorLog errors, out string logs, out Metadata metadata)
        {
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;
            return DeserializeStream(ms, out errors, out logs, out metadata);
        }

        /// <summary>
        /// Sends one command with no payload, then the end marker; ClosePreviewModel,
        /// OpenMeteorologicalEffects and OpenSurfacePlacement follow the same pattern.
        /// </summary>
        public static void CreatePreviewModel()
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.CreatePreviewModel);
            writer1.Flush();
            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();
        }
        public static void ClosePreviewModel()
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.ClosePreviewModel);
            writer1.Flush();
            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();
        }
        public static Vector3D? GetPoint(Vector3D boundingBoxMin, Vector3D boundingBoxMax, Vector3D startCoord)
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.GetPoint);
            writer1.Flush();

            // The request is nine coordinates in order: min X Y Z, max X Y Z, start X Y Z.
            MessageHelper.WriteMessageToStream(toNorroRexPipe, writer =>
            {
                writer.Write(boundingBoxMin.X);
                writer.Write(boundingBoxMin.Y);
                writer.Write(boundingBoxMin.Z);
                writer.Write(boundingBoxMax.X);
                writer.Write(boundingBoxMax.Y);
                writer.Write(boundingBoxMax.Z);
                writer.Write(startCoord.X);
                writer.Write(startCoord.Y);
                writer.Write(startCoord.Z);
            });

            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();

            using BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.Encoding, true);

            // The reply starts with a flag. Only when it is true do three doubles x, y, z follow;
            // otherwise null is returned and nothing more is read.
            if (reader.ReadBoolean())
            {
                double x = reader.ReadDouble();
                double y = reader.ReadDouble();
                double z = reader.ReadDouble();
                return new Vector3D(x, y, z);
            }
            return null;
        }

        public static void OpenMeteorologicalEffects()
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.OpenMeteorologicalEffects);
            writer1.Flush();
            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();
        }

        public static void OpenSurfacePlacement()
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.OpenSurfacePlacement);
            writer1.Flush();
            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();
        }

        public static string GetModelFileInfo()
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.GetModelFileInfo);
            writer1.Flush();

            writer1.Write(IPCCommands.WaitForNorroRex);

            WaitForPipeDrain();

            using BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, true);
            // The reply is one length-prefixed string in ElroFenFile.BinaryEncoding.
            return reader.ReadString();
        }

        public static bool SaveModelInNorrorex(bool SaveAs, bool AutoSave = false, bool ReadOnly = false)
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.SaveModel);
            writer1.Flush();
            using (BinaryWriter writer = new BinaryWriter(toNorroRexPipe, DBBinaryWriter.Encoding, true))
            {
                // Flags packed into one byte: SaveAs 1, AutoSave 2, ReadOnly 4. SaveAs with
                // ReadOnly sends 0b0101, which is 5.
                byte mask = 0;
                mask += (byte)(SaveAs ? 0b0001 : 0);
                mask += (byte)(AutoSave ? 0b0010 : 0);
                mask += (byte)(ReadOnly ? 0b0100 : 0);
                writer.Write(mask);
            }
            writer1.Write(IPCCommands.WaitForNorroRex);

            WaitForPipeDrain();

            using BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, true);
            // The server answers with one boolean.
            return reader.ReadBoolean();
        }

        public static bool SelectObjectsInNorrorex(IReadOnlyCollection<ModelObject> objects)
        {
            Connect();

            using StreamWriter writer1 = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, false);

            writer1.Write(IPCCommands.SelectObjects);
            writer1.Flush();

            MessageHelper.WriteMessageToStream(toNorroRexPipe, writer =>
            {
                // The payload is the object count, then each InstanceGuid as a string.
                writer.Write(objects.Count);
                foreach (var obj in objects)
                {
                    writer.Write(obj.InstanceGuid.ToString());
                }
            });

            writer1.Write(IPCCommands.WaitForNorroRex);
            WaitForPipeDrain();

            using BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, true);

            return reader.ReadBoolean();
        }

        /// <summary>
        /// UTF-16 little-endian with no byte order mark. Command names are sent as raw characters
        /// with no length prefix or terminator, so "DeleteAll" is 18 bytes.
        /// </summary>
        private static readonly Encoding commandEncoding = new System.Text.UnicodeEncoding(false, false);
        /// <summary>
        /// Each value is the exact text written to the pipe for that command, so it must match what
        /// the server expects.
        /// </summary>
        private static class IPCCommands
        {
            public static readonly string ReadSchema = "ReadSchema";
            public static readonly string ReadModelData = "ReadModelData";
            public static readonly string DeleteByOwner = "DeleteByOwner";
            public static readonly string DeleteByGUID = "DeleteByGUID";
            public static readonly string DeleteAll = "DeleteAll";
            public static readonly string StopListening = "StopListening";
            public static readonly string WaitForNorroRex = "WaitForNorroRex";
            public static readonly string SendModel = "SendModel";
            public static readonly string SendObjsByTypes = "SendObjsByTypes";
            public static readonly string ExecuteCSPI = "ExecuteCSPI";
            public static readonly string ExecuteDescriptFile = "ExecuteDescriptFile";
            public static readonly string CreatePreviewModel = "CreatePreviewModel";
            public static readonly string ClosePreviewModel = "ClosePreviewModel";
            public static readonly string GetPoint = "GetPoint";
            public static readonly string OpenMeteorologicalEffects = "OpenMeteorologicalEffects";
            public static readonly string OpenSurfacePlacement = "OpenSurfacePlacement";
            public static readonly string GetModelFileInfo = "GetModelFileInfo";
            public static readonly string SaveModel = "SaveModel";
            public static readonly string SelectObjects = "SelectObjects";
        }
    }
}
