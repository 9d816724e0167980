/*
 * Descendant chart view that creates its own DescendantChartViewPresenter and registers it in the
 * CompositeUI WorkItem once that WorkItem is injected. After a gadget-loaded event passes
 * ShouldHandleEvent, the view tells the presenter it has loaded. Invalidation is published as a
 * global event-broker topic rather than handled here. Dispose removes the presenter from the
 * WorkItem before base disposal and removes the view itself afterwards.
 */
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;

namespace FTM.UI.PublishModule.Views
{
    public class DescendantChartView : BasicDescendantChartView
    {
        protected WorkItem _workItem;

        public DescendantChartView()
        {
        }

        public DescendantChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
            // The presenter gets the same options, because it reads the root person from its chart
            // options when it publishes node info.
            _presenter.ChartOptions = chartOptions;
        }

        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new DescendantChartViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;

                // Adding the presenter to Items lets CompositeUI inject the presenter's WorkItem
                // and wire its event publications and subscriptions.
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
                // Base handling runs first; only then does the presenter publish its person map
                // through ViewLoaded.
                base.GadgetLoaded(eventArgs);
                (_presenter as DescendantChartViewPresenter).ViewLoaded();
            }
        }
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;
        /// <summary>
        /// Nothing is raised when no subscriber is wired; the event arguments are always null.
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
