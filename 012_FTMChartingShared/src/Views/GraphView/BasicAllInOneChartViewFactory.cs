using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of an all-in-one chart.
    /// </summary>
    public class BasicAllInOneChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicAllInOneChartViewFactory()
        {
        }

        public BasicAllInOneChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicAllInOneChartView(chartOptions);
        }
    }
}
