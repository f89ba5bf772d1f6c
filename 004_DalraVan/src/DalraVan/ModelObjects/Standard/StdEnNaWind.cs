/*
 * Stores wind parameters as a serializable model object: scalar factors, air density and velocity
 * settings, three float lists, and four references to terrain zone objects. The references sit in
 * ModObjRef wrappers owned by this object, and the public properties read and write through them
 * under serialized names ending in _ID. Validity depends only on those four references pointing to
 * valid zones.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Standard
{
   [CustomSerializedName("STD_EN_NA_Wind")]
   public class StdEnNaWind : ModelObject
   {
      /// <summary>
      /// Each wrapper is created once in the constructor with this object as owner and is readonly,
      /// so assigning a property changes the wrapper's target, never the wrapper itself.
      /// </summary>
      private readonly ModObjRef<StdEnNaTerrainZone> _terrainZ_MinHeight;
      private readonly ModObjRef<StdEnNaTerrainZone> _terrainZ_RoughnessLength;
      private readonly ModObjRef<StdEnNaTerrainZone> _terrainZ_RoughnessFactor;
      private readonly ModObjRef<StdEnNaTerrainZone> _terrainZ_Factor;

      [CustomSerializedName("STD_EN_NA_Wind_OrographyFac")]
      public float OrographyFac { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_DirectFactor")]
      public float DirectFactor { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_SeasonalFactor")]
      public float SeasonalFactor { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_AirDensity")]
      public float AirDensity { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_AirDensitySpecialForm")]
      public bool AirDensitySpecialForm { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_MinHeight_ID")]
      public StdEnNaTerrainZone TerrainZ_MinHeight
      {
         // The getter returns the wrapper itself, relying on an implicit conversion from ModObjRef
         // to the zone type; the setter goes through Set so the wrapper records the link.
         get => _terrainZ_MinHeight;
         set => _terrainZ_MinHeight.Set(value);
      }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_RoughnessLength_ID")]
      public StdEnNaTerrainZone TerrainZ_RoughnessLength
      {
         get => _terrainZ_RoughnessLength;
         set => _terrainZ_RoughnessLength.Set(value);
      }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_RoughnessFactor_ID")]
      public StdEnNaTerrainZone TerrainZ_RoughnessFactor
      {
         get => _terrainZ_RoughnessFactor;
         set => _terrainZ_RoughnessFactor.Set(value);
      }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_Factor_ID")]
      public StdEnNaTerrainZone TerrainZ_Factor
      {
         get => _terrainZ_Factor;
         set => _terrainZ_Factor.Set(value);
      }

      /// <summary>
      /// Starts as an empty list in the constructor; the setter replaces the whole list rather than
      /// its contents.
      /// </summary>
      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_VelocityBase")]
      public System.Collections.Generic.List<float> TerrainZ_VelocityBase { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_RefZoneAltitude")]
      public System.Collections.Generic.List<float> TerrainZ_RefZoneAltitude { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_TerrainZ_WindZoneFactor")]
      public System.Collections.Generic.List<float> TerrainZ_WindZoneFactor { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_TurbulenceFactor")]
      public float TurbulenceFactor { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_Velocity")]
      public float Velocity { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_PeakVelocityPresProp")]
      public bool PeakVelocityPresProp { get; set; }

      [CustomSerializedName("STD_EN_NA_Wind_PeakVelocityPres")]
      public float PeakVelocityPres { get; set; }

      public StdEnNaWind()
      {
         OrographyFac = 0;
         DirectFactor = 0;
         SeasonalFactor = 0;
         AirDensity = 0;
         AirDensitySpecialForm = false;
         // All four zone references begin as eNotSet and must be assigned before IsValid can
         // return true.
         _terrainZ_MinHeight = new ModObjRef<StdEnNaTerrainZone>(this, eReferenceType.eNotSet);
         _terrainZ_RoughnessLength = new ModObjRef<StdEnNaTerrainZone>(this, eReferenceType.eNotSet);
         _terrainZ_RoughnessFactor = new ModObjRef<StdEnNaTerrainZone>(this, eReferenceType.eNotSet);
         _terrainZ_Factor = new ModObjRef<StdEnNaTerrainZone>(this, eReferenceType.eNotSet);
         TerrainZ_VelocityBase = new System.Collections.Generic.List<float>();
         TerrainZ_RefZoneAltitude = new System.Collections.Generic.List<float>();
         TerrainZ_WindZoneFactor = new System.Collections.Generic.List<float>();
         TurbulenceFactor = 0;
         Velocity = 0;
         PeakVelocityPresProp = false;
         PeakVelocityPres = 0;
      }

      public override bool IsValid()
      {
         // Short-circuits on the first null reference before calling IsValid on it. Because
         // StdEnNaTerrainZone.IsValid always returns true, the result is true exactly when all
         // four references yield non-null zones; the scalar fields and lists are not checked.
         return TerrainZ_MinHeight != null && TerrainZ_MinHeight.IsValid() &&
                TerrainZ_RoughnessLength != null && TerrainZ_RoughnessLength.IsValid() &&
                TerrainZ_RoughnessFactor != null && TerrainZ_RoughnessFactor.IsValid() &&
                TerrainZ_Factor != null && TerrainZ_Factor.IsValid();
      }

      public override void Serialize(ISerializer serializer)
      {
         // Casting to ModelObject selects that overload of ISerializer.Serialize.
         serializer.Serialize((ModelObject)this);
      }
   }
}
