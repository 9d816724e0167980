/*
 * Presenter for the book-page pedigree chart that links the CompositeUI event broker to the base
 * presenter. It publishes chart node info (person map, root person, and either a force-reload flag
 * or the selected person view) as the global ChartNodeInfoEvent at four points: on view load, when
 * the options view loads, after node removal, and on person selection. Page-gadget moved and
 * updated calls are re-raised as broker topics. The selection and marking overrides carry
 * subscription attributes and pass straight to base handling. Delete and export requests go to
 * ChartUtilities only from chart number 1.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public class PedigreeGraphChartBookViewPresenter : BasicPedigreeGraphChartBookViewPresenter
    {
        /// <summary>
        /// Null until CompositeUI injects it, which happens when the view adds this presenter to
        /// the WorkItem's Items; the delete and export handlers pass it on.
        /// </summary>
        protected WorkItem _workItem;

        public PedigreeGraphChartBookViewPresenter()
        {
        }

        /// <summary>
        /// Base disposal runs first; self-removal happens only when disposing and only if a
        /// WorkItem was injected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_workItem != null)
                {
                    _workItem.Items.Remove(this);
                }
            }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
            }
        }

        /// <summary>
        /// The field is static, so every presenter of this type shares it. When one selection
        /// broadcast reaches several presenters, only the first republishes. Example: event id 7
        /// reaches A then B; A stores 7 and publishes, B sees 7 and skips. Only the last id is
        /// remembered, so an id seen earlier is handled again after a different one intervenes.
        /// </summary>
        protected static long lastPersonViewSelectedEventId = -1;

        /// <summary>
        /// Called from the view's GadgetLoaded after base loading; publishes without forcing a
        /// reload.
        /// </summary>
        public override void ViewLoaded()
        {
            PublishChartNodeInfoEvent(false);

        }

        private void PublishChartNodeInfoEvent(bool forceReload)
        {
            // Nothing is published while personMap is null; these args carry no PERSONVIEW key.
            if (personMap != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();

                args.Add(EventArgConstants.PERSONMAP, personMap);
                args.Add(EventArgConstants.FORCE_RELOAD, forceReload);
                // _chartOptions is dereferenced without a check whenever personMap is set.
                args.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                ChartNodeInfoEvent(args);
            }
        }

        [EventPublication("PageViewGadgetsMoved")]
        public event EventHandler<System.EventArgs> PageViewGadgetsMove;
        /// <summary>
        /// Raised with null event args, and only when something is subscribed.
        /// </summary>
        public override void PageViewGadgetsMoved()
        {
            if (PageViewGadgetsMove != null)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        [EventPublication("PageViewUpdated")]
        public event EventHandler<System.EventArgs> PageViewUpdate;
        public override void PageViewUpdated()
        {
            if (PageViewUpdate != null)
            {
                PageViewUpdate(this, null);
            }
        }

        [EventPublication("ChartNodeInfoEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartNodeInfoEventHandler;
        /// <summary>
        /// The dictionary args reach subscribers typed as plain EventArgs, which they must cast
        /// back.
        /// </summary>
        public override void ChartNodeInfoEvent(StringDictionaryEventArgs args)
        {
            if (ChartNodeInfoEventHandler != null)
            {
                ChartNodeInfoEventHandler(this, args);
            }
        }

        [EventSubscription("PersonViewMoved", ThreadOption.UserInterface)]
        public override void OnPersonViewGadgetsMoved(object sender, System.EventArgs args)
        {
            // Any PersonViewMoved broadcast triggers a SOFT chart change on this view.
            _view.ChartChanged(ReloadFlag.SOFT);
        }

        [EventSubscription("PersonViewSelectedEvent", ThreadOption.UserInterface)]
        public override void OnPersonViewSelected(object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;

            // The id is recorded before the checks below, so an event rejected by them still
            // blocks a later event that reuses its id.
            if (args.EventId != lastPersonViewSelectedEventId)
            {
                lastPersonViewSelectedEventId = args.EventId;

                // A missing key, a value that is not a PersonView, or a null Person all end
                // without publishing. When it does publish, the args carry the person view but no
                // FORCE_RELOAD key.
                if (args.ContainsKey(EventArgConstants.PERSONVIEW))
                {
                    personView = args[EventArgConstants.PERSONVIEW] as PersonView;

                    if (personView != null)
                    {
                        if (personView.Person != null)
                        {
                            StringDictionaryEventArgs newArgs = new StringDictionaryEventArgs();

                            newArgs.Add(EventArgConstants.PERSONVIEW, personView);
                            newArgs.Add(EventArgConstants.PERSONMAP, personMap);
                            newArgs.Add(EventArgConstants.ROOTPERSON, _chartOptions.RootPerson);
                            ChartNodeInfoEvent(newArgs);
                        }
                    }
                }
            }
        }

        [EventSubscription("SelectGeneration", ThreadOption.UserInterface)]
        public override void OnSelectGeneration(object sender, System.EventArgs args)
        {
            // These overrides and the ones below exist so the broker delivers their topics to this
            // presenter; the work itself is done by base.
            base.OnSelectGeneration(sender, args);
        }

        [EventSubscription("SelectPersonAndAllAncestors", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllAncestors(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllAncestors(sender, args);
        }

        [EventSubscription("SelectAllDescendants", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllDescendants(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllDescendants(sender, args);
        }

        [EventSubscription("SelectGenerationAndAllPreviousGenerations", ThreadOption.UserInterface)]
        public override void OnSelectGenerationAndAllPreviousGenerations(object sender, System.EventArgs args)
        {
            base.OnSelectGenerationAndAllPreviousGenerations(sender, args);
        }

        [EventSubscription("SelectNode", ThreadOption.UserInterface)]
        public override void OnSelectNode(object sender, System.EventArgs args)
        {
            base.OnSelectNode(sender, args);
        }

        [EventSubscription("SelectAllNodes", ThreadOption.UserInterface)]
        public override void OnSelectAllNodes(object sender, System.EventArgs args)
        {
            base.OnSelectAllNodes(sender, args);
        }

        [EventSubscription("DeselectAllNodes", ThreadOption.UserInterface)]
        public override void OnDeselectAllNodes(object sender, System.EventArgs args)
        {
            base.OnDeselectAllNodes(sender, args);
        }

        [EventSubscription("SelectAllNodesButThis", ThreadOption.UserInterface)]
        public override void OnSelectAllNodesButThis(object sender, System.EventArgs args)
        {
            base.OnSelectAllNodesButThis(sender, args);
        }

        [EventSubscription("InvertNodeSelection", ThreadOption.UserInterface)]
        public override void OnInvertNodeSelection(object sender, System.EventArgs args)
        {
            base.OnInvertNodeSelection(sender, args);
        }

        [EventSubscription("RemoveNodeEvent", ThreadOption.UserInterface)]
        public override void OnRemoveNodeSelection(object sender, System.EventArgs args)
        {
            // Base removal runs first, and the person map is rebuilt before publishing, so the
            // published map reflects the removed nodes. This is the only path here that sets
            // FORCE_RELOAD to true.
            base.OnRemoveNodeSelection(sender, args);

            UpdatePersonMap();
            PublishChartNodeInfoEvent(true);
        }

        [EventSubscription("MarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnMarkNodeSelection(object sender, System.EventArgs args)
        {
            base.OnMarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkNodeSelection", ThreadOption.UserInterface)]
        public override void OnUnmarkNodeSelection(object sender, System.EventArgs args)
        {
            base.OnUnmarkNodeSelection(sender, args);
        }

        [EventSubscription("UnmarkAllNodes", ThreadOption.UserInterface)]
        public override void OnUnmarkAllNodes(object sender, System.EventArgs args)
        {
            base.OnUnmarkAllNodes(sender, args);
        }

        [EventSubscription("SelectPersonAndDescendantsAndSpouses", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndDescendantsAndSpouses(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndDescendantsAndSpouses(sender, args);
        }

        [EventSubscription("SelectAllInstancesOfThis", ThreadOption.UserInterface)]
        public override void OnSelectAllInstancesOfThis(object sender, System.EventArgs args)
        {
            base.OnSelectAllInstancesOfThis(sender, args);
        }

        [EventSubscription("SelectPersonAndNonspousalRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndNonspousalRelations(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndNonspousalRelations(sender, args);
        }

        [EventSubscription("SelectPersonAndAllRelations", ThreadOption.UserInterface)]
        public override void OnSelectPersonAndAllRelations(object sender, System.EventArgs args)
        {
            base.OnSelectPersonAndAllRelations(sender, args);
        }

        [EventSubscription("SelectPathBetweenNodes", ThreadOption.UserInterface)]
        public override void OnSelectPathBetweenNodes(object sender, StringDictionaryEventArgs args)
        {
            base.OnSelectPathBetweenNodes(sender, args);
        }

        [EventSubscription("ChartOptionsViewLoaded", ThreadOption.UserInterface)]
        public void OnChartOptionsViewLoaded(object sender, StringDictionaryEventArgs args)
        {
            // Republishes the current node info without forcing a reload whenever the options view
            // reports it has loaded.
            PublishChartNodeInfoEvent(false);
        }

        [EventSubscription("DeleteFromFileSelectedPersons", ThreadOption.UserInterface)]
        public void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            //only gets called for panel 1
            if (_view.ChartNumber == 1)
            {
                // Every chart presenter receives this broadcast, and only the one whose view is
                // chart 1 acts, handing the view's RelatedGraphs and WorkItem to ChartUtilities.
                ChartUtilities.OnDeleteFromFileSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("DeleteFromFileAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            //only gets called for panel 1
            if (_view.ChartNumber == 1)
            {
                // Same chart 1 gate as the selected-persons delete above.
                ChartUtilities.OnDeleteFromFileAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportSelectedPersons", ThreadOption.UserInterface)]
        public void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args)
        {
            //only gets called for panel 1
            if (_view.ChartNumber == 1)
            {
                // Same chart 1 gate, applied to exporting the selected persons.
                ChartUtilities.OnExportSelectedPersons(sender, args, _view.RelatedGraphs, _workItem);
            }
        }

        [EventSubscription("ExportAllPersonsInChart", ThreadOption.UserInterface)]
        public void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args)
        {
            //only gets called for panel 1
            if (_view.ChartNumber == 1)
            {
                // Same chart 1 gate, applied to exporting every person in the chart.
                ChartUtilities.OnExportAllPersonsInChart(sender, args, _view.RelatedGraphs, _workItem);
            }
        }
    }
}
