namespace DalraVan.Constants
{
    /// <summary>
    /// Implicit values: Bottom is 0 and Top is 1.
    /// </summary>
    public enum RebarPosition
    {
        Bottom,
        Top,
    }
}
