/*
 * Presenter for a 180-degree fan chart that plugs into the CompositeUI event broker. It receives
 * the containing WorkItem by injection and subscribes to global broker events, passing most
 * selection and marking events straight to the base presenter. It republishes chart state (person
 * map, root person and a reload flag) as the global ChartNodeInfoEvent when the view or options
 * view loads and after nodes are removed. It hands delete and export requests to ChartUtilities
 * with the view's graph and the WorkItem. A static event id shared by all instances keeps a
 * repeated person-selection event from being handled twice.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Views.GraphView;
using FTM.UI.PublishModule.Utilities;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

#endregion

namespace FTM.UI.PublishModule.Views
{
    public class Fan180ChartViewPresenter : BasicFan180ChartViewPresenter
    {
        #region Declarations

        /// <summary>
        /// Set only through the injected WorkItem property. Dispose uses it to detach this
        /// presenter, and the delete and export handlers pass it to ChartUtilities.
        /// </summary>
        protected WorkItem _workItem;

        /// <summary>
        /// Static, so the duplicate check in OnPersonViewSelected applies across every instance of
        /// this presenter. Starting at -1, the first event is handled unless its EventId is itself
        /// -1.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;

        #endregion

        // Constructor
        public Fan180ChartViewPresenter()
        {
        }

        // Destructor
        ~Fan180ChartViewPresenter()
        {
        }

        public override void Dispose()
        {
            // Runs the managed cleanup path. SuppressFinalize then keeps the empty finalizer from
            // being queued.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The base cleanup runs first. Detaching from the WorkItem only happens on the
            // disposing path, not from the finalizer.
            base.Dispose(disposing);
            if (disposing)
            {
                if (_workItem != null)
                {
                    // Removes the presenter from the WorkItem's item collection, so the container
                    // stops holding a reference to it.
                    _workItem.Items.Remove(this);
                }
            }
        }

        #region Implementation

        // the new View
        public override BasicGraphChartView View
        {
            // Write-only override that stores the view in the base field _view. Every handler
            // below reads the chart graph from that field.
            set { _view = value; }
        }

        /// <summary>
        /// CompositeUI injects the owning WorkItem when the presenter is built within it.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        #region EventProcessing

        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;

        public override void PageViewGadgetsMoved()
        {
            // The event is null when nothing has subscribed, so the check avoids a
            // NullReferenceException. Subscribers receive null event args.
            if (PageViewGadgetsMove != null)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;

        public override void PageViewUpdated()
        {
            if (PageViewUpdate != null)
            {
                PageViewUpdate(this, null);
            }
        }

        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> ChartNodeInfoEventHandler;

        /// <summary>
        /// Republishes the given dictionary args unchanged, under the global ChartNodeInfoEvent
        /// topic.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        [EventSubscription("PersonViewMoved", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
            // Any moved person view triggers a full reload of the chart with ReloadFlag.ALL.
            _view.ChartChanged(ReloadFlag.ALL);
        }

        [EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            // 
            // Ugly hack to prevent event from firing twice, even when just one event is published.
            // 
            PersonView personView = null;
            // Skips any event whose EventId matches the last one handled. Example: if an event
            // with id 7 arrives twice, the first delivery sets the stored id to 7 and publishes,
            // and the second delivery matches 7 and does nothing.
            if (args.EventId != lastPersonViewSelectedEventId) 
            {
                // The id is recorded before any further check. An event without a usable person
                // view still counts as handled.
                lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;
                    // Only a person view that actually has a person attached leads to node info
                    // being published.
                    if (personView != null && personView.Person != null)
                    {
                        // These args carry the selected person view along with the map and root
                        // person. Unlike PublishChartNodeInfoEvent, they contain no FORCE_RELOAD
                        // entry.
                        StringDictionaryEventArgs eventArgs = new StringDictionaryEventArgs();
                        eventArgs.Add(EventArgConstants.PERSONVIEW, personView);
                        eventArgs.Add(EventArgConstants.PERSONMAP, personMap);
                        eventArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(eventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Pass-through overrides like this one exist so the subscription attribute sits on this
        /// class. The actual selection work happens in the base presenter.
        /// </summary>
        [EventSubscription("SelectGeneration", Thread = ThreadOption.UserInterface)]
        public override void OnSelectGeneration(object sender, EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }

        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }

        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
        }

        [EventSubscription("SelectGenerationAndAllPreviousGenerations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(object sender, EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [EventSubscription("SelectNode", Thread = ThreadOption.UserInterface)]
        public override void OnSelectNode(object sender, EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [EventSubscription("SelectAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(object sender, EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [EventSubscription("DeselectAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(object sender, EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [EventSubscription("SelectAllNodesButThis", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(object sender, EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [EventSubscription("InvertNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(object sender, EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        [EventSubscription("RemoveNodeEvent", Thread = ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(object sender, EventArgs args)
        {
            // The order matters here. The base call removes the nodes, UpdatePersonMap rebuilds
            // the map, and only then is it published with forceReload set, so receivers see the
            // map as it is after the removal.
            base.OnRemoveNodeSelection(sender, args);
            UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        [EventSubscription("MarkNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(object sender, EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkNodeSelection", Thread = ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(object sender, EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkAllNodes", Thread = ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(object sender, EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [EventSubscription("SelectPersonAndDescendantsAndSpouses", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(object sender, EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [EventSubscription("SelectAllInstancesOfThis", Thread = ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(object sender, EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [EventSubscription("SelectPersonAndNonspousalRelations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [EventSubscription("SelectPersonAndAllRelations", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        [EventSubscription("SelectPathBetweenNodes", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

        [EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            // When the options view finishes loading, the current map is pushed to it without
            // forcing a reload.
            PublishChartNodeInfoEvent(false);
        }

        [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Passes the sender, the args, the current chart graph and the WorkItem to the shared
            // helper, which handles the deletion. The three handlers below follow the same
            // pattern.
            ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        #endregion

        #region ViewEvents

        public override void ViewLoaded()
        {
            // Publishes the same node info as OnChartOptionsViewLoaded, with forceReload false,
            // once this view has loaded.
            PublishChartNodeInfoEvent(false);
        }

        #endregion

        #endregion

        #region Utilities

        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // Nothing is published while personMap is null. Because of this, both load handlers
            // are no-ops until a map exists.
            if (personMap != null)
            {
                StringDictionaryEventArgs eventArgs = new StringDictionaryEventArgs();
                eventArgs.Add(EventArgConstants.PERSONMAP, personMap);
                // Receivers read this flag to tell a post-removal update (true) from a load-time
                // update (false).
                eventArgs.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                eventArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(eventArgs);
            }
        }

        #endregion
    }
}
