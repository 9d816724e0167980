/*
 * Runs the extended family chart's presenter inside the Composite UI Application Block event
 * broker, relaying selection, deletion and export events between the chart view and the rest of
 * the application. Incoming topics are handled on the UI thread, and most simply hand off to the
 * base presenter. The rest either act on every node showing the same person, or republish chart
 * data as global events. The shared payload is a StringDictionaryEventArgs carrying the person
 * map, the root person and a reload flag. The work item is injected by the broker and is used for
 * cleanup and for the delete and export helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using TaldaTor.Shared.Enums;
using TaldaTor.Shared.Controller;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Exceptions;
using FTM.Shared;
using TaldaTor.Shared.Models;
using TaldaTor.Data.Enums;
using TaldaTor.Shared.Translators.Location;
using FTM.UI.PublishModule.Utilities;
using DisposeHelper = TaldaTor.Shared.Utilities.DisposeHelper;
using FTM.Charting.Shared.Containers.EventArgs;


namespace FTM.UI.PublishModule.Views
{
    public class ExtendedFamilyChartViewPresenter : BasicExtendedFamilyChartViewPresenter
    {
        /// <summary>
        /// Null until the WorkItem setter runs, so Dispose checks it before use; the delete and
        /// export handlers pass it on to ChartUtilities.
        /// </summary>
        protected WorkItem _workItem;

        public ExtendedFamilyChartViewPresenter()
            : base()
        {
        }

        /// <summary>
        /// Empty finalizer; Dispose calls GC.SuppressFinalize, so after an explicit Dispose the
        /// finalizer is never queued.
        /// </summary>
        ~ExtendedFamilyChartViewPresenter()
        {
        }

        /// <summary>
        /// Perform application-defined tasks associated
        /// with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before this presenter leaves the work item. If no work
            // item was ever injected, only the base cleanup runs.
            base.Dispose(disposing);
            if (disposing)
            {
                // dispose managed resources
                if (null != _workItem)
                {
                    // Drops this presenter from the work item's item collection, so the work item
                    // no longer holds a reference to it.
                    _workItem.Items.Remove(this);
                }
            }
        }

        #region View and Presenter Overrides

        /// <summary>
        /// Write-only: it stores the view in _view, which every handler below reads, so it must be
        /// set before any subscribed topic fires.
        /// </summary>
        public override BasicGraphChartView View
        {
            set { _view = value; }
        }

        /// <summary>
        /// Returns a new PersonPRGraph
        /// </summary>
        public override PersonPRGraph GraphFactory()
        {
            // The ancestor and descendant handlers below cast view nodes to
            // EveryonePRGraph.GraphNode, so they rely on the graph being of the type returned
            // here.
            return new EveryonePRGraph();
        }

        #endregion View and Presenter Overrides

        #region Handlers

        #region WorkItem

        /// <summary>
        /// Set by the framework when the presenter is built up; the setter only stores the value
        /// and does nothing else.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        #endregion WorkItem

        /// <summary>
        /// One person can appear as several nodes in this chart. Every node whose person ID matches
        /// the sender is found, and the base ancestor selection runs once per node, using that
        /// node's own PersonView. For example, a person drawn twice causes two base calls. A sender
        /// that is not a PersonView, or that has no Person, is ignored.
        /// </summary>
        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;
            if (personView != null && personView.Person != null)
            {
                foreach (var node in _view.FindAllNodes(personView.Person.ID))
                {
                    PersonView pView = ((EveryonePRGraph.GraphNode)node).Value;
                    base.OnSelectPersonAndAllAncestors(pView, args);
                }
            }
        }

        /// <summary>
        /// Mirrors the ancestor handler: the base descendant selection runs from each node that
        /// shows the sender's person.
        /// </summary>
        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;
            if (personView != null && personView.Person != null)
            {
                foreach (var node in _view.FindAllNodes(personView.Person.ID))
                {
                    PersonView pView = ((EveryonePRGraph.GraphNode)node).Value;
                    base.OnSelectPersonAndAllDescendants(pView, args);
                }
            }
        }

        /// <summary>
        /// Raising PageViewGadgetsMove publishes the global PageViewGadgetsMoved topic with this
        /// presenter as sender and null arguments; with no subscribers nothing happens.
        /// </summary>
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewGadgetsMove;
        public override void PageViewGadgetsMoved()
        {
            if (PageViewGadgetsMove != null)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewUpdate;
        public override void PageViewUpdated()
        {
            if (PageViewUpdate != null)
            {
                PageViewUpdate(this, null);
            }
        }
        /// <summary>
        /// Forwards the caller's dictionary unchanged on the global ChartNodeInfoEvent topic; this
        /// is the single exit point for the person-map payloads built below.
        /// </summary>
        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartNodeInfoEventHandler;
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }
        
        /// <summary>
        /// Any person view move makes the view reload at node level, whatever the sender.
        /// </summary>
        [EventSubscription("PersonViewMoved", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
            _view.ChartChanged(ReloadFlag.Node);
        }

        /// <summary>
        /// Static, so the value is shared by every instance of this presenter. Once any instance
        /// has handled a given EventId, every other instance skips that same event. It starts at -1
        /// so that the first event passes.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;
        [EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            PersonView pv = null;
            // Example: with two presenters subscribed, an event with EventId 7 is republished by
            // whichever handles it first; the second finds 7 already stored and does nothing.
            if (lastPersonViewSelectedEventId != args.EventId)
            {
                lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    pv = args[EventArgConstants.PERSONVIEW] as PersonView;
                    if (pv != null && pv.Person != null)
                    {
                        // The payload carries the selected person view along with the current
                        // person map and the root person, so listeners can place the selection in
                        // context.
                        StringDictionaryEventArgs a = new StringDictionaryEventArgs();
                        a.Add(EventArgConstants.PERSONVIEW, pv);
                        a.Add(EventArgConstants.PERSONMAP, personMap);
                        a.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(a);
                    }
                }
            }
        }
        
        /// <summary>
        /// This override and the pass-through overrides after it do no work themselves; each exists
        /// to attach an EventSubscription attribute, so the base behaviour runs for that topic on
        /// the UI thread.
        /// </summary>
        [EventSubscription("SelectGeneration", Thread = ThreadOption.UserInterface)]
        public override void OnSelectGeneration(object sender, EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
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
        
        /// <summary>
        /// The order is required: the node is removed first, then the person map is rebuilt, then
        /// it is published with forceReload set to true. Publishing before UpdatePersonMap would
        /// send the map as it was before the removal.
        /// </summary>
        [EventSubscription("RemoveNodeEvent", Thread = ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(object sender, EventArgs args)
        {
            base.OnRemoveNodeSelection(sender, args);
            base.UpdatePersonMap();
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
        public override void OnSelectAllInstancesOfThis(object sender, System.EventArgs args)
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

        /// <summary>
        /// When the options view loads, it is sent the current person map without a forced reload.
        /// </summary>
        [EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            PublishChartNodeInfoEvent(false);
        }

        [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Only the view whose ChartNumber is 1 acts on these global delete and export topics;
            // other views receiving the same topic do nothing. ChartUtilities receives
            // RelatedGraphs, so the operation can cover the related charts as well as this one.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        /// <summary>
        /// The first publication of the person map happens once the view finishes loading, again
        /// without a forced reload.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);
        }

        #endregion Handlers

        /// <summary>
        /// Packs the person map, the reload flag and the root person into one dictionary and
        /// publishes it through ChartNodeInfoEvent.
        /// </summary>
        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // Before a person map exists, nothing is published, so listeners receive no empty or
            // partial payload.
            if (personMap != null) 
            {
                StringDictionaryEventArgs a = new StringDictionaryEventArgs();
                a.Add(EventArgConstants.PERSONMAP, personMap);
                a.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                a.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(a);
            }
        }
    }
}
