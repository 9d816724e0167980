using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Produces and presents charts for the Extended Family Chart PuM report.
    /// </summary>
    public class ExtendedFamilyChartViewFactory : BasicExtendedFamilyChartViewFactory
    {
        /// <summary>
        /// Hidden constructor
        /// </summary>
        protected ExtendedFamilyChartViewFactory() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageTemplateRectangle">Bounds of the predefined Publish Model graph page template.</param>
        public ExtendedFamilyChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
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

        /// <summary>
        /// Returns a new ExtendedFamilyChartView instance created with the specified
        /// BaseChartOptions object.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // Uses the options constructor, so the new view's presenter also receives
            // chartOptions.
            return new ExtendedFamilyChartView(chartOptions);
        }
    }
}
