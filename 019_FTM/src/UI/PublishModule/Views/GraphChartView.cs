using System;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// GraphChartView Concrete Implementation
    /// </summary>
    public class GraphChartView : BasicGraphChartView
    {
        /// <summary>
        /// The local _workItem.
        /// </summary>
        protected WorkItem _workItem;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GraphChartView() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphChartView(BaseChartOptions chartOptions) : base(chartOptions)
        {
            // The options are set on the presenter again after the base constructor has run.
            _presenter.ChartOptions = chartOptions;
        }

        /// <summary>
        /// The base calls this to get its presenter, and the cast in GadgetLoaded expects a
        /// GraphChartViewPresenter.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new GraphChartViewPresenter();
        }

        /// <summary>
        /// Sets the local _workItem.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The presenter is registered in the same work item so it gets injection and its event
            // subscriptions. A null value would throw here.
            set
            {
                _workItem = value;
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();
            }
        }

        /// <summary>
        /// Handles WorkItemLoaded event.
        /// </summary>
        private void WorkItemLoaded()
        {
        }

        /// <summary>
        /// Notification from event broker.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            // must attempt to handle event first since the invalidate methods
            // may implement an event and we need to check that the event is the right
            // one to avoid invalidating multiple charts
            if (ShouldHandleEvent(eventArgs))
            {
                // The base handles the gadget first, and then the presenter publishes node
                // information for the loaded view.
                base.GadgetLoaded(eventArgs);              

                (_presenter as GraphChartViewPresenter).ViewLoaded();                
            }
        }

        /// <summary>
        /// This topic is the same string GraphChartBookView publishes, so subscribers cannot tell
        /// which view type raised it.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> InvalidateEventHandler;

        /// <summary>
        /// Invalidates this Presenter by reloading all of the required data.
        /// </summary>
        public override void Invalidate()
        {
            // Invalidation is published as a global event and does nothing if no one is
            // subscribed.
            if (InvalidateEventHandler != null)
            {
                InvalidateEventHandler(this, null);
            }
        }  

        /// <summary>
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
            // The presenter leaves the work item before the base dispose, and the view leaves only
            // afterward.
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
