/*
 * Stores one load group as a flat record of four numeric factors, flags, a type code and fire
 * settings, and wraps it in typed views such as Permanent, Variable, Wind or Fire that rename
 * those factors for their kind. Each view keeps the record in _base and reads and writes through
 * it, so name, guids and factors live in one place, and serializing a view writes that record.
 * DeserializationProxy goes the other way: it collects the stored fields, rebuilds a record and
 * picks the view class from LoadGroupType. Earthquake fields accept only their unset values and
 * throw on anything else.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using System;
using System.Diagnostics.CodeAnalysis;
using static NorroRex.Serialization.ISerializer;

namespace DalraVan.ModelObjects.Load
{
	public class LoadGroupData : ModelObjectWithName
	{
		/// <summary>
		/// Factor0 to Factor3 have no fixed meaning in this class; each view decides which of them
		/// it shows and under what name, e.g. Factor0 is UnfavorableFactor for Permanent but
		/// SafetyFactor for Variable and Crane.
		/// </summary>
		public virtual float Factor0 { get; set; }
		public virtual float Factor1 { get; set; }
		public virtual float Factor2 { get; set; }
		public virtual float Factor3 { get; set; }

		/// <summary>
		/// Get-only with an initializer, so only a constructor can set it; the private
		/// parameterless constructor leaves it LGType_Invalid, which also makes
		/// FireCombinationFacQ1 read as INVALID.
		/// </summary>
		public virtual eLoadGroupType LoadGroupType { get; } = eLoadGroupType.LGType_Invalid;

		public bool CombinableAccidental { get; set; }
		public bool CombinableCases { get; set; }
		public bool LiveLoadLimit { get; set; }

		/// <summary>
		/// Reuses the load group type enum; no view exposes it, so it is only carried through the
		/// full constructor and the proxy.
		/// </summary>
		public eLoadGroupType FloodZone { get; set; } = eLoadGroupType.LGType_Invalid;

		/// <summary>
		/// Always reads LG_EQ_NotSet; assigning any other value throws NotImplementedException, so
		/// the constructor and the proxy succeed only when they pass the default.
		/// </summary>
		public eLG_EQType EQ_Type
		{
			get => eLG_EQType.LG_EQ_NotSet;
			set { if (value != eLG_EQType.LG_EQ_NotSet) { throw new NotImplementedException("Earthquake is not supported by the API"); } }
		}
		/// <summary>
		/// Always null; a non-null assignment throws, the same guard as EQ_Type.
		/// </summary>
		public ModelObject EQ_Effect
		{
			get => null;
			set { if (value != null) { throw new NotImplementedException("Earthquake is not supported by the API"); } }
		}
		public bool Fire_Expansion { get; set; }

		/// <summary>
		/// The stored value is kept even for non-fire groups; the getter hides it unless the type
		/// is LGType_EN_Fire. The initializer matters only for the private parameterless
		/// constructor, because the other constructor always assigns it.
		/// </summary>
		private eFireCombinationFacQ1 _fireCombinationFacQ1 = eFireCombinationFacQ1.LG_FIRE_Psi11Q1;
		public eFireCombinationFacQ1 FireCombinationFacQ1 {
			// Example: a Wind record that stored LG_FIRE_Psi11Q1 still reads INVALID here.
			get => (LoadGroupType == eLoadGroupType.LGType_EN_Fire) ? _fireCombinationFacQ1 : eFireCombinationFacQ1.INVALID;
			set => _fireCombinationFacQ1 = value;
		}


		/// <summary>
		/// Leaves type, factors and flags at their initializers; LoadGroup's field initializer uses
		/// it.
		/// </summary>
		private LoadGroupData() { }

		/// <summary>
		/// Used by the views' parameterless constructors and by the proxy; Permanent passes the
		/// first eight arguments, most other views nine, and only Fire passes all of them.
		/// </summary>
		private LoadGroupData(string name, eLoadGroupType loadGroupType,
			float factor0, float factor1, float factor2, float factor3,
			bool combinableAccidental, bool combinableCases, bool liveLoadLimit = false,
			eLoadGroupType floodZone = eLoadGroupType.LGType_Invalid,
			eLG_EQType eQ_Type = eLG_EQType.LG_EQ_NotSet, ModelObject eQ_Effect = null, bool fire_Expansion = false,
			eFireCombinationFacQ1 fireCombinationFacQ1 = eFireCombinationFacQ1.INVALID
			)
		{
			Name = name;
			LoadGroupType = loadGroupType;
			Factor0 = factor0; Factor1 = factor1; Factor2 = factor2; Factor3 = factor3;
			CombinableAccidental = combinableAccidental;
			CombinableCases = combinableCases;
			LiveLoadLimit = liveLoadLimit;
			FloodZone = floodZone;
			// Goes through the throwing setters, so a non-default earthquake argument makes
			// construction fail.
			EQ_Type = eQ_Type; EQ_Effect = eQ_Effect;
			Fire_Expansion = fire_Expansion;
			FireCombinationFacQ1 = fireCombinationFacQ1;
		}

		/// <summary>
		/// Makes no check on the record; LoadGroup.IsValid combines this result with the view's own
		/// check.
		/// </summary>
		public override bool IsValid()
		{
			return true;
		}

		public override void Serialize(ISerializer serializer)
		{
			// Passes the record itself; LoadGroup.Serialize passes its _base to the same call, so
			// the serializer sees a LoadGroupData either way.
			serializer.Serialize(this);
		}

		/// <summary>
		/// Mutable mirror of the record's fields, with InstanceGuid and OwnerGuid coming from the
		/// base proxy; DeserializeDerived turns it into a view.
		/// </summary>
		public class DeserializationProxy : CSModelObjectProxy<LoadGroup>
		{
			public virtual string Name { get; set; } = "";
			public virtual eLoadGroupType LoadGroupType { get; set; } = eLoadGroupType.LGType_Invalid;
			public virtual float Factor0 { get; set; }
			public virtual float Factor1 { get; set; }
			public virtual float Factor2 { get; set; }
			public virtual float Factor3 { get; set; }
			public eLoadGroupType FloodZone { get; set; } = eLoadGroupType.LGType_Invalid;

			public bool CombinableAccidental { get; set; }

			public bool CombinableCases { get; set; }

			public bool LiveLoadLimit { get; set; }

			/// <summary>
			/// Same guard as on the record: only the unset value is accepted, so an earthquake type
			/// throws as soon as it is assigned.
			/// </summary>
			public eLG_EQType EQ_Type
			{
				get => eLG_EQType.LG_EQ_NotSet;
				set { if (value != eLG_EQType.LG_EQ_NotSet) { throw new NotImplementedException("Earthquake is not supported by the API"); } }
			}
			public ModelObject EQ_Effect
			{
				get => null;
				set { if (value != null) { throw new NotImplementedException("Earthquake is not supported by the API"); } }
			}
			public bool Fire_Expansion { get; set; }

			/// <summary>
			/// Defaults to INVALID, unlike the record's field; for non-fire types the record's
			/// getter hides the value anyway.
			/// </summary>
			public eFireCombinationFacQ1 FireCombinationFacQ1 { get; set; } = eFireCombinationFacQ1.INVALID;

			/// <summary>
			/// A proxy whose type was never set, or was set to LGType_Invalid, counts as not set.
			/// </summary>
			protected override bool IsSetDerived { get => LoadGroupType != eLoadGroupType.LGType_Invalid; }

			/// <summary>
			/// Guids are copied onto the record before wrapping, since a view's InstanceGuid and
			/// OwnerGuid read through to it. Example: LoadGroupType LGType_EN_W yields a Wind
			/// around the rebuilt record; a type not listed, including LGType_Invalid, throws
			/// NotImplementedException.
			/// </summary>
			protected override LoadGroup DeserializeDerived()
			{
				LoadGroupData loadGroup = new LoadGroupData(Name, LoadGroupType, Factor0, Factor1, Factor2, Factor3, CombinableAccidental, CombinableCases, LiveLoadLimit, FloodZone, EQ_Type, EQ_Effect, Fire_Expansion, FireCombinationFacQ1);
				loadGroup.InstanceGuid = InstanceGuid;
				loadGroup.OwnerGuid = OwnerGuid;
				switch (LoadGroupType)
				{
					case eLoadGroupType.LGType_EN_P: return new Permanent(loadGroup);
					case eLoadGroupType.LGType_EN_T: return new Variable(loadGroup);
					case eLoadGroupType.LGType_EN_A: return new Accidental(loadGroup);
					case eLoadGroupType.LGType_EN_AS: return new AccidentalSnow(loadGroup);
					case eLoadGroupType.LGType_EN_C: return new Crane(loadGroup);
					case eLoadGroupType.LGType_EN_Fire: return new Fire(loadGroup);
					case eLoadGroupType.LGType_EN_M: return new Meteorological(loadGroup);
					case eLoadGroupType.LGType_EN_S: return new Snow(loadGroup);
					case eLoadGroupType.LGType_EN_W: return new Wind(loadGroup);
					default: throw new NotImplementedException("This LoadGroup type is not implemented: " + LoadGroupType.ToString());
				}
			}

		}

		/// <summary>
		/// Base of every view: holds the record and forwards name and guids to it, so two views
		/// built on the same record share all values.
		/// </summary>
		public abstract class LoadGroup : ModelObject
		{
			public string Name { get => _base.Name; set => _base.Name = value; }

			public override Guid InstanceGuid { get => _base.InstanceGuid; set => _base.InstanceGuid = value; }

			public override Guid OwnerGuid { get => _base.OwnerGuid; protected set => _base.OwnerGuid = value; }

			/// <summary>
			/// The initializer's record is always replaced, because the only constructor assigns
			/// its argument.
			/// </summary>
			protected readonly LoadGroupData _base = new LoadGroupData();

			protected LoadGroup(LoadGroupData _base)
			{
				this._base = _base;
			}

			/// <summary>
			/// Sealed so a subclass can add checks only through IsValidDerived and cannot drop the
			/// record's check.
			/// </summary>
			public sealed override bool IsValid() => _base.IsValid() && IsValidDerived();

			protected abstract bool IsValidDerived();

			/// <summary>
			/// Writes only the record; reading back goes through DeserializationProxy, which picks
			/// the view from the stored type.
			/// </summary>
			public override void Serialize(ISerializer serializer)
			{
				serializer.Serialize(_base);
			}
		}

		/// <summary>
		/// Shows Factor0 and Factor1 as read-only doubles; Factor2 and Factor3 stay at 1 and are
		/// not exposed.
		/// </summary>
		public class Permanent : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public double UnfavorableFactor => _base.Factor0;
			public double FavorableFactor => _base.Factor1;

			/// <summary>
			/// Defaults: unfavorable 1.35, favorable 1.0, CombinableCases true, and LiveLoadLimit
			/// false because that optional argument is left out.
			/// </summary>
			public Permanent() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_P, 1.35f, 1.0f, 1f, 1f, false, true))
			{ }

			/// <summary>
			/// A call with no argument, new Permanent(), binds to the parameterless constructor
			/// instead, which also leaves the name as "".
			/// </summary>
			public Permanent(string name = "") : this()
			{
				Name = name;
			}

			/// <summary>
			/// Used by the proxy to wrap a rebuilt record without changing its values.
			/// </summary>
			internal Permanent(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Permanent Load group, with safety factors: unfavorable=" + UnfavorableFactor.ToString() + " favorable=" + FavorableFactor.ToString() + " and Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// SafetyFactor has no setter, so Factor0 keeps 1.5 unless the record came from
		/// deserialization; the other three factors and CombinableCases can be changed.
		/// </summary>
		public class Variable : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public float SafetyFactor => _base.Factor0;
			public float CombinationFactor { get => _base.Factor1; set => _base.Factor1 = value; }
			public float FrequentLoadFactor { get => _base.Factor2; set => _base.Factor2 = value; }
			public float QuasiPermanentFactor { get => _base.Factor3; set => _base.Factor3 = value; }
			public bool CombinableCases { get => _base.CombinableCases; set => _base.CombinableCases = value; }

			/// <summary>
			/// Defaults: 1.5, 0.7, 0.5, 0.3, cases not combinable, LiveLoadLimit true.
			/// </summary>
			public Variable() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_T, 1.5f, 0.7f, 0.5f, 0.3f, false, false, true))
			{ }

			/// <summary>
			/// Starts from the defaults, then overwrites everything except the safety factor.
			/// </summary>
			public Variable(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, bool combinableCases, string name = "") : this()
			{
				CombinationFactor = combinationFactor;
				FrequentLoadFactor = frequentLoadFactor;
				QuasiPermanentFactor = quasiPermanentFactor;
				CombinableCases = combinableCases;
				Name = name;
			}

			internal Variable(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			/// <summary>
			/// The factors go through float.ToString, so the decimal separator follows the current
			/// culture.
			/// </summary>
			public override string ToString()
			{
				return "Variable Load group, with factors: safety=" + SafetyFactor.ToString() + " combination=" + CombinationFactor.ToString() + " frequent-load=" + FrequentLoadFactor.ToString() + " quasi-permanent="
					+ QuasiPermanentFactor.ToString() + ". It's loadcases " + (CombinableCases ? "can" : "can't") + " be combined together. Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Same layout and defaults as Variable, differing only in its type code and text.
		/// </summary>
		public class Meteorological : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public float SafetyFactor => _base.Factor0;
			public float CombinationFactor { get => _base.Factor1; set => _base.Factor1 = value; }
			public float FrequentLoadFactor { get => _base.Factor2; set => _base.Factor2 = value; }
			public float QuasiPermanentFactor { get => _base.Factor3; set => _base.Factor3 = value; }
			public bool CombinableCases { get => _base.CombinableCases; set => _base.CombinableCases = value; }

			public Meteorological() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_M, 1.5f, 0.7f, 0.5f, 0.3f, false, false, true))
			{ }

			public Meteorological(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, bool combinableCases, string name = "") : this()
			{
				CombinationFactor = combinationFactor;
				FrequentLoadFactor = frequentLoadFactor;
				QuasiPermanentFactor = quasiPermanentFactor;
				CombinableCases = combinableCases;
				Name = name;
			}

			internal Meteorological(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Meteorological Load group, with factors: safety=" + SafetyFactor.ToString() + " combination=" + CombinationFactor.ToString() + " frequent-load=" + FrequentLoadFactor.ToString() + " quasi-permanent="
					+ QuasiPermanentFactor.ToString() + ". It's loadcases " + (CombinableCases ? "can" : "can't") + " be combined together. Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Has no CombinableCases property, so a Wind made with its constructors keeps false there.
		/// Default factors are 1.5, 0.6, 0.2 and 0.0.
		/// </summary>
		public class Wind : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public float SafetyFactor => _base.Factor0;
			public float CombinationFactor { get => _base.Factor1; set => _base.Factor1 = value; }
			public float FrequentLoadFactor { get => _base.Factor2; set => _base.Factor2 = value; }
			public float QuasiPermanentFactor { get => _base.Factor3; set => _base.Factor3 = value; }

			public Wind() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_W, 1.5f, 0.6f, 0.2f, 0.0f, false, false, true))
			{ }

			public Wind(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name = "") : this()
			{
				CombinationFactor = combinationFactor;
				FrequentLoadFactor = frequentLoadFactor;
				QuasiPermanentFactor = quasiPermanentFactor;
				Name = name;
			}

			internal Wind(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Wind Load group, with factors: safety=" + SafetyFactor.ToString() + " combination=" + CombinationFactor.ToString() + " frequent-load=" + FrequentLoadFactor.ToString() + " quasi-permanent="
					+ QuasiPermanentFactor.ToString() + ". Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Like Wind, but the combination factor defaults to 0.5.
		/// </summary>
		public class Snow : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public float SafetyFactor => _base.Factor0;
			public float CombinationFactor { get => _base.Factor1; set => _base.Factor1 = value; }
			public float FrequentLoadFactor { get => _base.Factor2; set => _base.Factor2 = value; }
			public float QuasiPermanentFactor { get => _base.Factor3; set => _base.Factor3 = value; }

			public Snow() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_S, 1.5f, 0.5f, 0.2f, 0.0f, false, false, true))
			{ }

			public Snow(float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name = "") : this()
			{
				CombinationFactor = combinationFactor;
				FrequentLoadFactor = frequentLoadFactor;
				QuasiPermanentFactor = quasiPermanentFactor;
				Name = name;
			}

			internal Snow(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Snow Load group, with factors: safety=" + SafetyFactor.ToString() + " combination=" + CombinationFactor.ToString() + " frequent-load=" + FrequentLoadFactor.ToString() + " quasi-permanent="
					+ QuasiPermanentFactor.ToString() + ". Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// All four factors are 0 and none are exposed; the group carries only its type, name and
		/// guids.
		/// </summary>
		public class Accidental : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;

			public Accidental() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_A, 0f, 0f, 0f, 0f, false, false, true))
			{ }

			public Accidental(string name = "") : this()
			{
				Name = name;
			}

			internal Accidental(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Accidental Load group, Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Same as Accidental apart from its type code and text.
		/// </summary>
		public class AccidentalSnow : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;

			public AccidentalSnow() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_AS, 0f, 0f, 0f, 0f, false, false, true))
			{ }

			public AccidentalSnow(string name = "") : this()
			{
				Name = name;
			}

			internal AccidentalSnow(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "AccidentalSnow Load group, Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Its type code is the only one for which the record's FireCombinationFacQ1 getter returns
		/// the stored value rather than INVALID.
		/// </summary>
		public class Fire : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;

			public bool Fire_Expansion { get => _base.Fire_Expansion; set => _base.Fire_Expansion = value; }
			public eFireCombinationFacQ1 FireCombinationFacQ1 { get => _base.FireCombinationFacQ1; set => _base.FireCombinationFacQ1 = value; }

			/// <summary>
			/// Passes every optional argument so it can set LG_FIRE_Psi21Q1 as the default; the
			/// earthquake arguments must stay at their unset values or the record constructor
			/// throws.
			/// </summary>
			public Fire() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_Fire, 0f, 0f, 0f, 0f, false, false, true, eLoadGroupType.LGType_Invalid, eLG_EQType.LG_EQ_NotSet, null, false, eFireCombinationFacQ1.LG_FIRE_Psi21Q1))
			{ }

			public Fire(bool fire_Expansion, eFireCombinationFacQ1 fireCombinationFacQ1, string name = "") : this()
			{
				Fire_Expansion = fire_Expansion;
				FireCombinationFacQ1 = fireCombinationFacQ1;
				Name = name;
			}

			internal Fire(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				// Two known enum values get short labels; any other value, including INVALID,
				// prints its enum name.
				return "Fire Load group, " + (Fire_Expansion ? "considering" : "Not considering") + " indirect actions caused by thermal expansion. Factor of Q1 variable action: " + (FireCombinationFacQ1 == eFireCombinationFacQ1.LG_FIRE_Psi11Q1 ? "Psi.1.1" : (FireCombinationFacQ1 == eFireCombinationFacQ1.LG_FIRE_Psi21Q1 ? "Psi.2.1" : FireCombinationFacQ1.ToString())) + ". Guid:" + InstanceGuid.ToString();
			}
		}

		/// <summary>
		/// Unlike Variable, the safety factor can be set here too; defaults are 1.35, 1, 0.9 and 0.
		/// </summary>
		public class Crane : LoadGroup
		{
			public eLoadGroupType LoadGroupType => _base.LoadGroupType;
			public float SafetyFactor { get => _base.Factor0; set => _base.Factor0 = value; }
			public float CombinationFactor { get => _base.Factor1; set => _base.Factor1 = value; }
			public float FrequentLoadFactor { get => _base.Factor2; set => _base.Factor2 = value; }
			public float QuasiPermanentFactor { get => _base.Factor3; set => _base.Factor3 = value; }

			public Crane() : base(new LoadGroupData("", eLoadGroupType.LGType_EN_C, 1.35f, 1f, 0.9f, 0f, false, false, true))
			{ }

			public Crane(float safetyFactor, float combinationFactor, float frequentLoadFactor, float quasiPermanentFactor, string name = "") : this()
			{
				SafetyFactor = safetyFactor;
				CombinationFactor = combinationFactor;
				FrequentLoadFactor = frequentLoadFactor;
				QuasiPermanentFactor = quasiPermanentFactor;
				Name = name;
			}

			internal Crane(LoadGroupData loadGroup) : base(loadGroup) { }

			protected override bool IsValidDerived()
			{
				return true;
			}

			public override string ToString()
			{
				return "Crane Load group, with factors: safety=" + SafetyFactor.ToString() + " combination=" + CombinationFactor.ToString() + " frequent-load=" + FrequentLoadFactor.ToString() + " quasi-permanent="
					+ QuasiPermanentFactor.ToString() + ". Guid:" + InstanceGuid.ToString();
			}
		}
	}

}
