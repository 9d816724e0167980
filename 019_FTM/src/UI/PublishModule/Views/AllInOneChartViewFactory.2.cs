/*
 * Supplies the all-in-one chart specifics to its base factory. It builds an AllInOneChartView from
 * the given chart options, and it reports failures in a modal message box that uses the shared
 * error text and caption.
 */
using System.Drawing;
using BasicUtilities = TaldaTor.Shared.Utilities.BasicUtilities;
using DA = TaldaTor.Shared.Diagnostics.DebugAssistant;
using DF = TaldaTor.Shared.Diagnostics.DebugFilter;

using FTM.Charting.Shared.Models;

using DB = FTM.Data.DB;
using FTM.Shared;

using System.Windows.Forms;
using FTM.Shared.Controls.TexBox;
using FTM.Charting.Shared.Views.GraphView;
using TaldaTor.Shared.Diagnostics;

namespace FTM.UI.PublishModule.Views
{
    public class AllInOneChartViewFactory : BasicAllInOneChartViewFactory
    {
        protected AllInOneChartViewFactory()
            : base()
        {
        }

        public AllInOneChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(FTM.Shared.GlobalStrings.ErrorGeneratingChart, FTM.Shared.GlobalStrings.ErrorCaption);
        }

        /// <summary>
        /// Each call returns a new view. That view's constructor also passes the same options on to
        /// its presenter.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new AllInOneChartView(chartOptions);
        }
    }
}
