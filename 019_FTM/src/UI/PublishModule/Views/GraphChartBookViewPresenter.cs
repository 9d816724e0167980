/*
 * Connects a book-chart presenter to the CompositeUI event broker. It publishes page-view and
 * node-info notifications as global topics and subscribes on the UI thread to the same selection,
 * marking, removal, delete and export topics as the fan chart presenter. Most subscriptions only
 * forward to the base class. Node-info messages carry the inherited personMap and the root person,
 * and they are sent on view load, on options-view load, after a node removal and on person
 * selection. Delete and export commands are gated so that they run only for the view whose
 * ChartNumber is 1, and that presenter passes the view's RelatedGraphs to ChartUtilities.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Windows;
using CompUIEventBroker = Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public class GraphChartBookViewPresenter : BasicGraphChartBookViewPresenter
    {

        // don't send a stringdictionary eventargs for a selected person if it has the
        // same EventId as the last sent.
        protected static long lastPersonViewSelectedEventId = -1;

        /// <summary>
        /// Filled only by the injected WorkItem property; Dispose uses it to remove the presenter
        /// from the work item, and the delete and export handlers pass it to ChartUtilities.
        /// </summary>
        protected WorkItem _workItem;

        public GraphChartBookViewPresenter()
        {
        }

        /// <summary>
        /// The finalizer body is empty; GC.SuppressFinalize in Dispose keeps it from running once
        /// the presenter has been disposed explicitly.
        /// </summary>
        ~GraphChartBookViewPresenter()
        {
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // On an explicit dispose, after base.Dispose has run, the presenter takes itself out
            // of the work item's Items, and only if a work item was injected.
            if (disposing && _workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }

        /// <summary>
        /// Only the setter is overridden; handlers below read _view.ChartNumber,
        /// _view.RelatedGraphs and ChartChanged, so a view must be set before those topics arrive.
        /// </summary>
        public override BasicGraphChartView View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// CompositeUI injects the owning WorkItem through this attribute when it builds the
        /// presenter.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }
        #region Events

        /// <summary>
        /// Raised with null as the EventArgs, so global subscribers get no payload with this topic.
        /// </summary>
        [CompUIEventBroker.EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;
        public override void PageViewGadgetsMoved()
        {
            // Nothing is raised when no handler is attached.
            if (PageViewGadgetsMove != null)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        [CompUIEventBroker.EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;
        public override void PageViewUpdated()
        {
            if (PageViewUpdate != null)
            {
                PageViewUpdate(this, null);
            }
        }

        /// <summary>
        /// The handler type says EventArgs, but ChartNodeInfoEvent always raises it with a
        /// StringDictionaryEventArgs.
        /// </summary>
        [CompUIEventBroker.EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event System.EventHandler<System.EventArgs> ChartNodeInfoEventHandler;

        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        #endregion Events

        #region Commands

        /// <summary>
        /// A moved person view makes the view recompute its chart with ReloadFlag.SOFT.
        /// </summary>
        [CompUIEventBroker.EventSubscription("PersonViewMoved", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(Object sender, EventArgs args)
        {
            _view.ChartChanged(ReloadFlag.SOFT);
        }

        [CompUIEventBroker.EventSubscription("PersonViewSelectedEvent", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(Object sender, StringDictionaryEventArgs args)
        {
			FTM.Charting.Shared.Views.Person.PersonView personView = null;
            // This static id belongs to GraphChartBookViewPresenter and is separate from the fan
            // chart presenter's. Every book presenter shares it, so an event with EventId 12 is
            // republished by the first book presenter that receives it and skipped by the rest.
            // The id is recorded before the person view is checked, so an event with an unusable
            // person view still uses it up.
            if (args.EventId != lastPersonViewSelectedEventId)
			{
				lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW))
                {
                    // A value that is not a PersonView becomes null through the as cast and is
                    // then ignored.
                    personView = args[FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW] as FTM.Charting.Shared.Views.Person.PersonView;
                    if (personView != null && personView.Person != null)
                    {
                        // The republished args hold the person view, this presenter's personMap
                        // and the root person; personMap is added here even if it is null.
                        StringDictionaryEventArgs sdea = new StringDictionaryEventArgs();
                        sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW, personView);
                        sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONMAP, personMap);
                        sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(sdea);
                    }
                }
            }
        }

        /// <summary>
        /// Each pass-through override below only calls base, and exists so that its
        /// EventSubscription attribute binds the inherited handler to a broker topic on the UI
        /// thread.
        /// </summary>
        [CompUIEventBroker.EventSubscription("SelectGeneration", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectGeneration(Object sender, EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectPersonAndAllAncestors", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }

        /// <summary>
        /// The broker matches the topic SelectAllDescendants, not the method name.
        /// </summary>
        [CompUIEventBroker.EventSubscription("SelectAllDescendants", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectGenerationAndAllPreviousGenerations", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(Object sender, EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectNode", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectNode(Object sender, EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectAllNodes", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(Object sender, EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [CompUIEventBroker.EventSubscription("DeselectAllNodes", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(Object sender, EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectAllNodesButThis", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(Object sender, EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [CompUIEventBroker.EventSubscription("InvertNodeSelection", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(Object sender, EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        [CompUIEventBroker.EventSubscription("RemoveNodeEvent", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(Object sender, EventArgs args)
        {
            // Base removal, then map rebuild, then publication: this order makes the published map
            // match the chart after removal, with FORCE_RELOAD set to true.
            base.OnRemoveNodeSelection(sender, args);
            UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        [CompUIEventBroker.EventSubscription("MarkNodeSelection", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(Object sender, EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [CompUIEventBroker.EventSubscription("UnmarkNodeSelection", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(Object sender, EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [CompUIEventBroker.EventSubscription("UnmarkAllNodes", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(Object sender, EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectPersonAndDescendantsAndSpouses", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectAllInstancesOfThis", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(Object sender, EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectPersonAndNonspousalRelations", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectPersonAndAllRelations", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        [CompUIEventBroker.EventSubscription("SelectPathBetweenNodes", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(Object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }
        /// <summary>
        /// Republishes the current node info with FORCE_RELOAD false when a chart options view
        /// reports that it has loaded.
        /// </summary>
        [CompUIEventBroker.EventSubscription("ChartOptionsViewLoaded", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(Object sender, StringDictionaryEventArgs args)
        {
            PublishChartNodeInfoEvent(false);
        }

        [CompUIEventBroker.EventSubscription("DeleteFromFileSelectedPersons", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            // These topics are global and reach every subscribed book presenter. Only presenters
            // whose view has ChartNumber 1 act, and they pass the view's RelatedGraphs, so one
            // call covers the related graphs instead of one call for each chart.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [CompUIEventBroker.EventSubscription("DeleteFromFileAllPersonsInChart", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [CompUIEventBroker.EventSubscription("ExportSelectedPersons", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [CompUIEventBroker.EventSubscription("ExportAllPersonsInChart", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        #endregion Commands
        /// <summary>
        /// Publishes the initial node info when the view has loaded, without forcing a reload.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);
        }

        /// <summary>
        /// Raises a node-info message holding PERSONMAP, FORCE_RELOAD and ROOTPERSON. If personMap
        /// has not been built yet, nothing is sent.
        /// </summary>
        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            if (personMap != null)
            {
                StringDictionaryEventArgs sdea = new StringDictionaryEventArgs();
                sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONMAP, personMap);
                sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.FORCE_RELOAD, forceReload); 
                sdea.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(sdea);
            }
        }
    }
        
}
