using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Calculation.Analysis;

[CustomSerializedName("DYNAMIC")]
public class DynamicSettings : ModelObject
{
    /// <summary>
    /// Owner and load combination are plain references (eNotSet), so these settings do not own the
    /// mass or load combination they point to.
    /// </summary>
    readonly ModObjRef<MassCombination> _owner;
    /// <summary>
    /// ID of the mass combination. (Loaded from the database.)
    /// </summary>
    [CustomSerializedName("DYNAMIC_OwnerID")]
    public MassCombination? Owner
    {
        get => _owner;
        set => _owner.Set(value);
    }

    readonly ModObjRef<LoadCombination> _loadComb;
    /// <summary>
    /// ID of the load combination for the mass combination. (Loaded from the database.)
    /// </summary>
    [CustomSerializedName("DYNAMIC_LoadCombID")]
    public LoadCombination? LoadCombination
    {
        get => _loadComb;
        set => _loadComb.Set(value);
    }

    /// <summary>
    /// True if eigen value analysis should be performed. False is therefore static.
    /// </summary>
    [CustomSerializedName("DYNAMIC_Calculate")]
    public bool Calculate { get; set; } = true;

    /// <summary>
    /// Number of eigen modes used for the calculation.
    /// </summary>
    [CustomSerializedName("DYNAMIC_EigenValueNum")]
    public int EigenValueNum { get; set; }

    /// <summary>
    /// Eigen value analysis is on by default, while EigenValueNum starts at 0 until set.
    /// </summary>
    public DynamicSettings()
    {
        _owner = new ModObjRef<MassCombination>(this, eReferenceType.eNotSet);
        _loadComb = new ModObjRef<LoadCombination>(this, eReferenceType.eNotSet);
    }

    /// <summary>
    /// No cross-field rules are checked; any combination of values is accepted.
    /// </summary>
    public override bool IsValid() => true;

    public override void Serialize(ISerializer serializer) => serializer.Serialize((ModelObject)this);
}
