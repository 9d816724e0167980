/*
 * Supplies the shared descendant chart factory with this module's DescendantChartView and shows a
 * message box when chart generation fails.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartViewFactory : BasicDescendantChartViewFactory
    {
        protected DescendantChartViewFactory()
        {
        }

        public DescendantChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        override protected IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // Each view built here gets the options passed in, which it also hands to its
            // presenter.
            return new DescendantChartView(chartOptions);
        }

        override protected void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
