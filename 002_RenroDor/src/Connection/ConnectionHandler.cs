/*
 * Implements the client side of a named-pipe protocol with the NorroRex process. Each public
 * request opens a fresh pipe connection and writes a command name as UTF-16 text. It then writes
 * an optional binary payload, and every request except GetObjsByType ends with the WaitForNorroRex
 * command and a wait for the pipe to drain. The StreamWriter that sends command names owns the
 * pipe, so disposing it at the end of each request closes the connection. GetObjsByType, model
 * sending and script runs go through WithTimeout on a pool thread; the delete, preview, point,
 * dialog, file info, save and select requests run directly on the caller's thread.
 */
using NorroRex.Serialization;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff;
using DalraVan.Util.Other;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DalraVan.CsMath;
using DalraVan.CsMath.Exceptions;

namespace RenroDor.Connection
{
    /// <summary>
    /// Handles the connection to NorroRex via IPC (named pipes)
    /// </summary>
    public static class ConnectionHandler
    {
        /// <summary>
        /// Each value comes from nameof and so equals its own field name; for example, DeleteAll is
        /// the text "DeleteAll". Renaming a field changes the text sent over the pipe.
        /// </summary>
        private static class IPCCommands
        {
            public static readonly string ReadSchema = nameof(ReadSchema);
            public static readonly string ReadModelData = nameof(ReadModelData);
            public static readonly string DeleteByOwner = nameof(DeleteByOwner);
            public static readonly string DeleteByGUID = nameof(DeleteByGUID);
            public static readonly string DeleteAll = nameof(DeleteAll);
            public static readonly string StopListening = nameof(StopListening);
            public static readonly string WaitForNorroRex = nameof(WaitForNorroRex);
            public static readonly string SendModel = nameof(SendModel);
            public static readonly string SendObjsByTypes = nameof(SendObjsByTypes);
            public static readonly string ExecuteCSPI = nameof(ExecuteCSPI);
            public static readonly string ExecuteDescriptFile = nameof(ExecuteDescriptFile);
            public static readonly string CreatePreviewModel = nameof(CreatePreviewModel);
            public static readonly string ClosePreviewModel = nameof(ClosePreviewModel);
            public static readonly string GetPoint = nameof(GetPoint);
            public static readonly string OpenMeteorologicalEffects = nameof(OpenMeteorologicalEffects);
            public static readonly string OpenSurfacePlacement = nameof(OpenSurfacePlacement);
            public static readonly string GetModelFileInfo = nameof(GetModelFileInfo);
            public static readonly string SaveModel = nameof(SaveModel);
            public static readonly string SelectObjects = nameof(SelectObjects);
        }

        /// <summary>
        /// UTF-16 little-endian with no byte order mark. Command names are written as raw
        /// characters with no length prefix or terminator, so "DeleteAll" goes out as 18 bytes.
        /// </summary>
        private static readonly Encoding commandEncoding = new UnicodeEncoding(false, false);
        /// <summary>
        /// This is static, unlike the pipe field, so a new name applies to the next Connect on any
        /// thread.
        /// </summary>
        public static string PipeName { get; set; } = "toNorroRexPipe";
        /// <summary>
        /// One stream per thread; each Connect replaces it, and it is closed when the request's
        /// StreamWriter is disposed.
        /// </summary>
        [ThreadStatic]
        private static NamedPipeClientStream toNorroRexPipe;

