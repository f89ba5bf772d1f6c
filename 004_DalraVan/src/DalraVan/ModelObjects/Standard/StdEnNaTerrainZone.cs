/*
 * Holds one value and one proposed flag for each of five terrain zones, labelled O through IV, as
 * a serializable model object. Each property is written under its own serialized name, and the
 * whole object goes through the serializer's ModelObject overload. Wind settings point at
 * instances of this type through references, and their validity check calls IsValid here.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Standard
{
   [CustomSerializedName("STD_EN_NA_TerrainZone")]
   public class StdEnNaTerrainZone : ModelObject
   {
      [CustomSerializedName("STD_EN_NA_TerrainZone_O")]
      public float TerrainZoneO { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_I")]
      public float TerrainZoneI { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_II")]
      public float TerrainZoneII { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_III")]
      public float TerrainZoneIII { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_IV")]
      public float TerrainZoneIV { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_Proposed_O")]
      public bool TerrainZoneProposedO { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_Proposed_I")]
      public bool TerrainZoneProposedI { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_Proposed_II")]
      public bool TerrainZoneProposedII { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_Proposed_III")]
      public bool TerrainZoneProposedIII { get; set; }

      [CustomSerializedName("STD_EN_NA_TerrainZone_Proposed_IV")]
      public bool TerrainZoneProposedIV { get; set; }

      public StdEnNaTerrainZone()
      {
         // Every value starts at zero and every proposed flag at false, the same as the field
         // defaults, so a new zone carries no data until it is set.
         TerrainZoneO = 0;
         TerrainZoneI = 0;
         TerrainZoneII = 0;
         TerrainZoneIII = 0;
         TerrainZoneIV = 0;
         TerrainZoneProposedO = false;
         TerrainZoneProposedI = false;
         TerrainZoneProposedII = false;
         TerrainZoneProposedIII = false;
         TerrainZoneProposedIV = false;
      }

      public override bool IsValid()
      {
         // No range or consistency check is made, so any combination of values counts as valid.
         return true;
      }

      public override void Serialize(ISerializer serializer)
      {
         serializer.Serialize((ModelObject)this);
      }
   }
}
