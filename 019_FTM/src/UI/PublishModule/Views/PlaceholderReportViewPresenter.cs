/*
 * Presenter for the placeholder report. It owns the report options, a document built from those
 * options and the data service, and the report object, and it announces changes through the CAB
 * event broker. The preview event is published with a null printing system and firstRun false
 * instead of the one it is given. It is followed by the current options. A page-count change
 * updates the options and republishes them.
 */
using System;

using DevExpress.XtraPrinting;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;

using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Shared;
using FTM.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class PlaceholderReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        public PlaceholderReportViewPresenter(IDataService dbManager) 
            : base(dbManager)
        {
            // Options are created first because the document constructor takes them.
            _reportOptions = new PlaceholderReportOptions();
            _reportDoc = new PlaceholderReportDocument(_reportOptions, _dbManager);
            _report = new PlaceholderReport();
        }

        override public void InitReport()
        {
            // Only the report object is replaced; options and document keep their state.
            _report = new PlaceholderReport();
        }

        [EventPublication("PublishUpdatePreviewDX")]
        public event EventHandler<EventArgs<Tuple<PrintingSystemBase, bool>>> PublishUpdatePreviewDX;
        [EventPublication("PublishReportCreated")]
        public event EventHandler<EventArgs<BaseReportOptions>> PublishReportCreated;

        public override void OnPublishUpdatePreviewDX(PrintingSystemBase printingSystem, bool firstRun)
        {
            // Both incoming arguments are ignored; subscribers receive (null, false).
            PublishUpdatePreviewDX.Raise(this, new EventArgs<Tuple<PrintingSystemBase, bool>>(
                Tuple.Create<PrintingSystemBase, bool>(null, false)));
            PublishReportCreated.Raise(this, new EventArgs<BaseReportOptions>(_reportOptions));
        }

        /// <summary>
        /// The decimal-to-int cast truncates, so 3.7 would store 3.
        /// </summary>
        public void HandleNumberOfPagesChanged(decimal value)
        {
            (_reportOptions as PlaceholderReportOptions).NumberOfPages = (int)value;
            PublishReportCreated.Raise(this, new EventArgs<BaseReportOptions>(_reportOptions));
        }
    }
}
