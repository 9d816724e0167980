using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The view of a pedigree chart on a page of a book.
    /// </summary>
    public class BasicPedigreeGraphChartBookView : BasicPedigreeGraphChartView
    {
        /// <summary>
        /// A view standing at the page template's top left corner.
        /// </summary>
        public BasicPedigreeGraphChartBookView(RectangleF pageTemplateRectangle)
            : base()
        {
            Location = pageTemplateRectangle.Location;
        }

        public BasicPedigreeGraphChartBookView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }
    }
}
