namespace FTM.UI.PublishModule.Views
{
    using DevExpress.XtraPrinting;
    using FTM.Charting.Shared.Models;
    using FTM.Shared;
    using FTM.UI.PublishModule.Models.Books;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using TaldaTor.Shared.Interfaces;
    using System;

    /// <summary>
    /// Presenter for TOC Reports
    /// </summary>
    public sealed class TableOfContentsReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Sub/Cross - Overrides & Public Event Publishers

        #region Constructors and Destructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="dbManager">database manage object</param>
        public TableOfContentsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            this._reportOptions = new TableOfContentsReportOptions();
            this._reportDoc = new TableOfContentsReportDocument(this._reportOptions, this._dbManager);
            this._report = new TableOfContentsReport();
        }

        /// <summary>
        /// Return BaseReport instance for book
        /// </summary>
        /// <returns>the table of contents of the saved book</returns>
        private BaseReport BuildToCReport()
        {
            // The book comes from the root work item state under "SavedBook"; if that entry is
            // missing or of another type, book is null and the build fails on book.BookProperties.
            Charting.Shared.Models.PersistableBook book = this.WorkItem.RootWorkItem.State["SavedBook"] as PersistableBook;
            BookBuilder builder = new BookBuilder(this._dbManager);
            // Building a whole book to reach its table of contents can be memory heavy, so
            // collection is forced before and after the build.
            GC.Collect();
            FtmBookReport report = builder.BuildBook(BookBuilder.ConvertSavedBookToManifest(book, this._dbManager), book.BookProperties, this.WorkItem, true, false);
            GC.Collect();

            // Only the table of contents of the built book is kept as this presenter's report.
            return report.TableOfContents;
        }
        #endregion Constructors and Destructors

        #region Events/Delegates

        [EventPublication("PublishUpdatePreviewDX", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<System.Tuple<PrintingSystemBase, bool>>> PublishUpdatePreviewDX;

        [EventPublication("PublishReportCreated", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<BaseReportOptions>> PublishReportCreated;

        #endregion Events/Delegates

        #region Methods

        /// <summary>
        /// Method publishes event when the report options are updated.
        /// </summary>
        /// <param name="printingSystem">a printing system object</param>
        /// <param name="firstRun">whether this is the first run</param>
        public override void OnPublishUpdatePreviewDX(DevExpress.XtraPrinting.PrintingSystemBase printingSystem, bool firstRun)
        {
            // The preview is always raised with this presenter's own printing system and false for
            // the first-run flag, whatever arguments were passed in.
            PublishUpdatePreviewDX.Raise(this, new FTM.Shared.EventArgs<System.Tuple<PrintingSystemBase, bool>>(Tuple.Create(this._report.PrintingSystem, false)));
            // Listeners receive the current options after every preview update.
            PublishReportCreated.Raise(this, new FTM.Shared.EventArgs<FTM.UI.PublishModule.Models.ReportOptions.BaseReportOptions>(this._reportOptions));
        }

        /// <summary>
        /// Create the report specified by the _reportType
        /// </summary>
        public override void InitReport()
        {
            // The report is rebuilt from the saved book each time, so changes to that book show up
            // on the next InitReport.
            this._report = this.BuildToCReport();
        }

        /// <summary>
        /// Updates the TOC Options
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">FTM.Shared.EventArgs{param:name="TaldaTor.Shared.Interfaces.IPerson"}</param>
        public override void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            // Only the selected person is stored; the bool in the tuple is not used.
            this._reportOptions.RootPerson = e.Data.Item1;
        }

        /// <summary>
        /// Internal refresh
        /// </summary>
        /// <remarks>
        /// Dummy to ensure same info available in Views as data changes 
        /// might make a lot of different object invalid
        /// </remarks>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
        }
        #endregion Methods

        #endregion Sub/Cross - Overrides
    }
}
