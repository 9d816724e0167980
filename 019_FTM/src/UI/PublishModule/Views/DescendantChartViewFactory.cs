/*
 * Supplies the two hooks of the base descendant chart factory. Every graph view it creates is a
 * DescendantChartView given the supplied chart options, which that view also passes to its
 * presenter, and generation errors appear in a modal message box.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartViewFactory : BasicDescendantChartViewFactory
    {
        protected DescendantChartViewFactory()
            : base()
        {
        }

        public DescendantChartViewFactory(RectangleF pageTemplateRectangle) :
            base(pageTemplateRectangle)
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new DescendantChartView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
