// Stands in for Grasshopper.dll (Grasshopper.Kernel, Grasshopper.Kernel.Attributes): the canvas attributes of an object.
// They lay out the object's bounds and take mouse events; nothing is rendered.
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
	public interface IGH_Attributes
	{
		RectangleF Bounds { get; set; }
		PointF Pivot { get; set; }
		bool Selected { get; set; }
		void ExpireLayout();
		void PerformLayout();
		GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
	}

	public abstract class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
	{
		protected GH_Attributes(T owner) { Owner = owner; }

		public T Owner { get; }
		public RectangleF Bounds { get; set; }
		public PointF Pivot { get; set; }
		public virtual bool Selected { get; set; }

		public void ExpireLayout() { }

		public void PerformLayout() => Layout();

		protected virtual void Layout() => Bounds = new RectangleF(Pivot.X - 25, Pivot.Y - 10, 50, 20);

		protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }

		public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
	}

	internal class GH_ParamAttributes : GH_Attributes<IGH_Param>
	{
		public GH_ParamAttributes(IGH_Param owner) : base(owner) { }
	}
}

namespace Grasshopper.Kernel.Attributes
{
	/// <summary>Lays a component out as a box of 20 units per parameter row on the taller side, 40 units wide plus 30 for
	/// each side that has parameters, centred on the pivot.</summary>
	public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
	{
		public GH_ComponentAttributes(IGH_Component component) : base(component) { }

		protected override void Layout()
		{
			var rows = Math.Max(1, Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count));
			float width = 40 + (Owner.Params.Input.Count > 0 ? 30 : 0) + (Owner.Params.Output.Count > 0 ? 30 : 0);
			float height = 20 * rows;
			Bounds = new RectangleF(Pivot.X - width / 2, Pivot.Y - height / 2, width, height);
		}
	}
}
