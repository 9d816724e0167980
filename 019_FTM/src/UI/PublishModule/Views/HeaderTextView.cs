using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// HeaderTextView concrete implementation.
    /// </summary>
    [SmartPart]
    public class HeaderTextView : BasicHeaderTextView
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
        public HeaderTextView(int pageNumber, BasicChartOptions chartOptions, 
            IChartPrintDocument chartPrintDoc) 
            : base(pageNumber, chartOptions, chartPrintDoc)
        {
        }

        /// <summary>
        /// Sets the local work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The container sets this once the view is placed in a work item, after construction.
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
            // Null if the view was never added to a work item or was already disposed, so repeated
            // Dispose calls do nothing.
            if (workItem != null)
            {
                // Removes the disposed header from the container so no later lookup returns it.
                workItem.Items.Remove(this);
                workItem = null;
            }

            // The base runs after unregistering, so the container never sees a half-disposed view.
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
