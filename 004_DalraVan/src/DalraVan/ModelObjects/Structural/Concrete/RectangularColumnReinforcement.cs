/*
 * Describes reinforcement for rectangular columns on top of the shared column data: one corner bar
 * definition, one side bar definition for each of the Y and Z sides, and two lists of side bar
 * definitions for the Y and Z corners. Every link is a ModObjRef or ModObjRefList owned by this
 * object and created in the constructor. Any configuration is accepted as valid.
 */
using System.Collections.Generic;
using DalraVan.Serialization.Desc;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   [CustomSerializedName("RECTANGULARCOLUMNREINFORCEMENT")]
   public class RectangularColumnReinforcement : ColumnReinforcement
   {
      private readonly ModObjRef<LongitudinalRebar>     cornerRebar;
      private readonly ModObjRef<SideLongitudinalRebar> sideYRebar;
      private readonly ModObjRef<SideLongitudinalRebar> sideZRebar;

      /// <summary>
      /// The lists are exposed only through getter properties, so callers change their contents but
      /// cannot replace the list objects.
      /// </summary>
      private readonly ModObjRefList<SideLongitudinalRebar> cornerY;
      private readonly ModObjRefList<SideLongitudinalRebar> cornerZ;

      [CustomSerializedName("RectangularColumnReinforcement_Corner_ID")]
      public LongitudinalRebar CornerRebar
      {
         // Returns the wrapper through its implicit conversion to LongitudinalRebar; the setter
         // changes the wrapper's target with Set.
         get => cornerRebar;
         set => cornerRebar.Set(value);
      }

      [CustomSerializedName("RectangularColumnReinforcement_AddSideY_ID")]
      public SideLongitudinalRebar SideYRebar
      {
         get => sideYRebar;
         set => sideYRebar.Set(value);
      }

      [CustomSerializedName("RectangularColumnReinforcement_AddSideZ_ID")]
      public SideLongitudinalRebar SideZRebar
      {
         get => sideZRebar;
         set => sideZRebar.Set(value);
      }

      [CustomSerializedName("RectangularColumnReinforcement_AddCornerY_IDs")]
      public IList<SideLongitudinalRebar> CornerY => cornerY;

      [CustomSerializedName("RectangularColumnReinforcement_AddCornerZ_IDs")]
      public IList<SideLongitudinalRebar> CornerZ => cornerZ;

      public RectangularColumnReinforcement()
      {
         cornerRebar = new ModObjRef<LongitudinalRebar>(this, eReferenceType.eNotSet);
         sideYRebar  = new ModObjRef<SideLongitudinalRebar>(this, eReferenceType.eNotSet);
         sideZRebar  = new ModObjRef<SideLongitudinalRebar>(this, eReferenceType.eNotSet);

         // Both lists are created with this object as owner, eNotSet as reference type and the
         // extra arguments 0 and null.
         cornerY = new ModObjRefList<SideLongitudinalRebar>(this, eReferenceType.eNotSet, 0, null);
         cornerZ = new ModObjRefList<SideLongitudinalRebar>(this, eReferenceType.eNotSet, 0, null);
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
