/*
 * Presenter behind the all-in-one chart view in the publish module. It listens on the event broker
 * for selection, marking, deletion and export topics, mostly passing them to the base presenter,
 * and republishes chart state as global ChartNodeInfoEvent, PageViewGadgetsMoved and
 * PageViewUpdated events. The owning view creates it, adds it to the work item and sets its chart
 * options. After a gadget load that the view handles, the view calls ViewLoaded, which publishes
 * the current person map and root person. Disposing removes the presenter from the injected work
 * item's item collection.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Views;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Drawing;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views
{
    public class AllInOneChartViewPresenter : BasicAllInOneChartViewPresenter
    {
        /// <summary>
        /// Set by dependency injection and used both for removal on dispose and by the delete and
        /// export utilities; it stays null until injection happens.
        /// </summary>
        protected WorkItem _workItem;

        public AllInOneChartViewPresenter()
            : base()
        {
        }

        ~AllInOneChartViewPresenter()
        {
            
        }

        /// <summary>
        /// Follows the standard dispose pattern: managed cleanup runs through Dispose(true), and
        /// then finalization is suppressed for this object.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first; the removal from the work item happens only on an explicit
            // dispose, not on the finalizer path.
            base.Dispose(disposing);
            if (disposing)
            {
                if (_workItem != null)
                {
                    _workItem.Items.Remove(this);
                }
            }
        }

        public override BasicGraphChartView View
        {
            // Write-only here; it stores the view that the selection handlers search and that
            // receives reload requests.
            set { _view = value; }
        }

        public override PersonPRGraph GraphFactory()
        {
            // Each call returns a new PersonPRGraph instance.
            return new PersonPRGraph();
        }

        /// <summary>
        /// The CompositeUI container injects the work item. This setter only stores it, whereas the
        /// view's setter also adds the presenter to the work item's items.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
            }
        }

        #region Subscribed Methods

        /// <summary>
        /// ThreadOption.Background makes the broker invoke this handler on a background thread, as
        /// it does for every subscription in this class.
        /// </summary>
        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            // A sender that is not a PersonView, or a PersonView without a person, is ignored.
            PersonView senderPersonView = sender as PersonView;
            if (senderPersonView != null
                && senderPersonView.Person != null)
            {
                // Get every node in the tree that has the same person ID (the node might be a clone)
                foreach (INode<PersonView> personViewNode in _view.FindAllNodes(senderPersonView.Person.ID))
                {
                    // Each matching node, whether the original or a clone, gets the base ancestor
                    // selection. A person drawn three times therefore has ancestors selected from
                    // all three places.
                    PersonView personView = (personViewNode as PRDirectedGraph<PersonView>.GraphNode).Value;
                    base.OnSelectPersonAndAllAncestors(personView, args);
                }
            }
        }

        /// <summary>
        /// Subscribes to the SelectAllDescendants topic and, like the ancestor handler, repeats the
        /// base selection for every node that has the sender's person ID.
        /// </summary>
        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            PersonView senderPersonView = sender as PersonView;
            if (senderPersonView != null
                && senderPersonView.Person != null)
            {
                // Get every node in the tree that has the same person ID (the node might be a clone)
                foreach (INode<PersonView> personViewNode in _view.FindAllNodes(senderPersonView.Person.ID))
                {
                    PersonView personView = (personViewNode as PRDirectedGraph<PersonView>.GraphNode).Value;
                    base.OnSelectPersonAndAllDescendants(personView, args);
                }
            }
        }

        /// <summary>
        /// These three publishers send globally through the broker, and the null-conditional call
        /// makes each one a no-op when nothing is subscribed; the first two pass null event args.
        /// </summary>
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;
        public override void PageViewGadgetsMoved()
        {
            PageViewGadgetsMove?.Invoke(this, null);
        }

        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;
        public override void PageViewUpdated()
        {
            PageViewUpdate?.Invoke(this, null);
        }

        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> ChartNodeInfoEventHandler;
        /// <summary>
        /// Single path for node info: both the person-selected handler and
        /// PublishChartNodeInfoEvent raise the global event through this method.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            ChartNodeInfoEventHandler?.Invoke(this, args);
        }

        [EventSubscription("PersonViewMoved", Thread = ThreadOption.Background)]
        public override void OnPersonViewGadgetsMoved(object sender, System.EventArgs args)
        {
            // Any moved person view triggers a ChartChanged call on the view with the SOFT reload
            // flag.
            _view.ChartChanged(ReloadFlag.SOFT);
        }

        /// <summary>
        /// Static, so it is shared by every presenter instance: an event ID handled by one
        /// presenter is skipped by all the others until a different ID arrives. It starts at -1.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;
        [EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.Background)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;
            // TAR#24275/24372/23013/24276/26006/26019/24380/21562
            // Launch Popup events are being triggered multiple times
            // in a tree chart so now checking to see if the event was already handled 
            // and if so then information should not be read from Event Args.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                // The ID is recorded before the payload is checked, so a repeat of the same ID is
                // dropped even when the first copy carried no person view.
                lastPersonViewSelectedEventId = args.EventId;
                if (args.ContainsKey(EventArgConstants.PERSONVIEW) == true)
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;
                    // Node info is published only for a real person. The event carries the
                    // selected view, this presenter's person map and the chart's root person, but
                    // no force-reload flag.
                    if (personView != null && personView.Person != null)
                    {
                        StringDictionaryEventArgs nodeInfoEvent = new StringDictionaryEventArgs();

                        // Add the personView to the event
                        nodeInfoEvent.Add(EventArgConstants.PERSONVIEW, personView);
                        nodeInfoEvent.Add(EventArgConstants.PERSONMAP, this.personMap);
                        nodeInfoEvent.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        // Handle the event
                        ChartNodeInfoEvent(nodeInfoEvent);
                    }
                }
            }
        }
        #endregion

        #region New Framework Subscribed Methods

        /// <summary>
        /// These overrides add only the broker subscription; all selection and marking behaviour
        /// stays in the base presenter.
        /// </summary>
        [EventSubscription("SelectGeneration", Thread = ThreadOption.Background)]
        public override void OnSelectGeneration(object sender, System.EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }

        [EventSubscription("SelectGenerationAndAllPreviousGenerations", Thread = ThreadOption.Background)]
        public override void OnSelectGenerationAndAllPreviousGenerations(object sender, System.EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [EventSubscription("SelectNode", Thread = ThreadOption.Background)]
        public override void OnSelectNode(object sender, System.EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [EventSubscription("SelectAllNodes", Thread = ThreadOption.Background)]
        public override void OnSelectAllNodes(object sender, System.EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [EventSubscription("DeselectAllNodes", Thread = ThreadOption.Background)]
        public override void OnDeselectAllNodes(object sender, System.EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [EventSubscription("SelectAllNodesButThis", Thread = ThreadOption.Background)]
        public override void OnSelectAllNodesButThis(object sender, System.EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [EventSubscription("InvertNodeSelection", Thread = ThreadOption.Background)]
        public override void OnInvertNodeSelection(object sender, System.EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        /// <summary>
        /// When removing/deleting a highlighted person, this handles the person
        /// that is highlighted because of the removed person's spouse.
        /// </summary>
        [EventSubscription("RemoveNodeEvent", Thread = ThreadOption.Background)]
        public override void OnRemoveNodeSelection(object sender, System.EventArgs args)
        {
            // Order matters here: the base removes the node, the person map is rebuilt, and only
            // then is node info published with force reload set, so subscribers receive the
            // updated map.
            base.OnRemoveNodeSelection(sender, args);
            base.UpdatePersonMap();
            this.PublishChartNodeInfoEvent(true);
        }

        [EventSubscription("MarkNodeSelection", Thread = ThreadOption.Background)]
        public override void OnMarkNodeSelection(object sender, System.EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkNodeSelection", Thread = ThreadOption.Background)]
        public override void OnUnmarkNodeSelection(object sender, System.EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkAllNodes", Thread = ThreadOption.Background)]
        public override void OnUnmarkAllNodes(object sender, System.EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [EventSubscription("SelectPersonAndDescendantsAndSpouses", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndDescendantsAndSpouses(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [EventSubscription("SelectAllInstancesOfThis", Thread = ThreadOption.Background)]
        public override void OnSelectAllInstancesOfThis(object sender, System.EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [EventSubscription("SelectPersonAndNonspousalRelations", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndNonspousalRelations(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [EventSubscription("SelectPersonAndAllRelations", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndAllRelations(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        [EventSubscription("SelectPathBetweenNodes", Thread = ThreadOption.Background)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

        /// <summary>
        /// Signal from a chart options view that the chart options view has been loaded
        /// </summary>
        [EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.Background)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            // Resends the node info without forcing a reload, so a newly loaded options view
            // receives the current person map.
            this.PublishChartNodeInfoEvent(false);
        }

        [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.Background)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Every chart presenter receives this topic, but only the one whose view is chart
            // number 1 acts; it hands all related graphs and the work item to the utility, and
            // every other presenter returns without doing anything.
            if(_view.ChartNumber != 1)
            {
                return;
            }
            ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, this._workItem);
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.Background)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber != 1)
            {
                return;
            }
            ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, this._workItem);
        }

        /// <summary>
        /// Export uses the same guard: only chart number 1 forwards the request with its related
        /// graphs and work item.
        /// </summary>
        [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.Background)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber != 1)
            {
                return;
            }
            ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, this._workItem);
        }

        [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.Background)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            if (_view.ChartNumber != 1)
            {
                return;
            }
            ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, this._workItem);
        }

        #endregion New Framework Subscribed Methods

        /// <summary>
        /// Called by the owning view after it handles a gadget load; it publishes node info without
        /// forcing a reload.
        /// </summary>
        public override void ViewLoaded()
        {
            this.PublishChartNodeInfoEvent(false);
        }

        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // Nothing is published while the person map is null.
            if (null != this.personMap)
            {
                StringDictionaryEventArgs nodeInfoEvent = new StringDictionaryEventArgs();
                nodeInfoEvent.Add(EventArgConstants.PERSONMAP, this.personMap);
                // forceReload is false when called from ViewLoaded or the options-view signal, and
                // true after a node removal.
                nodeInfoEvent.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                nodeInfoEvent.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(nodeInfoEvent);
            }
        }
    }
}
