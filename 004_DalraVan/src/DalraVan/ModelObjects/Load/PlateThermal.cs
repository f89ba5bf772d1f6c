/*
 * A thermal load on a plate within a load case, given by the temperatures T1, T2 and the reference
 * Tref, all stored in Celsius and starting at 20. Each serialized property carries the name
 * written for it through CustomSerializedName. Unlike the other load objects it has no proxy and
 * has a public parameterless constructor, so its values are filled through the public setters.
 */
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.Serialization.Desc;

namespace DalraVan.ModelObjects.Load;

[CustomSerializedName("PLATETHERMAL")]
public class PlateThermal : ModelObject, ILoad, IName
{
    #region Serializable Properties

    private readonly ModObjRef<Plate> _Plate;

    /// <summary>
    /// ID of the <see cref="Plate"/> and the specific <see cref="Geometry.Polygon"/> in model to which this <see cref="PlateThermal"/> belongs.
    /// </summary>
    [CustomSerializedName("PLATETHERMAL_ForceOnID")]
    public DalraVan.ModelObjects.Structural.Plate Plate
    {
        get => _Plate;
        set => _Plate.Set(value);
    }

    private readonly ModObjRef<LoadCase> _loadCase;

    /// <summary>
    /// <inheritdoc cref="Load.LoadCase"/>
    /// </summary>
    [CustomSerializedName("PLATETHERMAL_LoadCaseID")]
    public LoadCase LoadCase
    {
        get => _loadCase;
        set => _loadCase.Set(value);
    }

    [CustomSerializedName("PLATETHERMAL_PolygonID")]
    public DalraVan.ModelObjects.Geometry.Polygon Poly
    {
        get => _Plate?.Get?.Polygon;
        // Writes into the referenced plate's own polygon, so a plate must be set first and the
        // change lands on that plate itself; reading gives null while no plate is set.
        set => _Plate.Get.Polygon = value;
    }
    
    [CustomSerializedName("PLATETHERMAL_Name")]
    public string Name { get ; set ; } = "";

    [CustomSerializedName("PLATETHERMAL_T1")]
    [CustomSerializedUnit(Unit.Celsius)]
    public float T1 { get; set; } = 20;
    
    [CustomSerializedName("PLATETHERMAL_T2")]
    [CustomSerializedUnit(Unit.Celsius)]
    public float T2 { get; set; } = 20;

    [CustomSerializedName("PLATETHERMAL_Tref")]
    [CustomSerializedUnit(Unit.Celsius)]
    public float Tref { get; set; } = 20;
    #endregion

    #region Constructors

    public PlateThermal()
    {
        _loadCase = new ModObjRef<LoadCase>(this , eReferenceType.eNotSet);
        _Plate = new ModObjRef<Plate>(this, eReferenceType.eNotSet);
    }

    #endregion
    
    #region Private Methods
    /// <summary>
    /// Only the two links are required; the temperatures and name are not checked.
    /// </summary>
    public override bool IsValid()
    {
        return LoadCase != null && Plate != null ;
    }
    
    #endregion

    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        // The cast makes the call bind with ModelObject rather than PlateThermal as the static
        // argument type.
        serializer.Serialize((ModelObject)this);
    }
}
