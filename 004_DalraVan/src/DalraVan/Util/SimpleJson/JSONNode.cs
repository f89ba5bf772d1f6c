using System.Globalization;
using System.Text;

namespace DalraVan.Util.SimpleJson;

/// <summary>
/// Base of the JSON tree. Reading a missing key or index of an object or array gives a placeholder
/// that joins the tree once something is assigned to it, so nested paths are written in one go.
/// </summary>
public abstract class JSONNode
{
    /// <summary>
    /// Scalar nodes read null here and drop writes; only objects and arrays give placeholders.
    /// </summary>
    public virtual JSONNode this[string key] { get => null; set { } }
    public virtual JSONNode this[int index] { get => null; set { } }

    public virtual bool HasKey(string key) => false;

    /// <summary>
    /// Scalar text of the node; null for objects, arrays, null and missing nodes.
    /// </summary>
    internal virtual string Value => null;

    /// <summary>
    /// Parses as an invariant double, then truncates toward zero: "3.9" gives 3, "-3.9" gives -3.
    /// Non-numeric text, objects and arrays give 0.
    /// </summary>
    public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;

    /// <summary>
    /// Any node that is not an array gives null.
    /// </summary>
    public virtual JSONArray AsArray => this as JSONArray;

    /// <summary>
    /// A null string becomes JSONNull, so assigning a null string writes null rather than removing
    /// the key.
    /// </summary>
    public static implicit operator JSONNode(string s) => s is null ? new JSONNull() : new JSONString(s);
    public static implicit operator JSONNode(int i) => new JSONNumber(i);
    public static implicit operator JSONNode(bool b) => new JSONBool(b);
    /// <summary>
    /// Objects and arrays convert to null here, not to their JSON text; use ToString for that.
    /// </summary>
    public static implicit operator string(JSONNode n) => n?.Value;
    public static implicit operator int(JSONNode n) => n is null ? 0 : n.AsInt;

    public override string ToString() => Write(JSONTextMode.Compact, 0);

    /// <summary>
    /// The argument is the step per nesting level, not a starting indent: ToString(2) puts
    /// first-level members two spaces in.
    /// </summary>
    public string ToString(int indent) => Write(JSONTextMode.Indent, indent);

    private string Write(JSONTextMode mode, int step)
    {
        var sb = new StringBuilder();
        WriteTo(sb, mode, 0, step);
        return sb.ToString();
    }

    internal abstract void WriteTo(StringBuilder sb, JSONTextMode mode, int indent, int step);

    internal static void NewLine(StringBuilder sb, JSONTextMode mode, int indent)
    {
        if (mode == JSONTextMode.Indent) sb.Append('\n').Append(' ', indent);
    }

    internal static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    /// <summary>
    /// The whole text must hold one value. Trailing non-whitespace throws, and so does empty or
    /// whitespace-only text.
    /// </summary>
    public static JSONNode Parse(string json)
    {
        int i = 0;
        JSONNode root = ParseValue(json, ref i);
        SkipWhiteSpace(json, ref i);
        if (i < json.Length) throw Error(json, i);
        return root;
    }

    private static JSONNode ParseValue(string s, ref int i)
    {
        switch (Peek(s, ref i))
        {
            case '{':
                var obj = new JSONObject();
                i++;
                // "{}" is handled before the loop, which demands a quoted key. So a trailing comma
                // as in {"a":1,} throws.
                if (Peek(s, ref i) == '}') { i++; return obj; }
                while (true)
                {
                    if (Peek(s, ref i) != '"') throw Error(s, i);
                    string key = ParseString(s, ref i);
                    if (Peek(s, ref i) != ':') throw Error(s, i);
                    i++;
                    // A repeated key overwrites the earlier value.
                    obj[key] = ParseValue(s, ref i);
                    char c = Peek(s, ref i);
                    i++;
                    if (c == '}') return obj;
                    // i has already moved past the separator, so i - 1 points the error at it.
                    if (c != ',') throw Error(s, i - 1);
                }
            case '[':
                var array = new JSONArray();
                i++;
                if (Peek(s, ref i) == ']') { i++; return array; }
                while (true)
                {
                    // -1 is always out of range, so the setter appends.
                    array[-1] = ParseValue(s, ref i);
                    char c = Peek(s, ref i);
                    i++;
                    if (c == ']') return array;
                    if (c != ',') throw Error(s, i - 1);
                }
            case '"':
                return new JSONString(ParseString(s, ref i));
            default:
                int start = i;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
                string token = s.Substring(start, i - start);
                if (token == "true") return new JSONBool(true);
                if (token == "false") return new JSONBool(false);
                if (token == "null") return new JSONNull();
                if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                    return new JSONNumber(d);
                // An empty token, e.g. a stray ',' or ']', throws here.
                throw Error(s, start);
        }
    }

    private static string ParseString(string s, ref int i)
    {
        var sb = new StringBuilder();
        for (i++; i < s.Length; i++)
        {
            char c = s[i];
            // Steps past the closing quote so the caller resumes after the string.
            if (c == '"') { i++; return sb.ToString(); }
            if (c != '\\') { sb.Append(c); continue; }
            if (++i >= s.Length) break;
            switch (s[i])
            {
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'u':
                    // Positions i+1 to i+4 must exist. Each escape adds one UTF-16 unit, so a
                    // surrogate pair needs two escapes.
                    if (i + 4 >= s.Length || !int.TryParse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int u))
                        throw Error(s, i);
                    sb.Append((char)u);
                    // Leaves i on the last hex digit; the loop's i++ moves past it.
                    i += 4;
                    break;
                // Unknown escapes keep the escaped character: \/ gives /, \q gives q.
                default: sb.Append(s[i]); break;
            }
        }
        // Reached when the closing quote is missing or the text ends after a backslash.
        throw Error(s, i);
    }

    private static void SkipWhiteSpace(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
    }

    /// <summary>
    /// Throws at end of text instead of returning a sentinel, so callers never read past the end.
    /// </summary>
    private static char Peek(string s, ref int i)
    {
        SkipWhiteSpace(s, ref i);
        if (i >= s.Length) throw Error(s, i);
        return s[i];
    }

    private static FormatException Error(string s, int i) =>
        new FormatException(i < s.Length ? $"Unexpected '{s[i]}' at position {i} in JSON." : "Unexpected end of JSON.");
}
