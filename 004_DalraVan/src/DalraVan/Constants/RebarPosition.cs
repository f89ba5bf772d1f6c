namespace DalraVan.Constants
{
    /// <summary>
    /// Implicit values: Bottom is 0, Top is 1 and Middle is 2.
    /// </summary>
    public enum RebarPosition
    {
        Bottom,
        Top,
        Middle,
    }
}
