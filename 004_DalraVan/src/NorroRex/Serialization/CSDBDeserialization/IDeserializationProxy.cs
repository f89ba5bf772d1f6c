/*
 * A proxy stands in for an object during deserialization. The base interface carries its Guid, its
 * owner's Guid, its raw attributes by name and its target type. The generic form adds Deserialize,
 * which builds a T and reports problems to an IErrorHandler.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DiffProxy;
using System;
using System.Collections.Generic;

namespace NorroRex.Serialization.CSDBDeserialization
{
    public interface IDeserializationProxy : IOwnedInstance, IOwnedObject, IInstanceObject
    {
        Guid InstanceGuid { get; set; }
        Guid OwnerGuid { get; set; }
        Dictionary<string, IAttrProxy> DynamicAttrs { get; }
        Type TargetType { get; }
        bool IsSet { get; }
    }

    public interface IDeserializationProxy<T> : IDeserializationProxy, IOwnedInstance, IOwnedObject, IInstanceObject
    {
        T Deserialize(IErrorHandler errorHandler);
    }
}
