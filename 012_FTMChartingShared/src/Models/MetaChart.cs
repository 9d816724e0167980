using FTM.Charting.Shared.Containers;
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
        protected Tome tome = new Tome();

        public BaseChartOptions ChartOptions
        {
            get { return chartOptions; }
        }

        /// <summary>
        /// The chart's pages.
        /// </summary>
        public Tome Tome
        {
            get { return tome; }
        }
    }
}
