/*
 * Encodes attribute values into a private in-memory buffer in the layout CSDBBinaryReader reads:
 * Int32 for integers, booleans, enums and colors, Single or Double for floating values, 16-byte
 * GUIDs through GuidUtil, length-prefixed strings, and an Int32 count before every array. Each
 * SerializeAttr overload checks the requested AttrValueType before writing and throws
 * NotImplementedException for any pairing it does not encode, so a rejected value adds nothing to
 * the buffer. WriteBinaryData then copies everything buffered so far to an output stream and
 * empties the buffer. The expected order is a series of SerializeAttr calls followed by one
 * WriteBinaryData per block.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Util;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DalraVan.Serialization
{
    public class DBBinaryWriter : NorroRex.Serialization.ICSDBWriter
    {
        private HashSet<NorroRex.Serialization.ISerializable> bufferedObjects = new HashSet<NorroRex.Serialization.ISerializable>();

        /// <summary>
        /// Holds everything written since the last WriteBinaryData; all overloads write into it
        /// through binaryBufferWriter.
        /// </summary>
        private MemoryStream buffer = new MemoryStream();
        private BinaryWriter binaryBufferWriter;

        /// <summary>
        /// UTF-16 little-endian: the first argument selects the byte order and the second asks for
        /// a byte-order mark. BinaryWriter.Write(string) uses it to encode characters after the
        /// byte-count prefix.
        /// </summary>
        public static System.Text.Encoding Encoding { get; } = new UnicodeEncoding(false, true);

        /// <summary>
        /// Because schemaBuffer is static, this value is shared by all instances; it is the schema
        /// buffer's current byte length cast to uint.
        /// </summary>
        public static uint SchemaLength { get {  return (uint)schemaBuffer.Length; } }

        private static MemoryStream schemaBuffer = new MemoryStream(1024);

        public DBBinaryWriter()
        {
            // The true argument leaves buffer open when the writer is disposed.
            binaryBufferWriter = new BinaryWriter(buffer, Encoding, true);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, Guid value)
        {
            if (attrValueType != AttrValueType.eGUID)
                throw new NotImplementedException();
            binaryBufferWriter.Write(GuidUtil.ToBigEndianByteArray(value));
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<Guid> value)
        {
            if (attrValueType != AttrValueType.eGUIDARR)
                throw new NotImplementedException();
            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IModelObject value)
        {
            if (attrValueType != AttrValueType.eGUID)
                throw new NotImplementedException();
            // A null object, or a null result from ToBigEndianByteArray, is written as the 16
            // bytes of Guid.Empty, which GetObject on the reading side turns back into a null
            // reference.
            binaryBufferWriter.Write(value != null ? GuidUtil.ToBigEndianByteArray(value.InstanceGuid) ?? Guid.Empty.ToByteArray() : Guid.Empty.ToByteArray());
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<IModelObject> value)
        {
            if (attrValueType != AttrValueType.eGUIDARR)
                throw new NotImplementedException();
            // Null entries become Guid.Empty, so the count still equals the number of items and
            // the reader gets null at those positions.
            WritePrefixedArr(value.Select(x => x != null ? x.InstanceGuid : Guid.Empty));
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, bool value)
        {
            if (attrValueType != AttrValueType.eINT)
                throw new NotImplementedException();
            // True is stored as 1 and false as 0, matching GetBool, which treats only 1 as true.
            binaryBufferWriter.Write(value ? 1 : 0);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, int value, Unit unit = Unit.noUnit)
        {
            // eARGB shares the plain Int32 path because a color is also stored as a packed int.
            if (attrValueType == AttrValueType.eINT || attrValueType == AttrValueType.eARGB)
            {
                binaryBufferWriter.Write(value);
                return;
            }
            else if (attrValueType == AttrValueType.eFLOAT)
            {
                // Converting to float can lose precision above 2^24: 16777217 is stored as
                // 16777216.
                binaryBufferWriter.Write((float)value);
                return;
            }
            else if (attrValueType == AttrValueType.eDOUBLE)
            {
                binaryBufferWriter.Write((double)value);
                return;
            }
            throw new NotImplementedException();
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<int> value, Unit unit = Unit.noUnit)
        {
            if (attrValueType != AttrValueType.eINTARR)
                throw new NotImplementedException();

            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, float value, Unit unit = Unit.noUnit)
        {
            if (attrValueType == AttrValueType.eINT)
            {
                // The cast drops the fraction toward zero, so 3.7 is stored as 3 and -3.7 as -3.
                binaryBufferWriter.Write((int)value);
            }
            else if (attrValueType == AttrValueType.eFLOAT)
            {
                binaryBufferWriter.Write((float)value);
            }
            else if (attrValueType == AttrValueType.eDOUBLE)
            {
                binaryBufferWriter.Write((double)value);
            }
            else throw new NotImplementedException();
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<float> value, Unit unit = Unit.noUnit)
        {
            if (attrValueType != AttrValueType.eFLOATARR)
                throw new NotImplementedException();

            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, double value, Unit unit = Unit.noUnit)
        {
            if (attrValueType == AttrValueType.eINT)
            {
                binaryBufferWriter.Write((int)value);
            }
            else if (attrValueType == AttrValueType.eFLOAT)
            {
                binaryBufferWriter.Write((float)value);
            }
            else if (attrValueType == AttrValueType.eDOUBLE)
            {
                binaryBufferWriter.Write((double)value);
            }
            else throw new NotImplementedException();
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<double> value, Unit unit = Unit.noUnit)
        {
            if (attrValueType != AttrValueType.eDOUBLEARR)
                throw new NotImplementedException();

            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, string value)
        {
            if (attrValueType != AttrValueType.eSTRING)
                throw new NotImplementedException();
            // A null string is written as an empty string, so the reader never gets null back
            // here.
            binaryBufferWriter.Write(value ?? "");
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, IEnumerable<string> value)
        {
            if (attrValueType != AttrValueType.eSTRINGARR)
                throw new NotImplementedException();
            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, Enum value)
        {
            // Values outside the named members are rejected before anything is written, so a
            // number cast to the enum without a matching member, or a flags combination without
            // its own name, throws ArgumentException.
            if (!Enum.IsDefined(value.GetType(), value))
                throw new ArgumentException($"Enum value is not a defined value of this enumeration:{value.GetType()}{value.ToString()}");

            if (attrValueType == AttrValueType.eINT)
            {
                // Stores the member's underlying number; the reader finds the member through the
                // schema's name-to-code table, so the two sets of numbers must agree.
                binaryBufferWriter.Write(Convert.ToInt32(value));
                return;
            }
            throw new NotImplementedException("Not implemented attribute value:   " + attrValueType.ToString() + " for attribute: " + attrName);
        }

        public void SerializeAttr<T>(string attrName, AttrValueType attrValueType, IEnumerable<T> value) where T : Enum
        {
            if (attrValueType != AttrValueType.eENUMARR)
                throw new NotImplementedException();

            WritePrefixedArr(value);
        }

        public void SerializeAttr(string attrName, AttrValueType attrValueType, Color value)
        {
            if (attrValueType == AttrValueType.eINT || attrValueType == AttrValueType.eARGB)
            {
                binaryBufferWriter.Write(value.ARGB);
                return;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Count() and the foreach each enumerate the sequence, so a lazily computed sequence runs
        /// twice and must yield the same items both times for the count to match. For example, two
        /// GUIDs give a 4-byte count of 2 followed by 32 bytes.
        /// </summary>
        private void WritePrefixedArr(IEnumerable<Guid> array)
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(GuidUtil.ToBigEndianByteArray(item));
        }

        /// <summary>
        /// Each item is stored as its underlying Int32, which matches the 4-byte width ConsumeAttr
        /// skips for eENUMARR.
        /// </summary>
        private void WritePrefixedArr<T>(IEnumerable<T> array) where T : Enum
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(Convert.ToInt32(item));
        }

        private void WritePrefixedArr(IEnumerable<float> array)
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(item);
        }

        private void WritePrefixedArr(IEnumerable<double> array)
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(item);
        }

        /// <summary>
        /// Null items become empty strings, so every counted item has a string to read.
        /// </summary>
        private void WritePrefixedArr(IEnumerable<string> array)
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(item ?? "");
        }

        private void WritePrefixedArr(IEnumerable<int> array)
        {
            binaryBufferWriter.Write(array.Count());
            foreach (var item in array)
                binaryBufferWriter.Write(item);
        }

        /// <summary>
        /// Writes an Int32 byte count and then the raw bytes, the layout that GetImage and
        /// ConsumeAttr read for ePNG.
        /// </summary>
        public void SerializeAttr(string attrName, AttrValueType attrValueType, byte[] value)
        {
            using (var imageMemStream = new MemoryStream(value, false))
            {
                if (attrValueType != AttrValueType.ePNG)
                    throw new NotImplementedException();

                binaryBufferWriter.Write((int)imageMemStream.Length);
                imageMemStream.Position = 0;
                // Copying into BaseStream puts the bytes into buffer directly after the count.
                imageMemStream.CopyTo(binaryBufferWriter.BaseStream);
            }
        }

        // One prefix for entire buffer
        public void WriteBinaryData(Stream stream, bool prefixed = false)
        {
            // The optional prefix is one UInt64 holding the whole buffer's length, written through
            // its own BinaryWriter that leaves stream open. It is written even when the buffer is
            // empty, giving 8 bytes that hold 0.
            if (prefixed)
            {
                using (var writer = new BinaryWriter(stream, Encoding, true))
                    writer.Write((UInt64)this.buffer.Length);
            }
            // Writes leave the buffer positioned at its end, so it is rewound first; without this
            // CopyTo would copy nothing.
            buffer.Position = 0;
            // An empty buffer returns here, before bufferedObjects is cleared.
            if (buffer.Length == 0)
                return;
            // The second argument only sets the copy chunk size; here it equals the buffer length.
            buffer.CopyTo(stream, (int)buffer.Length);
            // Truncating to zero makes the next block start empty, so data copied by one call is
            // not written again by the next.
            buffer.SetLength(0);
            bufferedObjects.Clear();
        }
    }
}
