/*
 * Supplies the two hooks the base all-in-one chart factory leaves open. Each graph view it creates
 * is an AllInOneChartView built from the given chart options, and a failed chart generation shows
 * the shared error text and caption in a modal message box.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views
{
    public class AllInOneChartViewFactory : BasicAllInOneChartViewFactory
    {
        protected AllInOneChartViewFactory()
            : base()
        {
        }

        public AllInOneChartViewFactory(RectangleF pageTemplateRectangle) :
            base(pageTemplateRectangle)
        {
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new AllInOneChartView(chartOptions);
        }
    }
}
