using FTM.Charting.Shared.Gadgets;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The whole chart: the gadget holding the chart's pages, laid out under its chart options.
    /// Sent to gadgets as GadgetLoaded's METACHART entry.
    /// </summary>
    public class MetaChart : ViewRect
    {
        protected BaseChartOptions chartOptions;

        public BaseChartOptions ChartOptions
        {
            get { return chartOptions; }
        }
    }
}
