namespace DalraVan.CsMath
{
    /// <summary>
    /// A ratio such as a position along a link (0 at one end, 1 at the other); converts to and
    /// from double without a range check.
    /// </summary>
    public readonly struct UnitRatio
    {
        private readonly double _value;

        private UnitRatio(double value)
        {
            _value = value;
        }

        public static implicit operator UnitRatio(double value) => new UnitRatio(value);

        public static implicit operator double(UnitRatio ratio) => ratio._value;
    }
}
