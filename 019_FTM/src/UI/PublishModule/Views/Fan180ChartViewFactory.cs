using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Produces and presents charts for the Fan 180 Chart PuM report.
    /// </summary>
    public class Fan180ChartViewFactory : BasicFan180ChartViewFactory
    {
        /// <summary>
        /// Hidden constructor
        /// </summary>
        protected Fan180ChartViewFactory() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageTemplateRectangle">Bounds of the predefined Publish Model graph page template.</param>
        public Fan180ChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        /// <summary>
        /// Returns a new Fan180ChartView instance created with the specified
        /// BaseChartOptions object.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // Uses the options constructor so the view is built with the chart options passed in.
            return new Fan180ChartView(chartOptions);
        }

        /// <summary>
        /// Shows an error message if the generated graph is empty.
        /// </summary>
        protected override void ShowErrorMessage()
        {
            // The result is ignored; the box only informs the user. Per the summary, it is shown
            // when the generated graph is empty.
            DialogResult dr = MessageBox.Show(Shared.GlobalStrings.ErrorGeneratingChart, Shared.GlobalStrings.ErrorCaption);
        }
    }
}
