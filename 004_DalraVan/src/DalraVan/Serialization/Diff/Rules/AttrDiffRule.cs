/*
 * Pairs an attribute name in A with one in B, and holds a predicate over the two attribute proxies
 * along with a label for it.
 */
using DalraVan.Serialization.Diff.DiffProxy;
using System;

namespace DalraVan.Serialization.Diff.Rules
{
	public class AttrDiffRule
	{
		public string a_AttrName { get; private set; }
		public string b_AttrName { get; private set; }
		public Func< IAttrProxy, IAttrProxy, bool> DiffRule { get; private set; }
		public string Desc { get; } = "";

		public AttrDiffRule( string a_attr, string b_attr, Func<IAttrProxy, IAttrProxy, bool> diffRule, string desc = null)
		{
			this.a_AttrName = a_attr;
			this.b_AttrName = b_attr;
			this.DiffRule = diffRule;

			// Without a description, the delegate's method name becomes the label that ToString
			// returns.
			Desc = (desc == null) ? DiffRule.Method.Name : desc;
		}

		public override string ToString()
		{
			return Desc;
		}
	}
}
