/*
 * Bundles ownership, instance identity, validity, serialization and disposal into one contract,
 * with an AsModelObject view and a ValueChanged event.
 */
using NorroRex.Serialization;
using System;

namespace DalraVan.ModelObjects.General
{
    public interface IModelObject : IOwnedInstance, IOwnedObject, IInstanceObject, IValidable, ISerializable, IDisposable
    {
        ModelObject AsModelObject { get; }
        event EventHandler ValueChanged;
    }
}