        /// <summary>
        /// Contains is ordinal and case-sensitive here, so pipe names spelled with other casing are
        /// not listed.
        /// </summary>
        public static IReadOnlyList<string> GetOpenPipeNames()
        {
            // Lists the local named pipes whose names contain "NorroRex", returning only the pipe
            // name without the \\.\pipe\ prefix.
            return Directory.GetFiles(@"\\.\pipe\").Where(x => x.Contains("NorroRex")).Select(x => Path.GetFileName(x)).ToList();
        }

        /// <summary>
        /// Every request opens a new client stream and overwrites the field, which is held per
        /// thread, so requests running at once on different threads keep their own pipes.
        /// </summary>
        private static void Connect(TimeSpan? _timeout = null)
        {
            // With no timeout given, the connect waits up to 600 seconds; the value is passed as
            // whole milliseconds, so 600 s gives 600000.
            var timeout = _timeout ?? TimeSpan.FromSeconds(600);
            toNorroRexPipe = new NamedPipeClientStream(".", PipeName,
                PipeDirection.InOut, PipeOptions.None);
            // Blocks until the server accepts the connection; if the timeout passes first,
            // NamedPipeClientStream.Connect throws TimeoutException.
            toNorroRexPipe.Connect((int)timeout.TotalMilliseconds);
        }

        #region NorroRexModels

        /// <summary>
        /// Every value of ObjectType, enumerated afresh on each access; it is used when
        /// GetObjsByType gets no types.
        /// </summary>
        private static IEnumerable<ObjectType> _types => Enum.GetValues(typeof(ObjectType)).Cast<ObjectType>();

        /// <summary>
        /// Fetches the objects of the given types from NorroRex
        /// </summary>
        public static NorroRexModel GetObjsByType(IEnumerable<ObjectType> types = null, TimeSpan? timeout = null)
        {
            // Delegates to the full overload and discards the errors, logs and metadata.
            return GetObjsByType(out _, out _, out Metadata _, types: types, _timeout: timeout);
        }

        /// <summary>
        /// Fetches the objects of the given types from NorroRex.
        /// </summary>
        public static NorroRexModel GetObjsByType(out IErrorLog errors, out string logs, out Metadata metadata,
            IEnumerable<ObjectType> types = null, TimeSpan? _timeout = null)
        {
            // The same timeout bounds both the pipe connect and the whole request run by
            // WithTimeout.
            TimeSpan timeout = _timeout ?? TimeSpan.FromSeconds(600);
            // The deserializer fills this through ref inside the lambda. It is copied to the out
            // parameter only after WithTimeout returns, because out parameters can't be captured
            // by a lambda.
            IErrorLog receivedErrors = null;
            logs = null;
            metadata = null;
            var model = WithTimeout(
                () =>
                {
                    #region send

                    // A null types argument means all ObjectType values.
                    types = types ?? _types;

                    // Connect runs on the task's pool thread, so the thread-static pipe it sets is
                    // the same one used by the rest of this lambda.
                    Connect(timeout);
                    // Owns the pipe: disposing it after the reply has been read closes the
                    // connection.
                    using (var writer = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, leaveOpen: false))
                    {
                        writer.Write(IPCCommands.SendObjsByTypes);
                        // Flushing sends the command text before the binary writers put bytes
                        // straight onto the pipe; without it, the command would arrive after the
                        // payload.
                        writer.Flush();

                        // Writes only the 8-byte length; leaveOpen keeps the pipe usable after
                        // this writer is disposed.
                        using (BinaryWriter b = new BinaryWriter(toNorroRexPipe, ElroFenFile.Encoding, leaveOpen: true))
                        {
                            // The type names are buffered first so their total byte length can be
                            // sent ahead of them.
                            MemoryStream typesStream = new MemoryStream();
                            using (BinaryWriter t = new BinaryWriter(typesStream, commandEncoding, leaveOpen: false))
                            {
                                foreach (var item in types)
                                {
                                    // BinaryWriter prefixes each name with its byte length as a
                                    // 7-bit encoded integer, followed by UTF-16 code units, so a
                                    // 4-character name takes 1 + 8 = 9 bytes.
                                    t.Write(item.ToString());
                                }

                                // The block length goes out as an unsigned 64-bit value; two
                                // 4-character names give 18.
                                b.Write((ulong)typesStream.Length);
                                // Rewinds so CopyTo starts at the first name rather than at the
                                // end of the buffer.
                                typesStream.Position = 0;
                                typesStream.CopyTo(toNorroRexPipe);
                            }
                        }

                        #endregion

                        #region receive deserialize

                        // The reply is a 32-bit schema length and that many schema bytes, then a
                        // 64-bit model length and that many model bytes.
                        BinaryReader reader = new BinaryReader(toNorroRexPipe, ElroFenFile.Encoding, leaveOpen: true);
                        var schemaLenth = reader.ReadInt32();
                        var schemaStream = new MemoryStream();
                        // Each part is copied into its own memory stream, which is rewound so the
                        // deserializer reads it from the start.
                        schemaStream.Write(reader.ReadBytes(schemaLenth), 0, schemaLenth);
                        schemaStream.Position = 0;
                        var modelLength = reader.ReadUInt64();
                        var modelStream = new MemoryStream();
                        // The 64-bit length is cast to int because ReadBytes and Write take int
                        // counts.
                        modelStream.Write(reader.ReadBytes((int)modelLength), 0, (int)modelLength);
                        modelStream.Position = 0;

                        var des = new DBDeSerializer();
                        // The schema arrives as JSON and is turned into a static schema that
                        // drives the decoding of the binary model data.
                        var schema = DBDeSerializer.ReadDynamicSchemaJSON(schemaStream);
                        // The deserialized model is the lambda's result and therefore the value
                        // WithTimeout returns.
                        return des.DeserializeBinaryStream(modelStream, DBDeSerializer.BuildStaticSchema(schema), ref receivedErrors);

                        #endregion
                    }
                },
                timeout);
            errors = receivedErrors;
            return model;
        }

