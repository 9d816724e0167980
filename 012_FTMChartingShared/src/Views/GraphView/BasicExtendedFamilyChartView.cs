using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The view of an extended family chart: the root's ancestors above, descendants below and
    /// brothers and sisters beside it, joined by the extended family's brackets.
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

        protected override void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            graph.InitializeExtendedFamilyGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
        }

        protected override TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            return new ExtendedFamilyBracketRenderer(graph, chartOptions);
        }
    }
}
