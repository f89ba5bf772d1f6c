/*
 * Pairs an attribute descriptor with a scalar or list value, so diff code can compare attributes
 * through IAttrProxy without knowing the value type. ValueEquals only compares proxies of the same
 * generic kind and element type. A scalar never equals a list, and a string proxy never equals an
 * int proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util;

namespace DalraVan.Serialization.Diff.DiffProxy
{
    public class StringAttr : ValueAttrProxy<string>
    {
        public StringAttr(DynamicAttrDesc desc, string value) : base(desc, value)
        {
        }
    }

    public class StringListAttr : ValueListAttrProxy<string>
    {
        public StringListAttr(DynamicAttrDesc desc, IReadOnlyList<string> value) : base(desc, value)
        {
        }
    }

    public abstract class ValueAttrProxy<T> : IAttrProxy where T : IEquatable<T>
    {
        protected ValueAttrProxy(DynamicAttrDesc desc, T value)
        {
            Desc = desc;
            Value = value;
        }

        public DynamicAttrDesc Desc { get; }
        public T Value { get; }
        object IAttrProxy.Value => Value;

        public bool ValueEquals(IAttrProxy other)
        {
            // A mismatched proxy type returns false rather than throwing. If this proxy's own
            // Value is null, the Equals call throws NullReferenceException.
            if (other is ValueAttrProxy<T> otherAsT)
                return Value.Equals(otherAsT.Value);
            return false;
        }

        public override string ToString()
        {
            return Desc.ToString() + " Value= " + Value.ToString();
        }
    }

    public abstract class ValueListAttrProxy<T> : IAttrProxy where T : IEquatable<T>
    {
        protected ValueListAttrProxy(DynamicAttrDesc desc, IReadOnlyList<T> value)
        {
            Desc = desc;
            Value = value;
        }

        public DynamicAttrDesc Desc { get; }
        public IReadOnlyList<T> Value { get; }
        object IAttrProxy.Value => Value;

        public bool ValueEquals(IAttrProxy other)
        {
            if (other is not ValueListAttrProxy<T> otherAsList)
                return false;

            // The count check comes before the element loop, so lists of different length exit
            // early. The comparison then follows order: ["a","b"] and ["b","a"] are unequal.
            if (Value.Count != otherAsList.Value.Count)
                return false;

            for (int i = 0; i < Value.Count; i++)
            {
                if (!Value[i].Equals(otherAsList.Value[i]))
                    return false;
            }

            return true;
        }
    }
}
