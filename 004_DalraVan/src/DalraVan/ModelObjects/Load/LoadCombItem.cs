/*
 * Links one load case into a load combination with a numeric factor. The link to the combination
 * is registered as an eOwnedBy reference, and that is how LoadCombination later gathers its items.
 * The public constructor assigns both links through the property setters. The nested
 * DeserializationProxy instead rebuilds an item through the private constructor, which also
 * restores the stored GUIDs.
 */
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load
{
    public class LoadCombItem : ModelObject
    {
        private ModObjRef<LoadCombination> _loadCombination;
        public LoadCombination LoadCombination
        {
            get => _loadCombination;
            set => _loadCombination.Set(value);
        }

        private ModObjRef<LoadCase> _loadCase;
        public LoadCase LoadCase
        {
            get => _loadCase;
            set => _loadCase.Set(value);
        }

        public double Modifier { get; private set; }

        /// <summary>
        /// Creates both reference holders bound to this item before any target is set. Both other
        /// constructors chain here so that the Set calls in their bodies find a holder.
        /// </summary>
        private LoadCombItem()
        {
            // The eOwnedBy kind is what LoadCombination.LoadCombItems filters back-references on,
            // so this link decides which combination lists the item.
            _loadCombination = new(this, eReferenceType.eOwnedBy);
            _loadCase = new(this, eReferenceType.eNotSet);
        }

        public LoadCombItem(LoadCombination loadCombination, LoadCase loadCase, double modifier) : this()
        {
            LoadCombination = loadCombination;
            LoadCase = loadCase;
            Modifier = modifier;
        }

        /// <summary>
        /// Called from DeserializationProxy, which passes the read references, the factor and the
        /// stored instance and owner GUIDs.
        /// </summary>
        private LoadCombItem(LoadCombination loadCombination, LoadCase loadCase, double modifier,
            System.Guid instanceGuid, System.Guid ownerGuid) : this()
        {
            _loadCombination.Set(loadCombination);
            _loadCase.Set(loadCase);
            Modifier = modifier;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid() => LoadCombination is not null && LoadCase is not null;

        public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);

        /// <summary>
        /// A modifier of 1.5 with a case named Q gives "1.5 * Q"; with no case the name part is
        /// empty. The number is formatted with the current culture.
        /// </summary>
        public override string ToString() => Modifier.ToString() + " * " + LoadCase?.Name;

        public class DeserializationProxy : CSModelObjectProxy<LoadCombItem>
        {
            public double Modifier { get; set; }
            public LoadCombination LoadCombination { get; set; }
            public LoadCase LoadCase { get; set; }
            /// <summary>
            /// The proxy builds an item only when both references were read.
            /// </summary>
            protected override bool IsSetDerived => LoadCombination is not null && LoadCase is not null;
            protected override LoadCombItem DeserializeDerived()
                => new LoadCombItem(LoadCombination, LoadCase, Modifier, InstanceGuid, OwnerGuid);
        }
    }
}
