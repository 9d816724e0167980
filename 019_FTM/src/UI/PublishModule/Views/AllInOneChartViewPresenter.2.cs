/*
 * Presenter behind the all-in-one chart view: it connects CompositeUI event-broker topics to the
 * selection, removal and redraw behaviour of its base presenter, and it publishes chart-node
 * information outward. Incoming topics are handled on the UI thread. Most go straight to the base
 * class, but ancestor and descendant selections are repeated for every node that shows the same
 * person. Node information (the person map and root person, plus either a person view or a
 * force-reload flag) goes out as ChartNodeInfoEvent when ViewLoaded is called, when the chart
 * options view loads, after a node is removed and when a person view is selected. The work item is
 * injected, passed to the delete and export utilities, and used to remove the presenter on
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using DA = TaldaTor.Shared.Diagnostics.DebugAssistant;
using DF = TaldaTor.Shared.Diagnostics.DebugFilter;

using FTM.Charting.Shared.Charting;
using FTM.Charting.Shared.Charting.Arrows;
using FTM.Charting.Shared.Charting.Attachments.Options;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Gadgets.Options;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Models.Views;
using FTM.Charting.Shared.Views.ControlsView;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.PageView;
using FTM.Charting.Shared.Views.Person;

using CC = FTM.Charting.Shared.Constants.ColorConstants;
using FTMR = FTM.Charting.Shared.ToolRibbon.Resources;
using FTMRPT = FTM.Shared.UI.PublishModule.Resources;
using SA = FTM.Charting.Shared.Constants.SpecificArrows;
using WR = FTM.UI.PublishModule.Resources;

using DB = FTM.Data.DB;
using GlobalStrings = FTM.Shared.GlobalStrings;
using Log = FTM.Shared.Log;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;

using TaldaTor.Shared.Diagnostics;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Models;
using FTM.Charting.Shared.Views.LegendView;

namespace FTM.UI.PublishModule.Views
{
    public class AllInOneChartViewPresenter : BasicAllInOneChartViewPresenter
    {
        #region Members

        /// <summary>
        /// Static, so it is shared by every instance rather than held per presenter. It records the
        /// EventId of the last PersonViewSelectedEvent handled by any all-in-one presenter, so a
        /// repeat delivery of the same event is ignored. It starts at -1, so the first event with
        /// any other id is processed.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;

        /// <summary>
        /// Injected through the WorkItem setter. It is passed to the delete and export utilities,
        /// and Dispose uses it to remove this presenter from the work item's items.
        /// </summary>
        protected WorkItem _workItem;

        #endregion Members

        #region Constructors

        public AllInOneChartViewPresenter()
            : base()
        {
        }

        /// <summary>
        /// Empty finalizer; Dispose suppresses it.
        /// </summary>
        ~AllInOneChartViewPresenter()
        {
        }

        /// <summary>
        /// Runs the disposing path first, then suppresses finalization so the empty finalizer is
        /// not queued for this object.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Base cleanup runs first. The work item removal happens only when disposing is true.
        /// AllInOneChartView.Dispose also removes this presenter from the same items collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_workItem != null)
                {
                    _workItem.Items.Remove((AllInOneChartViewPresenter)this);
                }
            }
        }

        #endregion Constructors

        #region Operations

        /// <summary>
        /// Write-only override that only stores the view in the inherited field. Handlers that use
        /// _view need it assigned before their events arrive.
        /// </summary>
        public override BasicGraphChartView View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// Create and return the approrpiate graph conforming to the known style included in the
        /// ChartOptions.
        /// </summary>
        /// <returns></returns>
        public override PersonPRGraph GraphFactory()
        {
            // Always returns a plain PersonPRGraph; the chart options are not consulted here.
            return new PersonPRGraph();
        }

        #endregion Operations

        #region Properties

        /// <summary>
        /// Workitem
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // Set by CompositeUI through the ServiceDependency attribute. Unlike the view's
            // WorkItem setter, it adds nothing to the work item.
            set
            {
                _workItem = value;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Handle the select person and ancestors event publication.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            // Senders that are not PersonViews, and PersonViews without a Person, are ignored.
            PersonView pv = sender as PersonView;
            if (pv != null && pv.Person != null)
            {
                // One person can appear in several nodes of this chart, so every node with the
                // same person ID is looked up and the base selection runs once per node. For
                // example, a person shown in three places gets ancestors selected from all three.
                foreach (PRDirectedGraph<PersonView>.GraphNode pn in _view.FindAllNodes(pv.Person.ID))
                {
                    PersonView thePersonView = pn.Value;
                    base.OnSelectPersonAndAllAncestors(thePersonView, args);
                }
            }
        }

        /// <summary>
        /// Handle the select person and descendant event publication.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            // Repeats the selection per node, as the ancestor handler does. The subscribed topic
            // is SelectAllDescendants, which differs from the method name.
            PersonView pv = sender as PersonView;
            if (pv != null && pv.Person != null)
            {
                foreach (PRDirectedGraph<PersonView>.GraphNode pn in _view.FindAllNodes(pv.Person.ID))
                {
                    PersonView thePersonView = pn.Value;
                    base.OnSelectPersonAndAllDescendants(thePersonView, args);
                }
            }
        }

        /// <summary>
        /// Publishes with null event args. The null check skips publishing when nothing is
        /// subscribed.
        /// </summary>
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event System.EventHandler<EventArgs> PageViewGadgetsMove;
        public override void PageViewGadgetsMoved()
        {
            if (null != PageViewGadgetsMove)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        /// <summary>
        /// Follows the PageViewGadgetsMoved pattern: a global topic, null args, and no publishing
        /// when there are no subscribers.
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event System.EventHandler<EventArgs> PageViewUpdate;
        public override void PageViewUpdated()
        {
            if (null != PageViewUpdate)
            {
                PageViewUpdate(this, null);
            }
        }

        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event System.EventHandler<EventArgs> ChartNodeInfoEventHandler;
        /// <summary>
        /// The sender of the published event is always this presenter, and the args are passed
        /// through unchanged.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (null != ChartNodeInfoEventHandler)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        /// <summary>
        /// Handle the person view moved event by redrawing the chart.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("PersonViewMoved", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
            // Asks the view for a drawing-only reload rather than a fuller reload.
            _view.ChartChanged(ReloadFlag.ReloadDrawingOnly);
        }

        /// <summary>
        /// Handle an event notification about a PersonView selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">The person view involved</param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;
            // The id is recorded before the args are inspected, so an event with this id is
            // consumed even when it carries no usable person view. Because the field is static,
            // when several presenters receive the same event, only the first one to run
            // republishes it.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;
                    if (null != personView && personView.Person != null)
                    {
                        // The new args carry the selected person view together with the current
                        // person map and root person. Unlike PublishChartNodeInfoEvent, they have
                        // no FORCE_RELOAD entry.
                        StringDictionaryEventArgs newArgs = new StringDictionaryEventArgs();
                        newArgs.Add(EventArgConstants.PERSONVIEW, personView);
                        newArgs.Add(EventArgConstants.PERSONMAP, personMap);
                        newArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(newArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Handle a select generation event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectGeneration", Thread = ThreadOption.UserInterface)]
        public override void OnSelectGeneration(object sender, EventArgs args)
        {
            // This override, like the pass-through overrides that follow, adds only the
            // EventSubscription attribute. The attribute binds the broker topic to the inherited
            // behaviour and delivers the call on the UI thread.
            base.OnSelectGeneration(sender, args);
        }

        /// <summary>
        /// Handle a select generation and all previous generations event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectGenerationAndAllPreviousGenerations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(object sender, EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        /// <summary>
        /// Handle a select Node event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectNode", Thread = ThreadOption.UserInterface)]
        public override void OnSelectNode(object sender, EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        /// <summary>
        /// Select all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(object sender, EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        /// <summary>
        /// Reset all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("DeselectAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(object sender, EventArgs args)
        {
            // Clearing the selection is left wholly to the base, and no node information is
            // republished, in contrast to node removal.
            base.OnDeselectAllNodes(sender, args);
        }

        /// <summary>
        /// Select all nodes but this one
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectAllNodesButThis", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(object sender, EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        /// <summary>
        /// Invert the selection on all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("InvertNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(object sender, EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        /// <summary>
        /// Process the event to remove the selected node from view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("RemoveNodeEvent", Thread = ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(object sender, EventArgs args)
        {
            // Order matters here. The base removes the node first, then the person map is updated,
            // and only then is node information published with a forced reload, so subscribers
            // receive the updated map.
            base.OnRemoveNodeSelection(sender, args);

            UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        /// <summary>
        /// Handle the mark and unmark node selection events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("MarkNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(object sender, EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        /// <summary>
        /// Process the unmark selection event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("UnmarkNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(object sender, EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        /// <summary>
        /// Process the unmark all nodes event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("UnmarkAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(object sender, EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        /// <summary>
        /// Special handler when there exists other options for extension of the
        /// selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectPersonAndDescendantsAndSpouses", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(object sender, EventArgs args)
        {
            // Handled entirely by the base presenter. Unlike the ancestor and descendant handlers,
            // the sender is not expanded to other nodes that show the same person.
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        /// <summary>
        /// Special handler when there exists other options for extension of the
        /// selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectAllInstancesOfThis", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(object sender, EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        /// <summary>
        /// Special handler when there exists other options for extension of the
        /// selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectPersonAndNonspousalRelations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        /// <summary>
        /// Special handler when there exists other options for extension of the
        /// selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectPersonAndAllRelations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        /// <summary>
        /// Handle the select path between nodes event publication.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("SelectPathBetweenNodes", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            // Unlike most selection handlers, this one takes StringDictionaryEventArgs, which are
            // forwarded unchanged to the base.
            base.OnSelectPathBetweenNodes(sender, args);
        }

        /// <summary>
        /// Receive notification that the ChartOptionsView has loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            // Republishes the current node information without a forced reload, so the options
            // view that has just loaded receives the person map and root person. Nothing is
            // published while the person map is null.
            PublishChartNodeInfoEvent(false);
        }

        #region Delete from File and Export handlers

        [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Only the presenter whose view has chart number 1 acts; every other presenter ignores
            // the topic. The utility receives the sender and args unchanged, plus the view's
            // RelatedGraphs and the injected work item, so the action spans the related graphs
            // rather than only this chart.
            if (_view.ChartNumber == 1)
                FTM.UI.PublishModule.Utilities.ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            // Uses the same chart-number gate and arguments as the selected-persons delete.
            if (_view.ChartNumber == 1)
                FTM.UI.PublishModule.Utilities.ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
        }

        [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Export uses the same chart-number gate and arguments as the delete handlers.
            if (_view.ChartNumber == 1)
                FTM.UI.PublishModule.Utilities.ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
        }

        [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
                FTM.UI.PublishModule.Utilities.ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
        }
        #endregion Delete from File and Export handlers

        #endregion Events

        #region Interface Implementation

        /// <summary>
        /// Called from AllInOneChartView.GadgetLoaded after the base gadget load, which gives
        /// subscribers the initial person map without forcing a reload.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);
        }

        #endregion Interface Implementation

        #region Utility methods

        /// <summary>
        /// Publishes nothing while the person map is null. forceReload reaches subscribers as the
        /// FORCE_RELOAD entry: it is true after node removal and false on view load and options
        /// view load.
        /// </summary>
        private void PublishChartNodeInfoEvent( bool forceReload )
        {
            if (personMap != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add(EventArgConstants.PERSONMAP, personMap);
                args.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                // The root person is read from the current chart options, so _chartOptions must be
                // set before this runs.
                args.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(args);
            }
        }
        #endregion Utility methods
    }
}
