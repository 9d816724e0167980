using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The full circle fan chart: the root person in the middle and the options' generations of
    /// ancestors in rings about it, joined by arcs.
    /// </summary>
    public class BasicFanChartView : BasicGraphChartView
    {
        public BasicFanChartView()
        {
        }

        public BasicFanChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        protected override void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            graph.InitializeFanGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
        }

        protected override TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            return FanBracketFactory.Generate(graph, chartOptions);
        }
    }
}
