/*
 * Builds extended family chart views for a page template rectangle and reports generation failures
 * in a message box using shared error strings.
 */
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    public class ExtendedFamilyChartViewFactory : BasicExtendedFamilyChartViewFactory
    {
        #region Construtor
        /// <summary>
        /// The protected parameterless constructor can only be reached from subclasses.
        /// </summary>
        protected ExtendedFamilyChartViewFactory() { }

        public ExtendedFamilyChartViewFactory(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        #endregion

        protected override void ShowErrorMessage()
        {
            MessageBox.Show(FTM.Shared.GlobalStrings.ErrorGeneratingChart, FTM.Shared.GlobalStrings.ErrorCaption);
        }

        /// <summary>
        /// Each call returns a new view built from the given chart options.
        /// </summary>
        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new ExtendedFamilyChartView(chartOptions);
        }

    }

}
