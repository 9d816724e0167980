using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The chart engine's (012) gadgets: a view finds the box under a point through its margins and origin.
    /// </summary>
    public class ChartEngineTests
    {
        [Fact]
        public void View_HitsAChildBoxThroughItsMarginsAndOrigin()
        {
            // A 1 in. view at (1,1) with a quarter-inch margin, scrolled so its content starts at (2,2):
            // a child box at (2.5,2.5) in the content sits at (1.75,1.75) on the page.
            var view = new ViewRect(new RectangleF(1, 1, 1, 1), new PointF(2, 2));
            view.Margins = new MarginsF(0.25f, 0.25f, 0.25f, 0.25f);
            var box = new ViewRect(new RectangleF(2.5f, 2.5f, 0.2f, 0.2f), PointF.Empty);
            view.AddContentGadget(box);

            Assert.Same(box, view.HitGadget(new PointF(1.8f, 1.8f)));
            Assert.Same(view, view.HitGadget(new PointF(1.6f, 1.6f)));
        }
    }
}
