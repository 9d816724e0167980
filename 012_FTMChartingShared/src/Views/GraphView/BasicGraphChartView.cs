using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView.Drawables;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Containers.Graphs;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The gadget of a graph chart: it loads the chart's person graph under its chart options
    /// (each chart type builds and lays out its own graph and picks its line renderer), holds the
    /// person boxes as its content and draws the lines between them under the boxes. Its bounds
    /// are the graph's.
    /// </summary>
    public class BasicGraphChartView : ViewRect, IGraphChartView, IChart
    {
        protected BaseChartOptions chartOptions;
        protected PersonPRGraph graph;
        protected TreeBracketRenderer bracketRenderer;
        protected BasicGraphChartViewPresenter _presenter;
        protected FontsBrushesPensAndStuff fontsBrushesPens;
        protected ulong chartNumber = 1;
        protected IList<PersonPRGraph> relatedGraphs;

        public BasicGraphChartView()
        {
            _presenter = GeneratePresenter();
            _presenter.View = this;
        }

        public BasicGraphChartView(BaseChartOptions chartOptions)
            : this()
        {
            this.chartOptions = chartOptions;
            _presenter.ChartOptions = chartOptions;
        }

        /// <summary>
        /// The view's presenter, made as the view is.
        /// </summary>
        protected virtual BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new BasicGraphChartViewPresenter();
        }

        /// <summary>
        /// The view's presenter (its chart options and the layout transforms of its graph).
        /// </summary>
        public BasicGraphChartViewPresenter Presenter
        {
            get { return _presenter; }
        }

        /// <summary>
        /// Sets the generation labels over their generations' boxes after the boxes moved. The
        /// view makes no generation labels of its own (the options' IncludeGenerationLabels is
        /// only kept), so there is none to place.
        /// </summary>
        public virtual void PositionGenerationLabels()
        {
        }

        /// <summary>
        /// The chart's number among the charts one set of options yields (1 for the first).
        /// </summary>
        public ulong ChartNumber
        {
            get { return chartNumber; }
            set { chartNumber = value; }
        }

        /// <summary>
        /// The graphs of all the charts one set of options yields (this chart's alone when it is
        /// the only one).
        /// </summary>
        public IList<PersonPRGraph> RelatedGraphs
        {
            get { return relatedGraphs ?? (graph != null ? new List<PersonPRGraph> { graph } : new List<PersonPRGraph>()); }
            set { relatedGraphs = value; }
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
            this.fontsBrushesPens = fontsBrushesPens;
            GraphicsGenerator = graphicsGenerator;
            graph = _presenter.GraphFactory();
            BuildGraph(graph, fontsBrushesPens, graphicsGenerator);
            for (uint i = 0; i < graph.NodeCount; i++)
            {
                AddContentGadget(graph[i].Value);
            }
            bracketRenderer = CreateBracketRenderer(graph);
            Bounds = graph.NodeCount > 0 ? graph.BoundingRect : RectangleF.Empty;
            _presenter.UpdatePersonMap();
        }

        /// <summary>
        /// Loads the chart (when it has none yet) with the graphics generator the message carries,
        /// then passes the message on. The publish views test ShouldHandleEvent before calling.
        /// </summary>
        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            IGraphicsGenerator generator = eventArgs[EventArgConstants.GRAPHICSGENERATOR] as IGraphicsGenerator;
            if (generator != null)
            {
                GraphicsGenerator = generator;
            }
            if (graph == null && chartOptions != null && GraphicsGenerator != null)
            {
                LoadChart(fontsBrushesPens, GraphicsGenerator);
            }
        }

        /// <summary>
        /// Rebuilds as much of the chart as the flag says and redraws it.
        /// </summary>
        public virtual void ChartChanged(ReloadFlag reloadFlag)
        {
            if (reloadFlag == ReloadFlag.ALL || reloadFlag == ReloadFlag.MEDIUM)
            {
                if (chartOptions != null && GraphicsGenerator != null)
                {
                    PointF location = Location;
                    LoadChart(fontsBrushesPens, GraphicsGenerator);
                    if (reloadFlag == ReloadFlag.MEDIUM)
                    {
                        Location = location;
                    }
                }
            }
            else if (reloadFlag == ReloadFlag.PROPERTIES_ONLY)
            {
                foreach (IGadget gadget in GetGadgetsAndPersonViewGadgets())
                {
                    (gadget as PersonView)?.Reload();
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Asks for the chart to be drawn again; the views on screen pass it to their page control.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        /// <summary>
        /// The graph's nodes showing the person (a person may stand in a chart more than once).
        /// </summary>
        public IList<INode<PersonView>> FindAllNodes(PersonID personID)
        {
            List<INode<PersonView>> nodes = new List<INode<PersonView>>();
            if (graph != null)
            {
                for (uint i = 0; i < graph.NodeCount; i++)
                {
                    PersonView personView = graph[i].Value;
                    if (personView != null && personView.Person != null && personView.Person.ID == personID)
                    {
                        nodes.Add(graph[i]);
                    }
                }
            }
            return nodes;
        }

        /// <summary>
        /// Loads the chart type's people into the graph and places their boxes: the vertical
        /// pedigree and the hourglass top down, other types as the pedigree, left to right.
        /// </summary>
        protected virtual void BuildGraph(PersonPRGraph graph, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
        {
            if (chartOptions.ChartReportType == ChartReportType.VerticalPedigree)
            {
                graph.InitializeVerticalPedigreeGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
            }
            else if (chartOptions.ChartReportType == ChartReportType.Hourglass)
            {
                graph.InitializeHourglassGraph(chartOptions.RootPerson, chartOptions.AncestorGenerations, chartOptions.DescendantsGenerations, chartOptions, fontsBrushesPens, graphicsGenerator);
            }
            else
            {
                graph.InitializeGraph(chartOptions.RootPerson, chartOptions.Generations, chartOptions, fontsBrushesPens, graphicsGenerator);
            }
        }

        /// <summary>
        /// The renderer of the lines between the boxes: vertical brackets for a chart laid out top
        /// down, horizontal ones otherwise.
        /// </summary>
        protected virtual TreeBracketRenderer CreateBracketRenderer(PersonPRGraph graph)
        {
            if (chartOptions.ChartReportType == ChartReportType.VerticalPedigree || chartOptions.ChartReportType == ChartReportType.Hourglass)
            {
                BasicVerticalBracketRenderer renderer = new BasicVerticalBracketRenderer(graph, chartOptions);
                renderer.Setup();
                return renderer;
            }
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
            if (_presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose();
        }
    }
}
