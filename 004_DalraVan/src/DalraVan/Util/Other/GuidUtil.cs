/*
 * Converts a Guid to and from a 16-byte array laid out in the order of the Guid's standard text
 * form. Guid.ToByteArray stores the first three groups (4, 2 and 2 bytes) low byte first, so on
 * little-endian hosts those groups are reversed and the last 8 bytes are kept as they are.
 * Example: 00112233-4455-6677-8899-aabbccddeeff becomes bytes 00 11 22 33 44 55 66 77 88 99 aa bb
 * cc dd ee ff.
 */
using System;

namespace DalraVan.Util.Other
{
    public static class GuidUtil
    {
        public static byte[] ToBigEndianByteArray(this Guid guid)
        {
            if (BitConverter.IsLittleEndian)
            {
                var guidBuffer = guid.ToByteArray();
                return new byte[]
                {
                    guidBuffer[3], guidBuffer[2], guidBuffer[1], guidBuffer[0],
                    guidBuffer[5], guidBuffer[4],
                    guidBuffer[7], guidBuffer[6],
                    guidBuffer[8], guidBuffer[9], guidBuffer[10], guidBuffer[11], guidBuffer[12], guidBuffer[13], guidBuffer[14], guidBuffer[15]
                };
            }
            else
            {
                return guid.ToByteArray();
            }
        }
        /// <summary>
        /// Applies the same swaps, which undo themselves, so a round trip through
        /// ToBigEndianByteArray gives back the same Guid. On little-endian hosts it reads the first
        /// 16 bytes, and a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public static Guid FromBigEndianByteArray(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                var guidBuffer = bytes;
                return new Guid(new byte[]
                {
                    guidBuffer[3], guidBuffer[2], guidBuffer[1], guidBuffer[0],
                    guidBuffer[5], guidBuffer[4],
                    guidBuffer[7], guidBuffer[6],
                    guidBuffer[8], guidBuffer[9], guidBuffer[10], guidBuffer[11], guidBuffer[12], guidBuffer[13], guidBuffer[14], guidBuffer[15]
                });
            }
            else
            {
                return new Guid(bytes);
            }
        }
    }
}
