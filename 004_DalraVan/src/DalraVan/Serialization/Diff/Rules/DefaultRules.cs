/*
 * Builds attribute diff rules and holds the stock comparison functions they wrap. Create binds a
 * ParametricRule to a fixed parameter and attribute names, producing an AttrDiffRule whose
 * predicate returns true when the values count as equal. The predicates first convert proxies
 * through AsNumber, AsNumberList or the enum extractors, which match on concrete proxy classes. A
 * conversion failure makes the predicate return false, so unconvertible values are reported as
 * differences.
 */
using DalraVan.CsMath;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Diff.Rules
{
    public static class DefaultRules
    {
        /// <summary>
        /// Uses one attribute name for both sides and captures ruleParam in the closure. Without
        /// desc, the description is the method name plus the parameter. For example,
        /// NumberEqualsWithTolerance with 0.01 gives "NumberEqualsWithToleranceImpl: 0.01", because
        /// the property returns a delegate to the Impl method.
        /// </summary>
        public static AttrDiffRule Create<T>(string commonAttr, ParametricRule<T> parametricRule, T ruleParam = default, string desc = null)
        {
            return new AttrDiffRule(commonAttr, commonAttr, (a, b) => parametricRule(a, b, ruleParam), desc != null ? desc : $"{parametricRule.Method.Name}: {ruleParam}");
        }

        /// <summary>
        /// Same as above, but a and b may use different attribute names.
        /// </summary>
        public static AttrDiffRule Create<T>(string a_attr, string b_attr, ParametricRule<T> parametricRule, T ruleParam, string desc = null)
        {
            return new AttrDiffRule(a_attr, b_attr, (a, b) => parametricRule(a, b, ruleParam), desc != null ? desc : $"{parametricRule.Method.Name}: {ruleParam}");
        }

        /// <summary>
        /// Ints and floats are widened to double. String values are parsed with double.TryParse.
        /// EnumAttr is a StringAttr, so an enum name is also tried as a number. Any other proxy
        /// returns false with value 0.
        /// </summary>
        public static bool AsNumber(IAttrProxy attr, out double value)
        {
            value = 0.0;

            switch (attr)
            {
                case IntAttr intAttr: value = intAttr.Value; break;
                case FloatAttr floatAttr: value = floatAttr.Value; break;
                case DoubleAttr doubleAttr: value = doubleAttr.Value; break;
                case StringAttr strAttr: { if (double.TryParse(strAttr.Value, out value) == false) { return false; } break; }
                default: return false;
            }

            return true;
        }

        /// <summary>
        /// Int and float lists are converted into new lists. A double list is returned as the
        /// proxy's own list. For string lists, one unparsable item fails the whole list.
        /// EnumListAttr also matches the StringListAttr case.
        /// </summary>
        public static bool AsNumberList(IAttrProxy attr, out IReadOnlyList<double> value)
        {
            value = new List<double>();

            switch (attr)
            {
                case IntListAttr intAttr: value = intAttr.Value.Select(i => (double)i).ToList(); break;
                case FloatListAttr floatAttr: value = floatAttr.Value.Select(i => (double)i).ToList(); break;
                case DoubleListAttr doubleAttr: value = doubleAttr.Value; break;
                case StringListAttr strAttr: { List<double> valueList = new List<double>(); foreach (var item in strAttr.Value) { if (double.TryParse(item, out double doubleVal) == false) { return false; } valueList.Add(doubleVal); } value = valueList; break; }
                default: return false;
            }

            return true;
        }

        /// <summary>
        /// Succeeds only for EnumListAttr and returns the names, not the integers.
        /// </summary>
        public static bool AsEnumStringList(IAttrProxy attrProxy, out IReadOnlyList<string> enumStrList)
        {
            if (attrProxy is EnumListAttr enumListAttr == true)
            {
                enumStrList = enumListAttr.Value;
                return true;
            }

            enumStrList = new List<string>();
            return false;
        }

        /// <summary>
        /// Succeeds only for EnumAttr and returns the name. On failure the result is "".
        /// </summary>
        public static bool AsEnumString(IAttrProxy attrProxy, out string enumStr)
        {
            if (attrProxy is EnumAttr enumAttr == true)
            {
                enumStr = enumAttr.Value;
                return true;
            }

            enumStr = "";
            return false;
        }

        /// <summary>
        /// For single enums, a map entry for a's name replaces a direct comparison. For example,
        /// with map {"Red": "Rouge"}, "Red" against "Rouge" is true, while names without an entry
        /// are compared directly. Lists are compared element by element without the map. A single
        /// value against a list, or non-enum proxies, give false.
        /// </summary>
        public static ParametricRule<Dictionary<string, string>> EnumEqualsWithRemap => EnumEqualsWithRemapImpl;
        public static bool EnumEqualsWithRemapImpl(IAttrProxy a, IAttrProxy b, Dictionary<string, string> a_to_b_enumMap = null)
        {
            string aStr, bStr;
            if (AsEnumString(a, out aStr) == true && AsEnumString(b, out bStr) == true)
            {
                if (a_to_b_enumMap?.ContainsKey(aStr) == true) { return a_to_b_enumMap[aStr] == bStr; }

                return aStr == bStr;
            }

            IReadOnlyList<string> aStrList, bStrList;
            if (AsEnumStringList(a, out aStrList) == true && AsEnumStringList(b, out bStrList) == true)
            {
                if (aStrList.Count != bStrList.Count) { return false; }

                for (int i = 0; i < aStrList.Count; ++i)
                {
                    if (aStrList[i] != bStrList[i]) { return false; }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The tolerance meaning comes from MathUtil.EqualsWithPercentageTolerance. A value that
        /// AsNumber cannot convert on either side counts as unequal.
        /// </summary>
        public static ParametricRule<double> NumberEqualsWithinPercentage => NumberEqualsWithinPercentageImpl;
        public static bool NumberEqualsWithinPercentageImpl(IAttrProxy a, IAttrProxy b, double tolerance = 0.0)
        {
            double aNum = 0;
            if (AsNumber(a, out aNum) == false) { return false; }
            double bNum = 0;
            if (AsNumber(b, out bNum) == false) { return false; }

            return MathUtil.EqualsWithPercentageTolerance(aNum, bNum, tolerance);
        }

        public static ParametricRule<double> NumberEqualsWithTolerance => NumberEqualsWithToleranceImpl;
        /// <summary>
        /// Absolute and inclusive. With tolerance 0.1, 1.0 against 1.05 gives |−0.05| ≤ 0.1, which
        /// is true, and the default 0.0 requires an exact match.
        /// </summary>
        public static bool NumberEqualsWithToleranceImpl(IAttrProxy a, IAttrProxy b, double tolerance = 0.0)
        {
            double aNum = 0;
            if (AsNumber(a, out aNum) == false) { return false; }
            double bNum = 0;
            if (AsNumber(b, out bNum) == false) { return false; }

            return Math.Abs(aNum - bNum) <= tolerance;
        }

        public static ParametricRule<double> NumberListEqualsWithinPercentage => NumberListEqualsWithinPercentageImpl;
        /// <summary>
        /// Lists must have equal length. Each element pair is checked with the percentage
        /// tolerance, and the first failure returns false.
        /// </summary>
        public static bool NumberListEqualsWithinPercentageImpl(IAttrProxy a, IAttrProxy b, double tolerance = 0.0)
        {
            if (AsNumberList(a, out IReadOnlyList<double> aNums) == false) { return false; }
            if (AsNumberList(b, out IReadOnlyList<double> bNums) == false) { return false; }

            if (aNums.Count != bNums.Count) { return false; }

            for (int i = 0; i < aNums.Count; ++i)
            {
                if (MathUtil.EqualsWithPercentageTolerance(aNums[i], bNums[i], tolerance) == false) { return false; }
            }

            return true;
        }

        public static ParametricRule<double> NumberListEqualsWithTolerance => NumberListEqualsWithToleranceImpl;
        /// <summary>
        /// Lists must have equal length. Each element pair must differ by at most tolerance. Two
        /// empty lists are equal.
        /// </summary>
        public static bool NumberListEqualsWithToleranceImpl(IAttrProxy a, IAttrProxy b, double tolerance = 0.0)
        {
            if (AsNumberList(a, out IReadOnlyList<double> aNums) == false) { return false; }
            if (AsNumberList(b, out IReadOnlyList<double> bNums) == false) { return false; }

            if (aNums.Count != bNums.Count) { return false; }

            for (int i = 0; i < aNums.Count; ++i)
            {
                if (Math.Abs(aNums[i] - bNums[i]) > tolerance) { return false; }
            }

            return true;
        }

        
        /// <summary>
        /// Defers entirely to the proxy's own ValueEquals.
        /// </summary>
        public static bool BasicValueEquality(IAttrProxy a, IAttrProxy b)
        {
            return a.ValueEquals(b);
        }

        
    }
}
