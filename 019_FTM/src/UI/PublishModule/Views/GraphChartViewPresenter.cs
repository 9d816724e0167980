/*
 * Connects a graph chart view to the event broker. Its view adds it to the view's work item, which
 * injects _workItem. It publishes page-update, gadget-moved and chart-node-info topics globally,
 * and it handles selection, removal, delete and export topics on background threads, mostly by
 * deferring to the base presenter. Before publishing node info, it packs the inherited personMap
 * and the root person from _chartOptions into a StringDictionaryEventArgs. _view must be set
 * before any handler that touches _view runs.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// GraphChartViewPresenter Concrete Implementation
    /// </summary>
    public class GraphChartViewPresenter : BasicGraphChartViewPresenter
    {
        /// <summary>
        /// The local _workItem.
        /// </summary>
        protected WorkItem _workItem;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphChartViewPresenter() 
        {
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~GraphChartViewPresenter()
        {
        }

        public override void Dispose()
        {
            // Runs the full cleanup, then removes this object from finalization so the empty
            // finalizer is not queued.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs before the work item removal; _workItem stays null if no work item
            // was ever injected, and then removal is skipped.
            base.Dispose(disposing);
            if (disposing) {
                if (_workItem != null)
                {
                    _workItem.Items.Remove(this);
                }
            }
        }

        public override BasicGraphChartView View
        {
            set
            {
                // Only stores the view; ChartChanged and the delete and export handlers read
                // _view, so it must be set before those topics arrive.
                _view = value;
            }
        }

        /// <summary>
        /// Sets the local _workItem.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                // Only stores the work item and does not add this presenter to Items, because the
                // owning view already did that.
                _workItem = value;
            }
        }

        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewGadgetsMove = null;
        /// <summary>
        /// Notification that the view's gadgets have moved.
        /// </summary>
        public override void PageViewGadgetsMoved()
        {
            // A null delegate means no subscriber is wired, so nothing is raised; subscribers
            // receive null event args.
            if (PageViewGadgetsMove != null)
                PageViewGadgetsMove(this, null);
        }

        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewUpdate = null;
        /// <summary>
        /// Notification that the view has updated  its display.
        /// </summary>
        public override void PageViewUpdated()
        {
            if (PageViewUpdate != null)
                PageViewUpdate(this, null);
        }

        /// <summary>
        /// Declared with plain EventArgs, but ChartNodeInfoEvent raises it with a
        /// StringDictionaryEventArgs, so subscribers must cast to read the keys.
        /// </summary>
        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartNodeInfoEventHandler = null; 

        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        } 

        [EventSubscription("PersonViewMoved", Thread = ThreadOption.Background)]
        public override void OnPersonViewGadgetsMoved(object sender, System.EventArgs args)
        {
            // Runs on a broker background thread and asks the view to reload everything, whatever
            // gadget moved.
            _view.ChartChanged(ReloadFlag.ALL);
        }

        /// <summary>
        /// Static, so every presenter instance shares it: an event id handled by one presenter is
        /// skipped by the others. It starts at -1, so the first event is handled unless its own id
        /// is -1.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;
        [EventSubscription("PersonViewSelectedEvent", Thread = ThreadOption.Background)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            // handle of same event -- occures when event is re-raised by gadget when it does not handle it.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                // The id is recorded before any checks. For example, id 7 arriving is stored, and
                // a re-raise of id 7 is then ignored even if the first one published nothing
                // because the person view or its person was null.
                lastPersonViewSelectedEventId = args.EventId;
                PersonView personView = null;
                if (args.ContainsKey(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW))
                {
                    // get person view
                    personView = args[FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW] as PersonView;
                    // A missing person view or a view with no person publishes nothing.
                    if (personView != null && personView.Person != null)
                    {
                        // setup stringdict
                        StringDictionaryEventArgs stringDict =
                            new StringDictionaryEventArgs();
                        // Republishes the selected view with the current person map and root
                        // person as a new dictionary rather than forwarding the incoming args.
                        stringDict.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONVIEW, personView);
                        stringDict.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PERSONMAP, personMap);
                        stringDict.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                        ChartNodeInfoEvent(stringDict);
                    }
                }
            }
        }
        /// <summary>
        /// This override and the similar ones below only attach the topic subscription; the
        /// selection work happens in the base method, on a broker background thread.
        /// </summary>
        [EventSubscription("SelectGeneration", Thread = ThreadOption.Background)]
        public override void OnSelectGeneration(object sender, System.EventArgs args)
        {
            base.OnSelectGeneration(sender, args);
        }
        [EventSubscription("SelectPersonAndAllAncestors", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndAllAncestors(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }
        [EventSubscription("SelectAllDescendants", Thread = ThreadOption.Background)]
        public override void OnSelectPersonAndAllDescendants(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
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
        [EventSubscription("RemoveNodeEvent", Thread = ThreadOption.Background)]
        public override void OnRemoveNodeSelection(object sender, System.EventArgs args)
        {
            // The order matters: the selection is removed, then the person map is rebuilt, then
            // the refreshed map is published with FORCE_RELOAD true. Publishing before
            // UpdatePersonMap would send the old map.
            base.OnRemoveNodeSelection(sender, args);
            base.UpdatePersonMap();

            PublishChartNodeInfoEvent(true);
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

       /// <summary>
       /// Unlike most selection topics, this one carries a StringDictionaryEventArgs, which is
       /// passed to the base unchanged.
       /// </summary>
       [EventSubscription("SelectPathBetweenNodes", Thread = ThreadOption.Background)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

       [EventSubscription("ChartOptionsViewLoaded", Thread = ThreadOption.Background)]
       public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
       {
           // When the options view loads, the current map is sent again without forcing a reload.
           PublishChartNodeInfoEvent(false);
       }

       [EventSubscription("DeleteFromFileSelectedPersons", Thread = ThreadOption.Background)]
       public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
       {
           // Hands the view's graph and the work item to ChartUtilities; _view must already be
           // set, and _workItem is null if none was injected.
           FTM.UI.PublishModule.Utilities.ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.Graph, _workItem);
       }

       [EventSubscription("DeleteFromFileAllPersonsInChart", Thread = ThreadOption.Background)]
       public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
       {
           FTM.UI.PublishModule.Utilities.ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.Graph, _workItem);
       }

       [EventSubscription("ExportSelectedPersons", Thread = ThreadOption.Background)]
       public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
       {
           FTM.UI.PublishModule.Utilities.ChartUtilities.OnExportSelectedPersons(sender, args, _view.Graph, _workItem);
       }

       [EventSubscription("ExportAllPersonsInChart", Thread = ThreadOption.Background)]
       public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
       {
           FTM.UI.PublishModule.Utilities.ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.Graph, _workItem);
       }

        /// <summary>
       /// For when view is loaded. Publish chart info event
       /// </summary>
       public override void ViewLoaded()
       {
           // GraphChartView calls this after it handles a GadgetLoaded event meant for it, so
           // subscribers get the map once the view is loaded.
           PublishChartNodeInfoEvent(false);
       }

       private void PublishChartNodeInfoEvent(bool forceReload)
       {
           // Nothing is published while personMap is null, for example before the base presenter
           // has built it.
           if (personMap != null)
           {
               // setup string dictionary
               StringDictionaryEventArgs stringDict =
                   new StringDictionaryEventArgs();
               stringDict.Add(EventArgConstants.PERSONMAP, personMap);
               // FORCE_RELOAD is true only after a node removal and false on view or options
               // loading.
               stringDict.Add(EventArgConstants.FORCE_RELOAD, forceReload);
               stringDict.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
               ChartNodeInfoEvent(stringDict);
           }
        }
    }
}
