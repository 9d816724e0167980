/*
 * Supplies the descendant chart book specifics to its base factory. Each CreateGraphView call
 * builds a new GraphChartBookView from the given chart options, and ShowErrorMessage shows the
 * same shared error text and caption in a modal message box as the all-in-one factory.
 */
using System.Drawing;
using BasicUtilities = TaldaTor.Shared.Utilities.BasicUtilities;
using DA = TaldaTor.Shared.Diagnostics.DebugAssistant;
using DF = TaldaTor.Shared.Diagnostics.DebugFilter;

using FTM.Charting.Shared.Models;
using FTM.Shared;
using DB = FTM.Data.DB;

using System.Windows.Forms;
using FTM.Shared.Controls.TexBox;
using FTM.Charting.Shared.Views.GraphView;
using TaldaTor.Shared.Diagnostics;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartBookViewFactory : BasicDescendantChartBookViewFactory
    {
        protected DescendantChartBookViewFactory()
            : base()
        {
        }

        public DescendantChartBookViewFactory(RectangleF pageTemplateRect)
            : base(pageTemplateRect)
        {
        }

        /// <summary>
        /// The chart options go straight to the view; no other factory state is used.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new GraphChartBookView(chartOptions);
        }

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(FTM.Shared.GlobalStrings.ErrorGeneratingChart, FTM.Shared.GlobalStrings.ErrorCaption);
        }
    }
}
