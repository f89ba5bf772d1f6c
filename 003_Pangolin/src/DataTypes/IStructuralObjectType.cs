/*
 * Previewable wrapper that exposes an IStructuralObject value and a generic cast.
 */
using Grasshopper.Kernel;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.DataTypes
{
    public interface IStructuralObjectType : IGH_PreviewData
    {
        IStructuralObject Value { get; }

        bool CastTo<T>(ref T target);
    }
}
