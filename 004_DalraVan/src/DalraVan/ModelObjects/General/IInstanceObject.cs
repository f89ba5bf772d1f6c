/*
 * Gives an implementing object a read-only InstanceGuid.
 */
using System;

namespace DalraVan.ModelObjects.General
{
    public interface IInstanceObject
    {
        Guid InstanceGuid { get; }
    }
}
