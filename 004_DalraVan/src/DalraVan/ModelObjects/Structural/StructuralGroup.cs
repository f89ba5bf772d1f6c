using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Represents a structural group of Nodes, Members, Surfaces, Voids and Stringer surfaces
    /// </summary>
    /// <remarks>
    /// Represents a structural group of Nodes, Members, Surfaces, Voids and Stringer surfaces
    /// They are used for post-processing only and doesn't affect the analysis
    /// </remarks>
    [CustomSerializedName("STRUCTURAL_GROUP")]
    public class StructuralGroup : ModelObjectWithName
    {
        /// <inheritdoc />
        [CustomSerializedName("STRUCTURAL_GROUP_Name")]
        public override string Name { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuralGroup"/> class.
        public StructuralGroup() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructuralGroup"/> class.
        /// </summary>
        /// <param name="name">The name of the structural group.</param>
        public StructuralGroup(string name) : this()
        {
            // Name may be null or empty. Nothing here rejects it, and IsValid always returns true.
            Name = name;
        }

        /// <param name="instanceGuid">The instance GUID of the structural group.</param>
        /// <param name="ownerGuid">The owner GUID of the structural group.</param>
        private StructuralGroup(string name, System.Guid instanceGuid, System.Guid ownerGuid)
            : this(name)
        {
            // These values are set after the public constructors run, so they overwrite whatever
            // GUIDs the base constructor assigned.
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // A group is used only for post-processing, so no content is checked and every group
            // counts as valid.
            return true;
        }
        /// <inheritdoc />
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        /// <inheritdoc />
        public override string ToString()
        {
            // A null Name produces just "StructuralGroup:".
            return "StructuralGroup:" + Name;
        }
    }
}
