using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Diff.Rules;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalraVan.Serialization.Diff
{
	/// <summary>
	/// Splits the objects of two streams by InstanceGuid into pairs found in both, objects only in
	/// A and objects only in B.
	/// </summary>
	public class DiffBasis
	{
		private Dictionary<Guid, KeyValuePair<ObjProxy, ObjProxy>> _common = new Dictionary<Guid, KeyValuePair<ObjProxy, ObjProxy>>();
		private Dictionary<Guid, ObjProxy> _onlyInA = new Dictionary<Guid, ObjProxy>();
		private Dictionary<Guid, ObjProxy> _onlyInB = new Dictionary<Guid, ObjProxy>();
		public IReadOnlyDictionary<Guid, KeyValuePair<ObjProxy, ObjProxy>> Common => _common;
		public IReadOnlyDictionary<Guid, ObjProxy> OnlyInA => _onlyInA;
		public IReadOnlyDictionary<Guid, ObjProxy> OnlyInB => _onlyInB;
		public DynamicSchema ASchema { get; }
		public DynamicSchema BSchema { get; }

		/// <summary>
		/// Constructs a diff ruleset that applies a single rule to all selected attributes of the selected object types.
		/// </summary>
		/// <typeparam name="T">The accepted type of ruleParam.</typeparam>
		/// <param name="aSchema [in]">The schema from stream A</param>
		/// <param name="objFilter [in]">Applies a rule for all object types that match the specified predicate.</param>
		/// <param name="attrFilter [in]">Applies a rule for all attributes that match the specified predicate.</param>
		/// <param name="rule [in]">Rule to apply to the selection of object types and attribute names.</param>
		/// <param name="ruleParam [in]">Parameter for the rule.</param>
		/// <param name="desc [in]">Description of the rule in the diff results.</param>
		/// <param name="diffRules [in|out]">Ruleset to populate. A new ruleset will be created if null.</param>
		/// <param name="attrRemap [in]">Maps a value to from aAttr to bAttr, if different.</param>
		/// <returns></returns>
		public static DiffRules GeneralRule<T>(DynamicSchema aSchema, Func<DynamicObjDesc, bool> objFilter, Func<DynamicAttrDesc, bool> attrFilter, ParametricRule<T> rule, T ruleParam = default, string desc = null, DiffRules diffRules = null, Dictionary<string, string> attrRemap = null)
		{
			// A caller-supplied ruleset is filled in place and returned. A null remap means every
			// B attribute name equals its A name.
			diffRules = diffRules ?? new DiffRules();
			attrRemap = attrRemap ?? new Dictionary<string, string>();
			// Only A's schema is walked, so object types that exist only in B never get a rule.
			foreach (KeyValuePair<int, DynamicObjDesc> pair in aSchema.TypeIDtoName)
			{
				if (objFilter( pair.Value))
				{
					foreach (var attrDesc in pair.Value.AttrDescs)
					{
						if (attrFilter( attrDesc.Value))
						{
							diffRules.AddRule<T>( pair.Value.ObjType, attrDesc.Key, attrRemap.ContainsKey( attrDesc.Key) ? attrRemap[attrDesc.Key] : attrDesc.Key, rule, ruleParam, desc);
						}
					}
				}
			}
			return diffRules;
		}


		/// <summary>
		/// Constructs a diff ruleset that applies the default rule to all attributes except if defined by an instance. See <see cref="DiffRules.AddDefaultRules"/>
		/// </summary>
		/// <param name="aSchema [in]">The schema from stream A</param>
		/// <param name="diffRules [in|out]">Ruleset to apply. A new ruleset will be created if null</param>
		/// <returns></returns>
		public static DiffRules GenerateDefaultDiffRules( DynamicSchema aSchema, DiffRules diffRules = null)
		{
			diffRules = diffRules ?? new DiffRules();
			diffRules.AddDefaultRules(aSchema);
			return diffRules;
		}

		/// <summary>
		/// Rewinds to the start and loops because Stream.Read may return fewer bytes than
		/// requested. Throws EndOfStreamException if the data ends before the buffer is full.
		/// </summary>
		private static void ReadFully(Stream source, byte[] buffer)
		{
			source.Position = 0;
			int offset = 0;
			while (offset < buffer.Length)
			{
				int read = source.Read(buffer, offset, buffer.Length - offset);
				if (read <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += read;
			}
		}

		/// <summary>
		/// Reads and prepares an entire stream to a list of objects that can be accessed by attributes dynamically.
		/// </summary>
		/// <param name="elrofenFile">Source stream</param>
		/// <param name="duplicateGuidHandler">Provides an object behaviour when the same guid is encountered more than once</param>
		/// <param name="nullGuidHandler">Provides an object behavior when the null guid (Guid.EMPTY) is encountered</param>
		/// <returns></returns>
		public static List<ObjProxy> DeserializeToDynamicProxy( Stream elrofenFile, Action<ObjProxy> duplicateGuidHandler = null, Action<ObjProxy> nullGuidHandler = null)
		{
			// Has to do this so it's not locked by the filesystem which causes an error later when PortableZip opens the file
			byte[] streamBytes = new byte[elrofenFile.Length];
			ReadFully(elrofenFile, streamBytes);
			MemoryStream streamCopy = new MemoryStream(streamBytes, false);
			Dictionary<Guid, IModelObject> looseReferenceTable = new Dictionary<Guid, IModelObject>();
			List<ObjProxy> objects = new List<ObjProxy>();

			DBDeSerializer.UnzipElroFen(streamCopy, out DynamicSchema schema, out Stream stream, out string name, out Metadata metadata);
			IDiffReader binReader = new BinaryDiffReader(stream, ElroFenFile.BinaryEncoding);
			// The stream must be consumed exactly to its end. Each object read must finish on an
			// object boundary.
			while (binReader.Stream.Position != binReader.Stream.Length)
			{
				DynamicObjDesc dynamicType = binReader.GetObjDesc( schema);
				ObjProxy current = ObjProxy.InitFromReader( schema, dynamicType, binReader, looseReferenceTable);
				objects.Add( current);
				// The duplicate handler takes priority, so a repeated empty guid reaches only that
				// handler.
				if (looseReferenceTable.ContainsKey( current.InstanceGuid) && duplicateGuidHandler != null)
				{
					duplicateGuidHandler( current);
				}
				else if (current.InstanceGuid == Guid.Empty && nullGuidHandler != null)
				{
					nullGuidHandler( current);
				}
				// This Add runs after either handler and throws ArgumentException if the guid is
				// already in the table.
				looseReferenceTable.Add( current.InstanceGuid, current);
			}
			return objects;
		}

		/// <summary>
		/// Initializes and matches the contents of two streams into A and B respectively.
		/// </summary>
		/// <param name="aSource [in]">A stream to input</param>
		/// <param name="bSource [in]">B stream to input</param>
		public DiffBasis(Stream aSource, Stream bSource)
		{
			// Has to do this so it's not locked by the filesystem which causes an error later when PortableZip opens the file
			byte[] aBytes = new byte[aSource.Length];
			byte[] bBytes = new byte[bSource.Length];
			ReadFully(aSource, aBytes);
			ReadFully(bSource, bBytes);
			MemoryStream aStreamCopy = new MemoryStream(aBytes, false);
			MemoryStream bStreamCopy = new MemoryStream(bBytes, false);

			Dictionary<Guid, IModelObject> A_looseReferenceTable = new Dictionary<Guid, IModelObject>();
			Dictionary<Guid, IModelObject> B_looseReferenceTable = new Dictionary<Guid, IModelObject>();

			DBDeSerializer.UnzipElroFen(aStreamCopy, out DynamicSchema aSchema, out Stream aStream, out string aName, out Metadata aMetadata);
			DBDeSerializer.UnzipElroFen(bStreamCopy, out DynamicSchema bSchema, out Stream bStream, out string bName, out Metadata bMetadata);
			ASchema = aSchema;
			BSchema = bSchema;
			IDiffReader A_binReader = new BinaryDiffReader(aStream, ElroFenFile.BinaryEncoding);
			IDiffReader B_binReader = new BinaryDiffReader(bStream, ElroFenFile.BinaryEncoding);
			// All of A is read first so that B objects can be matched against it. While A loads,
			// Common is still empty, so checking OnlyInA is enough to detect duplicates.
			while (A_binReader.Stream.Position != A_binReader.Stream.Length)
			{
				DynamicObjDesc dynamicType = A_binReader.GetObjDesc(ASchema);
				ObjProxy current = ObjProxy.InitFromReader(ASchema, dynamicType, A_binReader, A_looseReferenceTable);
				if (OnlyInA.ContainsKey(current.InstanceGuid))
				{
					throw new ApplicationException("Error: duplicate instanceGuid in A stream: " + current.InstanceGuid + " for objectType: " + current.Desc.ObjType);
				}
				if (current.InstanceGuid == Guid.Empty)
				{
					throw new ApplicationException("Null instanceGuid in A stream, for object type: " + current.Desc.ObjType);
				}
				_onlyInA.Add(current.InstanceGuid, current);
				A_looseReferenceTable.Add(current.InstanceGuid, current);
			}
			while (B_binReader.Stream.Position < B_binReader.Stream.Length)
			{
				DynamicObjDesc dynamicType = B_binReader.GetObjDesc( BSchema);
				ObjProxy current = ObjProxy.InitFromReader( BSchema, dynamicType, B_binReader, B_looseReferenceTable);
				Guid guid = current.InstanceGuid;
				// A match moves the guid from OnlyInA to Common. A second B object with the same
				// guid then fails the Common check below. Empty guids were rejected in A, so an
				// empty guid from B never matches here.
				if (OnlyInA.ContainsKey(guid))
				{
					_common.Add(guid, new KeyValuePair<ObjProxy, ObjProxy>(OnlyInA[guid], current));
					_onlyInA.Remove(guid);
				}
				else
				{
					if (OnlyInB.ContainsKey(current.InstanceGuid) || Common.ContainsKey(current.InstanceGuid))
					{
						throw new ApplicationException("Error: duplicate instanceGuid in B stream: " + current.InstanceGuid + " for objectType: " + current.Desc.ObjType);
					}
					if (current.InstanceGuid == Guid.Empty)
					{
						throw new ApplicationException("Null instanceGuid in B stream, for object type: " + current.Desc.ObjType);
					}
					_onlyInB.Add( guid, current);
				}
				// Matched and unmatched B objects alike join B's reference table. Duplicates have
				// already thrown before this point.
				B_looseReferenceTable.Add( guid, current);
			}
		}
	}
}
