using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a half circle fan chart.
    /// </summary>
    public class BasicFan180ChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicFan180ChartViewFactory()
        {
        }

        public BasicFan180ChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicFan180ChartView(chartOptions);
        }
    }
}
