/*
 * Paints a watermark text on printed pages and keeps the gadget out of selection and hit testing.
 * Draw does nothing unless the event args are print-page args. When they are, it stamps the text
 * 16 times, stepping one unit diagonally each time, so the copies overlap into one thick light
 * cyan band. The Selectable and Hittable setters discard what they are given, so their getters
 * always stay false.
 */
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Drawing;
using System.Drawing.Printing;
using System.Drawing;
using FTM.Shared.Fonts;

namespace FTM.UI.PublishModule.Views.Gadgets
{
    public class WatermarkGadget : BaseGadget
    {
        public override void Draw(object sender, DrawableEventArgs eventArgs)
        {
            if (eventArgs.IsA<PrintPageEventArgs>())
            {
                var g = eventArgs.Graphics;

                Font font = FontFactory.CreateFont("Arial",32F,FontStyle.Bold);
                using (font)
                {
                    PointF loc = this.Location;
                    loc.X -= 2;
                    // The loop starts 2 units left of Location. Its copies run from X-2 to X+13
                    // across and from Y to Y+15 down.
                    for (int i = 0; i < 16; i++)
                    {
                        g.DrawString("Family Tree Maker...", font, Brushes.LightCyan, loc);
                        loc.Y += 1;
                        loc.X += 1;
                    }
                }
            }
        }

        public override bool Selectable
        {
            get 
            {
                return false; 
            }
            set
            {
            }
        }

        public override void Select()
        {
            
        }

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

        public override bool HitTest(System.Drawing.PointF point)
        {
            return false;
        }
    }
}
