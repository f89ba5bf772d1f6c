/*
 * Provides the data shared by column reinforcement types: a name, cover and aggregate size, plus
 * links to a section, a material and a stirrup. The links live in ModObjRef wrappers owned by this
 * object and created in the constructor, so subclasses inherit working properties without setting
 * them up. IsValid and Serialize are left to the subclasses.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Concrete
{
   public abstract class ColumnReinforcement : ModelObject, IReinforcement
   {
      private readonly ModObjRef<Section> _section;
      private readonly ModObjRef<IMaterial> _material;
      private readonly ModObjRef<Stirrup> _stirrup;

      [CustomSerializedName("ColumnReinforcement_Name")]
      public string Name { get; set; }

      [CustomSerializedName("ColumnReinforcement_SectionID")]
      public Section Section
      {
         // Reads through the wrapper's Get and writes through Set, so the link is stored in the
         // wrapper rather than in a backing field.
         get => _section.Get;
         set => _section.Set(value);
      }

      [CustomSerializedName("ColumnReinforcement_MaterialID")]
      public IMaterial Material
      {
         get => _material.Get;
         set => _material.Set(value);
      }

      [CustomSerializedName("ColumnReinforcement_StirrupID")]
      public Stirrup Stirrup
      {
         get => _stirrup.Get;
         set => _stirrup.Set(value);
      }

      [CustomSerializedName("ColumnReinforcement_ConcreteCover")]
      public float ConcreteCover { get; set; }

      [CustomSerializedName("ColumnReinforcement_AggregateSize")]
      public float AggregateSize { get; set; }

      public ColumnReinforcement()
      {
         _section  = new ModObjRef<Section>(this, eReferenceType.eNotSet);
         _material = new ModObjRef<IMaterial>(this, eReferenceType.eNotSet);
         _stirrup  = new ModObjRef<Stirrup>(this, eReferenceType.eNotSet);
      }
   }
}
