// Stands in for RhinoCommon (Rhino.RhinoDoc, Rhino.DocObjects.Tables, Rhino.Display), which Rhino3dm lacks: the active
// document with its tolerance and views, and the display pipeline, which draws nothing.
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
	public class RhinoDoc
	{
		/// <summary>The one document of this process; it has no active view unless a host sets one.</summary>
		public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

		public double ModelAbsoluteTolerance { get; set; } = 0.001;
		public ViewTable Views { get; } = new ViewTable();
	}
}

namespace Rhino.DocObjects.Tables
{
	public class ViewTable
	{
		public RhinoView ActiveView { get; set; }
	}
}

namespace Rhino.Display
{
	public class RhinoView
	{
		/// <summary>A blank image of the asked size (nothing is rendered).</summary>
		public Bitmap CaptureToBitmap(Size size) => new Bitmap(size.Width, size.Height);
	}

	public class RhinoViewport
	{
		public Point3d CameraLocation { get; set; } = new Point3d(0, 0, 100);
	}

	public class DisplayMaterial
	{
		public DisplayMaterial() : this(Color.White, 0) { }

		public DisplayMaterial(DisplayMaterial other) : this(other.Diffuse, other.Transparency)
		{
			Emission = other.Emission;
		}

		public DisplayMaterial(Color diffuse, double transparency)
		{
			Diffuse = diffuse;
			Transparency = transparency;
		}

		public Color Diffuse { get; set; }
		public Color Emission { get; set; } = Color.Black;
		public double Transparency { get; set; }
	}

	/// <summary>Text placed on a plane; its bounding box takes each character as 0.6 × height wide.</summary>
	public class Text3d : IDisposable
	{
		public Text3d(string text, Plane plane, double height)
		{
			Text = text;
			TextPlane = plane;
			Height = height;
		}

		public string Text { get; set; }
		public Plane TextPlane { get; set; }
		public double Height { get; set; }

		public BoundingBox BoundingBox
		{
			get
			{
				double width = 0.6 * Height * (Text?.Length ?? 0);
				return new BoundingBox(new[] { TextPlane.PointAt(0, 0), TextPlane.PointAt(width, 0), TextPlane.PointAt(0, Height), TextPlane.PointAt(width, Height) });
			}
		}

		public void Dispose() { }
	}

	/// <summary>The viewport drawing pipeline: every call draws nothing.</summary>
	public class DisplayPipeline
	{
		public void Draw2dText(string text, Color color, Point3d worldLocation, bool middleJustified) { }
		public void Draw2dText(string text, Color color, Point3d worldLocation, bool middleJustified, int height) { }
		public void DrawArc(Arc arc, Color color) { }
		public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) { }
		public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
		public void DrawCurve(Curve curve, Color color) { }
		public void DrawCurve(Curve curve, Color color, int thickness) { }
		public void DrawLine(Line line, Color color) { }
		public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
		public void DrawMeshWires(Mesh mesh, Color color) { }
		public void DrawPoint(Point3d point, Color color) { }
		public void EnableDepthTesting(bool enable) { }
	}
}
