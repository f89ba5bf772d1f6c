/*
 * Holds a named purlin support zone with a support width and three resistance values tagged in kN:
 * two section values and a sleeve value. It derives from the purlin base and checks width, name
 * and the section values in IsValid.
 */
using NorroRex.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Structural.Purlin
{
   [CustomSerializedName("PURLINSUPPORTZONE")]
   public class PurlinSupportZone : PurlinObjectBase
   {
      [CustomSerializedName("PURLINSUPPORTZONE_Name")]
      public override string Name { get; set; } = "";

      /// <summary>
      /// The default of 100 is the smallest width IsValid accepts.
      /// </summary>
      [CustomSerializedName("PURLINSUPPORTZONE_SupportWidth")]
      public float SupportWidth { get; set; } = 100;

      [CustomSerializedUnit(Unit.kN)]
      [CustomSerializedName("PURLINSUPPORTZONE_VwRd_Section1")]
      public float VwRd_Section1 { get; set; }

      [CustomSerializedUnit(Unit.kN)]
      [CustomSerializedName("PURLINSUPPORTZONE_VwRd_Section2")]
      public float VwRd_Section2 { get; set; }

      [CustomSerializedUnit(Unit.kN)]
      [CustomSerializedName("PURLINSUPPORTZONE_VwRd_Sleeve")]
      public float Sleeve { get; set; }

      public PurlinSupportZone()
      {
         Sleeve = 0;
      }

      public PurlinSupportZone(string name, float supportWidth, float vwRd_Section1, float vwRd_Section2, float sleeve)
      {
         Name = name;
         SupportWidth = supportWidth;
         VwRd_Section1 = vwRd_Section1;
         VwRd_Section2 = vwRd_Section2;
         Sleeve = sleeve;
      }

      public override void Serialize(ISerializer serializer)
      {
         serializer.Serialize(this);
      }

      public override bool IsValid()
      {
         // An empty name passes because only null is rejected, and Sleeve is not checked: width 99
         // fails, while width 100 with both section values at zero passes.
         return SupportWidth >= 100 && Name != null && VwRd_Section1 >= 0 && VwRd_Section2 >= 0;
      }
   }
}
