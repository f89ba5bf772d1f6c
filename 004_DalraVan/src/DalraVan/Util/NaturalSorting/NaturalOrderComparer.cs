/*
 * Orders strings so that embedded digit runs compare as numbers, for example "file2" before
 * "file10". Each string is split into alternating text and number pieces, and the two piece
 * sequences are compared by DigitComparer<object>.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

namespace DalraVan.Util.NaturalSorting
{
    public class NaturalOrderComparer : IComparer<string>
    {
        private static NaturalOrderComparer _instance = null;

        private NaturalOrderComparer()
        { }

        public static NaturalOrderComparer Get
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NaturalOrderComparer();
                }
                return _instance;
            }
        }

        private IEnumerable<object> SplitIntoStringsAndNumbers(string str)
        {
            // The capturing group keeps the digit runs in the result, so text sits at even
            // positions and digits at odd ones: "file10" becomes "file", 10, "". A digit run too
            // large for int stays a string.
            return Regex.Split(str, "([0-9]+)")
                .Select(s => { int result; return int.TryParse(s, out result) ? result as object : s; });
        }

        /// <summary>
        /// Trace for "file2" vs "file10": "file" equals "file", then 2 is compared with 10 as ints,
        /// which gives a negative result, so "file2" sorts first.
        /// </summary>
        public int Compare(string x, string y)
        {
            var parts1 = SplitIntoStringsAndNumbers(x);
            var parts2 = SplitIntoStringsAndNumbers(y);

            var result = DigitComparer<object>.Get().Compare(parts1, parts2);
            return result;

        }
    }
}
