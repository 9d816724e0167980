using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The view of an all-in-one chart (its own layout is not written yet: laid out as the generic graph chart).
    /// </summary>
    public class BasicAllInOneChartView : BasicGraphChartView
    {
        public BasicAllInOneChartView()
            : base()
        {
        }

        public BasicAllInOneChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }
    }
}
