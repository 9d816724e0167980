using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The gadget of a graph chart: it loads the chart's person graph under its chart options
    /// (each chart type builds and lays out its own graph and picks its line renderer), holds the
    /// person boxes as its content and draws the lines between them under the boxes. Its bounds
    /// are the graph's.
    /// </summary>
    public class BasicGraphChartView : ViewRect, IGraphChartView
    {
        protected BaseChartOptions chartOptions;
        protected PersonPRGraph graph;
        protected TreeBracketRenderer bracketRenderer;

        public BasicGraphChartView()
        {
        }

        public BasicGraphChartView(BaseChartOptions chartOptions)
        {
            this.chartOptions = chartOptions;
        }

        public BaseChartOptions ChartOptions
        {
            get { return chartOptions; }
            set { chartOptions = value; }
        }

        public PersonPRGraph Graph
        {
            get { return graph; }
        }

        /// <summary>
        /// Builds the chart of the options' root person: the graph, its boxes as content, the line
        /// renderer; the view takes the graph's bounds. A chart loaded before is dropped first.
        /// </summary>
        public virtual void LoadChart(FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            UnloadChart();
            graph = new PersonPRGraph();
            BuildGraph(graph, fontsBrushesPens, graphicsGenerator);
            for (uint i = 0; i < graph.NodeCount; i++)
            {
                AddContentGadget(graph[i].Value);
            }
            bracketRenderer = CreateBracketRenderer(graph);
            Bounds = graph.NodeCount > 0 ? graph.BoundingRect : RectangleF.Empty;
        }

        /// <summary>
        /// Loads the chart type's people into the graph and places their boxes.
        /// </summary>
        protected virtual void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            graph.InitializeGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
        }

        /// <summary>
        /// The renderer of the lines between the boxes.
        /// </summary>
        protected virtual TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            return BasicHorizontalBracketRendererFactory.Generate(graph, chartOptions);
        }

        public IList<IGadget> GetGadgetsAndPersonViewGadgets()
        {
            List<IGadget> gadgets = new List<IGadget>();
            if (ContentGadget != null)
            {
                gadgets.AddRange(ContentGadget.Gadgets.ToList());
            }
            return gadgets;
        }

        public override void DrawMidground(object sender, DrawableEventArgs eventArgs)
        {
            base.DrawMidground(sender, eventArgs);
            if (bracketRenderer != null)
            {
                // Drawn outside a page, the chart's own area is the page's content.
                if (!eventArgs.ContainsKey(EventArgConstants.PAGE_CONTENT_CLIP_RECT))
                {
                    eventArgs.Add(EventArgConstants.PAGE_CONTENT_CLIP_RECT, RectangleF.Intersect(Bounds, eventArgs.ClipRectangle));
                }
                bracketRenderer.Draw(sender, eventArgs);
            }
        }

        protected void UnloadChart()
        {
            if (graph != null)
            {
                ClearGadgets();
                if (bracketRenderer != null)
                {
                    bracketRenderer.Dispose();
                    bracketRenderer = null;
                }
                graph.Dispose();
                graph = null;
            }
        }

        public override void Dispose()
        {
            UnloadChart();
            base.Dispose();
        }
    }
}
