/*
 * Gives access to the IModelObject that a data type wraps.
 */
using DalraVan.ModelObjects.General;

namespace Pangolin.DataTypes.General
{
    public interface ICSModelObjectType
    {
        IModelObject CSModelObjectValue { get; }
    }
}
