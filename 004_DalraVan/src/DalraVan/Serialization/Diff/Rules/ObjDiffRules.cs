/*
 * Holds one object type's attribute rules and a top-level rule that decides how they are applied.
 * The default top-level rule walks AttrRules in order and collects an AttrDiff for each missing or
 * unequal attribute.
 */
using DalraVan.Serialization.Diff.Diffs;
using DalraVan.Serialization.Diff.DiffProxy;
using System.Collections.Generic;

namespace DalraVan.Serialization.Diff.Rules
{
    public class ObjDiffRules
    {
        /// <summary>
        /// Settable so DiffRules.AddObjRule can replace or wrap it.
        /// </summary>
        public ObjRule TopLevelObjRule { get; set; }
        public List<AttrDiffRule> AttrRules { get; private set; } = new List<AttrDiffRule>();

        public ObjDiffRules()
        {
            TopLevelObjRule = new ObjRule(DefaultObjRule);
        }

        public List<AttrDiff> Diff(ObjProxy a, ObjProxy b)
        {
            return TopLevelObjRule(a, b, this);
        }

        public static List<AttrDiff> DefaultObjRule(ObjProxy a, ObjProxy b, ObjDiffRules rules)
        {
            List<AttrDiff> diffs = new List<AttrDiff>();
            foreach (var attrRule in rules.AttrRules)
            {
                var a_attr = a.Attrs[attrRule.a_AttrName];
                // When b lacks the attribute, the rule is not run and the diff is recorded with a
                // null B.
                if (b.Attrs.ContainsKey(attrRule.b_AttrName) == false) { diffs.Add(new AttrDiff(a_attr, null, attrRule)); continue; }

                var b_attr = b.Attrs[attrRule.b_AttrName];
                // The rule returns true when the values match, so only false produces a diff.
                if (attrRule.DiffRule(a_attr, b_attr) == false)
                {
                    diffs.Add(new AttrDiff(a_attr, b_attr, attrRule));
                }
            }

            return diffs;
        }
    }
}
