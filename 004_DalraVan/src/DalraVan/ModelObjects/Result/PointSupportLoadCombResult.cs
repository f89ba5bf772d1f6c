/*
 * Binds one load combination to a first-order and a second-order reaction result for a point
 * support, holding all three as owned references rather than plain fields. The constructors are
 * private, so outside the class objects come only from the nested DeserializationProxy, which
 * passes the values it read to the private constructor.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.Load;
using System;

namespace DalraVan.ModelObjects.Result
{
    public class PointSupportLoadCombResult : DalraVan.ModelObjects.General.ModelObject
    {

        ModObjRef<ILoadCombination> _loadComb;

        ModObjRef<ReactionResult> _firstOrder;
        ModObjRef<ReactionResult> _secondOrder;

        public ILoadCombination LoadCombination => _loadComb.Get;

        /// <summary>
        /// Converts the stored reference to ReactionResult instead of reading Get, as
        /// LoadCombination does.
        /// </summary>
        public ReactionResult FirstOrder => (ReactionResult)_firstOrder;

        public ReactionResult SecondOrder => (ReactionResult)_secondOrder;

        public class DeserializationProxy : CSModelObjectProxy<PointSupportLoadCombResult>
        {
            public ILoadCombination LoadCombination { get; set; }
            public ReactionResult FirstOrder { get; set; }
            public ReactionResult SecondOrder { get; set; }


            /// <summary>
            /// Only a missing load combination stops deserialization; either reaction result may be
            /// null.
            /// </summary>
            protected override bool IsSetDerived => LoadCombination != null;

            protected override PointSupportLoadCombResult DeserializeDerived()
            {
                return new PointSupportLoadCombResult(LoadCombination, FirstOrder, SecondOrder, InstanceGuid, OwnerGuid);
            }
        }

        #region Constructors
        private PointSupportLoadCombResult()
        {

            _loadComb = new ModObjRef<ILoadCombination>(this);

            _firstOrder = new ModObjRef<ReactionResult>(this);
            _secondOrder = new ModObjRef<ReactionResult>(this);
        }

        private PointSupportLoadCombResult(ILoadCombination loadCombination,
            ReactionResult firstOrder, ReactionResult secondOrder, Guid instanceGuid, Guid ownerGuid) : this()
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;

            _loadComb.Set(loadCombination);

            _firstOrder.Set(firstOrder);
            _secondOrder.Set(secondOrder);
        }
        #endregion



        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION
        public override bool IsValid()
        {
            // Always valid, even when a reaction result is missing.
            return true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion



    }
}
