using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The half circle fan chart: the root person at the bottom centre and the options'
    /// generations of ancestors in rings above, joined by arcs.
    /// </summary>
    public class BasicFan180ChartView : BasicGraphChartView
    {
        public BasicFan180ChartView()
        {
        }

        public BasicFan180ChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        protected override void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            graph.InitializeFan180Graph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
        }

        protected override TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            return Fan180BracketFactory.Generate(graph, chartOptions);
        }
    }
}
