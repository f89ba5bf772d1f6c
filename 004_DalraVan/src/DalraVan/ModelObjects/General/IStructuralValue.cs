/*
 * Lets a value announce its changes through a ValueChanged event.
 */
using System;

namespace DalraVan.ModelObjects.General
{
    public interface IStructuralValue
    {
        event EventHandler ValueChanged;
    }
}
