using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The view of a graph chart on a page of a book.
    /// </summary>
    public class BasicGraphChartBookView : BasicGraphChartView
    {
        public BasicGraphChartBookView()
            : base()
        {
        }

        public BasicGraphChartBookView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }
    }
}