        #endregion

        /// <summary>
        /// Sends a model to NorroRex
        /// </summary>
        /// <param name="model">Model to send</param>
        /// <param name="_timeout">Max. duration for the transmission</param>
        /// <param name="duplicateGuidHandler">Called when two objects have the same GUID</param>
        /// <param name="defaultOwnerGuid">Guid that should be the owner of all objects that don't have an owner</param>
        public static IReadOnlyDictionary<Guid, ISerializable> SendModelToNorroRex(NorroRexModel model,
            TimeSpan? _timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null,
            Guid defaultOwnerGuid = default)
        {
            // Sends the model's AsList objects through the same path as SendObjectsToNorroRex.
            return SaveToModel(model.AsList, _timeout, duplicateGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Sends a List of ModelObjects to NorroRex
        /// </summary>
        /// <param name="modelObjects">objects to send</param>
        /// <param name="_timeout">Max. duration for the transmission</param>
        /// <param name="duplicateGuidHandler">Called when two objects have the same GUID</param>
        /// <param name="defaultOwnerGuid">Guid that should be the owner of all objects that don't have an owner</param>
        public static IReadOnlyDictionary<Guid, ISerializable> SendObjectsToNorroRex(
            IEnumerable<ModelObject> modelObjects,
            TimeSpan? _timeout = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null,
            Guid defaultOwnerGuid = default)
        {
            return SaveToModel(modelObjects, _timeout, duplicateGuidHandler, defaultOwnerGuid);
        }

        /// <summary>
        /// Sends a write request in three stages on one connection: ReadSchema followed by the
        /// serializer's schema, then ReadModelData followed by the binary data of the accepted
        /// objects, then WaitForNorroRex. It returns the serializer's buffered objects keyed by
        /// Guid.
        /// </summary>
        private static IReadOnlyDictionary<Guid, ISerializable> SaveToModel(IEnumerable<ModelObject> modelObjects,
            TimeSpan? _timeout = null,
            Action<Dictionary<Guid, ISerializable>, IModelObject> duplicateGuidHandler = null,
            Guid defaultOwnerGuid = default)
        {
            TimeSpan timeout = _timeout ?? TimeSpan.FromSeconds(600);
            return WithTimeout(
                () =>
                {
                    Connect(timeout);
                    using (StreamWriter writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024,
                               leaveOpen: false))
                    {
                        writer.Write(IPCCommands.ReadSchema);
                        writer.Flush();

                        var ser = new DBSerializer
                        {
                            DefaultOwnerGuid = defaultOwnerGuid,
                        };
                        // The serializer keeps its own duplicate-GUID handling unless the caller
                        // supplies a handler.
                        if (duplicateGuidHandler != null)
                            ser.HandleDifferentObjectsSameGuid = duplicateGuidHandler;

                        // The schema goes straight onto the pipe right after the flushed
                        // ReadSchema text; leaveOpen stops the serializer from closing the pipe.
                        ser.WriteSchema(toNorroRexPipe, leaveOpen: true);

                        writer.Write(IPCCommands.ReadModelData);
                        writer.Flush();

                        foreach (var obj in modelObjects)
                        {
                            // Skips null objects as well as invalid ones, because a null obj makes
                            // the expression null, which is not true.
                            if (obj?.IsValid() != true) continue;
                            // Objects whose layer is a Section are not serialized.
                            if (obj is ILayered layered && layered.Layer is Section) continue;

                            obj?.Serialize(ser);
                        }

                        // Read before WriteBinaryData, so the returned dictionary holds the
                        // objects serialized in the loop above.
                        var objects = ser.GetBufferedObjects();

                        ser.WriteBinaryData(toNorroRexPipe, leaveOpen: true);

                        writer.Write(IPCCommands.WaitForNorroRex);
                        // Blocks until the server has read every byte written to the pipe so far.
                        toNorroRexPipe.WaitForPipeDrain();
                        // Returning disposes the writer, which flushes the buffered
                        // WaitForNorroRex text and then closes the pipe.
                        return objects;
                    }
                }, timeout);
        }

        /// <summary>
        /// Runs on the caller's thread without WithTimeout; only the connect is bounded, by the
        /// 600-second default.
        /// </summary>
        public static void DeleteAll()
        {
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.DeleteAll);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }

