/*
 * Describes a stirrup by diameter, spacing and a link to a Rebar held in an owned ModObjRef
 * created in the constructor; any values are accepted as valid.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   [CustomSerializedName("STIRRUP")]
   public class Stirrup : ModelObject
   {
      private ModObjRef<Rebar> _rebar;
      
      /// <summary>
      /// Serialized under Stirrup_MaterialID; the getter relies on an implicit conversion from the
      /// wrapper to Rebar.
      /// </summary>
      [CustomSerializedName("Stirrup_MaterialID")]
      public Rebar Rebar
      {
         get => _rebar;
         set => _rebar.Set(value);
      }
 
      [CustomSerializedName("Stirrup_Diameter")]
      public float Diameter { get; set; }

      [CustomSerializedName("Stirrup_Spacing")]
      public float Spacing { get; set; }

      public Stirrup()
      {
         _rebar = new ModObjRef<Rebar>(this, eReferenceType.eNotSet);
      }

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
