/*
 * Reads attribute values back from a binary stream one attribute at a time, choosing the decoding
 * from each descriptor's AttrValueType and converting between numeric kinds when the stored type
 * differs from the one asked for. Scalar getters read a fixed-width or length-prefixed value. List
 * getters read an Int32 count and then call the matching scalar getter once per element with the
 * descriptor's single-item version. Object references are looked up in DeserializationContext,
 * which must already hold every object a reference may point to, and misses are collected in
 * NotFoundReferences. Enum codes are mapped through tables built from the schema's named enum
 * tables or from fixed per-attribute tables, and ConsumeAttr skips an attribute without decoding
 * it so that the next read still starts at the right byte.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalraVan.Serialization
{
    internal class CSDBBinaryReader : BinaryDiffReader, ICSDBReader
    {
        /// <summary>
        /// GetObject appends the GUID of each reference it could not find. Entries pile up across
        /// all reads of this reader, so the same GUID can appear more than once.
        /// </summary>
        public List<Guid> NotFoundReferences { get; set; } = new List<Guid>();

        /// <summary>
        /// Per enum type, stored integer code to program value from the schema's named table. The
        /// map is built on the first GetEnum call for a type and reused for every later attribute
        /// of that type.
        /// </summary>
        private Dictionary<Type, Dictionary<int, Enum>> enumValCache = new Dictionary<Type, Dictionary<int, Enum>>();
        /// <summary>
        /// Schema enum tables by name: each inner map goes from an enum member name to the integer
        /// code stored in the stream. GetEnum picks a table by the attribute's EnumType.
        /// </summary>
        private IReadOnlyDictionary<string, IReadOnlyDictionary<string, int>> EnumContext { get; } = new Dictionary<string, IReadOnlyDictionary<string, int>>();
        /// <summary>
        /// Maps a GUID to an object that has already been read. GetObject only looks objects up
        /// here and never adds them, so the caller must fill this map before references are read.
        /// </summary>
        public Dictionary<Guid, IModelObject> DeserializationContext { get; set; } = new Dictionary<Guid, IModelObject>();

        public CSDBBinaryReader(Stream stream, IReadOnlyDictionary<string, IReadOnlyDictionary<string, int>> enumContext)
            : base(stream, ElroFenFile.BinaryEncoding)
        {
            // The tables passed in replace the empty default, so GetEnum sees the schema's tables
            // from the first read on.
            EnumContext = enumContext;
        }

        /// <summary>
        /// Returns a double whatever numeric kind was stored: Int32 and Single widen without loss,
        /// and a string is parsed with double.TryParse, which uses the current culture. An
        /// unparsable string raises ArgumentException, and types with no conversion, such as eGUID,
        /// throw before any byte is read, leaving the position unchanged.
        /// </summary>
        public double GetDouble(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType == AttrValueType.eINT)
            {
                return Reader.ReadInt32();
            }
            if (attr.AttrValueType == AttrValueType.eFLOAT)
            {
                return Reader.ReadSingle();
            }
            if (attr.AttrValueType == AttrValueType.eDOUBLE)
            {
                return Reader.ReadDouble();
            }
            if (attr.AttrValueType == AttrValueType.eSTRING)
            {
                string str = Reader.ReadString();
                if (!(double.TryParse(str, out double num))) throw new ArgumentException("Could not parse double from string provided by stream: " + str);
                return num;
            }

            throw new NotImplementedException(attr.ToString());
        }

        /// <summary>
        /// Uses the same conversions as GetDouble but returns a float, so a stored double is
        /// narrowed: 0.1 comes back as the nearest float, about 0.100000001.
        /// </summary>
        public float GetFloat(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType == AttrValueType.eINT)
            {
                return Reader.ReadInt32();
            }
            if (attr.AttrValueType == AttrValueType.eFLOAT)
            {
                return Reader.ReadSingle();
            }
            if (attr.AttrValueType == AttrValueType.eDOUBLE)
            {
                return (float) Reader.ReadDouble();
            }
            if (attr.AttrValueType == AttrValueType.eSTRING)
            {
                string str = Reader.ReadString();
                if (!(float.TryParse(str, out float num))) throw new ArgumentException("Could not parse float from string provided by stream: " + str);
                return num;
            }

            throw new NotImplementedException(attr.ToString());
        }

        /// <summary>
        /// A GUID is stored either as text or as 16 raw bytes in big-endian order, which GuidUtil
        /// turns back into a Guid. An empty string maps to Guid.Empty instead of failing to parse.
        /// </summary>
        public Guid GetGuid(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType == AttrValueType.eSTRING)
            {
                string str = Reader.ReadString();
                if (str == "") return Guid.Empty;
                if (!(Guid.TryParse(str, out Guid guid))) throw new ArgumentException("Could not parse float from string provided by stream: " + str);
                return guid;
            }
            else if (attr.AttrValueType == AttrValueType.eGUID)
            {
                return GuidUtil.FromBigEndianByteArray(Reader.ReadBytes(16));
            }
            throw new NotImplementedException(attr.ToString());
        }

        /// <summary>
        /// A color is one packed 32-bit ARGB integer, the same value DBBinaryWriter writes from
        /// Color.ARGB.
        /// </summary>
        public Color GetColor(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType == AttrValueType.eARGB)
            {
                return new Color(Reader.ReadInt32());
            }
            throw new NotImplementedException(attr.ToString());
        }

        /// <summary>
        /// Floating values are cast, which drops the fraction toward zero: a stored 2.9 gives 2 and
        /// -2.9 gives -2. Strings are not accepted here, unlike in GetDouble and GetFloat.
        /// </summary>
        public int GetInt32(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType == AttrValueType.eINT)
            {
                return Reader.ReadInt32();
            }
            else if (attr.AttrValueType == AttrValueType.eFLOAT)
            {
                return (int) Reader.ReadSingle();
            }
            else if (attr.AttrValueType == AttrValueType.eDOUBLE)
            {
                return (int) Reader.ReadDouble();
            }

            throw new NotImplementedException(attr.ToString());
        }

        /// <summary>
        /// Reads a 16-byte big-endian GUID and resolves it in DeserializationContext. Guid.Empty
        /// means no reference and yields null with no error report. A GUID that is not in the
        /// context is added to NotFoundReferences and reported, and one that points to an object of
        /// another type is reported as the wrong type; both cases return null. The 16 bytes are
        /// consumed in every case, so the stream stays aligned for the next attribute.
        /// </summary>
        public T GetObject<T>(DynamicAttrDesc attr, IErrorHandler errorHandler) where T : class, IModelObject
        {
            if (attr.AttrValueType != AttrValueType.eGUID) throw new NotImplementedException(attr.ToString());

            Guid guid = GuidUtil.FromBigEndianByteArray(Reader.ReadBytes(16));
            if (guid == Guid.Empty) return null;

            if (!DeserializationContext.TryGetValue(guid, out IModelObject obj))
            {
                NotFoundReferences.Add(guid);
                errorHandler.RefObjNotFound<T>(attr, guid);
            }
            else if (obj is T tobj)
            {
                return tobj;
            }
            else errorHandler.RefObjIncorrectType<T>(attr, obj.GetType(), guid);
            return null;
        }

        /// <summary>
        /// Only a stored 1 counts as true, so 0, 2 and -1 all read as false. DBBinaryWriter writes
        /// 1 or 0.
        /// </summary>
        public bool GetBool(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType != AttrValueType.eINT) throw new NotImplementedException(attr.AttrValueType.ToString());
            return Reader.ReadInt32() == 1;
        }

        /// <summary>
        /// An image is an Int32 byte count followed by that many raw bytes. A count of zero or
        /// below throws instead of giving an empty array.
        /// </summary>
        public byte[] GetImage(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType != AttrValueType.ePNG) throw new NotImplementedException(attr.AttrValueType.ToString());

            int imageLength = Reader.ReadInt32();
            if (imageLength <= 0) throw new Exception("0 Size image stream.");

            // If the stream ends early, BinaryReader.ReadBytes returns fewer bytes than the count
            // rather than throwing.
            using (MemoryStream ms = new MemoryStream(Reader.ReadBytes(imageLength)))
            {
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads an Int32 code and maps it to a member of T. A code with no entry yields
        /// defaultValue when one is given; otherwise the code is reported and default(T) is
        /// returned.
        /// </summary>
        public T GetEnum<T>(DynamicAttrDesc attr, IErrorHandler errorHandler, Enum defaultValue = null) where T : struct, Enum
        {
            if (attr.AttrValueType != AttrValueType.eINT)
                throw new NotImplementedException(attr.AttrValueType.ToString());
            int enumIndex = Reader.ReadInt32();
            // The fixed tables depend on the attribute, not only on T, so they are built per read
            // and kept out of the cache.
            if (attr.EnumType == "")
            {
                var fixedValues = new Dictionary<int, Enum>();
                FillEnumValues(attr, fixedValues);
                if (fixedValues.TryGetValue(enumIndex, out Enum fixedResult)) return (T) fixedResult;
                if (defaultValue != null) return (T) defaultValue;
                errorHandler.NoEnumValueDefinitionInSchema<T>(attr, enumIndex);
                return default(T);
            }
            // The map for T is filled only on the first call for T, so names without a match are
            // reported once per reader. Two schema names with the same code make Dictionary.Add
            // throw.
            if (!enumValCache.ContainsKey(typeof(T)))
            {
                enumValCache.Add(typeof(T), new Dictionary<int, Enum>());

                if (attr.EnumType == "")
                {
                    FillEnumValues(attr, enumValCache[typeof(T)]);
                }
                else
                {
                    var enumValues = EnumContext[attr.EnumType];
                    foreach (var kvp in enumValues)
                    {
                        // Each schema name is tried first as a plain member name of T and then
                        // through EnumRemap; names that match neither are reported and left out.
                        // For example, if the table maps "Local" to 1 and T has a member Local, a
                        // stored 1 later reads as T.Local.
                        if (Enum.TryParse(kvp.Key, out T val))
                        {
                            enumValCache[typeof(T)].Add(kvp.Value, val);
                            continue;
                        }
                        if (EnumRemap.TryParseWithRemap(kvp.Key, out T valWithRemap))
                        {
                            enumValCache[typeof(T)].Add(kvp.Value, valWithRemap);
                            continue;
                        }
                        errorHandler.NoCorrespondingEnumFound<T>(attr, kvp.Key);
                    }
                }
            }
            if (enumValCache[typeof(T)].TryGetValue(enumIndex, out Enum result)) return (T) result;
            if (defaultValue != null) return (T) defaultValue;
            errorHandler.NoEnumValueDefinitionInSchema<T>(attr, enumIndex);
            return default(T);
        }

        /// <summary>
        /// Fixed code tables, chosen by attribute name, for attributes whose schema gives no enum
        /// table name. The direction tables have no entry for 2, so a stored 2 ends in defaultValue
        /// or in an error report in GetEnum. Attributes not listed leave the map empty, so every
        /// code they store ends the same way.
        /// </summary>
        private void FillEnumValues(DynamicAttrDesc attr, Dictionary<int, Enum> valuesDictionary)
        {
            switch (attr.AttributeName)
            {
                case AttributeName.NODEFORCE_DirType:
                case AttributeName.SUPPORT_POINT_DirType:
                case AttributeName.SUPPORT_EDGE_DirType:
                case AttributeName.SUPPORT_PLATE_DirType:
                    valuesDictionary.Add(0, Constants.eDirectionType.Global);
                    valuesDictionary.Add(1, Constants.eDirectionType.Local);
                    valuesDictionary.Add(3, Constants.eDirectionType.UserCoordSys);
                    break;

                case AttributeName.LOADTRANSSURF_BeamDefType:
                    valuesDictionary.Add(0, Constants.eBeamDefType.BySelection);
                    valuesDictionary.Add(1, Constants.eBeamDefType.ByPlane);
                    break;
                case AttributeName.MEMBERFORCE_DirType:
                    valuesDictionary.Add(0, Constants.eDirectionType.Global);
                    valuesDictionary.Add(1, Constants.eDirectionType.Local);
                    valuesDictionary.Add(3, Constants.eDirectionType.UserCoordSys);
                    valuesDictionary.Add(4, Constants.eDirectionType.Projected);
                    valuesDictionary.Add(5, Constants.eDirectionType.Bracing);
                    break;

                case AttributeName.PLATEFORCE_DirType:
                    valuesDictionary.Add(0, Constants.eDirectionType.Global);
                    valuesDictionary.Add(1, Constants.eDirectionType.Local);
                    valuesDictionary.Add(3, Constants.eDirectionType.UserCoordSys);
                    valuesDictionary.Add(4, Constants.eDirectionType.Projected);
                    valuesDictionary.Add(5, Constants.eDirectionType.Bracing);
                    break;

                case AttributeName.SURFWINDFORCE_FrictionDir:
                    valuesDictionary.Add(0, Constants.eFrictionDir.X);
                    valuesDictionary.Add(1, Constants.eFrictionDir.Y);
                    break;

                case AttributeName.LONGITUDINAL_REBAR_Position:
                    valuesDictionary.Add(0, Constants.RebarPosition.Bottom);
                    valuesDictionary.Add(1, Constants.RebarPosition.Top);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// ReadString reads BinaryWriter's 7-bit encoded byte-count prefix and then the characters
        /// in the reader's encoding.
        /// </summary>
        public string GetString(DynamicAttrDesc attr)
        {
            if (attr.AttrValueType != AttrValueType.eSTRING)
            {
                throw new NotImplementedException(attr.ToString());
            }
            return Reader.ReadString();
        }

        /// <summary>
        /// A list is an Int32 count followed by its elements. Each element goes through GetInt32
        /// with attr.GetSingleItemVersion(), so the element descriptor's value type decides how it
        /// is decoded. A count of zero or below calls add no times.
        /// </summary>
        public void GetInt32List(DynamicAttrDesc attr, Action<int> add)
        {
            if (attr.AttrValueType != AttrValueType.eINTARR)
            {
                throw new NotImplementedException(attr.ToString());
            }
            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                add(GetInt32(attr.GetSingleItemVersion()));
            }
        }

        /// <summary>
        /// The count is read without checking attr's value type; each element's type check and
        /// conversion happen in GetFloat.
        /// </summary>
        public void GetFloatList(DynamicAttrDesc attr, Action<float> add)
        {
            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                add(GetFloat(attr.GetSingleItemVersion()));
            }
        }

        /// <summary>
        /// Same layout as GetFloatList, with each element converted by GetDouble.
        /// </summary>
        public void GetDoubleList(DynamicAttrDesc attr, Action<double> add)
        {
            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                add(GetDouble(attr.GetSingleItemVersion()));
            }
        }

        /// <summary>
        /// Each element goes through GetEnum, so the map for T is built on the first element, and
        /// defaultValue and error reporting apply to each element separately.
        /// </summary>
        public void GetEnumList<T>(DynamicAttrDesc attr, Action<T> add, IErrorHandler errorHandler, Enum defaultValue = null) where T : struct, Enum
        {
            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                add(GetEnum<T>(attr.GetSingleItemVersion(), errorHandler, defaultValue));
            }
        }

        public void GetStringList(DynamicAttrDesc attr, Action<string> add)
        {
            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                add(GetString(attr.GetSingleItemVersion()));
            }
        }

        /// <summary>
        /// Elements that cannot be resolved are still passed to add as null, so the list keeps one
        /// entry per stored GUID.
        /// </summary>
        public void GetObjectList<T>(DynamicAttrDesc attr, Action<T> add, IErrorHandler errorHandler) where T : class, IModelObject
        {
            if (attr.AttrValueType != AttrValueType.eGUIDARR) throw new NotImplementedException(attr.ToString());

            int length = Reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                T obj = GetObject<T>(attr.GetSingleItemVersion(), errorHandler);

                add(obj);
            }
        }

        /// <summary>
        /// Moves past one attribute without decoding it, using the width each value type has in
        /// this layout: 4 bytes for Int32, float and ARGB, 8 for a double, 16 for a GUID, and, for
        /// arrays, count times that width after the Int32 count is read. For example, an eDOUBLEARR
        /// with count 3 moves 4 bytes for the count plus 24 for the items. Setting Position needs a
        /// seekable stream.
        /// </summary>
        public void ConsumeAttr(DynamicAttrDesc attr)
        {
            switch (attr.AttrValueType)
            {
                case AttrValueType.eINT:
                case AttrValueType.eFLOAT:
                case AttrValueType.eARGB:
                    Reader.BaseStream.Position += 4;
                    break;

                // Enum arrays take 4 bytes per item because each enum is stored as an Int32.
                case AttrValueType.eINTARR:
                case AttrValueType.eENUMARR:
                case AttrValueType.eFLOATARR:
                    int lenInt = Reader.ReadInt32();
                    Reader.BaseStream.Position += lenInt * 4;
                    break;

                case AttrValueType.eDOUBLE:
                    Reader.BaseStream.Position += 8;
                    break;

                case AttrValueType.eDOUBLEARR:
                    int lenDouble = Reader.ReadInt32();
                    Reader.BaseStream.Position += lenDouble * 8;
                    break;

                // A string has no fixed width, so it is read and thrown away to move past its
                // prefix and characters.
                case AttrValueType.eSTRING:
                    Reader.ReadString();
                    break;

                case AttrValueType.eSTRINGARR:
                    for (int length = Reader.ReadInt32(); length > 0; length--)
                    {
                        Reader.ReadString();
                    }
                    break;

                case AttrValueType.eGUID:
                    Reader.BaseStream.Position += 16;
                    break;

                case AttrValueType.eGUIDARR:
                    int lenGuid = Reader.ReadInt32();
                    Reader.BaseStream.Position += lenGuid * 16;
                    break;

                // An image is skipped by its Int32 byte count, with no per-item width.
                case AttrValueType.ePNG:
                    int lenBytes = Reader.ReadInt32();
                    Reader.BaseStream.Position += lenBytes;
                    break;

                default:
                    throw new NotImplementedException("AttrValueType reading not implemented in ConsumeAttr: " + attr.AttrValueType.ToString());
            }
        }

        /// <summary>
        /// Each element is decoded by GetGuid, so the single-item descriptor decides between the
        /// text form and the 16-byte form.
        /// </summary>
        public void GetGuidList(DynamicAttrDesc attr, Action<Guid> add)
        {
            if (attr.AttrValueType == AttrValueType.eGUIDARR)
            {
                int length = Reader.ReadInt32();
                for (int i = 0; i < length; i++)
                {
                    add(GetGuid(attr.GetSingleItemVersion()));
                }
            }
            else
            {
                throw new NotImplementedException(attr.ToString());
            }
        }

        /// <summary>
        /// Forwards the descriptor to the inherited GetAttr and returns its proxy as is.
        /// </summary>
        public IAttrProxy GetDynamicAttr(DynamicAttrDesc attrValueType)
        {
            return GetAttr(attrValueType);
        }
    }
}
