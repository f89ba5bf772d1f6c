using System.Globalization;
using System.Text;

namespace DalraVan.Util.SimpleJson;

internal class JSONString : JSONNode
{
    private readonly string _value;

    public JSONString(string value) { _value = value; }

    internal override string Value => _value;

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step) => WriteString(sb, _value);
}

/// <summary>
/// JSON number, kept as a double and written with the invariant culture.
/// </summary>
internal class JSONNumber : JSONNode
{
    private readonly double _value;

    public JSONNumber(double value) { _value = value; }

    internal override string Value => _value.ToString("R", CultureInfo.InvariantCulture);

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step) => sb.Append(Value);
}

internal class JSONBool : JSONNode
{
    private readonly bool _value;

    public JSONBool(bool value) { _value = value; }

    internal override string Value => _value ? "true" : "false";

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step) => sb.Append(Value);
}

internal class JSONNull : JSONNode
{
    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step) => sb.Append("null");
}

/// <summary>
/// Stands for a key or index that is not there yet. Assigning through it (or asking it for an
/// array) creates the missing object or array and links it into its parent.
/// </summary>
internal class JSONLazyCreator : JSONNode
{
    private readonly JSONNode _parent;
    private readonly string _key;
    private readonly int _index;

    public JSONLazyCreator(JSONNode parent, string key) { _parent = parent; _key = key; }

    public JSONLazyCreator(JSONNode parent, int index) { _parent = parent; _index = index; }

    private T Set<T>(T node) where T : JSONNode
    {
        if (_key is null) _parent[_index] = node;
        else _parent[_key] = node;
        return node;
    }

    public override JSONNode this[string key]
    {
        get => new JSONLazyCreator(this, key);
        set => Set(new JSONObject())[key] = value;
    }

    public override JSONNode this[int index]
    {
        get => new JSONLazyCreator(this, index);
        set => Set(new JSONArray())[index] = value;
    }

    public override JSONArray AsArray => Set(new JSONArray());

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step) => sb.Append("null");
}
