/*
 * Compares two sequences element by element with the default comparer of T and returns the first
 * nonzero result. If one sequence is a prefix of the other, the shorter one sorts first. Example:
 * [1, 2] vs [1, 3] returns the comparison of 2 with 3, [1, 2] vs [1, 2, 0] gives -1, and two empty
 * sequences give 0. Get creates one shared instance on first use.
 */
using System.Collections.Generic;

namespace DalraVan.Util.NaturalSorting
{
    public class DigitComparer<T> : IComparer<IEnumerable<T>>
    {
        private static DigitComparer<T> _instance = null;
        private IComparer<T> comp;

        public static DigitComparer<T> Get()
        {
            if (_instance == null)
            {
                _instance = new DigitComparer<T>();
            }
            return _instance;
        }

        private DigitComparer()
        {
            comp = Comparer<T>.Default;
        }

        private DigitComparer(IComparer<T> comparer)
        {
            comp = comparer;
        }

        public int Compare(IEnumerable<T> x, IEnumerable<T> y)
        {
            using (var xe = x.GetEnumerator())
            {
                using (var ye = y.GetEnumerator())
                {
                    bool xb, yb;
                    do
                    {
                        xb = xe.MoveNext();
                        yb = ye.MoveNext();
                        // !(xb | yb) is true only when both enumerators run out at the same step,
                        // after all earlier elements compared equal.
                        if (!(xb | yb)) return 0;
                        if (!xb) return -1;
                        if (!yb) return 1;
                        int val = comp.Compare(xe.Current, ye.Current);
                        if (val != 0) return val;
                    } while (true);
                }
            }
        }
    }
}
