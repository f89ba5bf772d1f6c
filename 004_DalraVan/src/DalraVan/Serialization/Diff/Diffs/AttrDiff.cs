/*
 * Records one attribute mismatch: the two attribute proxies and the rule that found them
 * different.
 */
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.Rules;

namespace DalraVan.Serialization.Diff.Diffs
{
    public class AttrDiff
    {
        public AttrDiff(IAttrProxy a, IAttrProxy b, AttrDiffRule rule)
        {
            A = a;
            B = b;
            Rule = rule;
        }

        public AttrDiffRule Rule { get; }
        public IAttrProxy A { get; private set; }
        public IAttrProxy B { get; private set; }

        public override string ToString()
        {
            // B is null when object b lacks the attribute. The null-conditional operators then
            // print nothing for that side rather than throwing.
            return A?.ToString() + " and " + B?.ToString() + " with rule: " + Rule?.ToString();
        }
    }
}
