/*
 * Connects a pedigree graph chart presenter to the composite UI event broker. It publishes chart
 * node info and page view notifications to every work item, and it subscribes on the UI thread to
 * selection, marking, removal, deletion and export commands. Most subscribed overrides only carry
 * the subscription attribute and pass straight to the base class. Node info messages hold the base
 * class's person map, the chart's root person and either a force reload flag or the selected
 * person view. They go out when the view loads, when the chart options view loads, after nodes are
 * removed and when a person view is selected.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// This class contains the code necessary for the PedigreeGraphChartViewPresenter.
    /// </summary>
    public class PedigreeGraphChartViewPresenter : BasicPedigreeGraphChartViewPresenter
    {
        #region local variables

        /// <summary>
        /// Filled by the WorkItem setter when the container injects the dependency, and null until
        /// then. Dispose and the delete and export handlers rely on it.
        /// </summary>
        protected WorkItem _workItem = null;
        /// <summary>
        /// Static, so one value is shared by every instance of this presenter. If one selection
        /// event reaches several presenters, only the first one acts on it. Starting at -1 lets the
        /// first event through, as long as its EventId is not -1.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public PedigreeGraphChartViewPresenter()
            : base() { }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and only then is the presenter taken out of its
            // work item.
            base.Dispose(disposing);

            // Only explicit disposal touches the work item. A finalizer call (disposing false)
            // leaves it alone.
            if (disposing)
            {
                // Guards against a presenter that was disposed without ever having a work item
                // injected.
                if (_workItem != null)
                {
                    // Removing the presenter from the work item's Items releases the work item's
                    // reference to it.
                    _workItem.Items.Remove(this);
                }
            }
        }

        /// <summary>
        /// The WorkItem of this Presenter
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // Write-only. The work item can be assigned but never read back through this property.
            set { _workItem = value; }
        }

        /// <summary>
        /// The actions to perform once the view has loaded.  Emulates the ViewLoaded method in the IViewPresenter
        /// </summary>
        public override void ViewLoaded()
        {
            // Sends the current person map without forcing a reload. Nothing is sent if the base
            // class has not built a map yet.
            PublishChartNodeInfoEvent(false);
        }

        /// <summary>
        /// Publish events so the chart node info view gets updated
        /// </summary>
        /// <param name="forceReload">If true forces the node info view to reload</param>
        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // With no person map there is nothing to describe, so no event is raised at all.
            if (personMap != null)
            {
                StringDictionaryEventArgs chartNodeArgs = new StringDictionaryEventArgs();
                chartNodeArgs.Add(EventArgConstants.PERSONMAP, personMap);
                // The flag is stored as a boolean under FORCE_RELOAD. Node removal passes true,
                // and the load events pass false.
                chartNodeArgs.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                // Reads _chartOptions.RootPerson with no null check, so chart options must already
                // be set whenever a map exists.
                chartNodeArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(chartNodeArgs);
            }
        }


        #region Events - Published

        /// <summary>
        /// Pass this event to the PageView when gadgets are moved.
        /// </summary>
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;
        /// <summary>
        /// Raises the global PageViewGadgetsMoved publication. The null check covers the case where
        /// no handler is attached, and the event args are sent as null.
        /// </summary>
        public override void PageViewGadgetsMoved()
        {
            if (this.PageViewGadgetsMove != null)
                this.PageViewGadgetsMove(this, null);
        }

        /// <summary>
        /// Pass this event to the PageView when Swap and Update are clicked
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;
        /// <summary>
        /// Same pattern as PageViewGadgetsMoved: raises PageViewUpdated with null args, and only if
        /// a handler is attached.
        /// </summary>
        public override void PageViewUpdated()
        {
            if (this.PageViewUpdate != null)
                this.PageViewUpdate(this, null);
        }

        /// <summary>
        /// Publish an event when chart changes
        /// </summary>
        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> ChartNodeInfoEventHandler;
        /// <summary>
        /// Every node info message built in this class ends up here. The args are forwarded
        /// unchanged under the global ChartNodeInfoEvent topic.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            // Publish events to the node info view
            if (this.ChartNodeInfoEventHandler != null)
                this.ChartNodeInfoEventHandler(this, args);
        }

        #endregion

        #region Event Handlers - Subscribed

        /// <summary>
        /// Any person view movement asks the view to redraw everything, using ReloadFlag.ALL,
        /// rather than only the node that moved.
        /// </summary>
        [EventSubscription("PersonViewMoved", ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
            _view.ChartChanged(ReloadFlag.ALL);
        }

        /// <summary>
        /// Fires off when a PersonView gets selected and is the main focus (non-multi-select in other words)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("PersonViewSelectedEvent", ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            // Skips repeat deliveries of the same event. For example, two presenters both receive
            // EventId 7: the first stores 7 and publishes, and the second sees a match and
            // returns.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                // The id is recorded before the args are checked, so an event without a usable
                // person view still uses up its id.
                lastPersonViewSelectedEventId = args.EventId;
                PersonView personView = null;
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    // The as cast gives null if the stored value is not a PersonView, and the
                    // check below then drops the event.
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;

                    if (personView != null && personView.Person != null)
                    {
                        // Unlike PublishChartNodeInfoEvent, this message carries the selected
                        // person view and no FORCE_RELOAD key. The person map is not checked for
                        // null here.
                        StringDictionaryEventArgs chartNodeArgs = new StringDictionaryEventArgs();
                        chartNodeArgs.Add(EventArgConstants.PERSONVIEW, personView);
                        chartNodeArgs.Add(EventArgConstants.PERSONMAP, personMap);
                        chartNodeArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(chartNodeArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Here and in the overrides below, the override only carries the broker subscription on
        /// the UI thread. Each selection, marking and unmarking behaviour comes from the base
        /// implementation.
        /// </summary>
        [EventSubscription("SelectGeneration", ThreadOption.UserInterface)]
        public override void OnSelectGeneration(object sender, EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }

        [EventSubscription("SelectPersonAndAllAncestors", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }

        [EventSubscription("SelectAllDescendants", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
        }

        [EventSubscription("SelectGenerationAndAllPreviousGenerations", ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(object sender, EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [EventSubscription("SelectNode", ThreadOption.UserInterface)]
        public override void OnSelectNode(object sender, EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [EventSubscription("SelectAllNodes", ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(object sender, EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [EventSubscription("DeselectAllNodes", ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(object sender, EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [EventSubscription("SelectAllNodesButThis", ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(object sender, EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [EventSubscription("InvertNodeSelection", ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(object sender, EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        /// <summary>
        /// Subscribes to the broker topic RemoveNodeEvent, which is a different name from the
        /// method.
        /// </summary>
        [EventSubscription("RemoveNodeEvent", ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(object sender, EventArgs args)
        {
            // The order matters. The base class first removes the selected nodes, then the person
            // map is rebuilt, and only then is it published with a forced reload. Publishing
            // earlier would send a map that still lists the removed people.
            base.OnRemoveNodeSelection(sender, args);

            // Update the person map after deleting from the current chart
            this.UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        [EventSubscription("MarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(object sender, EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(object sender, EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkAllNodes", ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(object sender, EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [EventSubscription("SelectPersonAndDescendantsAndSpouses", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(object sender, EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [EventSubscription("SelectAllInstancesOfThis", ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(object sender, EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [EventSubscription("SelectPersonAndNonspousalRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [EventSubscription("SelectPersonAndAllRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        /// <summary>
        /// This is the only selection command that gets StringDictionaryEventArgs, so the base
        /// class can read both endpoints of the path from the dictionary.
        /// </summary>
        [EventSubscription("SelectPathBetweenNodes", ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

        #endregion

        #region Events Subscribed - Other

        /// <summary>
        /// Re-sends the node info when the chart options view finishes loading, without forcing a
        /// reload, so that view can receive the current map.
        /// </summary>
        [EventSubscription("ChartOptionsViewLoaded", ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            PublishChartNodeInfoEvent(false);
        }

        /// <summary>
        /// Deletes selected persons from the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("DeleteFromFileSelectedPersons", ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // The chart graph and the work item are passed to ChartUtilities, which does the
            // deletion. If no work item was injected, _workItem is null here.
            ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        /// <summary>
        /// Deletes persons in chart from the file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("DeleteFromFileAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            // Same hand-off as deleting the selected persons. The graph is passed so that every
            // person in the chart can be deleted from the file.
            ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        /// <summary>
        /// Exports the users selected in the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("ExportSelectedPersons", ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Export is handed to ChartUtilities with the same graph and work item arguments as
            // the delete commands.
            ChartUtilities.OnExportSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        /// <summary>
        /// Exports all persons in the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("ExportAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            // Exports every person in the chart by passing the whole graph to ChartUtilities,
            // matching the other three command handlers.
            ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        #endregion
    }
}
