/*
 * Runs the rules registered for an object's type over an a/b pair of object proxies and keeps the
 * resulting attribute diffs. The class is built only through Diff, which yields null when nothing
 * differs.
 */
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.Rules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Diff.Diffs
{
    public class ObjDiff
    {
        public IReadOnlyList<AttrDiff> Diffs { get; private set; } = new List<AttrDiff>();

        /// <summary>
        /// Private, so that every instance comes from Diff and holds at least one AttrDiff.
        /// </summary>
        ObjDiff(ObjProxy a, ObjProxy b, IReadOnlyList<AttrDiff> diffs)
        {
            A = a;
            B = b;
            Diffs = diffs;
        }

        public ObjProxy A { get; private set; }
        public ObjProxy B { get; private set; }

        public static ObjDiff Diff(ObjProxy a, ObjProxy b, DiffRules rules)
        {
            // Rules are looked up by A's type, so a type with no entry in RulesBy_A_ObjType throws
            // KeyNotFoundException.
            var diffs = rules.RulesBy_A_ObjType[a.Desc.ObjType].Diff(a, b);

            if (diffs.Count == 0) { return null; }

            return new ObjDiff(a, b, diffs);
        }

        public override string ToString()
        {
            // Aggregate without a seed throws on an empty sequence. Diff never builds an ObjDiff
            // with no diffs.
            return A.Desc.ObjType + " Diffs: " + Diffs.Select(diff => Environment.NewLine + diff.ToString()).Aggregate((a,b) => a + b);
        }
    }
}
