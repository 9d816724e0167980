/*
 * Supplies the book-chart view factory with a page template rectangle, GraphChartBookView
 * instances and a message box for chart generation errors.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    public class GraphChartBookViewFactoryEx : BasicGraphChartBookViewFactoryEx
    {
        protected GraphChartBookViewFactoryEx() : base()
        {
        }

        public GraphChartBookViewFactoryEx(RectangleF pageTemplateRect) : base()
        {
            // Stores the rectangle in the inherited pageTemplateRect field; the protected
            // parameterless constructor leaves that field unset.
            this.pageTemplateRect = pageTemplateRect;
        }

        protected override IGraphChartView CreateGraphView(BaseChartOptions chartOptions)
        {
            return new GraphChartBookView(chartOptions);
        }
        
        protected override void ShowErrorMessage()
        {
            MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
        }
    }
}
