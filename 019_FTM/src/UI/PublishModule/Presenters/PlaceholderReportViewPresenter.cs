/*
 * Presenter for the placeholder report view. It creates its PlaceholderReportOptions at
 * construction. When the view reports a new page count, it stores the count in those options and
 * calls the base OnPublishUpdatePreview so the change reaches the preview.
 */
using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared.Interfaces;

using DX = DevExpress.XtraPrinting;

namespace FTM.UI.PublishModule.Presenters
{
    public sealed class PlaceholderReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<PlaceholderReportOptions>
    {
        [EventPublication("PublishUpdatePreviewDX", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<DX.PrintingSystemBase, bool>>> PublishUpdatePreviewDX;

        public PlaceholderReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The options exist from construction, so HandleNumberOfPagesChanged can write to them
            // without a null check.
            ReportOptions = new PlaceholderReportOptions();
        }

        public void HandleNumberOfPagesChanged(decimal value)
        {
            // The cast truncates the decimal toward zero, so 3.7 becomes 3; whole spinner values
            // such as 5 pass through unchanged.
            ReportOptions.NumberOfPages = (int) value;

            /// Update the chart model such that any changes by the presenter are reflected in the view
            OnPublishUpdatePreview();
        }
    }
}
