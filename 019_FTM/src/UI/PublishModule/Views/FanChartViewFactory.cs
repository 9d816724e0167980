/*
 * Supplies the shared fan chart factory with this module's FanChartView and shows a message box
 * when chart generation fails.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    public class FanChartViewFactory : BasicFanChartViewFactory
    {
        protected FanChartViewFactory()
        {
        }

        public FanChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        override protected IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // Each view built here receives the options passed in by the base factory.
            return new FanChartView(chartOptions);
        }

        override protected void ShowErrorMessage()
        {
            // The error text and caption come from GlobalStrings.
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
