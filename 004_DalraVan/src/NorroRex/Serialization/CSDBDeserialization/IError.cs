/*
 * Describes one deserialization problem: the object concerned, a message and the object's
 * description.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace NorroRex.Serialization.CSDBDeserialization
{
    public interface IError
    {
        IOwnedInstance Obj { get; }
        string Message { get; }
        DynamicObjDesc ObjDesc { get; }
    }
}
