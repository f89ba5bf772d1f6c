/*
 * Holds the result of a mass combination: references to a load combination and a mass combination,
 * a list of eigenshapes given as displacement results, and their eigenvalues. The references are
 * owned by this object and created in the parameterless constructor before the full constructor
 * fills them. The nested DeserializationProxy builds the object only after a mass combination has
 * been read. The load combination may still be null at that point.
 */
using System.Collections.Generic;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace DalraVan.ModelObjects.Result
{
    public class MassCombinationResult : ModelObject
    {
        private readonly ModObjRef<LoadCombination> _loadComb;
        private readonly ModObjRef<MassCombination> _massComb;
        private readonly ModObjRefList<DisplacementResult> _eigenShapes;

        /// <summary>
        /// The explicit cast converts the reference holder to its target; if only the mass
        /// combination was set, this target may be null.
        /// </summary>
        public LoadCombination LoadCombination => (LoadCombination)_loadComb;
        public MassCombination MassCombination => (MassCombination)_massComb;
        public IReadOnlyList<DisplacementResult> EigenShapes => _eigenShapes;
        /// <summary>
        /// Unlike the other lists in these results, this one is a copy made in the constructor, so
        /// later changes to the source collection do not reach it.
        /// </summary>
        public IReadOnlyList<float> EigenValues { get; } = new List<float>();

        private MassCombinationResult()
        {
            _loadComb = new ModObjRef<LoadCombination>(this, eReferenceType.eNotSet);
            _massComb = new ModObjRef<MassCombination>(this, eReferenceType.eNotSet);
            _eigenShapes = new ModObjRefList<DisplacementResult>(this, eReferenceType.eNotSet);
        }
        
        private MassCombinationResult(LoadCombination loadCombination,
            MassCombination massCombination,
            IEnumerable<DisplacementResult> displacementResults,
            IEnumerable<float> eigenValues, 
            System.Guid instanceGuid,
            System.Guid ownerGuid) : this()
        {
            _loadComb.Set(loadCombination);
            _massComb.Set(massCombination);
            _eigenShapes.AddMultiple(displacementResults);
            // ToList enumerates the input once into a new list; a null argument would throw here,
            // which the proxy's null check on EigenValues prevents.
            EigenValues = eigenValues.ToList();

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }
        
        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }
        
        public class DeserializationProxy : CSModelObjectProxy<MassCombinationResult>
        {
            public List<DisplacementResult> EigenShapes { get; set; } = new List<DisplacementResult>();
            public List<float> EigenValues { get; set; } = new List<float>();
            public LoadCombination LoadCombination { get; set; }
            public MassCombination MassCombination { get; set; }
            
            /// <summary>
            /// Checks for a mass combination and for non-null lists, but not for a load
            /// combination, and not that EigenShapes and EigenValues have equal counts.
            /// </summary>
            protected override bool IsSetDerived => MassCombination != null && EigenShapes != null && EigenValues != null;

            protected override MassCombinationResult DeserializeDerived()
            {
                // The eigenshapes are added to the reference list in the order they were read, so
                // EigenShapes and EigenValues keep matching positions only if the stored data did.
                return new MassCombinationResult(LoadCombination, MassCombination, EigenShapes, EigenValues, InstanceGuid, OwnerGuid);
            }
        }
    }
}
