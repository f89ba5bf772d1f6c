// Stands in for GH_IO.dll (GH_IO.Serialization): the chunked archive that GH_ISerializable.Write/Read fill and read back,
// held in memory and saved as plain XML.
using System.Globalization;
using System.Xml.Linq;

namespace GH_IO
{
	/// <summary>An object that writes its state into a chunk and reads it back.</summary>
	public interface GH_ISerializable
	{
		bool Write(Serialization.GH_IWriter writer);
		bool Read(Serialization.GH_IReader reader);
	}
}

namespace GH_IO.Serialization
{
	public interface GH_IWriter
	{
		void SetString(string item_name, string item_value);
		void SetBoolean(string item_name, bool item_value);
		void SetDouble(string item_name, double item_value);
		void SetInt32(string item_name, int item_value);
		void SetGuid(string item_name, Guid item_value);
		GH_IWriter CreateChunk(string name, int index);
	}

	public interface GH_IReader
	{
		bool TryGetString(string item_name, ref string value);
		bool TryGetBoolean(string item_name, ref bool value);
		bool TryGetDouble(string item_name, ref double value);
		bool TryGetInt32(string item_name, ref int value);
		bool TryGetGuid(string item_name, ref Guid value);
		GH_IReader FindChunk(string name, int index);
	}

	/// <summary>A named chunk of items (kept as invariant text) and child chunks.</summary>
	public class GH_Chunk : GH_IWriter, GH_IReader
	{
		private readonly Dictionary<string, string> _items = new();
		private readonly Dictionary<string, GH_Chunk> _chunks = new();

		public GH_Chunk(string name) { Name = name; }
		public string Name { get; }

		public void SetString(string item_name, string item_value) => _items[item_name] = item_value;
		public void SetBoolean(string item_name, bool item_value) => _items[item_name] = item_value ? "true" : "false";
		public void SetDouble(string item_name, double item_value) => _items[item_name] = item_value.ToString("R", CultureInfo.InvariantCulture);
		public void SetInt32(string item_name, int item_value) => _items[item_name] = item_value.ToString(CultureInfo.InvariantCulture);
		public void SetGuid(string item_name, Guid item_value) => _items[item_name] = item_value.ToString();

		public GH_IWriter CreateChunk(string name, int index) => _chunks[Key(name, index)] = new GH_Chunk(name);
		public GH_IReader FindChunk(string name, int index) => _chunks.TryGetValue(Key(name, index), out var chunk) ? chunk : null;
		private static string Key(string name, int index) => name + "|" + index.ToString(CultureInfo.InvariantCulture);

		public bool TryGetString(string item_name, ref string value) => TryGet(item_name, s => s, ref value);
		public bool TryGetBoolean(string item_name, ref bool value) => TryGet(item_name, s => s == "true", ref value);
		public bool TryGetDouble(string item_name, ref double value) => TryGet(item_name, s => double.Parse(s, CultureInfo.InvariantCulture), ref value);
		public bool TryGetInt32(string item_name, ref int value) => TryGet(item_name, s => int.Parse(s, CultureInfo.InvariantCulture), ref value);
		public bool TryGetGuid(string item_name, ref Guid value) => TryGet(item_name, Guid.Parse, ref value);

		private bool TryGet<T>(string item_name, Func<string, T> parse, ref T value)
		{
			if (!_items.TryGetValue(item_name, out var text)) return false;
			value = parse(text);
			return true;
		}

		internal XElement ToXml() => new XElement("chunk", new XAttribute("name", Name),
			_items.Select(i => new XElement("item", new XAttribute("name", i.Key), i.Value)),
			_chunks.Select(c => { var x = c.Value.ToXml(); x.Add(new XAttribute("key", c.Key)); return x; }));

		internal static GH_Chunk FromXml(XElement x)
		{
			var chunk = new GH_Chunk((string)x.Attribute("name"));
			foreach (var item in x.Elements("item")) chunk._items[(string)item.Attribute("name")] = item.Value;
			foreach (var child in x.Elements("chunk")) chunk._chunks[(string)child.Attribute("key")] = FromXml(child);
			return chunk;
		}
	}

	/// <summary>A document of chunks: objects are appended and extracted by name, and the whole is kept as XML text.</summary>
	public class GH_Archive
	{
		private GH_Chunk _root = new GH_Chunk("Archive");

		public bool AppendObject(GH_ISerializable obj, string name) => obj.Write(_root.CreateChunk(name, 0));

		public bool ExtractObject(GH_ISerializable obj, string name)
		{
			var chunk = _root.FindChunk(name, 0);
			return chunk != null && obj.Read(chunk);
		}

		/// <summary>
		/// This stub's XML is its own chunk and item layout, unlike the archive format GH_IO
		/// writes, so text from one does not load in the other.
		/// </summary>
		public string Serialize_Xml() => new XDocument(_root.ToXml()).ToString();

		public bool Deserialize_Xml(string xml)
		{
			_root = GH_Chunk.FromXml(XDocument.Parse(xml).Root);
			return true;
		}
	}
}
