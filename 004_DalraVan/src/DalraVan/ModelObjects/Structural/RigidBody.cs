using System.Collections.Generic;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Represents a rigid body which is a set of edges and has one master node which is the same for all edges
    /// </summary>
    public class RigidBody : ModelObjectWithLayer, IPortionable, IName
    {
        /// <summary>
        /// a name for a rigid body for table reporting purpose.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// edges in the rigid body. These edges share a common master node
        /// </summary>
        private ModelObject.ModObjRefList<IEdge> _items;

        /// <inheritdoc />
        public override ILayer Layer
        {
            get => base.Layer;
            set => base.Layer = value;
        }

        /// <summary>
        /// Gets the items in the rigid body.
        /// </summary>
        public IList<IEdge> Items => _items;

        /// <inheritdoc />
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            // Every edge is cast to ModelObjectWithLayer. An edge of any other type throws
            // InvalidCastException.
            var portion = _items;
            foreach (ModelObjectWithLayer item in portion)
                SetLayerRecursive(layer, item, alreadyDone);
        }

        /// <inheritdoc />
        /// Creates a new instance of the <see cref="RigidBody"/> class.
        public RigidBody() : base()
        {
            // The reference list is owned by this body, and the edges are added to it rather than
            // copied into a new list.
            _items = new ModObjRefList<IEdge>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RigidBody"/> class with the specified items.
        /// </summary>
        /// <param name="items">The items to be added to the rigid body.</param>
        /// <param name="name">The name of the rigid body.</param>
        public RigidBody(IEnumerable<IEdge> items, string name = "") : this()
        {
            // Edges are added one by one through the owning list. A null items argument throws
            // when it is enumerated.
            foreach (var item in items) Items.Add(item);
            Name = name;
        }
        /// <param name="instanceGuid">The instance GUID of the rigid body.</param>
        /// <param name="ownerGuid">The owner GUID of the rigid body.</param>
        private RigidBody(IEnumerable<IEdge> items, System.Guid instanceGuid, System.Guid ownerGuid, string name = "")
            : this(items, name)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }
        /// <summary>
        /// Determines whether the rigid body is valid.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the rigid body is valid; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsValid()
        {
            // An empty body is invalid, and so is a body with any invalid edge. The first invalid
            // edge stops the check.
            if (Items.Count == 0) return false;

            foreach (var item in Items)
            {
                if (!item.IsValid()) return false;
            }

            return true;
        }
        /// <inheritdoc />
        public override void Serialize(ISerializer serializer)
        {
            // The serializer receives the whole body, including Name and the edge list.
            serializer.Serialize(this);
        }

        /// <summary>
        /// Class for deserialization of the rigid body from XML.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<RigidBody>
        {
            /// <summary>
            /// Gets or sets the name of the rigid body.
            /// </summary>
            public string Name { get; set; } = "";

            /// <summary>
            /// Gets or sets the items of the rigid body.
            /// </summary>
            public List<IEdge> Items { get; set; } = new List<IEdge>();

            /// <inheritdoc />
            protected override bool IsSetDerived => Items.Count != 0;

            /// <inheritdoc />
            /// <returns>Deserialized model object.</returns>
            protected override RigidBody DeserializeDerived() => new RigidBody(Items, InstanceGuid, OwnerGuid, Name);
        }
    }
}
