/*
 * Holds the diff rules for each object type, keyed by the type name on the a side. AddRule appends
 * attribute rules and AddObjRule replaces the top-level rule. AddDefaultRules then fills in plain
 * value equality for every a-schema attribute that has no rule yet. Each method creates an
 * ObjDiffRules entry for a type on first use.
 */
using DalraVan.Serialization.Diff.DiffProxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Diff.Rules
{
    public class DiffRules
    {
        public IReadOnlyDictionary<string, ObjDiffRules> RulesBy_A_ObjType { get => _rulesBy_A_ObjType; }
        private Dictionary<string, ObjDiffRules> _rulesBy_A_ObjType = new Dictionary<string, ObjDiffRules>();

        /// <summary>
        /// Accepts every object.
        /// </summary>
        public static bool DefaultMustBeCommonFilter(ObjProxy obj) { return true; }


        /// <summary>
        /// The function receives the current top-level rule and returns its replacement, so a new
        /// rule can wrap and call the previous one.
        /// </summary>
        public void AddObjRule(string objType, Func<ObjRule, ObjRule> objRule)
        {
            if (RulesBy_A_ObjType.ContainsKey(objType) == false)
            {
                _rulesBy_A_ObjType.Add(objType, new Rules.ObjDiffRules());
            }

            var rules = RulesBy_A_ObjType[objType];
            rules.TopLevelObjRule = objRule(rules.TopLevelObjRule);
        }

        /// <summary>
        /// Appends without checking for existing rules on the same attribute. Rules then run in the
        /// order they were added.
        /// </summary>
        public void AddRule<T>(string objType, string a_attr, string b_attr, ParametricRule<T>  rule, T ruleParam = default, string desc = null)
        {
            if (RulesBy_A_ObjType.ContainsKey(objType) == false)
            {
                _rulesBy_A_ObjType.Add(objType, new Rules.ObjDiffRules());
            }

            var attrRulesList = RulesBy_A_ObjType[objType].AttrRules;

            attrRulesList.Add(DefaultRules.Create(a_attr, b_attr, rule, ruleParam, desc));
        }

        public void AddRule<T>(string objType, string commonAttr, ParametricRule<T> rule, T ruleParam = default, string desc = null)
        {
            if (RulesBy_A_ObjType.ContainsKey(objType) == false)
            {
                _rulesBy_A_ObjType.Add(objType, new Rules.ObjDiffRules());
            }

            var attrRulesList = RulesBy_A_ObjType[objType].AttrRules;

            attrRulesList.Add(DefaultRules.Create(commonAttr, commonAttr, rule, ruleParam, desc));
        }

        /// <summary>
        /// Adds basic value equality rule for attrs that exist in the [a] schema.
        /// </summary>
        public void AddDefaultRules(DynamicSchema aSchema)
        {
            foreach (var objDesc in aSchema.TypeIDtoName.Values)
            {
                string objType = objDesc.ObjType;
                
                if (_rulesBy_A_ObjType.ContainsKey(objType) == false)
                {
                    _rulesBy_A_ObjType.Add(objType, new Rules.ObjDiffRules());
                }

                foreach (var attrDescPair in objDesc.AttrDescs)
                {
                    var objRules = RulesBy_A_ObjType[objType];

                    var aAttrName = attrDescPair.Key;
                    // The match is on the a-side name only, so a rule mapping this attribute to a
                    // different b name still suppresses the default.
                    if (objRules.AttrRules.Where(rule => rule.a_AttrName == aAttrName).Count() == 0)
                    {
                        objRules.AttrRules.Add(new AttrDiffRule(aAttrName, aAttrName, DefaultRules.BasicValueEquality, null));
                    }
                }
            }
        }
    }
}
