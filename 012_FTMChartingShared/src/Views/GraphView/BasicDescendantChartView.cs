using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The descendant chart: the root person at the top, partners beside each person and the
    /// options' generations of descendants below, joined by vertical brackets.
    /// </summary>
    public class BasicDescendantChartView : BasicGraphChartView
    {
        public BasicDescendantChartView()
        {
        }

        public BasicDescendantChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        protected override void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            graph.InitializeDescendantGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
        }

        protected override TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            BasicVerticalBracketRenderer renderer = new BasicVerticalBracketRenderer(graph, chartOptions);
            renderer.Setup();
            return renderer;
        }
    }
}
