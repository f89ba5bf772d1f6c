using DalraVan.ModelObjects.General.Portions;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.General;

/// <summary>
/// Represents the system-wide model object containing global project metadata and structural data roots.
/// </summary>
[CustomSerializedName("SYS_Model")]
public class SystemModelObject : ModelObject
{
    /// <summary>
    /// Gets the fixed GUID used for the global instance identifier.
    /// </summary>
    public static Guid GlobalInstanceGuid => Guid.Parse("a58a585a-ad91-46d6-83e1-bb02a73aa527");

    /// <summary>
    /// Gets or sets the instance GUID, which is always globally fixed.
    /// </summary>
    public override Guid InstanceGuid
    {
        // Every instance reports the same fixed GUID, so only one system object per model can be
        // told apart.
        get => GlobalInstanceGuid;
        // The value passed in is ignored, so deserialization or copying cannot change the
        // identity.
        set => base.InstanceGuid = GlobalInstanceGuid;
    }

    /// <summary>
    /// Gets or sets the model description.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_Desc")]
    public string? ModelDescription { get; set; }

    /// <summary>
    /// Gets or sets the model preview picture as a byte array.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_Pic")]
    public byte[]? ModelPicture { get; set; }

    /// <summary>
    /// Gets or sets the model name.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_Name")]
    public string? ModelName { get; set; }

    /// <summary>
    /// Gets or sets the unique model GUID.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_GUID")]
    public Guid ModelGuid { get; set; }

    /// <summary>
    /// Gets or sets the project name.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_ProjectName")]
    public string? ProjectName { get; set; }

    /// <summary>
    /// Gets or sets the unique GUID of the project.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_ProjectGUID")]
    public Guid ProjectGuid { get; set; }

    /// <summary>
    /// Gets or sets the name of the lead designer.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_LeadDesigner")]
    public string? LeadDesigner { get; set; }

    /// <summary>
    /// Gets or sets the root portion folder of the model portions tree, lazily initialized if not set.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_PortionsID")]
    public PortionFolder PortionRoot
    {
        get
        {
            // The root is created on first read, so callers never get null. It always uses the
            // same fixed GUID, so a freshly created root keeps the same identity across models.
            if (_portions.Get is null)
                _portions.Set(new PortionFolder{ Name = "Portions", Type = PortionType.Portion, InstanceGuid = Guid.Parse("1EF9102E-7890-3744-AB86-3D0650BE8E85") });
            return _portions.Get;
        }
        set => _portions.Set(value);
    }

    /// <summary>
    /// Gets or sets the root portion folder representing storey organization, lazily initialized if not set.
    /// </summary>
    [CustomSerializedName("SYS_MODEL_StoreyID")]
    public PortionFolder StoreyRoot
    {
        get
        {
            // Same lazy creation as the portion root, with its own fixed GUID and the Storey type.
            if (_storey.Get is null)
                _storey.Set(new PortionFolder{ Name = "Storeys", Type = PortionType.Storey, InstanceGuid = Guid.Parse("d9ebcc86-0e08-460e-a3a5-96137356784c")});
            return _storey.Get;
        }
        set => _storey.Set(value);
    }

    private ModObjRef<PortionFolder> _portions;
    private ModObjRef<PortionFolder> _storey;

    /// <summary>
    /// Constructs a new <see cref="SystemModelObject"/> with default portion references.
    /// </summary>
    public SystemModelObject()
    {
        // Both references are created without ownership, unlike folder items, which the folder
        // owns.
        _storey = new(this, eReferenceType.eNotSet);
        _portions = new(this, eReferenceType.eNotSet);
    }

    /// <summary>
    /// Indicates whether the system model object is valid. Always returns true.
    /// </summary>
    /// <returns>True.</returns>
    public override bool IsValid() => true;
    
    /// <summary>
    /// See <see cref="ModelObject.Serialize"/>.
    /// </summary>
    public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);
}
