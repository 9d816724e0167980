/*
 * Provides the extended family chart view. It accepts mouse hover actions and supplies its own
 * presenter type. It registers that presenter in the work item that is injected into it. Instead
 * of redrawing itself, it raises a globally published invalidate event. On dispose it takes the
 * presenter and itself out of the work item.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Views
{
    public class ExtendedFamilyChartView : BasicExtendedFamilyChartView
    {
        #region Constructors

        public ExtendedFamilyChartView()
        {
            // Both constructors register the hover action; only the options constructor also
            // pushes options into the presenter.
            AcceptAction(typeof(FTM.Charting.Shared.Drawing.MouseHoverActionEventArgs), true); 
        }

        public ExtendedFamilyChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
            AcceptAction(typeof(FTM.Charting.Shared.Drawing.MouseHoverActionEventArgs), true); 
            
            // Set the Chart options
            _presenter.ChartOptions = chartOptions;
        }

        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            // Called by the base class to obtain the presenter for this view type.
            return new ExtendedFamilyChartViewPresenter();
        }

        #endregion

        #region Private and Protected Variables

        protected WorkItem _workItem;
        #endregion

        #region Work Item Events

        /// <summary>
        /// CAB injects the work item; the setter adds the presenter to its items so the presenter
        /// takes part in that work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();
            }
        }

        private void WorkItemLoaded() 
        {

        }

        #endregion

        #region GadgetEvents
        #region GadgetLoaded event publish/subscribe

        public override void GadgetLoaded(FTM.Charting.Shared.Gadgets.GadgetLoadedEventArgs eventArgs)
        {
            // Events that ShouldHandleEvent rejects are ignored; for the others the base handling
            // runs first, and then the presenter is told the view has loaded.
            if (ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);
                (_presenter as ExtendedFamilyChartViewPresenter).ViewLoaded();
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;

        /// <summary>
        /// Does not call the base; it raises the published event with null arguments and does
        /// nothing when there are no subscribers.
        /// </summary>
        public override void Invalidate()
        {
            if (InvalidateEventHandler != null)
            {
                InvalidateEventHandler(this, null);
            }
        }

        public override void Dispose()
        {
            // The presenter is removed before the base dispose and the view after it; without a
            // work item both removals are skipped.
            if (_workItem != null)
            {
                _workItem.Items.Remove(_presenter);
            }

            base.Dispose();

            if (_workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }
        #endregion
        #endregion

    }
}
