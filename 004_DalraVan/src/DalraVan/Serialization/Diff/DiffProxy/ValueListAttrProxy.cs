/*
 * Concrete attribute proxies that tie each value kind to ValueAttrProxy<T> for a single value or
 * ValueListAttrProxy<T> for a list, passing the descriptor and value straight to the base.
 * EnumAttr and EnumListAttr extend the string proxies and also keep the integer enum values.
 * DefaultRules tells values apart by matching on these concrete classes, so the chosen class
 * decides which comparisons apply. For example, AsNumber accepts IntAttr but not ARGBAttr, even
 * though both hold an int.
 */
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;

namespace DalraVan.Serialization.Diff.DiffProxy
{
    /// <summary>
    /// Stores an int exactly as IntAttr does. It is a separate type so that numeric rules, which
    /// match IntAttr, do not treat a colour as a number.
    /// </summary>
    public class ARGBAttr : ValueAttrProxy<int>
    {
        public ARGBAttr(DynamicAttrDesc desc, int value) : base(desc, value)
        {
        }
    }

    public class ARGBListAttr : ValueListAttrProxy<int>
    {
        public ARGBListAttr(DynamicAttrDesc desc, IReadOnlyList<int> value) : base(desc, value)
        {
        }
    }

    /// <summary>
    /// AsNumberList has no case for this type, so the numeric list rules report any byte list as
    /// differing.
    /// </summary>
    public class ByteListAttr : ValueListAttrProxy<byte>
    {
        public ByteListAttr(DynamicAttrDesc desc, IReadOnlyList<byte> value) : base(desc, value)
        {
        }
    }

    public class ColorAttr : ValueAttrProxy<CsMath.Color>
    {
        public ColorAttr(DynamicAttrDesc desc, CsMath.Color value) : base(desc, value)
        {
        }
    }

    public class DoubleAttr : ValueAttrProxy<double>
    {
        public DoubleAttr(DynamicAttrDesc desc, double value) : base(desc, value)
        {
        }
    }

    public class DoubleListAttr : ValueListAttrProxy<double>
    {
        public DoubleListAttr(DynamicAttrDesc desc, IReadOnlyList<double> value) : base(desc, value)
        {
        }
    }

    /// <summary>
    /// Value holds the enum name and EnumValue the integer. EnumEqualsWithRemap compares only the
    /// names.
    /// </summary>
    public class EnumAttr : StringAttr
    {
        public EnumAttr(DynamicAttrDesc desc, string value, int enumValue) : base(desc, value)
        {
            this.EnumValue = enumValue;
        }

        public int EnumValue { get; }
    }

    /// <summary>
    /// Value holds the names and EnumValue the integers, as two separate lists passed in by the
    /// caller.
    /// </summary>
    public class EnumListAttr : StringListAttr
    {
        public EnumListAttr(DynamicAttrDesc desc, IReadOnlyList<string> value, IReadOnlyList<int> enumValue) : base(desc, value)
        {
            this.EnumValue = enumValue;
        }

        public IReadOnlyList<int> EnumValue { get; }
    }

    public class FloatAttr : ValueAttrProxy<float>
    {
        public FloatAttr(DynamicAttrDesc desc, float value) : base(desc, value)
        {
        }
    }

    public class FloatListAttr : ValueListAttrProxy<float>
    {
        public FloatListAttr(DynamicAttrDesc desc, IReadOnlyList<float> value) : base(desc, value)
        {
        }
    }

    public class GuidAttr : ValueAttrProxy<Guid>
    {
        public GuidAttr(DynamicAttrDesc desc, Guid value) : base(desc, value)
        {
        }
    }

    public class GuidListAttr : ValueListAttrProxy<Guid>
    {
        public GuidListAttr(DynamicAttrDesc desc, IReadOnlyList<Guid> value) : base(desc, value)
        {
        }
    }

    public class IntAttr : ValueAttrProxy<int>
    {
        public IntAttr(DynamicAttrDesc desc, int value) : base(desc, value)
        {
        }
    }

    public class IntListAttr : ValueListAttrProxy<int>
    {
        public IntListAttr(DynamicAttrDesc desc, IReadOnlyList<int> value) : base(desc, value)
        {
        }
    }
}
