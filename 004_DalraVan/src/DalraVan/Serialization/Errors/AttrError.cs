/*
 * Records an error on one attribute of a deserialized object, together with the object, a message,
 * and the object and attribute descriptors.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff;
using DalraVan.Serialization.Diff.DynamicDesc;

namespace DalraVan.Serialization.Errors
{
    public class AttrError : NorroRex.Serialization.CSDBDeserialization.IError
    {
        public IOwnedInstance Obj { get; private set; }
        public string Message { get; private set; }
        public DynamicObjDesc ObjDesc { get; private set; }
        public DynamicAttrDesc DynamicAttrDesc { get; private set; }

        public AttrError(IOwnedInstance obj, string message, DynamicObjDesc objDesc, DynamicAttrDesc dynamicAttrDesc)
        {
            Obj = obj;
            Message = message;
            ObjDesc = objDesc;
            DynamicAttrDesc = dynamicAttrDesc;
        }

        /// <summary>
        /// Produces text such as "Error: X On attribute: A On object: &lt;guid&gt; of type:
        /// &lt;full type name&gt;". It dereferences DynamicAttrDesc and Obj, so both must be set.
        /// </summary>
        public override string ToString() => "Error: " + Message + " On attribute: " + DynamicAttrDesc.AttrName + " On object: " + Obj.InstanceGuid.ToString() + " of type: " + Obj.GetType().FullName;
    }
}
