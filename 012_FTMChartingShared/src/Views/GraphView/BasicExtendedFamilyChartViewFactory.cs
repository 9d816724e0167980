using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of an extended family chart.
    /// </summary>
    public class BasicExtendedFamilyChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicExtendedFamilyChartViewFactory()
        {
        }

        public BasicExtendedFamilyChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicExtendedFamilyChartView(chartOptions);
        }
    }
}
