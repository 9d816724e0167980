using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.Person;
using GraphNode = FTM.Charting.Shared.Containers.Graphs.PRDirectedGraph<FTM.Charting.Shared.Views.Person.PersonView>.GraphNode;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a graph chart view: it keeps the chart's person map and carries out the
    /// selection and marking commands of the chart's context menu on the view's boxes (the sender
    /// is the box the menu was opened on). The publish module's presenters subscribe these
    /// handlers to their topics and publish the node info events.
    /// </summary>
    public class BasicGraphChartViewPresenter : IDisposable
    {
        protected BasicGraphChartView _view;
        protected BaseChartOptions _chartOptions;
        protected PersonMap personMap;

        public BasicGraphChartViewPresenter()
        {
        }

        public BaseChartOptions ChartOptions
        {
            get { return _chartOptions; }
            set { _chartOptions = value; }
        }

        public virtual BasicGraphChartView View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// The graph the view lays its chart into.
        /// </summary>
        public virtual PersonPRGraph GraphFactory()
        {
            return new PersonPRGraph();
        }

        #region Layout transforms

        /// <summary>
        /// A layout transform that runs a given change of the graph's places.
        /// </summary>
        private class GraphLayoutTransform : ILayoutTransform
        {
            private Action _transform;

            public GraphLayoutTransform(Action transform)
            {
                _transform = transform;
            }

            public void TransformLayout()
            {
                _transform?.Invoke();
            }

            public void Dispose()
            {
                _transform = null;
            }
        }

        /// <summary>
        /// Adds the transform that places the graph's boxes again as the chart type lays them out,
        /// with the chart options' present spacing (the caller moves the graph back to where it
        /// stood, e.g. the view's location).
        /// </summary>
        public virtual void GenerateInitialLayoutTransform(IList<ILayoutTransform> transforms, PersonPRGraph graph, PointF location)
        {
            transforms.Add(new GraphLayoutTransform(() => graph.Relayout()));
        }

        /// <summary>
        /// Adds the transform that centres the graph on the pages it takes (pages of the given
        /// size laid from the origin): the graph moves so that the space left over on those pages
        /// is shared equally on both sides, across and down.
        /// </summary>
        public virtual void GenerateCenterTransform(IList<ILayoutTransform> transforms, PersonPRGraph graph, SizeF pageSize)
        {
            transforms.Add(new GraphLayoutTransform(() =>
            {
                RectangleF bounds = graph.BoundingRect;
                if (graph.NodeCount == 0 || pageSize.Width <= 0 || pageSize.Height <= 0)
                {
                    return;
                }
                float across = (float)Math.Max(1, Math.Ceiling(bounds.Width / pageSize.Width)) * pageSize.Width;
                float down = (float)Math.Max(1, Math.Ceiling(bounds.Height / pageSize.Height)) * pageSize.Height;
                graph.Translate(new PointF((across - bounds.Width) / 2 - bounds.X, (down - bounds.Height) / 2 - bounds.Y));
            }));
        }

        /// <summary>
        /// Adds the transform that keeps boxes off the page breaks (pages of the given size laid
        /// from the origin): going down the chart, a box that a break between pages would cut
        /// moves down to start on the next page, and the boxes below it move with it; then the
        /// same across the chart.
        /// </summary>
        public virtual void GenerateAvoidOverlapTransform(IList<ILayoutTransform> transforms, PersonPRGraph graph, SizeF pageSize)
        {
            transforms.Add(new GraphLayoutTransform(() =>
            {
                if (pageSize.Width <= 0 || pageSize.Height <= 0)
                {
                    return;
                }
                List<PersonView> views = new List<PersonView>();
                for (uint i = 0; i < graph.NodeCount; i++)
                {
                    views.Add(graph[i].Value);
                }
                MoveOffBreaks(views, pageSize.Height, r => r.Top, r => r.Bottom, (r, d) => { r.Offset(0, d); return r; });
                MoveOffBreaks(views, pageSize.Width, r => r.Left, r => r.Right, (r, d) => { r.Offset(d, 0); return r; });
            }));
        }

        private static void MoveOffBreaks(List<PersonView> views, float page, Func<RectangleF, float> start, Func<RectangleF, float> end, Func<RectangleF, float, RectangleF> move)
        {
            float shift = 0;
            foreach (PersonView view in views.OrderBy(v => start(v.Bounds)).ToList())
            {
                RectangleF bounds = move(view.Bounds, shift);
                float first = (float)Math.Floor(start(bounds) / page);
                float last = (float)Math.Floor((end(bounds) - 0.0001f) / page);
                if (last > first && end(bounds) - start(bounds) <= page)
                {
                    float extra = (first + 1) * page - start(bounds);
                    shift += extra;
                    bounds = move(bounds, extra);
                }
                view.Bounds = bounds;
            }
        }

        #endregion

        /// <summary>
        /// The view has loaded its chart.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Rebuilds the person map from the boxes the view now shows.
        /// </summary>
        public virtual void UpdatePersonMap()
        {
            personMap = new PersonMap(PersonViews());
        }

        public virtual void PageViewGadgetsMoved()
        {
        }

        public virtual void PageViewUpdated()
        {
        }

        public virtual void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
        }

        public virtual void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
        }

        public virtual void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
        }

        #region Selection

        public virtual void OnSelectNode(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;
            if (personView != null && Shown(personView))
            {
                personView.Select();
                Changed();
            }
        }

        public virtual void OnSelectAllNodes(object sender, EventArgs args)
        {
            foreach (PersonView personView in PersonViews())
            {
                personView.Select();
            }
            Changed();
        }

        public virtual void OnDeselectAllNodes(object sender, EventArgs args)
        {
            foreach (PersonView personView in PersonViews())
            {
                personView.Unselect();
            }
            Changed();
        }

        public virtual void OnSelectAllNodesButThis(object sender, EventArgs args)
        {
            foreach (PersonView personView in PersonViews())
            {
                if (personView == sender)
                {
                    personView.Unselect();
                }
                else
                {
                    personView.Select();
                }
            }
            Changed();
        }

        public virtual void OnInvertNodeSelection(object sender, EventArgs args)
        {
            foreach (PersonView personView in PersonViews())
            {
                if (personView.Selected)
                {
                    personView.Unselect();
                }
                else
                {
                    personView.Select();
                }
            }
            Changed();
        }

        /// <summary>
        /// Selects every box of the sender's generation.
        /// </summary>
        public virtual void OnSelectGeneration(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(FindNodes(n => n.Generation == node.Generation));
            }
        }

        /// <summary>
        /// Selects the sender's generation and the older ones (ancestors count down from the root).
        /// </summary>
        public virtual void OnSelectGenerationAndAllPreviousGenerations(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(FindNodes(n => n.Generation <= node.Generation));
            }
        }

        public virtual void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                List<GraphNode> nodes = new List<GraphNode>();
                AddAncestors(node, nodes);
                SelectNodes(nodes);
            }
        }

        public virtual void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(node.GetDirectDescendants(false, false, false));
            }
        }

        public virtual void OnSelectPersonAndDescendantsAndSpouses(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(node.GetDirectDescendants(true, false, false));
            }
        }

        /// <summary>
        /// Selects every box showing the sender's person.
        /// </summary>
        public virtual void OnSelectAllInstancesOfThis(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;
            if (personView != null && personView.Person != null && _view != null)
            {
                List<GraphNode> nodes = new List<GraphNode>();
                foreach (var n in _view.FindAllNodes(personView.Person.ID))
                {
                    nodes.Add((GraphNode)n);
                }
                SelectNodes(nodes);
            }
        }

        /// <summary>
        /// The sender with its parents, children and siblings.
        /// </summary>
        public virtual void OnSelectPersonAndNonspousalRelations(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(Relations(node, false));
            }
        }

        /// <summary>
        /// The sender with its parents, children, siblings and partners.
        /// </summary>
        public virtual void OnSelectPersonAndAllRelations(object sender, EventArgs args)
        {
            GraphNode node = FindNode(sender);
            if (node != null)
            {
                SelectNodes(Relations(node, true));
            }
        }

        /// <summary>
        /// Selects the boxes on the shortest line of parents, children (and, with
        /// INCLUDE_PARENTS_SPOUSE, partners) between the SOURCE and TARGET boxes.
        /// </summary>
        public virtual void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            if (args == null || !args.ContainsKey(EventArgConstants.SOURCE) || !args.ContainsKey(EventArgConstants.TARGET))
            {
                return;
            }
            GraphNode source = FindNode(args[EventArgConstants.SOURCE]);
            GraphNode target = FindNode(args[EventArgConstants.TARGET]);
            if (source == null || target == null)
            {
                return;
            }
            bool viaSpouses = args.ContainsKey(EventArgConstants.INCLUDE_PARENTS_SPOUSE) && (bool)args[EventArgConstants.INCLUDE_PARENTS_SPOUSE];
            Dictionary<GraphNode, GraphNode> cameFrom = new Dictionary<GraphNode, GraphNode> { { source, null } };
            Queue<GraphNode> queue = new Queue<GraphNode>();
            queue.Enqueue(source);
            while (queue.Count > 0 && !cameFrom.ContainsKey(target))
            {
                GraphNode node = queue.Dequeue();
                List<GraphNode> next = new List<GraphNode>(node.Parents);
                next.AddRange(node.Children);
                if (viaSpouses)
                {
                    next.AddRange(node.Spouses);
                }
                foreach (GraphNode n in next)
                {
                    if (!cameFrom.ContainsKey(n))
                    {
                        cameFrom.Add(n, node);
                        queue.Enqueue(n);
                    }
                }
            }
            if (cameFrom.ContainsKey(target))
            {
                List<GraphNode> path = new List<GraphNode>();
                for (GraphNode n = target; n != null; n = cameFrom[n])
                {
                    path.Add(n);
                }
                SelectNodes(path);
            }
        }

        #endregion

        #region Removing and marking

        /// <summary>
        /// Takes the sender's box out of the chart.
        /// </summary>
        public virtual void OnRemoveNodeSelection(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;
            if (personView != null && _view != null && Shown(personView))
            {
                personView.Unselect();
                _view.RemoveContentGadget(personView);
                Changed();
            }
        }

        /// <summary>
        /// Marks the sender's box and the selected boxes with the BOXTYPE the args carry.
        /// </summary>
        public virtual void OnMarkNodeSelection(object sender, EventArgs args)
        {
            StringDictionaryEventArgs sdea = args as StringDictionaryEventArgs;
            if (sdea == null || !sdea.ContainsKey("BOXTYPE"))
            {
                return;
            }
            PersonView.MARKS mark = PersonView.MapBoxType((BoxType)sdea["BOXTYPE"]);
            foreach (PersonView personView in SenderAndSelected(sender))
            {
                personView.Marking = mark;
            }
            Changed();
        }

        public virtual void OnUnmarkNodeSelection(object sender, EventArgs args)
        {
            foreach (PersonView personView in SenderAndSelected(sender))
            {
                personView.Marking = PersonView.MARKS.UNMARKED;
            }
            Changed();
        }

        public virtual void OnUnmarkAllNodes(object sender, EventArgs args)
        {
            foreach (PersonView personView in PersonViews())
            {
                personView.Marking = PersonView.MARKS.UNMARKED;
            }
            Changed();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The boxes the view shows now.
        /// </summary>
        protected IList<PersonView> PersonViews()
        {
            List<PersonView> personViews = new List<PersonView>();
            if (_view != null)
            {
                foreach (IGadget gadget in _view.GetGadgetsAndPersonViewGadgets())
                {
                    PersonView personView = gadget as PersonView;
                    if (personView != null)
                    {
                        personViews.Add(personView);
                    }
                }
            }
            return personViews;
        }

        protected bool Shown(PersonView personView)
        {
            return PersonViews().Contains(personView);
        }

        /// <summary>
        /// The graph node of a box of this chart, or null.
        /// </summary>
        protected GraphNode FindNode(object personView)
        {
            if (_view == null || _view.Graph == null || !(personView is PersonView))
            {
                return null;
            }
            PersonPRGraph graph = _view.Graph;
            for (uint i = 0; i < graph.NodeCount; i++)
            {
                if (graph[i].Value == personView)
                {
                    return graph[i];
                }
            }
            return null;
        }

        protected IList<GraphNode> FindNodes(Predicate<GraphNode> match)
        {
            List<GraphNode> nodes = new List<GraphNode>();
            PersonPRGraph graph = _view.Graph;
            for (uint i = 0; i < graph.NodeCount; i++)
            {
                if (match(graph[i]))
                {
                    nodes.Add(graph[i]);
                }
            }
            return nodes;
        }

        static void AddAncestors(GraphNode node, IList<GraphNode> nodes)
        {
            if (!nodes.Contains(node))
            {
                nodes.Add(node);
                foreach (GraphNode parent in node.Parents)
                {
                    AddAncestors(parent, nodes);
                }
            }
        }

        static IList<GraphNode> Relations(GraphNode node, bool includeSpouses)
        {
            List<GraphNode> nodes = new List<GraphNode> { node };
            nodes.AddRange(node.Parents);
            nodes.AddRange(node.Children);
            nodes.AddRange(node.Siblings);
            if (includeSpouses)
            {
                nodes.AddRange(node.Spouses);
            }
            return nodes;
        }

        /// <summary>
        /// Adds the nodes' boxes still shown to the selection.
        /// </summary>
        protected void SelectNodes(IEnumerable<GraphNode> nodes)
        {
            IList<PersonView> shown = PersonViews();
            foreach (GraphNode node in nodes)
            {
                if (node.Value != null && shown.Contains(node.Value))
                {
                    node.Value.Select();
                }
            }
            Changed();
        }

        IList<PersonView> SenderAndSelected(object sender)
        {
            List<PersonView> personViews = new List<PersonView>();
            foreach (PersonView personView in PersonViews())
            {
                if (personView == sender || personView.Selected)
                {
                    personViews.Add(personView);
                }
            }
            return personViews;
        }

        protected void Changed()
        {
            if (_view != null)
            {
                _view.Invalidate();
            }
        }

        #endregion

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                personMap = null;
                _view = null;
            }
        }
    }
}
