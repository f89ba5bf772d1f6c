/*
 * Gives each load data type one preview path: the two public draw calls pick a colour, then pass
 * it to the derived class's own drawing code. The colour comes from the load case's style when the
 * value, its load case, that case's style and the style's colour are all present. Otherwise the
 * colour Grasshopper supplied is used.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using DalraVan.ModelObjects.Load;
using System.Drawing;
using SmCsMath = DalraVan.CsMath;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Resources.Strings.Loads;
using DalraVan.Constants;

namespace Pangolin.DataTypes;

public abstract class BaseCSLoadType<T> : BaseCSType<T>, IGH_PreviewData
    where T : ILoad
{
    public void DrawViewportMeshes(GH_PreviewMeshArgs args) => DrawViewportMeshesDerived(args, GetPreviewColor(args.Material.Diffuse));
    public void DrawViewportWires(GH_PreviewWireArgs args) => DrawViewportWiresDerived(args, GetPreviewColor(args.Color));
    private Color GetPreviewColor(Color original)
    {
        Color out_ = original;
        // A null anywhere along the chain keeps the original colour, so a load with no case or
        // style still draws.
        if (Value?.LoadCase?.Style?.Color != null)
        {
            out_ = Color.FromArgb(Value.LoadCase.Style.Color.ARGB);
        }
        return out_;
    }

    public abstract BoundingBox ClippingBox { get; }
    protected abstract void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color colorOverride);
    protected abstract void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color colorOverride);
}
