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
    /// GraphChartBookView Concrete Implementation
    /// </summary>
    public class GraphChartBookView : BasicGraphChartBookView
    {
        /// <summary>
        /// The local _workItem.
        /// </summary>
        protected WorkItem _workItem;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GraphChartBookView() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chartOptions">The chart options.</param>
        public GraphChartBookView(BaseChartOptions chartOptions) : base(chartOptions) {}

        /// <summary>
        /// The base calls this to get its presenter, and later casts in this class expect a
        /// GraphChartBookViewPresenter.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            // The presenter type returned here must match the cast in GadgetLoaded, or that call
            // gets null.
            return new GraphChartBookViewPresenter();
        }

        /// <summary>
        /// Sets the local _workItem.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The presenter is added to the same work item so the container can inject it and wire
            // its event subscriptions. A null value would throw here.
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
                // The presenter is told the view loaded only after the base has handled the
                // gadget, so it can publish node information.
                base.GadgetLoaded(eventArgs);
                (_presenter as GraphChartBookViewPresenter).ViewLoaded();
            }
        }

        /// <summary>
        /// This topic string is shared with GraphChartView, so both views raise the same global
        /// event and every subscriber hears both.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> InvalidateEventHandler;

        /// <summary>
        /// Invalidates this Presenter by reloading all of the required data.
        /// </summary>
        public override void Invalidate()
        {
            // Invalidation is done only by publishing this event. With no subscribers nothing
            // happens.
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
            // The presenter is unregistered before the base dispose, so it is not left in the
            // container while the view tears down.
            if (_workItem != null)
            {
                _workItem.Items.Remove(_presenter);
            }
            // The view is removed from its work item only after base disposal, the reverse of how
            // the presenter is handled.
            base.Dispose();            
            if (_workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }
    }
}
