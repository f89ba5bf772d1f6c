// Stands in for the NorroRex application's pipe server: it serves one named pipe, holds one model file and answers
// the commands of DalraVan.Connection.ConnectionHandler with the project's own serializer and deserializer.
// ExecuteCSPI and ExecuteDescriptFile are received and acknowledged only: no analysis, design or script is run.
using DalraVan.Connection;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.Util.Other;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace NorroRexServer
{
    public static class Program
    {
        private static readonly string[] commands = { "ReadSchema", "ReadModelData", "DeleteByOwner", "DeleteByGUID", "DeleteAll", "WaitForNorroRex", "SendObjsByTypes", "ExecuteCSPI", "ExecuteDescriptFile", "GetModelFileInfo", "SaveModel" };
        private static readonly Encoding commandEncoding = new UnicodeEncoding(false, false);
        private static string modelFile;
        private static NorroRexModel model;
        private static byte[] receivedSchema;
        private static bool exit;

        /// <summary>
        /// Arguments: the model file (created empty when missing) and optionally the pipe name (default: the client's).
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono NorroRexServer.exe <model file> [pipe name]");
                return 1;
            }
            modelFile = Path.GetFullPath(args[0]);
            string pipeName = args.Length > 1 ? args[1] : ConnectionHandler.PipeName;
            if (!File.Exists(modelFile) || new FileInfo(modelFile).Length == 0)
                ElrofenIOHandler.Save(new NorroRexModel(), modelFile);
            model = ElrofenIOHandler.LoadImportFile(modelFile);

            using var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1);
            Console.WriteLine($"Serving pipe {pipeName} with model {modelFile}");
            while (!exit)
            {
                pipe.WaitForConnection();
                try
                {
                    Serve(pipe);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                pipe.Disconnect();
            }
            return 0;
        }

        /// <summary>
        /// Answers the commands of one connection, until the client closes it.
        /// </summary>
        private static void Serve(Stream pipe)
        {
            using var reader = new BinaryReader(pipe, commandEncoding, true);
            for (string command; (command = ReadCommand(reader)) != null;)
            {
                switch (command)
                {
                    case "ReadSchema":
                        receivedSchema = reader.ReadBytes(reader.ReadInt32());
                        break;
                    case "ReadModelData":
                        var received = Read(receivedSchema, reader.ReadBytes((int)reader.ReadUInt64()));
                        // Received objects are written first, so they replace held objects with the same guid.
                        MemoryStream schema = new MemoryStream(), data = new MemoryStream();
                        Write(received.AsList.Concat(model.AsList), schema, data, false);
                        model = Read(schema.ToArray(), data.ToArray());
                        break;
                    case "SendObjsByTypes":
                        var names = ReadStrings(reader.ReadBytes((int)reader.ReadUInt64()));
                        Write(model.AsList.Where(o => OfTypes(o, names)), pipe, pipe, true);
                        break;
                    case "DeleteAll":
                        model = new NorroRexModel();
                        break;
                    case "DeleteByGUID":
                        Remove(ReadGuids(reader).Select(GuidUtil.FromBigEndianByteArray), o => o.InstanceGuid);
                        break;
                    case "DeleteByOwner":
                        Remove(ReadGuids(reader).Select(b => new Guid(b)), o => o.OwnerGuid);
                        break;
                    case "ExecuteCSPI":
                        var cspi = ReadStrings(reader.ReadBytes(reader.ReadInt32()))[0];
                        exit = cspi.Trim() == "EXIT";
                        command += ": " + cspi.Trim();
                        break;
                    case "ExecuteDescriptFile":
                        command += ": " + string.Join(" ", ReadStrings(reader.ReadBytes(reader.ReadInt32())));
                        break;
                    case "GetModelFileInfo":
                        using (var writer = new BinaryWriter(pipe, ElroFenFile.BinaryEncoding, true))
                            writer.Write(modelFile);
                        break;
                    case "SaveModel":
                        reader.ReadByte();
                        ElrofenIOHandler.Save(model, modelFile);
                        pipe.WriteByte(1);
                        break;
                    case "WaitForNorroRex":
                        continue;
                    default:
                        pipe.CopyTo(Stream.Null);
                        command += ": unknown command, ignored";
                        break;
                }
                Console.WriteLine(command);
            }
        }

        /// <summary>
        /// The command is bare UTF-16 text; no command is the start of another, so it ends where it matches one.
        /// </summary>
        private static string ReadCommand(BinaryReader reader)
        {
            string text = "";
            do
            {
                byte[] unit = reader.ReadBytes(2);
                if (unit.Length < 2)
                    return null;
                text += commandEncoding.GetString(unit);
            } while (!commands.Contains(text) && commands.Any(c => c.StartsWith(text)));
            return text;
        }

        private static List<string> ReadStrings(byte[] bytes)
        {
            var result = new List<string>();
            using var reader = new BinaryReader(new MemoryStream(bytes), DBBinaryWriter.Encoding);
            while (reader.BaseStream.Position < bytes.Length)
                result.Add(reader.ReadString());
            return result;
        }

        private static IEnumerable<byte[]> ReadGuids(BinaryReader reader)
        {
            byte[] bytes = reader.ReadBytes(reader.ReadInt32());
            return Enumerable.Range(0, bytes.Length / 16).Select(i => bytes.Skip(16 * i).Take(16).ToArray());
        }

        private static NorroRexModel Read(byte[] schema, byte[] data)
        {
            var dynamicSchema = DBDeSerializer.ReadDynamicSchemaJSON(new MemoryStream(schema));
            return new DBDeSerializer().DeserializeBinaryStream(new MemoryStream(data), DBDeSerializer.BuildStaticSchema(dynamicSchema), out _);
        }

        private static void Write(IEnumerable<ModelObject> objects, Stream schema, Stream data, bool prefixed)
        {
            var serializer = new DBSerializer();
            // Objects on a Section layer are left out, as ElrofenIOHandler.Save leaves them out of a file.
            foreach (var o in objects)
                if (o is not ILayered { Layer: Section })
                    o.Serialize(serializer);
            serializer.WriteSchema(schema, prefixed);
            serializer.WriteBinaryData(data, prefixed);
        }

        /// <summary>
        /// Removes the held objects whose key is one of the guids, with what depends on them.
        /// </summary>
        private static void Remove(IEnumerable<Guid> guids, Func<ModelObject, Guid> key)
        {
            var set = new HashSet<Guid>(guids);
            foreach (var o in model.AsList.Where(o => set.Contains(key(o))).ToList())
                model.Remove(o);
        }

        /// <summary>
        /// A type name is an ObjectType (matched through the type its reader returns) or a serialized type name.
        /// </summary>
        private static bool OfTypes(ModelObject o, List<string> names) =>
            names.Contains(CustomSerializedNameAttribute.GetSerializationName(o.GetType())) ||
            DBDeSerializer.CurrentDeserializerFunctions.Any(kv => names.Contains(kv.Key.ToString())
                && kv.Value.Value.Method.ReturnType != typeof(ModelObject) && kv.Value.Value.Method.ReturnType.IsInstanceOfType(o));
    }
}
