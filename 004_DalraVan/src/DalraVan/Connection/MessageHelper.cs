/*
 * Frames one message on a stream. The caller's callback first writes the body into an in-memory
 * buffer. A four-byte length prefix then goes to the target stream, followed by the buffered
 * bytes, so a reader can read the prefix and then exactly that many bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Compression;
using System.IO;
using DalraVan.Serialization;

namespace DalraVan.Connection
{
    public class MessageHelper
    {
        public static void WriteMessageToStream(System.IO.Stream stream, Action<System.IO.BinaryWriter> writeContent)
        {
            // leaveOpen keeps the caller's stream open after this writer is disposed, so the
            // stream can carry further messages.
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(
                stream,
                DalraVan.Serialization.DBBinaryWriter.Encoding,
                leaveOpen: true))
            {
                // Write to memory first to get the exact length
                using (var ms = new System.IO.MemoryStream())
                using (var memWriter = new System.IO.BinaryWriter(ms, DalraVan.Serialization.DBBinaryWriter.Encoding))
                {
                    // Write the actual content
                    writeContent(memWriter);

                    // Get the total length
                    writer.Write((int)ms.Length);
                    // Write the content
                    ms.Position = 0;
                    ms.CopyTo(stream);
                }
            }

        }
    }
}
