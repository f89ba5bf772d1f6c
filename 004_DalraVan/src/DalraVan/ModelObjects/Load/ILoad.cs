/*
 * A load is an IPortionable model object that exposes the LoadCase it is tied to.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load
{
    public interface ILoad : IModelObject, IPortionable
    {
        LoadCase LoadCase { get; }
    }
}
