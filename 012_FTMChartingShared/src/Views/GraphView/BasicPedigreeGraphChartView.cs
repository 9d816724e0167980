using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The pedigree chart: the root person and the options' generations of ancestors, each
    /// generation in its column, joined by horizontal brackets.
    /// </summary>
    public class BasicPedigreeGraphChartView : BasicGraphChartView
    {
        public BasicPedigreeGraphChartView()
        {
        }

        public BasicPedigreeGraphChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }
    }
}
