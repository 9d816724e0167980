using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Used to call helper member methods and properties of BasicGraphChartView.
    /// It is set loosely coupled to its corresponding presenter through ConnectionPoints.
    /// </summary>
    public class Fan180ChartView : BasicFan180ChartView
    {
        protected WorkItem _workItem;

        /// <summary>
        /// Constructor
        /// </summary>
        public Fan180ChartView()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public Fan180ChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        { }

        /// <summary>
        /// Generates and registers the presenter with the Composite Application Library WorkItem.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            // GadgetLoaded below relies on this type when it calls ViewLoaded.
            return new Fan180ChartViewPresenter();
        }

        /// <summary>
        /// Setter for _workItem used for Dependency Injection.
        /// Registers the presenter with the WorkItem.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
                // A null value throws here. Adding the presenter to Items lets the Composite UI
                // Application Block inject its WorkItem and wire its event publications and
                // subscriptions.
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();
            }
        }
        private void WorkItemLoaded()
        {

        }

        /// <summary>
        /// Router event handler.
        /// </summary>
        /// <param name="eventArgs">
        /// Parameter object containing event information.
        /// </param>
        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            if (ShouldHandleEvent(eventArgs))
            {
                // ViewLoaded runs only after the base has handled the gadget. The cast relies on
                // GeneratePresenter returning Fan180ChartViewPresenter.
                base.GadgetLoaded(eventArgs);
                (_presenter as Fan180ChartViewPresenter).ViewLoaded();
            }
        }

        /// <summary>
        /// Publication function
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<EventArgs> InvalidateEventHandler;
        public override void Invalidate()
        {
            if (null != InvalidateEventHandler)
            {
                // Subscribers receive null event args.
                InvalidateEventHandler(this, null);
            }
        }

        /// <summary>
        /// Overrides the Dispose function.
        /// Detaches the presenter from the WorkItem and the parent UI.
        /// </summary>
        public override void Dispose()
        {
            // The presenter is detached before base.Dispose and the view itself after it. Both
            // removals are skipped if no WorkItem was injected.
            if (null != _workItem)
            {
                _workItem.Items.Remove(_presenter);
            }

            base.Dispose();

            if (null != _workItem)
            {
                _workItem.Items.Remove(this);
            }
        }
    }
}
