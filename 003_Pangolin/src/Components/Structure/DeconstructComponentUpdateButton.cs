/*
 * Component attributes for DeconstructComponent that add an "Update output" button strip below the
 * standard body. Layout widens the bounds when needed, adds height for the strip, and places the
 * button rectangle. Render draws the button as a blue text capsule and keeps the capsule's font,
 * which the next Layout uses to measure the label. A left click inside the button calls
 * UpdateParams on the owner.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Pangolin.Components.Structure
{
    public class DeconstructComponentUpdateButton : GH_ComponentAttributes
    {
        public string ButtonText { get; private set; } = "Update output";

        private Font Font { get; set; }

        private DeconstructComponent OwnerComponent { get; set; }
        private Rectangle ButtonBounds { get; set; }
        public DeconstructComponentUpdateButton(DeconstructComponent owner) : base(owner)
        {
            OwnerComponent = owner;
        }
        protected override void Layout()
        {
            base.Layout();
            // Before the first render Font is null, so a default 72-pixel-wide, zero-height size
            // is used.
            Size size = new Size(72, 0);
            if (Font != null)
            {
                size = TextRenderer.MeasureText(ButtonText, Font);
            }
            Rectangle bounds = GH_Convert.ToRectangle(Bounds);
            if (size.Width > bounds.Width)
            {
                // Inflate grows both sides by the difference. A 60-wide body with 80-wide text
                // grows by 20 on each side, giving a width of 100.
                bounds.Inflate(size.Width - bounds.Width, 0);
            }
            // The strip adds at least 22 pixels of height, or the text height if that is larger.
            bounds.Height = bounds.Height + ((size.Height < 22) ? 22 : size.Height);
            Rectangle buttonAreaBounds = bounds;
            // The button takes the bottom 22 pixels, shrunk by 2 on every side, so a 100-wide
            // strip gives a button 96 wide and 18 high.
            buttonAreaBounds.Y = bounds.Bottom - 22;
            buttonAreaBounds.Height = 22;
            buttonAreaBounds.Inflate(-2, -2);
            Bounds = bounds;
            ButtonBounds = buttonAreaBounds;
        }
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Capsule obj = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Blue, ButtonText, 2, 0);
                Font = obj.Font;
                obj.Render(graphics, Selected, Owner.Locked, hidden: false);
                obj.Dispose();
            }
        }
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button is System.Windows.Forms.MouseButtons.Left)
            {
                if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                {
                    OwnerComponent.UpdateParams();
                }
            }
            // The base handler still runs, so the click also keeps the usual selection behaviour.
            return base.RespondToMouseDown(sender, e);
        }
    }
}
