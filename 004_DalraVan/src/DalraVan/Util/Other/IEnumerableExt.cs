/*
 * Wraps one item as a one-element sequence, for example 5.Yield() gives {5}. A null item still
 * yields one null element.
 */
using System.Collections.Generic;

namespace DalraVan.Util.Other
{
    public static class IEnumerableExt
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }
    }
}
