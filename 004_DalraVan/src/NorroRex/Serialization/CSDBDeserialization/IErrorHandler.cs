/*
 * Receives deserialization problems. The generic parameter names the expected type, and each
 * report carries the attribute description plus the Guid, type, string or number that failed.
 * TryDeserializing wraps a proxy's deserializer function.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;

namespace NorroRex.Serialization.CSDBDeserialization
{
    public interface IErrorHandler
    {
        void RefObjNotFound<T>(DynamicAttrDesc attrDesc, Guid referencedGuid);
        void RefObjIncorrectType<T>(DynamicAttrDesc attrDesc, Type actual, Guid referencedGuid);
        void NoCorrespondingEnumFound<T>(DynamicAttrDesc attrDesc, string enumValueStr);
        void NoEnumValueDefinitionInSchema<T>(DynamicAttrDesc attrDesc, int enumValue);
        T TryDeserializing<T>(IDeserializationProxy proxy, Func<T> deserializerFunc) where T : class, IModelObject;
    }
}
