using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a full circle fan chart.
    /// </summary>
    public class BasicFanChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicFanChartViewFactory()
        {
        }

        public BasicFanChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicFanChartView(chartOptions);
        }
    }
}
