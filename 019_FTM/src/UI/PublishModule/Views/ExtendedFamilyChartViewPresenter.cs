/*
 * Presenter for the extended family chart, connected to the application through the CompositeUI
 * event broker. Most subscription handlers only bind a topic name and forward to the base
 * presenter. Ancestor and descendant selection are repeated for every graph node that shows the
 * same person. Person selection, view load, chart-options load and node removal republish a global
 * ChartNodeInfoEvent carrying the person map and root person. Contextual-menu delete and export
 * commands reach ChartUtilities only from the view whose chart number is 1, and the injected
 * WorkItem is used there and for unregistering on dispose.
 */
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter of the Extended Family chart view.
    /// </summary>
    public class ExtendedFamilyChartViewPresenter : BasicExtendedFamilyChartViewPresenter
    {
        protected WorkItem _workItem;
        /// <summary>
        /// Static, so it is shared by every presenter of this type. An event id is acted on only
        /// once: a repeat delivery with the same EventId, to this or any other instance, is
        /// skipped.
        /// </summary>
        protected static Int64 lastPersonViewSelectedEventId = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtendedFamilyChartViewPresenter()
        {
            
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ExtendedFamilyChartViewPresenter()
        {
        }

        /// <summary>
        /// Overrides the Dispose function.
        /// Detaches the presenter from the WorkItem.
        /// </summary>
        public override void Dispose()
        {
            // Managed cleanup runs through Dispose(true), after which finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides the Dispose function.
        /// Detaches the presenter from the WorkItem.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first. The WorkItem removal below happens only on an explicit
            // Dispose, not from a finalizer, and only when a WorkItem has been injected.
            base.Dispose(disposing);
            if (disposing)
            {
                if (null != _workItem)
                {
                    _workItem.Items.Remove(this);
                }
            }
        }

        /// <summary>
        /// Setter. 
        /// The presenter needs a Setter to access the member methods and properties of BasicGraphChartView.
        /// </summary>
        public override BasicGraphChartView View
        {
            set
            {
                // Only a setter is overridden; the stored _view is what the handlers below use for
                // node lookup, chart number and related graphs.
                _view = value;
            }
        }

        /// <summary>
        /// Generates a new Graph.
        /// </summary>
        /// <returns></returns>
        public override PersonPRGraph GraphFactory()
        {
            // Each call returns a new EveryonePRGraph; no instance is reused.
            return new EveryonePRGraph();
        }

        /// <summary>
        /// Setter.
        /// Registers the presenter with the _workItem.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                // Only stores the reference; nothing is registered here. It is needed later by the
                // delete and export commands and for removal on Dispose.
                _workItem = value;
            }
        }

        /// <summary>
        /// OnSelectPersonAndAllAncestors subscription function.
        /// </summary>
        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, EventArgs args)
        {
            // A sender that is not a PersonView, or one whose Person is null, is ignored.
            PersonView personView = sender as PersonView;

            if (null != personView)
            {
                if (null != personView.Person)
                {
                    // One person can appear at several nodes, so the base selection runs once per
                    // node found for that ID, selecting ancestors from every occurrence.
                    foreach (var n in _view.FindAllNodes(personView.Person.ID))
                    {
                        // Each found node is expected to be a
                        // PRDirectedGraph<PersonView>.GraphNode; its Value is the PersonView
                        // passed to the base handler as sender.
                        PersonView pv = (n as PRDirectedGraph<PersonView>.GraphNode).Value;
                        base.OnSelectPersonAndAllAncestors(pv, args);
                    }
                }
            }
        }

        /// <summary>
        /// OnSelectAllDescendants subscription function.
        /// </summary>
        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, EventArgs args)
        {
            PersonView personView = sender as PersonView;

            if (null != personView)
            {
                if (null != personView.Person)
                {
                    // As with ancestors, each node found for this person ID gets its own base
                    // descendant selection.
                    foreach (var n in _view.FindAllNodes(personView.Person.ID))
                    {
                        PersonView pv = (n as PRDirectedGraph<PersonView>.GraphNode).Value;
                        base.OnSelectPersonAndAllDescendants(pv, args);
                    }
                }
            }
        }

        /// <summary>
        /// PageViewGadgetsMove publication function.
        /// </summary>
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;

        /// <summary>
        /// Raised with null event args and only when a subscriber is attached.
        /// </summary>
        public override void PageViewGadgetsMoved()
        {
            if (null != PageViewGadgetsMove)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        /// <summary>
        /// PageViewUpdated publication function.
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;

        public override void PageViewUpdated()
        {
            if (null != PageViewUpdate)
            {
                PageViewUpdate(this, null);
            }
        }

        /// <summary>
        /// ChartNodeInfoEvent publication function.
        /// </summary>
        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> ChartNodeInfoEventHandler;

        /// <summary>
        /// Forwards the given dictionary unchanged to global subscribers of ChartNodeInfoEvent,
        /// with this presenter as sender.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (null != ChartNodeInfoEventHandler)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        /// <summary>
        /// OnPersonViewMoved subscription function.
        /// </summary>
        [EventSubscription("PersonViewMoved", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, EventArgs args)
        {
            // A moved person view triggers a properties-only chart change rather than a full
            // reload.
            _view.ChartChanged(ReloadFlag.PROPERTIES_ONLY);
        }

        /// <summary>
        /// OnPersonViewSelected subscription function.
        /// </summary>
        [EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;
            // Example: events with ids 5, 5, 6 arrive; the first 5 is handled and recorded, the
            // second 5 is skipped, and 6 is handled. Ids are compared only for equality, so an
            // older id arriving after a newer one is handled again.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                // The id is recorded before the content checks, so an event that lacks a usable
                // PersonView still consumes its id.
                lastPersonViewSelectedEventId = args.EventId;

                // Nothing is published unless the args hold a PersonView whose Person is set.
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;

                    if (null != personView)
                    {
                        if (null != personView.Person)
                        {
                            // A new dictionary is built instead of forwarding args. It carries the
                            // selected view plus this presenter's current person map and root
                            // person.
                            StringDictionaryEventArgs sdea = new StringDictionaryEventArgs();
                            sdea.Add(EventArgConstants.PERSONVIEW, personView);
                            sdea.Add(EventArgConstants.PERSONMAP, personMap);
                            sdea.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                            ChartNodeInfoEvent(sdea);
                        }
                    }
                }
            }
        }

        #region SelectGeneration subscription functions

        /// <summary>
        /// The overrides in this region only attach broker topic names; their behaviour is entirely
        /// the base implementation's.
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

        #endregion

        #region SelectNode subscription functions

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
            // UpdatePersonMap runs before publishing, so the event carries the map as it stands
            // after the removal. This is the only place forceReload is sent as true.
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
        #endregion

        #region BasicExtendedFamilyChartViewPresenter

        [EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            // When the chart options view loads, current node info is republished without forcing
            // a reload.
            PublishChartNodeInfoEvent(false);
        }

        #endregion BasicExtendedFamilyChartViewPresenter

        #region _workItem Subscriptions - Key Functions from Contextual Menu

        [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Only the presenter whose view has ChartNumber 1 passes the command on; any other
            // chart number ignores it. ChartUtilities receives the original sender and args
            // together with the related graphs and the WorkItem.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            // Same ChartNumber 1 gate as the other contextual-menu commands.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            // Same ChartNumber 1 gate; export of the selection is left to ChartUtilities.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            // Same ChartNumber 1 gate; export of the whole chart is left to ChartUtilities.
            if (_view.ChartNumber == 1)
            {
                ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        /// <summary>
        /// Sends the node information of the newly loaded graph.
        /// </summary>
        public override void ViewLoaded()
        {
            // ExtendedFamilyChartView.GadgetLoaded calls this after the base load has run; the
            // node info is published with forceReload false.
            PublishChartNodeInfoEvent(false);
        }

        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // No event is raised while personMap is null.
            if (null != personMap)
            {
                //Publishing the chart node info so that the personsView cache can be updated
                StringDictionaryEventArgs sdea = new StringDictionaryEventArgs();
                // Unlike OnPersonViewSelected, no PERSONVIEW entry is added; subscribers get only
                // the map, the reload flag and the root person.
                sdea.Add(EventArgConstants.PERSONMAP, personMap);
                sdea.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                sdea.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(sdea);
            }
        }

        #endregion

    }
}
