/*
 * Abstract named model object that purlin objects such as the support zone derive from, adding
 * nothing itself.
 */
using NorroRex.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Structural.Purlin
{
   public abstract class PurlinObjectBase : ModelObjectWithName
   {
      protected PurlinObjectBase()
      {
      }
   }
}
