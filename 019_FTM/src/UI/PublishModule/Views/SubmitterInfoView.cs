using System;
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// SubmitterInfo header concrete implementation.
    /// </summary>
    public class SubmitterInfoView : BasicSubmitterInfoView
    {
        /// <summary>
        /// The local work item.
        /// </summary>
        protected WorkItem workItem;

        /// <summary>
        /// Creates a new instance of the SubmitterInfoView.
        /// </summary>
        /// <param name="chartOptions">The chart options.</param>
        /// <param name="chartPrintDoc">The chart print document.</param>
        /// <param name="chartBounds">The boundary rectangle of the chart.</param>     
        /// <param name="submitterInfo">The submitter info.</param>  
        public SubmitterInfoView(BasicChartOptions chartOptions, 
            IChartPrintDocument chartPrintDoc, RectangleF chartBounds, SubmitterInfo submitterInfo) 
            : base(chartOptions, chartPrintDoc, chartBounds, submitterInfo)
        {
        }

        /// <summary>
        /// Sets the local work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The container injects this after construction, once the view joins a work item.
            set
            {
                workItem = value;
                WorkItemLoaded();
            }
        }

        /// <summary>
        /// Handles WorkItemLoaded event.
        /// </summary>
        void WorkItemLoaded()
        {
        }

        /// <summary>
        /// Override of Dispose method.
        /// </summary>
        public override void Dispose()
        {
            // Null before injection or after an earlier Dispose, so Dispose can run more than
            // once.
            if (workItem != null)
            {
                // Removes the view from the work item so the container keeps no reference to a
                // disposed control.
                workItem.Items.Remove(this);
                workItem = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Listeners subscribe by the topic name "PageViewUpdated" across all work items, so
        /// renaming it silently cuts them off.
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;
        /// <summary>
        /// Notification that view has updated page.
        /// </summary>
        public override void PageViewUpdated()
        {
            // With no subscribers the event is null and nothing is raised. The arguments are
            // passed as null, so handlers must not read them.
            if (PageViewUpdate != null)
                PageViewUpdate(this, null);
        }
    }
}
