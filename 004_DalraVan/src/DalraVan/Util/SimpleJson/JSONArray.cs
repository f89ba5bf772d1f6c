using System.Text;

namespace DalraVan.Util.SimpleJson;

/// <summary>
/// JSON array; setting an index past the end appends.
/// </summary>
public class JSONArray : JSONNode
{
    private readonly List<JSONNode> _list = new List<JSONNode>();

    public override JSONNode this[int index]
    {
        // Reading out of range gives a placeholder bound to this array and index, so nothing is
        // added until that placeholder is assigned.
        get => index >= 0 && index < _list.Count ? _list[index] : new JSONLazyCreator(this, index);
        set
        {
            value ??= new JSONNull();
            // Any out-of-range index appends rather than pads: negative or past the end, so
            // setting [5] on a 2-item array stores the value at index 2.
            if (index >= 0 && index < _list.Count) _list[index] = value;
            else _list.Add(value);
        }
    }

    public IEnumerable<JSONNode> Values => _list;

    internal override void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step)
    {
        sb.Append('[');
        for (int i = 0; i < _list.Count; i++)
        {
            if (i > 0) sb.Append(',');
            NewLine(sb, mode, indent + step);
            _list[i].WriteTo(sb, mode, indent + step, step);
        }
        // An empty array writes "[]" even in indent mode.
        if (_list.Count > 0) NewLine(sb, mode, indent);
        sb.Append(']');
    }
}
