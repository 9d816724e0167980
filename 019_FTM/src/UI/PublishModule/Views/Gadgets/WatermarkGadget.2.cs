/*
 * Paints a fixed caption onto printed pages only and makes itself invisible to user interaction.
 * Draw repeats the caption sixteen times with a one-unit diagonal step, and the selection and
 * hit-test members all answer false, so the gadget can never be picked or clicked.
 */
using System.Drawing;
using System.Drawing.Printing;

using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Shared;
using FTM.Shared.Fonts;

namespace FTM.UI.PublishModule.Views.Gadgets
{
    public class WatermarkGadget : BaseGadget
    {
        public override void Draw(object sender, DrawableEventArgs eventArgs)
        {
            // Only print-page drawing paints anything; screen drawing passes through this method
            // and outputs nothing.
            if (eventArgs.IsA<PrintPageEventArgs>())
            {

                Graphics gfx = eventArgs.Graphics;
                using (Font font = FontFactory.CreateFont("Arial", 32, FontStyle.Bold))
                {
                    PointF point = this.Location;
                    // The start is one unit left of Location, then each copy shifts +1 in X and Y:
                    // from Location (10,10) the copies run from (9,10) to (24,25).
                    point.X -= 2;
                    for (int i = 0; i < 16; i++)
                    {
                        gfx.DrawString("Family Tree Maker...", font, Brushes.LightCyan, point);
                        point.Y += 1;
                        point.X += 1;
                    }
                }
            }
        }

        /// <summary>
        /// The setter discards its value, so the gadget stays unselectable whatever a caller
        /// assigns.
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return false;
            }
            set { }
        }

        public override void Select() { }

        public override bool Hittable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override bool HitTest(PointF point)
        {
            return false;
        }

    }
}
