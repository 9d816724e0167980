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
    /// Chart view for the all-in-one tree. It registers its presenter with the work item and turns
    /// Invalidate into a global event.
    /// </summary>
    public class AllInOneChartView : BasicAllInOneChartView
    {
        protected WorkItem _workItem;

        public AllInOneChartView()
            : base()
        {
            // Added to support mouse hovers while printing
            this.AcceptAction(typeof(MouseHoverActionEventArgs), true);
        }
        public AllInOneChartView(BaseChartOptions chartOptions)
            : base(chartOptions) 
        {
            // Added to support mouse hovers while printing
            this.AcceptAction(typeof(MouseHoverActionEventArgs), true);
            // The options are handed to the presenter as well as to the base view.
            _presenter.ChartOptions = chartOptions;
        }

        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new AllInOneChartViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            // Adding the presenter to the work item's Items is what lets the CAB event broker wire
            // its subscriptions and publications. Without it the presenter receives no chart
            // topics.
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
            // ViewLoaded publishes node info, so it runs only after the base has handled the load.
            if (ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);
                 (_presenter as AllInOneChartViewPresenter).ViewLoaded();
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/" + 
                          "Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;
        /// <summary>
        /// This does not repaint the control directly. It raises the global Invalidate topic, and
        /// it does nothing when no subscriber is attached.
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
