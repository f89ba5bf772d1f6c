/*
 * Describes a named load case inside a load group, with a display style, result settings and flags
 * for load combinations. The private parameterless constructor builds the references and a default
 * style. The public constructor adds the group, flags and name, and the private full constructor
 * also restores the GUIDs and the remaining settings. The nested DeserializationProxy rebuilds a
 * case through that full constructor, and owner-GUID propagation reaches the style.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Load
{
    public class LoadCase : ModelObjectWithName, IMassCase, IName, IStyle, ILoadCombination, ILayer
    {
        /// <summary>
        /// Only _resultSettings is owned (eOwn); the style and load group are created as eNotSet
        /// references.
        /// </summary>
        private ModObjRef<Style> _style;
        private ModObjRef<LoadGroupData.LoadGroup> _loadGroup;
        private ModObjRef<ResultSettings> _resultSettings;

        public LoadGroupData.LoadGroup LoadGroup
        {
            get => _loadGroup;
            set => _loadGroup.Set(value);
        }

        public Style Style
        {
            get => _style;
            set => _style.Set(value);
        }

        public ResultSettings ResultSettings
        {
            get => _resultSettings;
            set => _resultSettings.Set(value);
        }

        public bool ConvertToMass { get; set; }
        public bool NotMainInTransientComb { get; set; }
        public bool NotMainInAccidentalComb { get; set; }
        /// <summary>
        /// The property defaults to true, but the public constructor's parameter defaults to false
        /// and always overwrites it. A case built without passing true therefore ends up false.
        /// </summary>
        public bool CanBeFavourable { get; set; } = true;
        public eDirection Direction { get; set; } = eDirection.INVALID;
        public bool Calculate { get; set; }

        private LoadCase()
        {
            _loadGroup = new ModObjRef<LoadGroupData.LoadGroup>(this, eReferenceType.eNotSet);
            _style = new ModObjRef<Style>(this, eReferenceType.eNotSet);
            // The default style, red at 0.5 transparency, can only be assigned after _style
            // exists, because the Style setter calls _style.Set.
            Style = new Style() { Color = CsMath.Color.Red, Transparency = 0.5f };
            _resultSettings = new ModObjRef<ResultSettings>(this, eReferenceType.eOwn);
        }

        public LoadCase(LoadGroupData.LoadGroup loadGroup, bool canBeFavourable = false, bool notMainInTransientComb = false, bool notMainInAccidentalComb = false, string name = "") : this()
        {
            LoadGroup = loadGroup;
            CanBeFavourable = canBeFavourable;
            NotMainInAccidentalComb = notMainInAccidentalComb;
            NotMainInTransientComb = notMainInTransientComb;
            Name = name;
        }

        /// <summary>
        /// Runs the public constructor first, then restores identity and settings. Its Style
        /// assignment replaces the default style with the one passed in.
        /// </summary>
        private LoadCase(LoadGroupData.LoadGroup loadGroup, bool canBeFavourable, bool notMainInTransientComb, bool notMainInAccidentalComb, string name, eDirection direction, bool calculate, bool converToMass, Style style, Guid instanceGuid, Guid ownerGuid) : this(loadGroup, canBeFavourable, notMainInTransientComb, notMainInAccidentalComb, name)

        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
            Direction = direction;
            Calculate = calculate;
            ConvertToMass = converToMass;
            Style = style;
        }

        /// <summary>
        /// Comparing with true turns a missing load group into false.
        /// </summary>
        public override bool IsValid()
        {
            return LoadGroup?.IsValid() == true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public override string ToString()
        {
            return $@"LoadCase: {Name} In LoadGroup: {LoadGroup?.Name}" +
                $@" CanBeFavourable={CanBeFavourable} NotMainInTransient={NotMainInTransientComb}" +
                $@" NotMainInAccidental={NotMainInAccidentalComb} Guid: {InstanceGuid}";
        }
        /// <summary>
        /// Only the style is re-owned here; the load group and result settings are not passed
        /// along.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            ModelObject.SetOwnerGuidRecursive(ownerGuid, Style, alreadyDone);
        }
        public class DeserializationProxy : CSModelObjectProxy<LoadCase>
        {
            public string Name { get; set; } = "";
            public Style Style { get; set; }
            public LoadGroupData.LoadGroup LoadGroup { get; set; }
            public eDirection Direction { get; set; } = eDirection.INVALID;
            public bool ConvertToMass { get; set; }
            /// <summary>
            /// Unlike LoadCase, this proxy defaults CanBeFavourable to false.
            /// </summary>
            public bool CanBeFavourable { get; set; }
            public bool NotMainInTransientComb { get; set; }
            public bool NotMainInAccidentalComb { get; set; }
            public bool Calculate { get; set; }
            public ResultSettings ResultSettings { get; set; }

            /// <summary>
            /// A proxy counts as set only once a load group has been read.
            /// </summary>
            protected override bool IsSetDerived => LoadGroup != null;

            protected override LoadCase DeserializeDerived()
            {
                // ResultSettings is assigned after construction through the setter, because the
                // full constructor has no parameter for it.
                return new LoadCase(LoadGroup, CanBeFavourable, NotMainInTransientComb, NotMainInAccidentalComb, Name, Direction, Calculate, ConvertToMass, Style, InstanceGuid, OwnerGuid)
                {
                    ResultSettings = ResultSettings
                };
            }
        }
    }
}
