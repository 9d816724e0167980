/*
 * Supplies plain graph views by overriding two hooks of the base factory: CreateGraphView returns
 * a GraphChartView for the given options, and ShowErrorMessage reports a chart error in a modal
 * message box.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Views;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using Font = System.Drawing.Font;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// GraphChartViewFactory Concrete Implementation
    /// </summary>
    public class GraphChartViewFactory : BasicGraphChartViewFactory
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected GraphChartViewFactory()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphChartViewFactory(RectangleF pageTemplateRectangle) : base(pageTemplateRectangle) 
        {
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // GraphChartView's constructor also copies chartOptions onto its presenter, so the
            // presenter has options before any work item is set.
            return new GraphChartView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            // Blocks the calling thread until the user dismisses the box.
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
