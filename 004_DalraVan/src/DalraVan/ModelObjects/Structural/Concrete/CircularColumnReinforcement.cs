/*
 * Adds a bar diameter and a bar count to the shared column reinforcement data for circular
 * columns, and accepts any values as valid.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   [CustomSerializedName("CIRCULARCOLUMNREINFORCEMENT")]
   public class CircularColumnReinforcement : ColumnReinforcement
   {
      [CustomSerializedName("CircularColumnReinforcement_Diameter")]
      public float Diameter { get; set; }

      [CustomSerializedName("CircularColumnReinforcement_Count")]
      public int Count { get; set; }

      public CircularColumnReinforcement()
      {
      }

      public override bool IsValid()
      {
         return true;
      }

      public override void Serialize(ISerializer serializer)
      {
         // The cast selects the ModelObject overload of ISerializer.Serialize.
         serializer.Serialize((ModelObject)this);
      }
   }
}
