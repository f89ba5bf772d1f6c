/*
 * Places a purlin line on a beam: it names the placement, gives the eccentricity type and Z
 * offset, and sets two end references with positions. IsValid requires a name, a valid purlin line
 * and beam, relative positions within zero to one and a known eccentricity type. Equals compares
 * only the scalar placement data.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Structural.Purlin
{
   [CustomSerializedName("PURLINLINE_PLACE")]
   public class PurlinLinePlace : ModelObjectWithName
   {
      [CustomSerializedName("PURLINLINE_PLACE_PurlinLineID")]
      public PurlinLine PurlinLine { get; set; }

      /// <summary>
      /// Defaults to EccType_TM, one of the two types IsValid accepts, while End2 defaults to EndB.
      /// </summary>
      [CustomSerializedName("PURLINLINE_PLACE_EccType")]
      public eEccType EccType { get; set; } = eEccType.EccType_TM;

      [CustomSerializedName("PURLINLINE_PLACE_EccZ")]
      public float EccZ { get; set; }

      [CustomSerializedName("PURLINLINE_PLACE_BeamID")]
      public Beam Beam { get; set; }

      [CustomSerializedName("PURLINLINE_PLACE_End1")]
      public eEnd End1 { get; set; }

      [CustomSerializedName("PURLINLINE_PLACE_Pos1")]
      public float Pos1 { get; set; }

      [CustomSerializedName("PURLINLINE_PLACE_End2")]
      public eEnd End2 { get; set; } = eEnd.EndB;

      [CustomSerializedName("PURLINLINE_PLACE_Pos2")]
      public float Pos2 { get; set; }

      [CustomSerializedName("PURLINLINE_PLACE_Name")]
      public override string Name { get; set; } = "";

      public PurlinLinePlace() {}

      public PurlinLinePlace(string name, PurlinLine purlinLine, eEccType eccType, float eccZ, 
                             Beam beam, eEnd end1, float pos1, eEnd end2, float pos2)
      {
         Name = name;
         PurlinLine = purlinLine;
         EccType = eccType;
         EccZ = eccZ;
         Beam = beam;
         End1 = end1;
         Pos1 = pos1;
         End2 = end2;
         Pos2 = pos2;
      }

      public override bool IsValid()
      {
         if (string.IsNullOrEmpty(Name)) return false;
         if (PurlinLine == null || !PurlinLine.IsValid() || Beam == null || !Beam.IsValid()) 
            return false;
         
         // A position is range-checked only when its end is Relative: with End1 Relative, Pos1 0.5
         // passes and 1.2 fails, while a non-relative end takes any Pos value.
         if ((End1 == eEnd.Relative && (Pos1 < 0 || Pos1 > 1)) || 
             (End2 == eEnd.Relative && (Pos2 < 0 || Pos2 > 1)))
            return false;
         
         return EccType == eEccType.EccType_BM || EccType == eEccType.EccType_TM;
      }

      public override void Serialize(ISerializer serializer)
      {
         serializer.Serialize(this);
      }

      public override bool Equals(object obj)
      {
         // PurlinLine and Beam are left out, so two places with the same name, ends, positions and
         // eccentricity are equal even on different beams; floats are compared with exact ==.
         if (!(obj is PurlinLinePlace place)) return false;
         
         return place.Name == Name &&
                place.EccType == EccType &&
                place.EccZ == EccZ &&
                place.End1 == End1 &&
                place.Pos1 == Pos1 &&
                place.End2 == End2 &&
                place.Pos2 == Pos2;
      }
   }
}
