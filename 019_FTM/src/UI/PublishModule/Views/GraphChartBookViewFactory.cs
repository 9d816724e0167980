/*
 * Supplies graph views for the book layout by overriding two hooks of the base factory:
 * CreateGraphView returns a GraphChartBookView built from the given chart options, and
 * ShowErrorMessage reports a chart error in a modal message box.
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
    /// GraphChartBookViewFactory Concrete Implementation
    /// </summary>
    public class GraphChartBookViewFactory : BasicGraphChartBookViewFactory
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected GraphChartBookViewFactory() {}

        /// <summary>
        /// Constructor.  Specifies the page template rectangle.
        /// </summary>
        /// <param name="pageTemplateRect">The page template rectangle.</param>
        public GraphChartBookViewFactory(RectangleF pageTemplateRect)
        {
            // The rectangle goes straight into the inherited field instead of through a base
            // constructor, so the base's parameterless constructor runs first and this assignment
            // comes after it.
            this.pageTemplateRect = pageTemplateRect;
        }  

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            // Each call builds a new view; its presenter joins a work item only when a work item
            // is later injected into the view.
            return new GraphChartBookView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            // MessageBox.Show blocks the calling thread until the user closes the box; the text
            // and caption both come from GlobalStrings.
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
