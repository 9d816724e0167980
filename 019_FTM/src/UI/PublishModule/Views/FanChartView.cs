/*
 * Fan chart view that creates a FanChartViewPresenter and registers it in the CompositeUI WorkItem
 * when the WorkItem is injected. A gadget-loaded event that passes ShouldHandleEvent runs base
 * handling and then calls the presenter's ViewLoaded. Invalidation is published as a global broker
 * topic. Dispose unregisters the presenter before base disposal and the view afterwards.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;

namespace FTM.UI.PublishModule.Views
{
    public class FanChartView : BasicFanChartView
    {
        protected WorkItem _workItem;

        public FanChartView()
        {
        }

        /// <summary>
        /// The options go only to the base constructor; this view does not assign them to the
        /// presenter.
        /// </summary>
        public FanChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new FanChartViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;

                // Registering the presenter in Items lets CompositeUI inject it and wire its
                // broker publications and subscriptions.
                _workItem.Items.Add(_presenter);

                WorkItemLoaded();
            }
        }

        private void WorkItemLoaded()
        {
        }

        public override void GadgetLoaded(FTM.Charting.Shared.Gadgets.GadgetLoadedEventArgs eventArgs)
        {
            if (ShouldHandleEvent(eventArgs))
            {
                // The presenter is notified only after base handling of the gadget has finished.
                base.GadgetLoaded(eventArgs);
                (_presenter as FanChartViewPresenter).ViewLoaded();
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;
        /// <summary>
        /// Publishes to any subscriber with null arguments, and does nothing if none is wired.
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
            // The presenter is removed before base disposal and the view after it, each only if a
            // WorkItem was injected.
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
    }
}
