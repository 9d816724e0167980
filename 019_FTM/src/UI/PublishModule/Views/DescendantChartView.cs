using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Descendant chart view. It registers a DescendantChartViewPresenter with the work item and
    /// turns Invalidate into a global event. Unlike the all-in-one view, it does not accept mouse
    /// hover actions.
    /// </summary>
    public class DescendantChartView : BasicDescendantChartView
    {
        protected WorkItem _workItem;

        public DescendantChartView() : base() { }

        public DescendantChartView(BaseChartOptions chartOptions) : base(chartOptions) 
        {
            // The options are handed to the presenter as well as to the base view.
            _presenter.ChartOptions = chartOptions;
        }

        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new DescendantChartViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            // Adding the presenter to Items lets the CAB event broker wire its topics. Without it
            // the presenter receives no chart events.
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

        //prevent multiple events when it's a parent table chart
        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            if (ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);
                (_presenter as DescendantChartViewPresenter).ViewLoaded();                
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/" +
                          "Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;
        /// <summary>
        /// Raises the global Invalidate topic instead of repainting directly. It does nothing when
        /// there are no subscribers.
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
            // Remove from workitem's collection
            //   before base disposal to prevent control from being removed from
            //   collection after being disposed
            if (_workItem != null)
            {
                _workItem.Items.Remove(_presenter);
            }
            base.Dispose();

            // Finally, remove from the workitem's collection to prevent the
            // companion form for the book from being removed before destruction.
            // Failing to do this will cause the companion form for the book to
            // remain in the workspace forever, and cause memory leaks in SDI
            // and MDI mode.
            if (_workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }
    }
}
