/*
 * An error about a whole object rather than one attribute, such as an object referenced before it
 * was deserialized. ObjDesc is always null.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace DalraVan.Serialization.Errors
{
    public class SerializationError : NorroRex.Serialization.CSDBDeserialization.IError
    {
        public IOwnedInstance Obj { get; private set; }
        public string Message { get; private set; }
        public DynamicObjDesc ObjDesc { get; private set; }

        public SerializationError(IOwnedInstance objectsGuids, string Message)
        {
            this.Obj = objectsGuids;
            this.Message = Message;
            this.ObjDesc = null;
        }
        /// <summary>
        /// Reports only the object's runtime type name, not its GUID.
        /// </summary>
        public override string ToString() => $"Error: {Message} On a(n)  {Obj.GetType().FullName} object.";
    }
}
