using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a descendant chart.
    /// </summary>
    public class BasicDescendantChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicDescendantChartViewFactory()
        {
        }

        public BasicDescendantChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicDescendantChartView(chartOptions);
        }
    }
}
