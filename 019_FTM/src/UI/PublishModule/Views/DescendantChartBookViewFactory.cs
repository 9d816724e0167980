/*
 * Supplies the two hooks of the base descendant chart-book factory. Each graph view is a
 * GraphChartBookView built from the supplied chart options, and a failed chart generation shows
 * the shared error text and caption in a modal message box.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartBookViewFactory : BasicDescendantChartBookViewFactory
    {
        protected DescendantChartBookViewFactory()
            : base()
        {
        }

        public DescendantChartBookViewFactory(RectangleF pageTemplateRect) :
            base(pageTemplateRect)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new GraphChartBookView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
