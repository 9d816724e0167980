/*
 * Presenter for the book index report. Its report is not built alone: InitReport rebuilds the
 * saved book held in root work item state and keeps only that book's index report. It publishes
 * two global broker events, one for the preview and one for report creation. When program settings
 * change, it has the view regenerate the report, and it stores a selected person as the root
 * person of the options.
 */
using System;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.EventArgs;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTabbedMdi;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Charting.Shared.Interfaces;
using FTM.UI.PublishModule.Reports.SubReports;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using IQuestionService = FTM.UI.Common.IQuestionService;
using DevExpress.XtraPrinting;

namespace FTM.UI.PublishModule.Presenters
{
    public sealed class IndexReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        public IndexReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Fresh IndexReportOptions are used rather than saved preferences. The
            // ColumnIndexReport is only a starting value until InitReport replaces _report.
            this._reportOptions = new IndexReportOptions();
            this._reportDoc = new IndexReportDocument(this._reportOptions, this._dbManager);
            this._report = new ColumnIndexReport();
        }

        public override void InitReport()
        {
            this._report = BuildIndexReport();
        }

        private BaseReport BuildIndexReport()
        {
            // The method needs a PersistableBook stored under "SavedBook" in root work item state
            // before InitReport runs, because the book is used below without a null check.
            PersistableBook book = WorkItem.RootWorkItem.State["SavedBook"] as PersistableBook;
            var builder = new BookBuilder(_dbManager);
            GC.Collect();
            // The saved book is turned into a manifest and built whole. Of the resulting
            // FtmBookReport, only IndexReport is returned.
            FtmBookReport report = builder.BuildBook(BookBuilder.ConvertSavedBookToManifest(book,_dbManager), book.BookProperties, WorkItem, false, true);
            GC.Collect();
            return report.IndexReport;
        }

        #region Publish

        /// <summary>
        /// These topics go through the CompositeUI event broker. Global scope delivers them to
        /// subscribers in any work item, not just this presenter's.
        /// </summary>
        [EventPublication("PublishUpdatePreviewDX", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<PrintingSystemBase,bool>>> PublishUpdatePreviewDX;
        [EventPublication("PublishReportCreated", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<BaseReportOptions>> PublishReportCreated; 
        #endregion

        /// <summary>
        /// Raise the UpdatePreview event
        /// </summary>
        public override void OnPublishUpdatePreviewDX(PrintingSystemBase printingSystem, bool firstRun)
        {
            // The preview event carries the current report's printing system paired with false.
            // The report-created event follows it and carries the options.
            PublishUpdatePreviewDX.Raise(
                this, new FTM.Shared.EventArgs<Tuple<PrintingSystemBase,bool>>(new Tuple<PrintingSystemBase, bool>(_report.PrintingSystem, false)));

            PublishReportCreated.Raise(
                this, new FTM.Shared.EventArgs<BaseReportOptions>(this._reportOptions));

        }
        #region Subscriptions
        /// <summary>
        /// Called when program settings are changed, 
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender,
            FTM.Shared.EventArgs<SettingsChanged> e)
        {
            // ThreadOption.UserInterface has the broker run this handler on the UI thread, so the
            // view can regenerate its controls and report directly.
            this.View.GenerateReport();
        }

        public override void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            // Only the root person in the options is updated. No report is regenerated here.
            this._reportOptions.RootPerson = e.Data.Item1;
        } 
        #endregion
    }
}
