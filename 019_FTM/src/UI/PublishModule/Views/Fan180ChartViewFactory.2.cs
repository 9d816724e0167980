/*
 * Builds 180-degree fan chart gadgets for a page template area and reports chart generation errors
 * in a message box.
 */
using System.Drawing;
using System.Windows.Forms;

using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Charting.Shared.Gadgets;

namespace FTM.UI.PublishModule.Views
{
    public class Fan180ChartViewFactory : BasicFan180ChartViewFactory
    {
        protected Fan180ChartViewFactory() : base() { }

        public Fan180ChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        /// <summary>
        /// Returns a new Fan180ChartView for the given options.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            var gadget = new Fan180ChartView(chartOptions);
            return gadget; 
        }

        /// <summary>
        /// Shows the localized chart-generation error text and caption.
        /// </summary>
        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
