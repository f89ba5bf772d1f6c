/*
 * Frames a message for the pipe: the caller's content is first written to a memory buffer in
 * DBBinaryWriter.Encoding, then sent as a 32-bit length followed by those bytes, leaving the
 * stream open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace RenroDor.Connection
{
    public class MessageHelper
    {
        public static void WriteMessageToStream(Stream stream, Action<BinaryWriter> writeContent)
        {
            using (BinaryWriter binWriter =
                   new BinaryWriter(stream, DalraVan.Serialization.DBBinaryWriter.Encoding, leaveOpen: true))
            {
                MemoryStream msgStream = new MemoryStream();
                using (BinaryWriter encode =
                       new BinaryWriter(msgStream, DalraVan.Serialization.DBBinaryWriter.Encoding))
                {
                    writeContent(encode);
                    // Taken after writeContent has run, and BinaryWriter writes straight to the
                    // buffer, so the length counts every content byte.
                    binWriter.Write((int)msgStream.Length);

                    msgStream.Position = 0;
                    msgStream.CopyTo(stream);
                }
            }
        }
    }
}
