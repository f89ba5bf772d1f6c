/*
 * A minimal deserialization proxy that carries only a target type and an instance GUID. The owner
 * GUID and the dynamic attribute members throw NotSupportedException on every access.
 */
using DalraVan.Serialization.Diff;
using DiffProxy = DalraVan.Serialization.Diff.DiffProxy;
using System;
using System.Collections.Generic;

namespace DalraVan.Serialization
{
    public class DynamicProxy : NorroRex.Serialization.CSDBDeserialization.IDeserializationProxy
    {
        public DynamicProxy(Type targetType)
        {
            TargetType = targetType;
        }

        public Guid InstanceGuid { get; set; }
        public Type TargetType { get; }
        /// <summary>
        /// Fixed at true, so the proxy self-validation in BasicErrorHandler.TryDeserializing never
        /// adds a warning for this proxy.
        /// </summary>
        public bool IsSet { get => true; }
        public Guid OwnerGuid { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public Dictionary<string, DiffProxy.IAttrProxy> DynamicAttrs => throw new NotSupportedException();
    }
}
