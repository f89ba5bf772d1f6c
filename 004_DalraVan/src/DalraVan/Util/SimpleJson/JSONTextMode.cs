namespace DalraVan.Util.SimpleJson;

/// <summary>
/// Chooses whether JSON is written compactly or indented.
/// </summary>
public enum JSONTextMode
{
    // create compact json output (no pretty whitespace)
    Compact,

    // create pretty json output
    Indent
}