        /// <summary>
        /// Try to delete objects in NorroRex according to their guid
        /// </summary>
        public static void DeleteObjects(IEnumerable<IModelObject> deletableObjects)
        {
            // The payload is a 32-bit byte count of 16 per object, followed by each InstanceGuid
            // as the 16 bytes from ToBigEndianByteArray; three objects give 48 and then 48 bytes.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.DeleteByGUID);
                writer.Flush();

                using (BinaryWriter binWriter =
                       new BinaryWriter(toNorroRexPipe, commandEncoding, leaveOpen: true))
                {
                    MemoryStream guidOffsets = new MemoryStream();
                    // deletableObjects is enumerated twice, here and in the loop, so it must yield
                    // the same objects both times for the count to match the bytes sent.
                    binWriter.Write(16 * deletableObjects.Count());

                    BinaryWriter guidWriter = new BinaryWriter(guidOffsets);
                    foreach (IModelObject deletableObject in deletableObjects)
                    {
                        // The cast throws InvalidCastException for any IModelObject that isn't a
                        // ModelObject.
                        var obj = (ModelObject)deletableObject;
                        guidWriter.Write(obj.InstanceGuid.ToBigEndianByteArray());
                    }

                    // Rewinds so the whole GUID block is copied after the count.
                    guidOffsets.Position = 0;
                    guidOffsets.CopyTo(toNorroRexPipe);
                }

                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }

        /// <summary>
        /// Starts the Analysis of the model opened in NorroRex
        /// </summary>
        public static void StartAnalysis(TimeSpan timeout)
        {
            // These wrappers each send one CSPI line, ending in a newline, through ExecuteCSPI.
            ExecuteCSPI(timeout, "ANALYSIS RUN\n");
        }

        /// <summary>
        /// Starts the design of the model opened in NorroRex
        /// </summary>
        public static void StartDesign(TimeSpan timeout)
        {
            ExecuteCSPI(timeout, "DESIGN RUN\n");
        }

        /// <summary>
        /// Instruct NorroRex to close
        /// </summary>
        public static void CloseNorroRex(TimeSpan timeout)
        {
            ExecuteCSPI(timeout, "EXIT\n");
        }

        /// <summary>
        /// Executes a descript code
        /// </summary>
        public static void ExecuteDescript(TimeSpan timeout, string descriptCode)
        {
            // The code is passed unchanged, with no newline appended, unlike the fixed commands
            // above.
            ExecuteCSPI(timeout, descriptCode);
        }

        /// <summary>
        /// Runs the action on a pool thread and blocks the caller until the action finishes or the
        /// timeout elapses; on timeout it throws TimeoutException. A fault is rethrown as the
        /// task's AggregateException, which wraps the original exception. The timeout only ends the
        /// wait: the action is not cancelled and may keep using its pipe.
        /// </summary>
        public static void WithTimeout(Action action, TimeSpan timeout)
        {
            var t = Task.Run(action);
            if (Task.WhenAny(t, Task.Delay(timeout)).Result == t)
            {
                if (t.Exception != null)
                    throw t.Exception;
            }
            else
                throw new TimeoutException();
        }

        /// <summary>
        /// Sends the ExecuteCSPI command, then the text as one MessageHelper message: a 32-bit
        /// length, then the string with a 7-bit encoded length prefix in DBBinaryWriter.Encoding.
        /// </summary>
        private static void ExecuteCSPI(TimeSpan timeout, string cspi)
        {
            WithTimeout(
                () =>
                {
                    Connect(timeout);
                    using (var writer = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, leaveOpen: false))
                    {
                        writer.Write(IPCCommands.ExecuteCSPI);
                        writer.Flush();
                        MessageHelper.WriteMessageToStream(toNorroRexPipe, messageWriter =>
                        {
                            messageWriter.Write(cspi);
                        });
                        // Waits until the server has read the message before the closing command
                        // is queued.
                        toNorroRexPipe.WaitForPipeDrain();
                        writer.Flush();
                        writer.Write(IPCCommands.WaitForNorroRex);
                        toNorroRexPipe.WaitForPipeDrain();
                    }
                },
                timeout);
        }

