// Stands in for Grasshopper.dll (Grasshopper.GUI, Grasshopper.GUI.Canvas): the canvas control, its mouse events and
// the capsules the attributes draw with (drawing nothing).
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
	public class GH_CanvasMouseEvent
	{
		public GH_CanvasMouseEvent(MouseButtons button, PointF canvasLocation, Point controlLocation)
		{
			Button = button;
			CanvasLocation = canvasLocation;
			ControlLocation = controlLocation;
		}

		public MouseButtons Button { get; }
		public PointF CanvasLocation { get; }
		public Point ControlLocation { get; }
	}
}

namespace Grasshopper.GUI.Canvas
{
	public enum GH_CanvasChannel { First = 0, Groups = 10, Wires = 20, Objects = 30, Overlay = 40, Last = 50 }

	public enum GH_ObjectResponse { Ignore = 0, Capture = 1, Release = 2, Handled = 3 }

	public enum GH_Palette { Normal = 0, Hidden = 1, Locked = 2, Warning = 3, Error = 4, White = 5, Grey = 6, Black = 7, Pink = 8, Brown = 9, Blue = 10, Transparent = 11 }

	/// <summary>The control the document is shown in (needs a display to be created).</summary>
	public class GH_Canvas : Control
	{
		public GH_Document Document { get; set; }
	}

	public class GH_Capsule : IDisposable
	{
		private GH_Capsule(RectangleF box, string text)
		{
			Box = box;
			Text = text;
		}

		public RectangleF Box { get; }
		public string Text { get; }
		public Font Font { get; set; } = SystemFonts.DefaultFont;

		public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, int radius, int highlight) =>
			new GH_Capsule(box, text);

		public void Render(Graphics G, bool selected, bool locked, bool hidden) { }

		public void Dispose() { }
	}
}
