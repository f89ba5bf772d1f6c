using System.Text;

namespace DalraVan.Util.SimpleJson;

/// <summary>
/// JSON object; keys are written in the order they were first added.
/// </summary>
public class JSONObject : JSONNode
{
    private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

    public override JSONNode this[string key]
    {
        // A missing key gives a placeholder that adds the key only when assigned. Use HasKey to
        // test for presence.
        get => _dict.TryGetValue(key, out var node) ? node : new JSONLazyCreator(this, key);
        // Null is stored as JSONNull so WriteTo never meets a null value.
        set => _dict[key] = value ?? new JSONNull();
    }

    public void Add(string key, JSONNode value) => this[key] = value;

    public override bool HasKey(string key) => _dict.ContainsKey(key);

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step)
    {
        sb.Append('{');
        bool first = true;
        foreach (var kv in _dict)
        {
            if (!first) sb.Append(',');
            first = false;
            NewLine(sb, mode, indent + step);
            WriteString(sb, kv.Key);
            // The space after the colon is written only in indent mode.
            sb.Append(mode == JSONTextMode.Indent ? ": " : ":");
            kv.Value.WriteTo(sb, mode, indent + step, step);
        }
        // An empty object writes "{}" even in indent mode.
        if (!first) NewLine(sb, mode, indent);
        sb.Append('}');
    }
}
