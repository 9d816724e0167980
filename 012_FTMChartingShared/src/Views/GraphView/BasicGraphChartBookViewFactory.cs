using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a graph chart in a book.
    /// </summary>
    public class BasicGraphChartBookViewFactory : BasicGraphChartViewFactory
    {
        protected BasicGraphChartBookViewFactory()
        {
        }

        public BasicGraphChartBookViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicGraphChartBookView(chartOptions);
        }
    }
}
