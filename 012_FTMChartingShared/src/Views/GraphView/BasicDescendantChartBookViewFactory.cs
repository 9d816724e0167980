using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a descendant chart in a book whose root is a direct descendant.
    /// </summary>
    public class BasicDescendantChartBookViewFactory : BasicGraphChartBookViewFactory
    {
        protected BasicDescendantChartBookViewFactory()
        {
        }

        public BasicDescendantChartBookViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicDescendantChartView(chartOptions);
        }
    }
}
