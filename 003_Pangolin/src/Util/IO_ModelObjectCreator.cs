/*
 * Extends the owned-objects contract with an instance Guid, a settable Locked flag, methods that
 * take lists of IModelObject or a NorroRexModel, and calls that register or clear owned objects.
 */
using Grasshopper.Kernel.Attributes;
using Pangolin.Util;
using DalraVan.ModelObjects.General;
using System;
using System.Collections.Generic;

namespace Pangolin.Util
{
    public interface IO_ModelObjectCreator : IO_ModelObjectOwner
    {
        Guid InstanceGuid { get; }

        void SendActualCSObjects(List<IModelObject> ghDocCSObjects);

        void ReportDeletableObjects(List<IModelObject> ghDocDeletableCSObjects);

        void FillOwnedObjects(NorroRexModel model);

        void TryRegisterOwnedObject(IModelObject obj);

        void ClearOwnedObjects();

        bool Locked { get; set; }
    }
}
