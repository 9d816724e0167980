using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a pedigree chart.
    /// </summary>
    public class BasicPedigreeGraphChartViewFactory : BasicGraphChartViewFactory
    {
        protected BasicPedigreeGraphChartViewFactory()
        {
        }

        public BasicPedigreeGraphChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new BasicPedigreeGraphChartView(chartOptions);
        }
    }
}
