using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.General.Portions;

/// <summary>
/// Represents a model portion containing a collection of items that can be portioned, with properties like type, height, and visibility.
/// </summary>
[CustomSerializedName("SYS_Portion")]
public class ModelPortion : ModelObject, IPortionFolderItem
{
    /// <summary>
    /// Portion items are references only (eNotSet), so a portion does not own the objects it lists.
    /// </summary>
    private ModObjRefList<IPortionable> _items;

    /// <summary>
    /// List of portionable items contained in this portion.
    /// </summary>
    [CustomSerializedName("SYS_PORTION_Items")]
    public IList<IPortionable> Items => _items;

    /// <summary>
    /// Name of the portion.
    /// </summary>
    [CustomSerializedName("SYS_PORTION_Name")]
    public string? Name { get; set; }

    /// <summary>
    /// The portion type (e.g. simple portion or storey).
    /// </summary>
    [CustomSerializedName("SYS_PORTION_Type")]
    public PortionType Type { get; set; }

    /// <summary>
    /// The height of the portion.
    /// </summary>
    [CustomSerializedName("SYS_PORTION_Height")]
    public double Height { get; set; }

    /// <summary>
    /// Visibility flag of the portion.
    /// </summary>
    [CustomSerializedName("SYS_PORTION_Visible")]
    public bool Visible { get; set; } = true;

    /// <summary>
    /// The frame corner type of the portion.
    /// </summary>
    [CustomSerializedName("SYS_PORTION_CornerType")]
    public FrameCornerType CornerType { get; set; }

    /// <summary>
    /// Constructor that initializes the items list.
    /// </summary>
    public ModelPortion() => _items = new(this, eReferenceType.eNotSet);

    /// <summary>
    /// Always returns true as portions are always valid.
    /// </summary>
    public override bool IsValid() => true;
    
    /// <summary>
    /// See <see cref="ModelObject.Serialize"/>.
    /// </summary>
    public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);
}

/// <summary>
/// Represents a portion folder that can contain portionable items, folders, and portions, with visibility, name, and type attributes.
/// </summary>
[CustomSerializedName("SYS_PortionFolder")]
public class PortionFolder : ModelObjectWithName, IPortionFolderItem
{
    /// <summary>
    /// A folder owns its items (eOwn), unlike a portion, which only references its items.
    /// </summary>
    private ModObjRefList<IPortionFolderItem> _items;

    /// <summary>
    /// List of all items contained in this folder (folders, portions, portionables).
    /// </summary>
    [CustomSerializedName("SYS_PORTIONFOLDER_Items")]
    public IList<IPortionFolderItem> Items => _items;

    /// <summary>
    /// Name of the portion folder.
    /// </summary>
    [CustomSerializedName("SYS_PORTIONFOLDER_Name")]
    public override string Name { get; set; }

    /// <summary>
    /// Portion folder type (e.g. storey, portion).
    /// </summary>
    [CustomSerializedName("SYS_PORTIONFOLDER_Type")]
    public PortionType Type { get; set; }

    /// <summary>
    /// Visibility flag of the portion folder.
    /// </summary>
    [CustomSerializedName("SYS_PORTIONFOLDER_Visible")]
    public bool IsVisible { get; set; }

    /// <summary>
    /// Constructor that initializes the folder items list.
    /// </summary>
    public PortionFolder() => _items = new(this, eReferenceType.eOwn);

    /// <summary>
    /// Returns true if all items contained in the folder are valid.
    /// </summary>
    public override bool IsValid() => Items.All(item => item.IsValid());
    
    /// <summary>
    /// See <see cref="ModelObject.Serialize"/>.
    /// </summary>
    public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);
}
