/*
 * Describes one longitudinal bar by diameter, distance from the start and length, with a
 * LengthDefinition value stored alongside the length; any values are accepted as valid.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   [CustomSerializedName("LONGITUDINALREBAR")]
   public class LongitudinalRebar : ModelObject
   {
      [CustomSerializedName("LongitudinalRebar_Diameter")]
      public float Diameter { get; set; }

      /// <summary>
      /// Data is read and written under the exact name LongitudinalRebar_DistFromStar, which
      /// differs from the property name.
      /// </summary>
      [CustomSerializedName("LongitudinalRebar_DistFromStar")]
      public float DistanceFromStart { get; set; }

      [CustomSerializedName("LongitudinalRebar_LengthValue")]
      public float Length { get; set; }

      [CustomSerializedName("LongitudinalRebar_LengthDefinition")]
      public LengthDefinition LengthType { get; set; }

      public override bool IsValid()
      {
         return true;
      }

      public override void Serialize(ISerializer serializer)
      {
         serializer.Serialize((ModelObject)this);
      }
   }
}
