/*
 * Presenter for the descendant chart that connects the shared base presenter to the CompositeUI
 * event broker. Most subscriptions forward a broker topic to the base implementation on the UI
 * thread. Removing nodes also rebuilds the person map and republishes it. Gadget moves, page
 * updates and node info go out as global publications, and node info carries the base's person map
 * and root person. Delete and export requests go to ChartUtilities with the view's graph and the
 * injected WorkItem. Repeated person-selected events are filtered by an event id that all
 * instances share.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartViewPresenter : BasicDescendantChartViewPresenter
    {
        protected WorkItem _workItem;

        public DescendantChartViewPresenter()
            : base()
        { }

        /// <summary>
        /// The finalizer is empty; Dispose suppresses it once cleanup has run.
        /// </summary>
        ~DescendantChartViewPresenter()
        { }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The presenter leaves the WorkItem only on explicit disposal and only if a WorkItem
            // was injected, undoing the Items.Add done by the view's WorkItem setter.
            if (disposing && _workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }

        /// <summary>
        /// Only a setter is overridden, storing into the base field _view; the handlers below
        /// dereference _view, so it must be assigned before any broker event arrives.
        /// </summary>
        public override BasicGraphChartView View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// CompositeUI injects this when the presenter is added to a WorkItem's Items; it is kept
        /// for disposal and for the ChartUtilities calls.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
            }
        }

        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewGadgetsMove;
        /// <summary>
        /// Each publishing method raises its event only when a subscriber is wired. The gadget-move
        /// and page-update events send null arguments.
        /// </summary>
        public override void PageViewGadgetsMoved()
        {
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
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        [EventSubscription("PersonViewMoved", ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(Object sender, EventArgs args)
        {
            // Any person-view move leads to a full reload of this view's chart, using
            // ReloadFlag.ALL.
            _view.ChartChanged(Charting.Shared.Models.ReloadFlag.ALL);
        }

        [EventSubscription("PersonViewSelectedEvent", ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(Object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;

            // The check uses a static id, so one event delivered to several presenters is handled
            // once. For example, id 7 is stored and handled, and a second delivery of id 7 is
            // skipped. The id is recorded even if the args hold no usable person view.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                lastPersonViewSelectedEventId = args.EventId;

                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;
                    // Nothing is published unless the arguments hold a PersonView that has a
                    // Person.
                    if (personView != null && personView.Person != null)
                    {
                        // The selected person view, the person map and the root person are
                        // republished together; unlike PublishChartNodeInfoEvent, no FORCE_RELOAD
                        // key is added.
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
        /// This override and the similar ones that follow add no logic; they exist to attach broker
        /// subscriptions and call straight through to the base.
        /// </summary>
        [EventSubscription("SelectGeneration", ThreadOption.UserInterface)]
        public override void OnSelectGeneration(Object sender, EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }

        [EventSubscription("SelectPersonAndAllAncestors", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }

        [EventSubscription("SelectAllDescendants", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
        }

        [EventSubscription("SelectGenerationAndAllPreviousGenerations", ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(Object sender, EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [EventSubscription("SelectNode", ThreadOption.UserInterface)]
        public override void OnSelectNode(Object sender, EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [EventSubscription("SelectAllNodes", ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(Object sender, EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [EventSubscription("DeselectAllNodes", ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(Object sender, EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [EventSubscription("SelectAllNodesButThis", ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(Object sender, EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [EventSubscription("InvertNodeSelection", ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(Object sender, EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        [EventSubscription("RemoveNodeEvent", ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(Object sender, EventArgs args)
        {
            // The order matters: the base removes the nodes first, then the person map is rebuilt
            // from what remains, then it is published with a forced reload.
            base.OnRemoveNodeSelection(sender, args);
            UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        [EventSubscription("MarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(Object sender, EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(Object sender, EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkAllNodes", ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(Object sender, EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [EventSubscription("SelectPersonAndDescendantsAndSpouses", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [EventSubscription("SelectAllInstancesOfThis", ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(Object sender, EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [EventSubscription("SelectPersonAndNonspousalRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [EventSubscription("SelectPersonAndAllRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(Object sender, EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        [EventSubscription("SelectPathBetweenNodes", ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(Object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

        [EventSubscription("ChartOptionsViewLoaded", ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(Object sender, StringDictionaryEventArgs args)
        {
            // When the options view loads it receives the current person map without forcing a
            // reload.
            PublishChartNodeInfoEvent(false);
        }

        [EventSubscription("DeleteFromFileSelectedPersons", ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            // Deletion and export are left entirely to ChartUtilities; this presenter passes the
            // view's graph and the injected WorkItem.
            ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("ExportSelectedPersons", ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportSelectedPersons(sender, args, _view.Graph, _workItem);
        }

        [EventSubscription("ExportAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(Object sender, StringDictionaryEventArgs args)
        {
            ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.Graph, _workItem);
        }

        /// <summary>
        /// Called from the view's GadgetLoaded once the base has handled the gadget.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);
        }

        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // If the base has no person map yet, nothing is published.
            if (personMap != null)
            {
                StringDictionaryEventArgs newArgs = new StringDictionaryEventArgs();
                newArgs.Add(EventArgConstants.PERSONMAP, personMap);
                newArgs.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                // Listeners get the root person from the chart options along with the map and the
                // reload flag.
                newArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(newArgs);
            }
        }

        /// <summary>
        /// Starts at -1 and is shared by every instance in the process, so the duplicate check in
        /// OnPersonViewSelected spans all descendant chart presenters.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;
    }
}
