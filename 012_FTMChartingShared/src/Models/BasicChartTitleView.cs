using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Views.GraphView;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The chart's title, centred above the chart's views.
    /// </summary>
    public class BasicChartTitleView : TexterGadget
    {
        protected MetaChart metaChart;
        protected IList<IGraphChartView> views;

        public BasicChartTitleView(MetaChart metaChart, IList<IGraphChartView> views)
            : base(metaChart.ChartOptions.ChartTitle ?? string.Empty, TitleFont, Color.Black, StringFormat.GenericTypographic, RectangleF.Empty)
        {
            this.metaChart = metaChart;
            this.views = views;
            userMoveable = true;
            selectable = true;
        }

        static Font TitleFont
        {
            get { return new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold, GraphicsUnit.Point); }
        }

        /// <summary>
        /// Measures the title and sets it centred above the views (in the area given, when one is).
        /// </summary>
        public virtual void SizeAndPosition(Graphics graphics, RectangleF area)
        {
            RectangleF viewsBounds = area.IsEmpty ? BoundableUtils.Bounds(views) : area;
            bool fontShouldDispose;
            Font font = GenerateFont(out fontShouldDispose);
            try
            {
                SizeF size = SmlDocument.Measure(graphics, text, font);
                Bounds = new RectangleF(viewsBounds.X + (viewsBounds.Width - size.Width) / 2, viewsBounds.Y - size.Height - FontHeight / 2, size.Width, size.Height);
            }
            finally
            {
                if (fontShouldDispose)
                {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// The title was moved or edited on the page; the publish view tells its page view.
        /// </summary>
        public virtual void PageViewUpdated()
        {
        }
    }
}
