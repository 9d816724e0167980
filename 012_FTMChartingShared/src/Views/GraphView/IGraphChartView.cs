using System.Collections.Generic;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// A chart of person boxes laid out as a graph, one per chart (the meta chart lays its views
    /// into the tome's pages).
    /// </summary>
    public interface IGraphChartView : IGadget, IChart
    {
        /// <summary>
        /// The chart's people, one box per node, laid out.
        /// </summary>
        PersonPRGraph Graph { get; }

        /// <summary>
        /// The chart's gadgets with its person boxes, in drawing order.
        /// </summary>
        IList<IGadget> GetGadgetsAndPersonViewGadgets();
    }
}
