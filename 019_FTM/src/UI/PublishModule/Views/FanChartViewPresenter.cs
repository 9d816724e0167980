/*
 * Connects a fan chart presenter to the CompositeUI event broker. It republishes its base class's
 * page-view and node-info notifications as global broker topics, and subscribes on the UI thread
 * to selection, marking, removal, delete and export topics. Most subscriptions only forward to the
 * base implementation, and the attributes on the overrides are what register them with the broker.
 * Node-info messages are StringDictionaryEventArgs holding the inherited personMap and the root
 * person from _chartOptions. They are sent when the view or the options view loads, after a node
 * removal, and when a person view is selected. The injected WorkItem is used for cleanup on
 * Dispose and is passed to the ChartUtilities delete and export calls.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using CompUIEventBroker = Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public class FanChartViewPresenter : BasicFanChartViewPresenter
    {
        // don't send a stringdictionary eventargs for a selected person if it has the
        // same EventId as the last sent.
        protected static long lastPersonViewSelectedEventId = -1;

        /// <summary>
        /// Set only through the WorkItem property and null until CompositeUI injects it; while it
        /// is null, Dispose skips removal from the work item.
        /// </summary>
        protected WorkItem _workItem;

        public FanChartViewPresenter()
        {
        }

        /// <summary>
        /// The finalizer body is empty, and Dispose calls GC.SuppressFinalize so the finalizer is
        /// not run for a presenter that was disposed explicitly.
        /// </summary>
        ~FanChartViewPresenter()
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
            // The presenter removes itself from the work item's Items only on an explicit Dispose,
            // and only after base.Dispose has run.
            if (disposing && _workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }

        /// <summary>
        /// Only the setter is overridden, and it assigns the inherited _view field that the
        /// handlers below dereference, so a view must be assigned before any of those topics
        /// arrive.
        /// </summary>
        public override BasicGraphChartView View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// CompositeUI injects the containing WorkItem through this attribute when it builds the
        /// presenter; the value is kept for Dispose and handed to ChartUtilities.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }
        #region Events

        /// <summary>
        /// Global scope lets subscribers in any work item receive this topic; it is raised with
        /// null as its EventArgs.
        /// </summary>
        [CompUIEventBroker.EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;
        public override void PageViewGadgetsMoved()
        {
            // The null check skips raising when no handler, the broker's included, is attached.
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
        /// Declared as EventHandler&lt;EventArgs&gt;, but it is only ever raised with a
        /// StringDictionaryEventArgs, which subscribers read by key.
        /// </summary>
        [CompUIEventBroker.EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> ChartNodeInfoEventHandler;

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
        /// A moved person view makes the view recompute the chart with ReloadFlag.SOFT.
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
            // lastPersonViewSelectedEventId is static, so every FanChartViewPresenter in the
            // process shares this check. If an event with EventId 7 reaches two presenters, the
            // first stores 7 and republishes, and the second sees 7 == 7 and does nothing. The id
            // is stored before the key and type checks, so an event with no usable person view
            // still uses up its id.
            if (args.EventId != lastPersonViewSelectedEventId)
			{
				lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW))
                {
                    // The as cast gives null for a value that is not a PersonView, and the next
                    // check treats that the same as a missing person.
                    personView = args[FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW] as FTM.Charting.Shared.Views.Person.PersonView;
                    if (personView != null && personView.Person != null)
                    {
                        // A new args object is built rather than forwarding the incoming one. It
                        // carries the person view plus this chart's personMap and root person, and
                        // here personMap is added without the null test that
                        // PublishChartNodeInfoEvent applies.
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
        /// Like the other pass-through overrides below, this exists only so that its
        /// EventSubscription attribute registers the inherited handler with the broker on the UI
        /// thread; the selection logic lives in the base class.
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
        /// The topic string is SelectAllDescendants although the method name includes PersonAnd;
        /// the broker matches only the attribute string.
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

        /// <summary>
        /// Subscribed under RemoveNodeEvent rather than a topic named after the method.
        /// </summary>
        [CompUIEventBroker.EventSubscription("RemoveNodeEvent", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(Object sender, EventArgs args)
        {
            base.OnRemoveNodeSelection(sender, args);
            // The base removal runs first and the person map is rebuilt afterwards, so the
            // published map reflects the removal. The message carries FORCE_RELOAD true, unlike
            // the load-time publications, which send false.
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

        [CompUIEventBroker.EventSubscription("ChartOptionsViewLoaded", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(Object sender, StringDictionaryEventArgs args)
        {
            // Republishes the current node info with FORCE_RELOAD false whenever a chart options
            // view reports that it has loaded.
            PublishChartNodeInfoEvent(false);
        }

        [CompUIEventBroker.EventSubscription("DeleteFromFileSelectedPersons", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            // ChartUtilities handles delete and export using this view's Graph and the injected
            // work item. The presenter adds no check of its own, so each subscribed fan chart
            // presenter acts on its own graph.
            ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [CompUIEventBroker.EventSubscription("DeleteFromFileAllPersonsInChart", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        [CompUIEventBroker.EventSubscription("ExportSelectedPersons", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [CompUIEventBroker.EventSubscription("ExportAllPersonsInChart", Thread = CompUIEventBroker.ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }
        #endregion Commands
        /// <summary>
        /// Publishes the initial node info once the view has loaded, without forcing a reload.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);
        }

        /// <summary>
        /// Builds a message holding PERSONMAP, FORCE_RELOAD and ROOTPERSON and raises it through
        /// ChartNodeInfoEvent. When personMap is still null nothing is published, so calls made
        /// before the map exists have no effect.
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
