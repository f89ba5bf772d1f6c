/*
 * Gives an object the read-only Guid of its owner.
 */
using System;

namespace DalraVan.ModelObjects.General
{
    public interface IOwnedObject
    {
        Guid OwnerGuid { get; }
    }
}
