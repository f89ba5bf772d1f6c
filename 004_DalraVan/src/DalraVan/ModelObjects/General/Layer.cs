/*
 * Describes a layer by its name, visibility, lock and style flags, and owns a Style object that
 * follows the layer's owner GUID. A nested proxy rebuilds a layer from serialized values, keeping
 * its instance GUID, owner GUID and stored Style.
 */
using NorroRex.Serialization;
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.General
{
    public class Layer: ModelObject, IName, ILayer
    {

        public string Name { get; set; }

        public bool Visible { get; set; }

        public bool Locked { get; set; }

        public bool UseTypeStyle { get; set; }

        public override bool IsValid()
        {
            // The default constructor sets Name to "", so a layer made that way is invalid until
            // it is given a name.
            return Name.Length > 0;
        }      
        
        public Style Style { get; } = new Style();

        public Layer()
        {
            Name = "";
        }

        public Layer(string name, bool visible, bool locked, bool useTypeStyle)
        {
            Name = name;
            Visible = visible;
            Locked = locked;
            UseTypeStyle = useTypeStyle;
        }

        public Layer(string name, bool visible, bool locked, bool useTypeStyle, Guid ownerGuid):this(name, visible, locked, useTypeStyle)
        {
            OwnerGuid = ownerGuid;
            // Only the Style's own owner GUID is set here, not recursively.
            Style.SetOwnerGuid(ownerGuid, recursive: false);
        }

        /// <summary>
        /// The proxy uses this constructor. The chained constructor runs first, and then the
        /// default Style is replaced by the deserialized one.
        /// </summary>
        private Layer(string name, bool visible, bool locked, bool useTypeStyle, Style style, Guid instanceGuid, Guid ownerGuid) : this(name, visible, locked, useTypeStyle)
        {
            OwnerGuid = ownerGuid;
            InstanceGuid = instanceGuid;
            Style = style;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            // The new owner is handed on to the layer's Style, using the same alreadyDone set.
            SetOwnerGuidRecursive(ownerGuid, Style, alreadyDone);
        }

        /// <summary>
        /// Returns the name of this Layer
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For a visible, unlocked layer named Walls, this gives "Walls, Visible: True, Locked:
            // False".
            return Name + ", Visible: " + Visible.ToString() + ", Locked: " + Locked.ToString();
        }

        public class DeserializationProxy : CSModelObjectProxy<Layer>
        {

            public string Name { get; set; }
            public bool Visible { get; set; }
            public bool Locked { get; set; }
            public bool UseTypeStyle { get; set; }

            public Style Style { get; set; }

            /// <summary>
            /// A null name makes the comparison false, so a null or empty name leaves the proxy
            /// unset.
            /// </summary>
            protected override bool IsSetDerived => Name?.Length > 0;

            protected override Layer? DeserializeDerived()
            {
                if (IsSet)
                {
                    return new Layer(Name, Visible, Locked, UseTypeStyle, Style, InstanceGuid, OwnerGuid);
                }
                // An unset proxy produces no layer.
                return null;
            }
        }
    }
}
