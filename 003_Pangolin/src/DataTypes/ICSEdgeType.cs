/*
 * Previewable wrapper that exposes an IEdge value and a generic cast.
 */
using Grasshopper.Kernel;
using DalraVan.ModelObjects.Geometry;

namespace Pangolin.DataTypes
{
    public interface ICSEdgeType : IGH_PreviewData
    {
        IEdge Value { get; }

        bool CastTo<T>(ref T target);
    }
}
