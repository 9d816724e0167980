using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// TextView concrete implementation.
    /// </summary>
    [SmartPart]
    public class TextView : BasicTextView
    {
        /// <summary>
        /// The local work item.
        /// </summary>
        protected WorkItem workItem;

        /// <summary>
        /// Creates a new instance of the TextView with no parent chart.
        /// </summary>
        /// <param name="chartOptions">The chart options.</param>
        /// <param name="chartPrintDoc">The chart print document.</param>
        protected TextView(BasicChartOptions chartOptions, IChartPrintDocument chartPrintDoc) 
            : base(chartOptions, chartPrintDoc)
        {
        }

        /// <summary>
        /// Creates a new instance of this TextView.
        /// </summary>
        /// <param name="text"> Text. </param>
        /// <param name="fontFamily"> Font family. </param>
        /// <param name="fontSize"> Font size. </param>
        /// <param name="fontStyle"> Font style. </param>
        /// <param name="brushColor"> Brush color. </param>
        /// <param name="alignment"> Alignment. </param>
        /// <param name="outline"> Outline. </param>
        /// <param name="chartOptions">The chart options.</param>
        /// <param name="pubPrintDoc">The chart print document.</param>
        public TextView(
            string text, 
            string fontFamily, 
            float fontSize, 
            FontStyle fontStyle,
            string brushColor, 
            StringAlignment alignment, 
            bool outline, 
            BasicChartOptions chartOptions,
            PublishPrintDocument pubPrintDoc)
            : this(chartOptions, pubPrintDoc)
        {
            // The presenter is created by SetupPresenter, which the base is expected to call
            // during construction, so it is set by this point. The text settings are turned into
            // the document that the view renders.
            smlViewRect.SmlDocument = presenter.GetSMLText(text, fontFamily, fontSize, fontStyle, brushColor, alignment, outline);
        }

        /// <summary>
        /// Setup the presenter.
        /// </summary>
        public override void SetupPresenter()
        {
            // This replaces the base presenter with this module's concrete presenter, and the
            // public constructor relies on it being present.
            presenter = new TextViewPresenter();
        }

        /// <summary>
        /// Sets the local work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // The container injects this after construction, once the view is added to a work
            // item.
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
            // The view is removed only if it was registered, but the field is cleared in every
            // case.
            if (workItem != null)
            {
                workItem.Items.Remove(this);
            }
            // The field is cleared whether or not it was set, so a second Dispose skips the
            // removal.
            workItem = null;

            // The base is disposed after the view leaves the work item.
            base.Dispose();
        }
    }
}
