/*
 * Describes a group of side bars by diameter, count and an enabled flag, as referenced from
 * rectangular column reinforcement; all values are accepted as valid.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   [CustomSerializedName("SIDELONGITUDINALREBAR")]
   public class SideLongitudinalRebar : ModelObject
   {
      [CustomSerializedName("SideLongitudinalRebar_Diameter")]
      public float Diameter { get; set; }

      [CustomSerializedName("SideLongitudinalRebar_Count")]
      public int Count { get; set; }

      [CustomSerializedName("SideLongitudinalRebar_Enabled")]
      public bool Enabled { get; set; }

      public override bool IsValid()
      {
         // Neither a zero count nor a disabled flag makes the object invalid.
         return true;
      }

      public override void Serialize(ISerializer serializer)
      {
         serializer.Serialize((ModelObject)this);
      }
   }
}
