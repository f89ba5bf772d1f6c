/*
 * Lets a model object hand itself to an ISerializer, so that the object can call the Serialize
 * overload for its own type.
 */
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization.Desc;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Material;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Structural.Purlin;

namespace NorroRex.Serialization
{
    public interface ISerializable
    { 
        void Serialize(ISerializer serializer);
    }
}
