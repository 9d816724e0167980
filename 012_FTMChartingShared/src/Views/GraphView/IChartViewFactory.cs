using System.Collections.Generic;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the chart views of one chart type from its options; the meta chart asks the factory of
    /// the chart's type and lays the views into its pages.
    /// </summary>
    public interface IChartViewFactory
    {
        /// <summary>
        /// The chart's views, loaded and laid out, numbered from startNumber.
        /// </summary>
        IList<IGraphChartView> GenerateViews(IGraphicsGenerator graphicsGenerator, BaseChartOptions chartOptions, ulong startNumber);
    }
}
