/*
 * Previewable Grasshopper goo wrapping an ISurfaceLoadBearing, with a bool-returning method that
 * yields a GH_Surface through an out parameter.
 */
using Grasshopper.Kernel;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.DataTypes
{
    public interface ICSSurfaceLoadBearingType : IGH_PreviewData, Grasshopper.Kernel.Types.IGH_Goo
    {
        ISurfaceLoadBearing Value { get; }

        bool GetGHSurface(out Grasshopper.Kernel.Types.GH_Surface surface);
    }
}
