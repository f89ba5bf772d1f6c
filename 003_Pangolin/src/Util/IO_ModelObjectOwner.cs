/*
 * Exposes the implementer's owned IModelObject instances as a get-only enumerable.
 */
using DalraVan.ModelObjects.General;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Pangolin.Util
{
    public interface IO_ModelObjectOwner
    {
        IEnumerable<IModelObject> OwnedCSObjects { get; }
    }
}
