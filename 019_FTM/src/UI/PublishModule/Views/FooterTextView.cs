using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Footer TextView concrete implementation.
    /// </summary>
    [SmartPart]
    public class FooterTextView : BasicFooterTextView
    {
        /// <summary>
        /// The local work item.
        /// </summary>
        protected WorkItem workItem;

        /// <summary>
        /// Creates a new instance of the TextView with no parent chart.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="chartOptions">The chart options.</param>
        /// <param name="chartPrintDoc">The chart print document.</param>
        /// <param name="submitterInfo">The submitter info.</param>
        public FooterTextView(int pageNumber, BasicChartOptions chartOptions,
            IChartPrintDocument chartPrintDoc, SubmitterInfo submitterInfo)
            : base(pageNumber, chartOptions, chartPrintDoc, submitterInfo)
        {
        }

        /// <summary>
        /// Sets the local work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The container assigns this when the view is added to a work item, so it runs after
            // the constructor and the base class setup.
            set
            {
                workItem = value;
                WorkItemLoaded();
            }
        }

        /// <summary>
        /// Override of Dispose method.
        /// </summary>
        public override void Dispose()
        {
            // Null when the view was never added to a work item or Dispose already ran, which
            // makes a second Dispose harmless.
            if (workItem != null)
            {
                // Removing the view from the work item's items keeps the container from holding a
                // disposed control.
                workItem.Items.Remove(this);
                workItem = null;
            }

            // The base is disposed last so that the view is out of the work item before its
            // resources are released.
            base.Dispose();
        }

        /// <summary>
        /// Handles WorkItemLoaded event.
        /// </summary>
        void WorkItemLoaded()
        {
        }
    }
}
