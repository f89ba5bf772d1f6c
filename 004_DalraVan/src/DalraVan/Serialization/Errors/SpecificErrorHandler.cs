/*
 * Binds one proxy and its object descriptor to a shared BasicErrorHandler, so reports about an
 * attribute need only the attribute details. Each method forwards to the matching
 * BasicErrorHandler method and fills in the stored proxy and descriptor. Since instances share the
 * handler passed in, their reports land in the same lists and use the same per-object boundary.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;

namespace DalraVan.Serialization.Errors
{
    public class SpecificErrorHandler : IErrorHandler
    {
        public SpecificErrorHandler(IDeserializationProxy obj, DynamicObjDesc objDesc, BasicErrorHandler basicErrorHandler)
        {
            Obj = obj;
            ObjDesc = objDesc;
            BasicErrorHandler = basicErrorHandler;
        }

        public IDeserializationProxy Obj { get; private set; }

        public DynamicObjDesc ObjDesc { get; private set; }

        public BasicErrorHandler BasicErrorHandler { get; private set; }

        public void NoCorrespondingEnumFound<T>(DynamicAttrDesc attrDesc, string enumValueStr)
        {
            // The shared handler records this case as a warning, not an error.
            BasicErrorHandler.NoCorrespoindingEnumFound<T>(Obj, ObjDesc, attrDesc, enumValueStr);
        }

        public void NoEnumValueDefinitionInSchema<T>(DynamicAttrDesc attrDesc, int enumValue)
        {
            BasicErrorHandler.NoEnumValueDefinitionInSchema<T>(Obj, ObjDesc, attrDesc, enumValue);
        }

        public void RefObjIncorrectType<T>(DynamicAttrDesc attrDesc, Type actual, Guid referencedGuid)
        {
            BasicErrorHandler.RefObjIncorrectType<T>(Obj, ObjDesc, attrDesc, actual, referencedGuid);
        }

        public void RefObjNotFound<T>(DynamicAttrDesc attrDesc, Guid referencedGuid)
        {
            // The stored proxy is reported as the owning object of the missing reference.
            BasicErrorHandler.RefObjNotFound<T>(Obj, ObjDesc, attrDesc, referencedGuid);
        }

        /// <summary>
        /// The proxy passed in here, not the stored Obj, is the one checked and recorded. The
        /// stored ObjDesc is still used.
        /// </summary>
        public T TryDeserializing<T>(IDeserializationProxy proxy, Func<T> deserializerFunc) where T : class, IModelObject
        {
            return BasicErrorHandler.TryDeserializing(proxy, ObjDesc, deserializerFunc);
        }
    }
}
