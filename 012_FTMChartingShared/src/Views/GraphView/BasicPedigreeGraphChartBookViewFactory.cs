using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a pedigree chart in a book.
    /// </summary>
    public class BasicPedigreeGraphChartBookViewFactory : BasicGraphChartBookViewFactory
    {
        protected BasicPedigreeGraphChartBookViewFactory()
        {
        }

        public BasicPedigreeGraphChartBookViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return GeneratePedigreeGraphChartBookView(chartOptions);
        }

        protected virtual IGraphChartView GeneratePedigreeGraphChartBookView(BaseChartOptions chartOptions)
        {
            return new BasicPedigreeGraphChartBookView(chartOptions);
        }
    }
}
