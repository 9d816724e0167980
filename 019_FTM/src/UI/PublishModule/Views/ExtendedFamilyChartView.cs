using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.EventBroker;
using System;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Used to call helper member methods and properties of BasicGraphChartView.
    /// It is set loosely coupled to its corresponding presenter through ConnectionPoints.
    /// </summary>
    public class ExtendedFamilyChartView : BasicExtendedFamilyChartView
    {
        protected WorkItem _workItem;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtendedFamilyChartView()
        {
            // Both constructors enable mouse-hover actions for this chart.
            this.AcceptAction(typeof(MouseHoverActionEventArgs), true);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtendedFamilyChartView(BaseChartOptions chartOptions) : base(chartOptions)
        {
            this.AcceptAction(typeof(MouseHoverActionEventArgs), true);
            // After the base constructor has run, the options are also handed to the presenter.
            _presenter.ChartOptions = chartOptions;
        }

        /// <summary>
        /// Generates and registers the presenter with the Composite Application Library WorkItem.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new ExtendedFamilyChartViewPresenter();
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
                // A null value throws here, because Items.Add is called on it.
                _workItem = value;
                // Adding the presenter to the WorkItem's Items lets the Composite UI Application
                // Block inject its WorkItem and wire its event publications and subscriptions.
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
                // GeneratePresenter returning ExtendedFamilyChartViewPresenter.
                base.GadgetLoaded(eventArgs);
                (_presenter as ExtendedFamilyChartViewPresenter).ViewLoaded();
            }
        }

        /// <summary>
        /// Publication function.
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
