// Stands in for Grasshopper.dll (Grasshopper.Kernel): the viewport preview interfaces and their arguments. Nothing is drawn.
using System.Drawing;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public interface IGH_PreviewData
	{
		BoundingBox ClippingBox { get; }
		void DrawViewportWires(GH_PreviewWireArgs args);
		void DrawViewportMeshes(GH_PreviewMeshArgs args);
	}

	public interface IGH_PreviewObject
	{
		bool Hidden { get; set; }
		bool IsPreviewCapable { get; }
		BoundingBox ClippingBox { get; }
		void DrawViewportWires(IGH_PreviewArgs args);
		void DrawViewportMeshes(IGH_PreviewArgs args);
	}

	public interface IGH_PreviewArgs
	{
		RhinoViewport Viewport { get; }
		DisplayPipeline Display { get; }
		Color WireColour { get; }
		DisplayMaterial ShadeMaterial { get; }
		MeshingParameters MeshingParameters { get; }
		int DefaultCurveThickness { get; }
	}

	public class GH_PreviewArgs : IGH_PreviewArgs
	{
		public GH_PreviewArgs(RhinoViewport viewport, DisplayPipeline display, Color wireColour, DisplayMaterial shadeMaterial, MeshingParameters meshingParameters, int defaultCurveThickness)
		{
			Viewport = viewport;
			Display = display;
			WireColour = wireColour;
			ShadeMaterial = shadeMaterial;
			MeshingParameters = meshingParameters;
			DefaultCurveThickness = defaultCurveThickness;
		}

		public RhinoViewport Viewport { get; }
		public DisplayPipeline Display { get; }
		public Color WireColour { get; }
		public DisplayMaterial ShadeMaterial { get; }
		public MeshingParameters MeshingParameters { get; }
		public int DefaultCurveThickness { get; }
	}

	public class GH_PreviewWireArgs
	{
		public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color color, int thickness)
		{
			Viewport = viewport;
			Pipeline = pipeline;
			Color = color;
			Thickness = thickness;
		}

		public RhinoViewport Viewport { get; }
		public DisplayPipeline Pipeline { get; }
		public Color Color { get; }
		public int Thickness { get; }
	}

	public class GH_PreviewMeshArgs
	{
		public GH_PreviewMeshArgs(RhinoViewport viewport, DisplayPipeline pipeline, DisplayMaterial material, MeshingParameters meshing)
		{
			Viewport = viewport;
			Pipeline = pipeline;
			Material = material;
			MeshingParameters = meshing;
		}

		public RhinoViewport Viewport { get; }
		public DisplayPipeline Pipeline { get; }
		public DisplayMaterial Material { get; }
		public MeshingParameters MeshingParameters { get; }
	}

	public class GH_PreviewUtil
	{
		/// <summary>Asks the viewports to redraw; there are none here.</summary>
		public void Redraw() { }
	}
}
