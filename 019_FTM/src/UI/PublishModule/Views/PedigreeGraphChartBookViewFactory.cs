/*
 * Factory that builds PedigreeGraphChartBookView instances from chart options for the base
 * book-view factory. When the base reports a failure, it shows a fixed error message box.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;

namespace FTM.UI.PublishModule.Views
{
    public class PedigreeGraphChartBookViewFactory : BasicPedigreeGraphChartBookViewFactory
    {
        protected PedigreeGraphChartBookViewFactory()
        {
        }

        public PedigreeGraphChartBookViewFactory(RectangleF pageTemplateRect)
            : base(pageTemplateRect)
        {
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show("An error occurred generating the Standard Pedigree chart.", "Error");
        }

        /// <summary>
        /// The view returned here creates its own presenter, which is wired up once the view's
        /// WorkItem is injected.
        /// </summary>
        protected override IGraphChartView GeneratePedigreeGraphChartBookView(BaseChartOptions chartOptions)
        {
            return new PedigreeGraphChartBookView(chartOptions);
        }
    }
}
