/*
 * Holds a file's schema: its version, the map from type ID to object description that readers use
 * to decode each object, enum tables, and optional JSON metadata.
 */
using System;
using System.Collections.Generic;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util;
using DalraVan.Util.SimpleJson;

namespace DalraVan.Serialization.Diff
{
	public class DynamicSchema
	{
		public ElroFenVersion Version { get; }
		public Dictionary<int, DynamicObjDesc> TypeIDtoName { get; } = new Dictionary<int, DynamicObjDesc>();
		public Dictionary<string, Dictionary<int, string>> EnumTable { get; private set; } = new Dictionary<string, Dictionary<int, string>>();

		public DynamicSchema( ElroFenVersion version, JSONNode metadata = null)
		{
			Version = version;
			Metadata = metadata;
		}

		public JSONNode Metadata { get; }
	}


}
