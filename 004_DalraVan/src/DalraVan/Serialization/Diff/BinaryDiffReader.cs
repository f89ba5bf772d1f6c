/*
 * Decodes attribute values from a binary stream, choosing the layout from the attribute's declared
 * value type and wrapping the value in the matching attribute proxy. GetObjDesc reads an Int32
 * type ID and resolves it through the schema, so an object's type ID is read before its
 * attributes. Array types are an Int32 count followed by that many elements. PNG data is a count
 * of raw bytes, clamped to what a seekable stream still holds.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace DalraVan.Serialization.Diff
{
	public class BinaryDiffReader : IDiffReader
	{
		private BinaryReader reader;
		public BinaryReader Reader => reader;
		/// <summary>
		/// Callers compare this stream's Position with its Length to tell when the last object has
		/// been read.
		/// </summary>
		public Stream Stream => Reader.BaseStream;

		public BinaryDiffReader( Stream stream, Encoding encoding)
		{
			// ReadString decodes with this encoding after a 7-bit encoded length prefix, so the
			// writer must use the same encoding.
			this.reader = new BinaryReader( stream, encoding);
		}

		public IAttrProxy GetAttr( DynamicAttrDesc attrValueType)
		{
			switch (attrValueType.AttrValueType)
			{
				case AttrValueType.eFLOAT:
					{
						float value = Reader.ReadSingle();
						return new FloatAttr( attrValueType, value);
					}
				case AttrValueType.eFLOATARR:
					{
						List<float> value = new List<float>();
						int length = Reader.ReadInt32();
						// A negative count is not rejected here: the loop never runs and an empty
						// list results.
						for (int i = 0; i < length; i++)
						{
							value.Add( Reader.ReadSingle());
						}
						return new FloatListAttr( attrValueType, value);
					}
				case AttrValueType.eDOUBLE:
					{
						double value = Reader.ReadDouble();
						return new DoubleAttr( attrValueType, value);
					}
				case AttrValueType.eDOUBLEARR:
					{
						List<double> value = new List<double>();
						int length = Reader.ReadInt32();
						for (int i = 0; i < length; i++)
						{
							value.Add( Reader.ReadDouble());
						}
						return new DoubleListAttr( attrValueType, value);
					}
				case AttrValueType.eINT:
					{
						int value = Reader.ReadInt32();
						return new IntAttr( attrValueType, value);
					}
				case AttrValueType.eINTARR:
					{
						List<int> value = new List<int>();
						int length = Reader.ReadInt32();
						for (int i = 0; i < length; i++)
						{
							value.Add( Reader.ReadInt32());
						}
						return new IntListAttr( attrValueType, value);
					}
				case AttrValueType.eSTRING:
					{
						string value = Reader.ReadString();
						return new StringAttr( attrValueType, value);
					}
				case AttrValueType.eSTRINGARR:
					{
						List<string> value = new List<string>();
						int length = Reader.ReadInt32();
						for (int i = 0; i < length; i++)
						{
							value.Add( Reader.ReadString());
						}
						return new StringListAttr( attrValueType, value);
					}
				case AttrValueType.eARGB:
					{
						// The whole ARGB colour is packed into a single Int32.
						Color value = new Color(Reader.ReadInt32());
						return new ColorAttr( attrValueType, value);
					}
				case AttrValueType.eGUID:
					{
						// Each GUID takes 16 bytes in big-endian order, and GuidUtil converts it
						// to a Guid.
						Guid value = GuidUtil.FromBigEndianByteArray(Reader.ReadBytes(16));
						return new GuidAttr( attrValueType, value);
					}
				case AttrValueType.eGUIDARR:
					{
						List<Guid> value = new List<Guid>();
						int length = Reader.ReadInt32();
						for (int i = 0; i < length; i++)
						{
							value.Add(GuidUtil.FromBigEndianByteArray(Reader.ReadBytes(16)));
						}
						return new GuidListAttr( attrValueType, value);
					}
				// Enum arrays share the int array layout and stay as raw ints in an IntListAttr,
				// with no name lookup.
				case AttrValueType.eENUMARR:
					{
						List<int> value = new List<int>();
						int length = Reader.ReadInt32();
						for (int i = 0; i < length; i++)
						{
							value.Add( Reader.ReadInt32());
						}
						return new IntListAttr( attrValueType, value);
					}
				case AttrValueType.ePNG:
					{
						int length = ReadByteCount();
						byte[] value = Reader.ReadBytes( length);
						return new ByteListAttr( attrValueType, value);
					}
				default:
					// Any other type throws, since its byte layout is unknown and the stream
					// cannot be advanced past it.
					throw new ApplicationException("Unhandled attribute value type: " + attrValueType.ToString());
			}
		}

		/// <summary>
		/// Returns the PNG byte count and throws on a negative one; for example, a count of 100
		/// with 40 bytes left in a seekable stream returns 40, while a stream that cannot seek
		/// returns the count unchanged.
		/// </summary>
		private int ReadByteCount()
		{
			int length = Reader.ReadInt32();
			if (length < 0)
			{
				throw new InvalidDataException("Invalid byte array length: " + length);
			}
			if (Stream.CanSeek)
			{
				// Math.Max keeps the remainder at zero if Position is past Length.
				long remaining = Math.Max(0L, Stream.Length - Stream.Position);
				if (length > remaining)
				{
					length = (int) remaining;
				}
			}
			return length;
		}

		public DynamicObjDesc GetObjDesc(DynamicSchema schema)
		{
			int objType = Reader.ReadInt32();
			// An ID missing from the schema makes the dictionary indexer throw.
			return schema.TypeIDtoName[objType];
		}
	}
}