        /// <summary>
        /// Works like the Action overload but returns the result; a faulted task surfaces through
        /// t.Result as an AggregateException.
        /// </summary>
        public static T WithTimeout<T>(Func<T> action, TimeSpan timeout)
        {
            var t = Task.Run(action);
            if (Task.WhenAny(t, Task.Delay(timeout)).Result == t)
                return t.Result;
            else
                throw new TimeoutException();
        }

        /// <summary>
        /// Executes a descript file.
        /// </summary>
        public static void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile)
        {
            // Runs the file with an empty set of predefined variables.
            ExecuteDescriptFile(timeout, descriptFile, new Dictionary<string, string>());
        }

        /// <summary>
        /// Executes a descript file with predefined variables
        /// </summary>
        public static void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile, Dictionary<string, string> predefinedVariables)
        {
            WithTimeout(
                () =>
                {
                    Connect(timeout);
                    using (var writer = new StreamWriter(toNorroRexPipe, commandEncoding, 1024, leaveOpen: false))
                    {
                        writer.Write(IPCCommands.ExecuteDescriptFile);
                        writer.Flush();
                        // The message holds the file's ToString text, then the variable count,
                        // then one key=value string per entry in dictionary order; {a:1, b:2} is
                        // sent as "2", "a=1", "b=2".
                        MessageHelper.WriteMessageToStream(toNorroRexPipe, messageWriter =>
                        {
                            messageWriter.Write(descriptFile.ToString());
                            // The count is sent as a decimal string rather than as a binary
                            // integer.
                            messageWriter.Write(predefinedVariables.Count.ToString());
                            foreach (var variable in predefinedVariables)
                            {
                                messageWriter.Write($"{variable.Key}={variable.Value}");
                            }

                        });
                        toNorroRexPipe.WaitForPipeDrain();
                        writer.Flush();
                        writer.Write(IPCCommands.WaitForNorroRex);
                        toNorroRexPipe.WaitForPipeDrain();
                    }
                },
                timeout);
        }

        #region Preview Model

        /// <summary>
        /// Deletes all objects belonging to the specified ownerGuids
        /// </summary>
        /// <param name="ownerGuids"></param>
        public static void DeleteOwnedObjects(IEnumerable<Guid> ownerGuids)
        {
            // Uses the same layout as DeleteObjects: a 32-bit byte count of 16 per Guid, then the
            // raw GUIDs. Here each GUID comes from Guid.ToByteArray, whose first three fields are
            // little-endian.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.DeleteByOwner);
                writer.Flush();

                using (BinaryWriter binWriter = new BinaryWriter(toNorroRexPipe, commandEncoding, leaveOpen: true))
                {
                    MemoryStream ownerOffsets = new MemoryStream();
                    // ownerGuids is counted and then enumerated again, so a lazy sequence must
                    // produce the same Guids both times.
                    binWriter.Write(16 * ownerGuids.Count());

                    BinaryWriter guidWriter = new BinaryWriter(ownerOffsets);
                    foreach (Guid deletableGuid in ownerGuids)
                    {
                        var guid = deletableGuid;
                        guidWriter.Write(guid.ToByteArray());
                    }

                    ownerOffsets.Position = 0;
                    ownerOffsets.CopyTo(toNorroRexPipe);
                }

                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }

        public static void CreatePreviewModel()
        {
            // Sends the command only, with no payload or reply, on the caller's thread.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.CreatePreviewModel);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }

        public static void ClosePreviewModel()
        {
            // Sends the command only, with no payload or reply, on the caller's thread.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.ClosePreviewModel);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }
        
        /// <summary>
        /// Waits for any input
        /// </summary>
        /// <returns>Vector with the point in the world</returns>
        public static Vector3D? GetPoint(Vector3D boundingBoxMin, Vector3D boundingBoxMax, Vector3D startCoord)
        {
            // Runs without WithTimeout, so once connected the caller blocks until the server
            // answers.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.GetPoint);
                writer.Flush();

                // Nine doubles, in the order min, max, start and each as X, Y, Z, make one 72-byte
                // message behind its 32-bit length.
                MessageHelper.WriteMessageToStream(toNorroRexPipe, messageWriter =>
                {
                    messageWriter.Write(boundingBoxMin.X);
                    messageWriter.Write(boundingBoxMin.Y);
                    messageWriter.Write(boundingBoxMin.Z);
                    messageWriter.Write(boundingBoxMax.X);
                    messageWriter.Write(boundingBoxMax.Y);
                    messageWriter.Write(boundingBoxMax.Z);
                    messageWriter.Write(startCoord.X);
                    messageWriter.Write(startCoord.Y);
                    messageWriter.Write(startCoord.Z);
                });
                
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();

                using (BinaryReader binRead = new BinaryReader(toNorroRexPipe, ElroFenFile.Encoding, leaveOpen: true))
                {
                    // The reply starts with a flag byte; when it is true, three doubles X, Y, Z
                    // follow, and otherwise nothing more is read and null is returned.
                    var success = binRead.ReadBoolean();

                    if (success)
                    {
                        double x = binRead.ReadDouble();
                        double y = binRead.ReadDouble();
                        double z = binRead.ReadDouble();
                        return new Vector3D(x, y, z);
                    }

                    return null;
                }
            }
        }
        
        /// <summary>
        /// Opens the "Meteorological Effects" dialog in NorroRex
        /// </summary>
        public static void OpenMeteorologicalEffects()
        {
            // Sends the command only, with no payload or reply, on the caller's thread.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.OpenMeteorologicalEffects);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }

        /// <summary>
        /// Opens the "Surface Placement" dialog in NorroRex
        /// </summary>
        public static void OpenSurfacePlacement()
        {
            // Sends the command only, with no payload or reply, on the caller's thread.
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.OpenSurfacePlacement);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
            }
        }
        
        #endregion
        #region GUI

        /// <summary>
        /// Gets the full path and name of the opened csm-file in NorroRex
        /// </summary>
        public static string GetModelFileInfo()
        {
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.GetModelFileInfo);
                writer.Flush();
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
                // The reply is one string with a 7-bit encoded length prefix, decoded with
                // ElroFenFile.BinaryEncoding.
                using (BinaryReader r = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, leaveOpen: true))
                {
                    return r.ReadString();
                }
            }
        }

        /// <summary>
        /// Saves the current model in NorroRex
        /// </summary>
        public static bool SaveModelInNorrorex(bool SaveAs, bool AutoSave = false, bool ReadOnly = false)
        {
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.SaveModel);
                writer.Flush();
                // Writes only the flag byte, so the encoding does not affect it.
                using (BinaryWriter w = new BinaryWriter(toNorroRexPipe, DBBinaryWriter.Encoding, leaveOpen: true))
                {
                    // The flags are packed into one byte: SaveAs is 1, AutoSave is 2 and ReadOnly
                    // is 4, so SaveAs with ReadOnly gives 5.
                    var saveArgs = (byte)((SaveAs ? (byte)1 : (byte)0) + (AutoSave ? (byte)2 : (byte)0)
                                                                       + (ReadOnly ? (byte)4 : (byte)0));
                    w.Write(saveArgs);
                }
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
                using (BinaryReader r = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, leaveOpen: true))
                {
                    // The reply is a single byte read as a bool, where any non-zero value means
                    // true.
                    return r.ReadBoolean();
                }
            }
        }

        /// <summary>
        /// Select certain objects in NorroRex with the specified guid
        /// </summary>
        public static bool SelectObjectsInNorrorex(IReadOnlyCollection<ModelObject> objects)
        {
            Connect();
            using (var writer = new StreamWriter(toNorroRexPipe, encoding: commandEncoding, bufferSize: 1024, leaveOpen: false))
            {
                writer.Write(IPCCommands.SelectObjects);
                writer.Flush();
                // The message holds the 32-bit object count, then each InstanceGuid's ToString
                // text as a length-prefixed string.
                MessageHelper.WriteMessageToStream(toNorroRexPipe, (messageWriter) =>
                {
                    messageWriter.Write(objects.Count);
                    foreach (var obj in objects)
                    {
                        messageWriter.Write(obj.InstanceGuid.ToString());
                    }
                });
                writer.Write(IPCCommands.WaitForNorroRex);
                toNorroRexPipe.WaitForPipeDrain();
                using (BinaryReader r = new BinaryReader(toNorroRexPipe, ElroFenFile.BinaryEncoding, leaveOpen: true))
                {
                    // The reply is a single byte read as a bool.
                    return r.ReadBoolean();
                }
            }
        }
        #endregion
    }
}
