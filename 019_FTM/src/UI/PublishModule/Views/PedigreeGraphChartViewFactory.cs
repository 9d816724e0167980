/*
 * Factory that supplies PedigreeGraphChartView instances to the base graph-view factory and
 * reports failures with a message box using shared global strings.
 */
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views
{
    public class PedigreeGraphChartViewFactory : BasicPedigreeGraphChartViewFactory
    {
        protected PedigreeGraphChartViewFactory()
        {
        }

        public PedigreeGraphChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        /// <summary>
        /// Each view it returns builds its own presenter, which is wired up once a WorkItem is
        /// injected.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new PedigreeGraphChartView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
