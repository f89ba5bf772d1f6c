/*
 * Gathers the results for one load combination. These are first- and second-order displacement and
 * force results, buckling displacement shapes, and the buckling eigenvalues and sensitivity
 * factors. Each result object is held through a model reference or reference list owned by this
 * object, not as a plain field. The nested DeserializationProxy rebuilds the object only after a
 * load combination has been read. IsValid applies the same rule, that a load combination must be
 * present.
 */
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace DalraVan.ModelObjects.Result
{
    public class LoadCombinationResult : ModelObject
    {
        /// <summary>
        /// Each reference is readonly and created in the parameterless constructor with this object
        /// as owner; later code changes only what it points to, through Set or AddMultiple.
        /// </summary>
        private readonly ModObjRef<ILoadCombination> _loadComb;
        private readonly ModObjRef<DisplacementResult> _firstOrderDispl;
        private readonly ModObjRef<DisplacementResult> _secondOrderDispl;
        private readonly ModObjRefList<DisplacementResult> _bucklingDispls;
        private readonly ModObjRef<ForceResult> _firstOrderForce;
        private readonly ModObjRef<ForceResult> _secondOrderForce;

        /// <summary>
        /// Stored as the caller's list; the empty initializer remains only when the parameterless
        /// constructor runs alone.
        /// </summary>
        public IReadOnlyList<float> BucklingEigenValues { get; } = new List<float>();
        public IReadOnlyList<float> BucklingSensitivityFactors { get; } = new List<float>();

        /// <summary>
        /// Creates all six reference holders so the full constructor, which chains here, can call
        /// Set and AddMultiple on them.
        /// </summary>
        private LoadCombinationResult()
        {
            _loadComb = new ModObjRef<ILoadCombination>(this, eReferenceType.eNotSet);
            _firstOrderDispl = new ModObjRef<DisplacementResult>(this, eReferenceType.eNotSet);
            _secondOrderDispl = new ModObjRef<DisplacementResult>(this, eReferenceType.eNotSet);
            _bucklingDispls = new ModObjRefList<DisplacementResult>(this, eReferenceType.eNotSet);
            _firstOrderForce = new ModObjRef<ForceResult>(this, eReferenceType.eNotSet);
            _secondOrderForce = new ModObjRef<ForceResult>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// Fills references in a fixed order: load combination, displacements, forces, then the
        /// buckling list, then the plain float lists and identifiers.
        /// </summary>
        private LoadCombinationResult(
            ILoadCombination loadCombination,
            DisplacementResult firstOrderDispl, 
            DisplacementResult secondOrderDispl,
            IReadOnlyList<DisplacementResult> bucklingDispls, 
            ForceResult firstOrderForce, 
            ForceResult secondOrderForce, 
            IReadOnlyList<float> bucklingEigenValues, 
            IReadOnlyList<float> bucklingSensitivityFactors,
            System.Guid instanceGuid,
            System.Guid ownerGuid) : this()
        {
            // Set receives whatever the proxy read, so the displacement and force references may
            // be set to null, and only the load combination is required by the proxy.
            _loadComb.Set(loadCombination);
            _firstOrderDispl.Set(firstOrderDispl);
            _secondOrderDispl.Set(secondOrderDispl);
            _firstOrderForce.Set(firstOrderForce);
            _secondOrderForce.Set(secondOrderForce);
            // The buckling displacements keep the order of the given list, which is the order
            // BucklingDisplacements later reports.
            _bucklingDispls.AddMultiple(bucklingDispls);
            BucklingEigenValues = bucklingEigenValues;
            BucklingSensitivityFactors = bucklingSensitivityFactors;

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Reads the target through Get, while the other single references are converted by casting
        /// the reference holder to its target type.
        /// </summary>
        public ILoadCombination LoadCombination => _loadComb.Get;
        /// <summary>
        /// The cast is applied to the ModObjRef holder itself, so the result comes from that
        /// holder's conversion to DisplacementResult.
        /// </summary>
        public DisplacementResult FirstOrderDisplacement => (DisplacementResult) _firstOrderDispl;
        public DisplacementResult SecondOrderDisplacement => (DisplacementResult)_secondOrderDispl;
        public IReadOnlyList<DisplacementResult> BucklingDisplacements => _bucklingDispls;
        public ForceResult FirstOrderForce => (ForceResult) _firstOrderForce;
        public ForceResult SecondOrderForce => (ForceResult) _secondOrderForce;

        /// <summary>
        /// Requires only the load combination; missing displacement or force results still count as
        /// valid.
        /// </summary>
        public override bool IsValid()
        {
            return LoadCombination != null;
        }

        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }
        
        public class DeserializationProxy : CSModelObjectProxy<LoadCombinationResult>
        {
            public List<DisplacementResult> BucklingDispls { get; set; } = new List<DisplacementResult>();
            public List<float> BucklingEigenValues { get; set; } = new List<float>();
            public List<float> BucklingSensitivityFactors { get; set; } = new List<float>();

            public ILoadCombination LoadCombination { get; set; }
            public DisplacementResult FirstOrderDispl { get; set; }
            public DisplacementResult SecondOrderDispl { get; set; }
            public ForceResult FirstOrderForce { get; set; }
            public ForceResult SecondOrderForce { get; set; }
            
            /// <summary>
            /// Construction proceeds only when a load combination was read, which matches the
            /// condition IsValid checks afterwards.
            /// </summary>
            protected override bool IsSetDerived => LoadCombination != null;

            /// <summary>
            /// Hands over the proxy's lists and references in the constructor's parameter order,
            /// including the two float lists of the same type that must not be swapped.
            /// </summary>
            protected override LoadCombinationResult DeserializeDerived()
            {
                return new LoadCombinationResult(LoadCombination, 
                    FirstOrderDispl,
                    SecondOrderDispl,
                    BucklingDispls,
                    FirstOrderForce,
                    SecondOrderForce,
                    BucklingEigenValues,
                    BucklingSensitivityFactors,
                    InstanceGuid,
                    OwnerGuid);
            }
        }

    }
}
