namespace FTM.UI.PublishModule.Views
{
    using System;

    using FTM.Charting.Shared.Models;
    using FTM.Charting.Shared.Views.GraphView;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using System.Collections.Generic;

    /// <summary>
    /// Chart Title (Legend) View
    /// </summary>
    [SmartPart]
    public class ChartTitleView : BasicChartTitleView
    {
        #region declarations
        /// <summary>
        /// WorkItem object reference
        /// </summary>
        protected WorkItem workItem;
        #endregion declarations

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartTitleView"/> class.
        /// </summary>
        /// <param name="metaChart">the metachart</param>
        /// <param name="views">the views</param>
        public ChartTitleView(FTM.UI.PublishModule.Models.PublishMetaChart metaChart, IList<IGraphChartView> views)
            : base(metaChart, views)
        {    
        }

        /// <summary>
        /// Sets the work item. /// ServiceDependency
        /// </summary>
        /// <value>The work item.</value>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The setter is invoked by dependency injection once the view is built.
            set
            {
                this.workItem = value;

                // load the root controller during initialize
                this.WorkItemLoaded();
            }
        }

        /// <summary>
        /// Dispose of needy objects
        /// </summary>
        public override void Dispose()
        {
            // The view removes itself from its work item once, then clears the reference so a
            // second Dispose skips the removal.
            if (this.workItem != null)
            {
                this.workItem.Items.Remove(this);
                this.workItem = null;
            }

            // Base disposal runs last, after the work item no longer holds this view.
            base.Dispose();
        }

        /// <summary>
        /// Initializations after work item is created
        /// </summary>
        private void WorkItemLoaded()
        {
        }
        #endregion Constructors and Destructors

        #region Events
        /// <summary>
        /// PageView Event
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewUpdate; 
        #endregion Events

        #region Overrides
        /// <summary>
        /// PageView UpdateEventHelper
        /// </summary>
        public override void PageViewUpdated()
        {
            // Raised only with subscribers attached; the event arguments passed are null.
            if (this.PageViewUpdate != null)
            {
                this.PageViewUpdate(this, null);
            }
        }
        #endregion Overrides
    }
}
