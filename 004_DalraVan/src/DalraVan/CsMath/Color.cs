/*
 * Packs a 32-bit ARGB colour into one int, with alpha in the top byte and blue in the lowest byte.
 */
using System;

namespace DalraVan.CsMath
{
    public readonly struct Color : IEquatable<Color>
    {
        private readonly int _value;

        public int ARGB => _value;

        public byte A => (byte)(_value >> 24);

        public byte R => (byte)(_value >> 16);

        public byte G => (byte)(_value >> 8);

        public byte B => (byte)_value;

        public Color(int argb)
        {
            _value = argb;
        }

        public Color(byte a, byte r, byte g, byte b)
        {
            // Red packs to 0xFFFF0000, which is negative as an int; the byte getters still read
            // back 255, 255, 0, 0.
            _value = (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// Black is 0, so its alpha is 0 as well.
        /// </summary>
        public static Color Black => new Color(0);

        public static Color Red => new Color(255, 255, 0, 0);

        public static Color Green => new Color(255, 0, 255, 0);

        public override string ToString()
        {
            // Red prints as ARGB:FFFF0000.
            return $"ARGB:{A:X2}{R:X2}{G:X2}{B:X2}";
        }

        public bool Equals(Color other)
        {
            return ARGB == other.ARGB;
        }
    }
}
