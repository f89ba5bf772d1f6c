using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.Diffs;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.Rules;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace DalraVan.Serialization.Diff {
	/// <summary>
	/// Every guid in Basis.Common ends up in exactly one of Identical, Diffs or DiffExceptions.
	/// </summary>
	public class ElroFenDiff {
		private Dictionary<Guid, IdenticalPair> _identical = new Dictionary<Guid, IdenticalPair>();
		private Dictionary<Guid, ObjDiff> _diffs = new Dictionary<Guid, ObjDiff>();
		private List<DiffException> _diffExceptions = new List<DiffException>();
		public DiffBasis Basis { get; }

		public IReadOnlyDictionary<Guid, IdenticalPair> Identical => _identical;
		public IReadOnlyDictionary<Guid, ObjProxy> OnlyInA => Basis.OnlyInA;
		public IReadOnlyDictionary<Guid, ObjProxy> OnlyInB => Basis.OnlyInB;
		public IReadOnlyDictionary<Guid, ObjDiff> Diffs => _diffs;
		public IReadOnlyList<DiffException> DiffExceptions => _diffExceptions;

		/// <summary>
		/// Exception thrown when any error occurs in applying diff rules, 
		/// setting values the underlying object, calling comparer functions etc.
		/// Contains additional details about the comparison.
		/// </summary>
		[Serializable]
		public class DiffException : Exception
		{
			/// <summary>
			/// <see cref="ObjProxy"/> taken from stream A where the error occurred.
			/// </summary>
			public ObjProxy A { 
				get
				{
					// Values are stored in Exception.Data so that they travel with the exception.
					// Each getter returns null when its entry was never set.
					if (!Data.Contains("A"))
						return null;
					return Data["A"] as ObjProxy;
				}
				set
				{
					Data["A"] = value;
				}
			}

			/// <summary>
			///  <see cref="ObjProxy"/> taken from stream B where the error occurred.
			/// </summary>
			public ObjProxy B
			{
				get
				{
					if (!Data.Contains("B"))
						return null;
					return Data["B"] as ObjProxy;
				}
				set
				{
					Data["B"] = value;
				}
			}

			/// <summary>
			/// Set of rules that was trying to be applied when the error occurred.
			/// </summary>
			public ObjDiffRules Rule
			{
				get
				{
					if (!Data.Contains("Rule"))
						return null;
					return Data["Rule"] as ObjDiffRules;
				}
				set
				{
					Data["Rule"] = value;
				}
			}

			public DiffException() { }
			public DiffException( string message) : base( message) { }
			public DiffException( string message, System.Exception inner) : base( message, inner) { }
			protected DiffException( SerializationInfo info, StreamingContext context) : base( info, context) { }
		}

		public ElroFenDiff( DiffBasis diffBasis, DiffRules diffRules = null)
		{
			Basis = diffBasis;
			// Default rules are built from A's schema and added to the supplied ruleset, which is
			// modified in place.
			diffRules = DiffBasis.GenerateDefaultDiffRules(diffBasis.ASchema, diffRules);
			foreach (KeyValuePair<Guid, KeyValuePair<ObjProxy, ObjProxy>> commonPair in diffBasis.Common)
			{
				ObjProxy aProxy = commonPair.Value.Key;
				ObjProxy bProxy = commonPair.Value.Value;
				try
				{
					ObjDiff diff = ObjDiff.Diff( aProxy, bProxy, diffRules);
					// A null result means the pair is treated as identical.
					if (diff == null)
					{
						_identical.Add( commonPair.Key, new IdenticalPair( aProxy, bProxy));
					}
					else
					{
						_diffs.Add( commonPair.Key, diff);
					}
				}
				catch (Exception err)
				{
					// A failure on one pair is recorded and the loop continues with the remaining
					// pairs. The rule set attached to the exception is looked up by A's object
					// type.
					_diffExceptions.Add(
						new DiffException( "Exception while trying to diff objects with guid:" + commonPair.Key, err)
						{ A = aProxy, B = bProxy, Rule = diffRules.RulesBy_A_ObjType[aProxy.Desc.ObjType] }
					);
				}
			}
		}

		public ElroFenDiff( Stream aSource, Stream bSource, DiffRules diffRules = null) :
			this( new DiffBasis( aSource, bSource), diffRules)
		{
		}
	}
}
