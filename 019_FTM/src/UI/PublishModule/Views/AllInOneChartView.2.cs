using System;
using System.Collections.Generic;

using DA = TaldaTor.Shared.Diagnostics.DebugAssistant;
using DF = TaldaTor.Shared.Diagnostics.DebugFilter;

using FTM.Charting.Shared.Charting;
using FTM.Charting.Shared.Charting.Attachments.Options;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets.Options;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;

using FTM.Charting.Shared.Constants;

using DB = FTM.Data.DB;
using GlobalStrings = FTM.Shared.GlobalStrings;
using Log = FTM.Shared.Log;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Collections;

using TaldaTor.Shared.Diagnostics;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Models;
using FTM.Charting.Shared.Containers;
using System.Windows.Forms;
using FTM.Charting.Shared.Views.LegendView;
using FTM.Charting.Shared.Gadgets;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// <para>
    /// Provides the PRCharting set up for "AllInOne" presentation of PR data.
    /// </para>
    /// 
    /// <para>
    /// Using this class, all that is required is to instantiate this class and
    /// call the LoadChart method.
    /// </para>
    /// 
    /// </summary>
    public class AllInOneChartView : BasicAllInOneChartView
    {
        #region Members

        /// <summary>
        /// Set through dependency injection; it stays null until the WorkItem setter runs, so
        /// Dispose checks it first.
        /// </summary>
        protected WorkItem _workItem;

        #endregion Members


        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AllInOneChartView()
        {
            // Accepting hover actions lets the chart respond to mouse hover.
            AcceptAction( typeof( MouseHoverActionEventArgs ), true);
        }

        /// <summary>
        /// Initial constructor when the ChartOptions is known.
        /// </summary>
        /// <param name="chartOptions">The chart options</param>
        public AllInOneChartView( BaseChartOptions chartOptions )
            : base(  chartOptions )
        {
            AcceptAction( typeof( MouseHoverActionEventArgs ), true);
            // The options are passed to the base constructor and then assigned to the presenter as
            // well.
            _presenter.ChartOptions = chartOptions;
        }

        /// <summary>
        /// Create the appropriate presenter for this view.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            // Gives this view the presenter that carries the event subscriptions and publications
            // used by this chart.
            return new AllInOneChartViewPresenter();
        }

        #endregion Constructors


        #region Properties

        /// <summary>
        /// Workitem
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
                // Adding the presenter to the WorkItem is what connects its event subscriptions
                // and publications, so it must happen before any events are expected.
                _workItem.Items.Add((AllInOneChartViewPresenter)this._presenter);
                this.WorkItemLoaded(); // in case the timing was off
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Handle the workitem load event for this view.
        /// </summary>
        private void WorkItemLoaded()
        {
        }

        #endregion Methods

        #region Events

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            // Skipping events meant for other charts keeps ViewLoaded from firing more than once.
            if (!ShouldHandleEvent(eventArgs))
                return;

            base.GadgetLoaded(eventArgs);
            (this._presenter as AllInOneChartViewPresenter).ViewLoaded();
        }

        /// <summary>
        /// A way to publish the invalidate request.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event System.EventHandler<EventArgs> InvalidateEventHandler;

        /// <summary>
        /// The redraw is published as a global event instead of being drawn directly; without any
        /// subscriber nothing is redrawn. The event args are null.
        /// </summary>
        public override void Invalidate()
        {
            if (null != InvalidateEventHandler)
            {
                InvalidateEventHandler(this, null);
            }
        }

        public override void Dispose()
        {
            // The presenter is removed before the base dispose and the view after it, so neither
            // stays registered with the WorkItem.
            if (_workItem != null)
            {
                _workItem.Items.Remove((AllInOneChartViewPresenter)this._presenter);
            }
            base.Dispose();
            if (_workItem != null)
            {
                _workItem.Items.Remove((AllInOneChartView)this);
            }
        }
        #endregion Events
    }
}
