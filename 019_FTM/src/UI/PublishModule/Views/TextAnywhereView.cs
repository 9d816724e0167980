using System;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using Microsoft.Practices.CompositeUI;
using FTM.Charting.Shared.Drawing;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{   
    /// <summary>
    /// TextView COncrete implmentation
    /// </summary>
    public class TextAnywhereView : BasicTextAnywhereView
    {
        /// <summary>
        /// The local work item.
        /// </summary>
        protected WorkItem workItem;

        /// <summary>
        /// Builds the view from raw text, options, print document and graphics generator.
        /// </summary>
        public TextAnywhereView(String text, BaseChartOptions chartOptions, IChartPrintDocument chartPrintDoc, IGraphicsGenerator graphicsGenerator) : base(text, chartOptions, chartPrintDoc, graphicsGenerator)
        {
        }

        /// <summary>
        /// Builds the view from stored chart metadata for a text gadget.
        /// </summary>
        public TextAnywhereView(MetaChart metaChart, TextGadgetMetaData metaData) : base(metaChart, metaData)
        {
        }

        /// <summary>
        /// Sets the local work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The container injects this after construction when the view is added to a work item.
            set
            {
                this.workItem = value;
                WorkItemLoaded();
            }
        }

        void WorkItemLoaded()
        {
        }

        /// <summary>
        /// Override of Dispose method so that the local work item can be accessed 
        /// locally instead of using a class parameter (or value from the parent class eg PrintWorkItem).
        /// </summary>
        public override void Dispose()
        {
            // Null if the view was never placed in a work item or was disposed before, which keeps
            // repeated disposal harmless.
            if (this.workItem != null)
            {
                // The view leaves the work item before the base releases its resources.
                this.workItem.Items.Remove(this);
                this.workItem = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Publish the event if subscribed.
        /// </summary>
        [EventPublication("PageViewUpdated", PublicationScope.Global)]
        public event EventHandler<EventArgs> PageViewUpdate;

        /// <summary>
        /// Notification that view has updated page.
        /// </summary>
        public override void PageViewUpdated()
        {
            // Raised only when something is subscribed. The event arguments are null.
            if (PageViewUpdate != null)
                PageViewUpdate(this, null);
        }
    }
}
