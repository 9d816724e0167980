using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The view of an extended family chart (its own layout is not written yet: laid out as the generic graph chart).
    /// </summary>
    public class BasicExtendedFamilyChartView : BasicGraphChartView
    {
        public BasicExtendedFamilyChartView()
            : base()
        {
        }

        public BasicExtendedFamilyChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }
    }
}
