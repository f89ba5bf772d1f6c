/*
 * Wraps a layered model object as Grasshopper preview data and draws its meshes and wires through
 * abstract hooks that derived types implement. Before each draw, the arguments are rebuilt. When
 * the global preview colour override is on and the object's layer carries its own style instead of
 * the type style, that layer's style colour replaces the mesh diffuse colour or the wire colour.
 * Meshes get a copy of the incoming material, so the override is applied to that copy.
 */
using Grasshopper.Kernel;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.ModelObjects.General;
using System.Drawing;

namespace Pangolin.DataTypes
{
    public abstract class BaseCSLayeredType<T> : BaseCSType<T>, IGH_PreviewData where T : ILayered, IValidable, IModelObject
    {
        public abstract BoundingBox Boundingbox { get; }
        /// <summary>
        /// The clipping box is the same box that derived types report as their bounds.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            var argsM = new GH_PreviewMeshArgs(args.Viewport, args.Pipeline, new Rhino.Display.DisplayMaterial(args.Material), args.MeshingParameters);
            Color color = Color.Black;
            if (GlobalMenuItemContainer.PreviewColorOverride && TryGetCustomColorFromCSStyle(ref color)) 
            { 
                argsM.Material.Diffuse = color;
                // Black emission means the material adds no glow of its own, so the layer colour
                // comes only from the diffuse channel.
                argsM.Material.Emission = Color.Black;
            } 
            DrawViewportMeshesDerived(argsM);
        }

        protected abstract void DrawViewportMeshesDerived(GH_PreviewMeshArgs args);

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            GH_PreviewWireArgs argsM;
            Color color = Color.Black;
            if (GlobalMenuItemContainer.PreviewColorOverride && TryGetCustomColorFromCSStyle(ref color))
                argsM = new GH_PreviewWireArgs(args.Viewport, args.Pipeline, color, args.Thickness);
            else
                argsM = new GH_PreviewWireArgs(args.Viewport, args.Pipeline, args.Color, args.Thickness);

            DrawViewportWiresDerived(argsM);
        }

        protected abstract void DrawViewportWiresDerived(GH_PreviewWireArgs args);
        private bool TryGetCustomColorFromCSStyle(ref Color color)
        {
            // If the layer is not a Layer instance, layer is null and no override applies.
            var layer = Value.Layer as Layer;
            var style = layer?.Style;
            // The colour is replaced only when a style exists and UseTypeStyle is off; otherwise
            // color keeps its black placeholder and the caller ignores it.
            if (style != null && !layer.UseTypeStyle)
            {
                color = Color.FromArgb(style.Color.ARGB);
                return true;
            }
            return false;
        }
    }
}
