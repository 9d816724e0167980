/*
 * Lays out a publishable book as a sequence of pages and hands each page to an
 * IBookBuilderCallbacks sink. PaginateBook walks every book item in order and adds a blank page
 * where an item must start on an odd page. It also keeps the chapter name and number, reports each
 * item's starting page to an IBookIndexer, and sends the item to the text-item, placeholder,
 * report or chart paginator. A book-index item is held back until everything else is laid out. All
 * paginators share two page counters, one for preliminary pages and one for body pages.
 * GetReportItems separately gathers per-item data without paginating anything.
 */
namespace FTM.UI.PublishModule
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using TaldaTor.Shared.Interfaces;

    using FTM.Charting.Shared.Models;
    using FTM.Reports;
    using FTM.UI.PublishModule.Models;
    using FTM.UI.PublishModule.Models.Books;
    using FTM.UI.PublishModule.Models.PersistableReports;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.ReportsWPF;
    using FTM.UI.PublishModule.ReportsWPF.Placeholder;

    using DevExpress.XtraReports.UI;

    using FTM.Workspace.Publish.Reports;
    using FTM.UI.PublishModule.Reports;

    using FTM.BaseWPF.Reports.Document;
    using FTM.Charting.Shared.Utilities;
    using FTM.UI.PublishModule.ReportWPF.UI;
    using FTM.UI.PublishModule.Views;
    using TaldaTor.Shared;

    public sealed class BookBuilder
    {
        private IDataService _dataManager;
        /// <summary>
        /// Supplies the title page, table of contents, body items and the full ordered item
        /// enumeration.
        /// </summary>
        private FtmBookHelper _helper;
        private BookProperties _bookProperties;
        private IBookIndexer _bookIndexer;
        /// <summary>
        /// Zero-based body page counter; PaginateBook seeds it from StartingPageNumber and every
        /// paginator advances it once per emitted page.
        /// </summary>
        private int _pageIdx;
        /// <summary>
        /// Preliminary pages are counted separately, starting from zero, so they never shift body
        /// page numbers.
        /// </summary>
        private int _preliminaryPageIdx;
        /// <summary>
        /// Size of the most recently laid-out page; blank and placeholder pages reuse it so they
        /// match their neighbours.
        /// </summary>
        private Size _lastPageSize;
        /// <summary>
        /// Progress denominator and numerator; UpdateProgressForCurrentBook combines them with the
        /// current item's own fraction.
        /// </summary>
        private int _totalBooksCount;
        private int _currentBookIdx;
        /// <summary>
        /// Current chapter shown in headers and footers; updated before an item's pages are
        /// emitted.
        /// </summary>
        private string _chapterName;
        private int _chapterNumber;
        /// <summary>
        /// Set only for the duration of PaginateBook and cleared in its finally block.
        /// </summary>
        private IBookBuilderCallbacks _callbacks;

        #region Internal Handlig of Page Indices
        /// <summary>
        /// Advances whichever counter the item belongs to; each paginator calls this after every
        /// page it emits, so the next item starts on the following page.
        /// </summary>
        internal void IncrementPageNumber(BookItem item)
        {
            if (item.IsPreliminary == true)
            {
                this._preliminaryPageIdx++;
            }
            else
            {
                this._pageIdx++;
            }
        }
        internal int GetPageIndex(BookItem item)
        {
            if (item.IsPreliminary == false)
            {
                return this._pageIdx;
            }
            else
            {
                return this._preliminaryPageIdx;
            }
        }
        /// <summary>
        /// One-based form of GetPageIndex, e.g. body index 4 gives page 5.
        /// </summary>
        internal int GetPageNumber(BookItem item)
        {
            return GetPageIndex(item) + 1;
        }
        #endregion

        public IDataService DataManager
        {
            get { return this._dataManager; }
        }
        public BookProperties Properties
        {
            get { return this._bookProperties; }
        }

        #region BookBuilder v2
        #region Constructor
        public BookBuilder(
            PersistableBook book,
            BookProperties bookProperties,
            IDataService dataManager)
        {
            this._dataManager = dataManager;
            this._helper = new FtmBookHelper(book, this._dataManager);

            this._bookProperties = bookProperties;
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Returns the report's own options object after attaching the data service and, when the
        /// root person id resolves, the root person. The title is read before RootPerson is
        /// assigned and written back afterwards, so the persisted title is kept even if that
        /// assignment alters it. An unresolved person leaves the existing RootPerson untouched.
        /// </summary>
        private BaseReportOptions GetConfiguredOptions(PersistableReport pr)
        {
            if (pr == null)
                return null;
            var person = this._dataManager.People.Get(pr.RootPersonId);
            var options = pr.ReportOptions;
            options.IDataService = this._dataManager;
            var tmpTitle = options.ReportTitle;
            if (person != null)
                options.RootPerson = person;
            options.ReportTitle = tmpTitle;
            return options;
        }
        #endregion

        #region ModelCreation

        /// <summary>
        /// Container for Book-Item information.
        /// Used to avoid creating UI infrastructure for UI hosting on host thread
        /// </summary>
        public class ItemData
        {
            /// <summary>
            /// Only this assembly can construct an ItemData; GetReportItems fills the properties
            /// through the object initializers.
            /// </summary>
            internal ItemData()
            {
                // disallow deriving
            }

            public BaseReportOptions ReportOptions { get; internal set; }

            internal DocumentPartsInfo PartsInfo { get; set; }
            
            // for chart-items
            public PersistableChart Chart { get; internal set; }
            public System.Windows.Size ChartContentSize { get; internal set; }

            // Additional/original info
            public BookItemProperties OriginalProperties { get; internal set; }
            public string ChapterName { get; internal set; }
            public int ChapterNumber { get; internal set; }

            private ReportWrapper _wrapper;
            /// <summary>
            /// Created lazily with double-checked locking on the instance, so concurrent readers
            /// share one wrapper. Stays null, and is retried on the next read, when ReportOptions
            /// is null or creation yields null.
            /// </summary>
            public ReportWrapper Wrapper
            {
                get
                {
                    if (this._wrapper == null)
                    {
                        lock (this)
                        {
                            if (this._wrapper == null)
                            {
                                this._wrapper = this.ReportOptions?.CreateReportWrapper();
                            }
                        }
                    }

                    return this._wrapper;
                }
            }

            /// <summary>
            /// Disposes under the same lock that Wrapper uses and then clears the field, so a later
            /// read of Wrapper builds a fresh wrapper.
            /// </summary>
            internal void DisposeInternal()
            {
                lock (this)
                {
                    this._wrapper?.Dispose();
                }

                this._wrapper = null;
            }
        }

        /// <summary>
        /// Produces entries in book order: title page, table of contents, then body items. Only
        /// reports and charts become entries; other body items can still change the chapter, but
        /// they add nothing to the list.
        /// </summary>
        public IReadOnlyList<BookBuilder.ItemData> GetReportItems()
        {
            List<BookBuilder.ItemData> items = new List<ItemData>();

            // Used for Headers/Footers
            string curChapter = this._helper.LastBeginningChapterPrelimItem.ItemProperties.ItemName;
            // Chapter numbering starts at 1 and the first body item that begins a chapter raises
            // it to 2. For example, with body items A, B (begins chapter) and C, the numbers are
            // A=1, B=2 and C=2.
            int curChapterNum = 1;
            

            // Add any title pages
            var titlePage = this._helper.TitlePage?.PersistableItem as PersistableReport;

            if (titlePage != null)
            {
                BookBuilder.ItemData tpItem
                    = new BookBuilder.ItemData
                    {
                        ReportOptions = GetConfiguredOptions(titlePage),
                        OriginalProperties = this._helper.TitlePage.ItemProperties,
                        ChapterName = curChapter,
                        ChapterNumber = curChapterNum,
                    };

                items.Add(tpItem);
            }

            // Add table of contents
            var toCOptions = this._helper.TableOfContents?.PersistableItem as PersistableReport;

            if (toCOptions != null)
            {
                // The table-of-contents options skip GetConfiguredOptions, so only the data
                // service is attached and the root person and title stay as persisted.
                toCOptions.ReportOptions.IDataService = this._dataManager;
                BookBuilder.ItemData tocItem
                    = new BookBuilder.ItemData
                    {
                        ReportOptions = toCOptions.ReportOptions,
                        OriginalProperties = this._helper.TableOfContents.ItemProperties,                        
                        ChapterName = curChapter,
                        ChapterNumber = curChapterNum,
                    };

                items.Add(tocItem);
            }

            // Add items from FtmHelper
            foreach (var item in this._helper.BookBodyItems)
            {
                // The chapter is advanced before the entry is created, so the item that begins a
                // chapter carries the new name and number.
                if (item.ItemProperties.ItemBeginsChapter == true)
                {
                    curChapter = item.ItemProperties.ItemName;
                    curChapterNum++;
                }

                BookBuilder.ItemData data = null;

                // what kind of persistable do we have?
                PersistableReport pr = item.PersistableItem as PersistableReport;
                if (pr != null)
                {
                    data
                           = new BookBuilder.ItemData
                           {
                               ReportOptions = GetConfiguredOptions(pr),
                           };

                    items.Add(data);
                }
                else
                {
                    PersistableChart chart = item.PersistableItem as PersistableChart;

                    if (chart != null)
                    {
                        data
                            = new BookBuilder.ItemData
                            {
                                Chart = chart,
                            };

                        items.Add(data);
                    }
                }

                // Shared chapter and properties assignment for whichever entry kind was created;
                // data stays null for unsupported persistables.
                if (data != null)
                {
                    data.OriginalProperties = item.ItemProperties;
                    data.ChapterName = curChapter;
                    data.ChapterNumber = curChapterNum;
                }
            }

            return items;
        }

        #endregion

        /// <summary>
        /// All pagination state lives in fields and is reset here, so a builder can paginate again,
        /// but calls must not overlap.
        /// </summary>
        public void PaginateBook(
            IBookBuilderCallbacks callbacks,
            IBookIndexer bookIndexer,
            CancellationToken token)
        {
            this._callbacks = callbacks;

            // StartingPageNumber 1 gives index 0; 10 gives 9; 0 or a negative value is clamped to
            // 0.
            this._pageIdx = Math.Max(0, _bookProperties.StartingPageNumber - 1);
            this._preliminaryPageIdx = 0;

            // Page size used for any blank page emitted before the first real page has set
            // _lastPageSize.
            this._lastPageSize = new Size(600, 900);
            this._currentBookIdx = 0;
            // Body items plus one, with one more added below when the indexer has a table of
            // contents.
            this._totalBooksCount = _helper.BookBodyItems.Count + 1;
            this._chapterName = string.Empty;
            this._chapterNumber = 1;

            PersistableReport allDraftsReport = null;
            BookItem allDraftsReportItem = null;

            // The local indexer is set only when this method creates one. It is activated here and
            // deactivated in the finally block, while a caller-supplied indexer's activation is
            // left to the caller.
            BookIndexer indexer = null;
            if (bookIndexer == null)
            {
                indexer = new BookIndexer(this._helper, this._dataManager);
                indexer.WasActivated();
                this._bookIndexer = indexer;
            }
            else
            {
                this._bookIndexer = bookIndexer;
            }

            if (this._bookIndexer.HasToC == true)
            {
                this._totalBooksCount++;
            }

            try
            {
                // Called inside the try, so DocumentRenderDidFinish(true) is still sent on an
                // exception or cancellation.
                _callbacks.DocumentRenderWillStart();
                using (var enumerator = _helper.EnumerateAllItems(true).GetEnumerator())
                {
                    // Because the loop continues through a for statement, _currentBookIdx also
                    // advances on every continue in the switch below; a break for cancellation
                    // skips that increment.
                    for (; enumerator.MoveNext(); this._currentBookIdx++)
                    {
                        var item = enumerator.Current;
                        // Cancellation is checked only between items here. A book index found
                        // before the break is still paginated below with the same token.
                        if (token.IsCancellationRequested)
                            break;

                        var persistable = item.PersistableItem;

                        #region EmptyPage
                        // Inserts a blank page, without header or footer extras, when the next
                        // page number would be even. For example, index 3 is page 4, so a blank
                        // page becomes page 4 and the item starts on page 5.
                        if (item.ItemProperties.ItemStartsOnOddPage
                                && (GetPageIndex(item) % 2 == 1))
                        {
                            IncrementPageNumber(item);
                            _callbacks.AddEmptyPage(_lastPageSize, null, token);
                        }
                        #endregion

                        #region Chapter support
                        // Title pages flagged as chapter starts are excluded, so the book does not
                        // open with a chapter change.
                        if (item.ItemProperties.ItemBeginsChapter)
                        {
                            // We don't want the title page at start to be at a 'chapter'
                            if (!(item.PersistableItem is PersistableReport) ||
                                (item.PersistableItem as PersistableReport).ReportOptions?.ChartReportType !=
                                ChartReportType.TitlePage)
                            {
                                this._chapterName = item.ItemProperties.ItemName;
                                this._chapterNumber++;
                            }
                        }
                        #endregion

                        #region Update TOC
                        // !!! HACK FOR TOC !!!
                        this._bookIndexer.UpdateTOC(item.PublicationID, GetPageNumber(item));
                        #endregion

                        #region TOC/Index Hack
                        // The UpdateTOC call above has already recorded this item's starting page,
                        // after any inserted blank page. Reports are then dispatched by type. Text
                        // items, title pages and placeholders do not call
                        // ReportPaginationWillStart. Only the last BookIndex item encountered is
                        // kept for the deferred pass.
                        PersistableReport report = persistable as PersistableReport;
                        if (report != null)
                        {
                            switch (report.ReportOptions.ChartReportType)
                            {
                                case ChartReportType.BookIndex:
                                    allDraftsReport = report;
                                    allDraftsReportItem = item;
                                    continue;  // !!! Process this last, after we've generated the index/toc
                                case ChartReportType.TextItem:
                                case ChartReportType.TitlePage:
                                    PaginateTextItemReport(report, item, token);
                                    continue;
                                case ChartReportType.Placeholder:
                                    PaginatePlaceholderReport(report, item, token);
                                    continue;
                                default:
                                    _callbacks.ReportPaginationWillStart(false);

                                    PaginatePersistableReport(report, item, token);
                                    continue;
                            }
                        }

                        // A persistable that is neither a report nor a chart emits no pages.
                        PersistableChart chart = persistable as PersistableChart;
                        if (chart != null)
                        {
                            _callbacks.ReportPaginationWillStart(true);
                            PaginatePersistableChart(chart, item, token);
                        }
                        #endregion
                    }
                }

                #region Index support
                // The index is laid out last, once the indexer has seen every other item, and its
                // pages continue from the current body counter.
                if (allDraftsReport != null)
                {
                    _callbacks.ReportPaginationWillStart(false);
                    PaginatePersistableReport(allDraftsReport, allDraftsReportItem, token);
                }
                #endregion
            }
            finally
            {
                indexer?.WasDeactivated();
                _callbacks?.DocumentRenderDidFinish(true);

                this._callbacks = null;
            }
        }

        #region PaginateReport
        /// <summary>
        /// Builds a DevExpress report, using TitlePageReport for title pages, and fills its data
        /// from a matching document (TitlePageDocument for title pages). It then generates the
        /// report and forwards each page to the callbacks, advancing the page counter per page. The
        /// indexer is notified before and after generation.
        /// </summary>
        private void PaginateTextItemReport(PersistableReport persistableReport, BookItem item, CancellationToken token)
        {
            bool isTitlePage = persistableReport.ReportOptions.ChartReportType == ChartReportType.TitlePage;

            using (TextItemReport report = isTitlePage ? new TitlePageReport() : new TextItemReport())
            {
                var options = persistableReport.ReportOptions;
                // Writes the publication id into the persisted options object itself before
                // initializing the report.
                options.PublicationID = item.PublicationID;
                report.InitializeFromOptions(options, _dataManager);
                report.Title = persistableReport.ReportOptions.ReportTitle;

                report.IsPreliminaryPage = item.IsPreliminary;
                // Offsets the report's own page numbering so its printed numbers continue from the
                // book's current position.
                report.PageNumberOffset = GetPageIndex(item);

                var doc = isTitlePage == true
                            ? (BaseReportDocument)new TitlePageDocument(options, this._dataManager)
                            : new BaseReportDocument(options, this._dataManager);
                if (doc != null)
                {
                    doc.SetupSavedElements();
                }
                doc?.GenerateData(default(CancellationToken));

                // Falls back to an empty data source when the document produced none.
                report.ReportDataSource = doc?.DataSource ?? "";

                this._bookIndexer.ReportWillGenerate(report);
                report.GenerateReport();

                foreach (DevExpress.XtraPrinting.Page page in report.Pages)
                {
                    _callbacks.AddPageFromDevExReport(page, report, token);
                    IncrementPageNumber(item);
                }

                // Keeps this report's page size for any blank or placeholder pages that follow.
                _lastPageSize = new Size(report.PageSize.Width, report.PageSize.Height);

                this._bookIndexer.ReportDidGenerate(report);
            }
        }

        /// <summary>
        /// Emits blank pages that only carry headers and footers. The page count comes from a
        /// PlaceholderContext; any other context gives zero pages, but the indexer is still
        /// notified with that count. Each page gets the current chapter, the book page number and
        /// its index within the item.
        /// </summary>
        private void PaginatePlaceholderReport(PersistableReport persistableReport, BookItem item, CancellationToken token)
        {
            var options = this.GetConfiguredOptions(persistableReport);
            var rwrp = options.CreateReportWrapper();
            if (rwrp == null)
                return;
            rwrp.PublicationID = item.PublicationID;

            rwrp.SetupReportSpecificSettings(options, null); // placeholder doesn't need RenderCallback

            PlaceholderContext pc
                = rwrp.GetReportBase().Context as PlaceholderContext;

            int numPages = 0;
            if (pc != null)
            {
                pc.IsPreliminaryPage = item.IsPreliminary;
                pc.NoPageNumberOnFirstPage = item.ItemProperties.NoPageNumberOnFirstPage;
                numPages = pc.NumberOfPages;
            }

            this._bookIndexer.ReportWillGenerate(item.PublicationID);
            for (int i = 0; i < numPages; ++i)
            {
                BookHeaderFooterReportInfo extras
                    = BookHeaderFooterReportInfo.
                                CreateHeaderFooterInfo(this._bookProperties, item.ItemProperties, pc);

                extras?.SetChapterInfo(_chapterName, _chapterNumber);
                extras?.SetPageNumber(GetPageNumber(item));
                extras?.SetPageIndex(i);

                _callbacks.AddEmptyPage(_lastPageSize, extras, token);
                IncrementPageNumber(item);
            }
            this._bookIndexer.ReportDidGenerate(item.PublicationID, numPages);
        }

        /// <summary>
        /// Runs layout and page output concurrently. GenerateReportLayout fills the paginator on
        /// the calling thread while a background task forwards completed pages, frees their
        /// resources and advances the counter. So AddPageFromPaginator and IncrementPageNumber run
        /// on the task's thread.
        /// </summary>
        private void PaginatePersistableReport(PersistableReport persistableReport,
                                                        BookItem item, CancellationToken token)
        {
            var options = this.GetConfiguredOptions(persistableReport);
            using (var rwrp = options.CreateReportWrapper())
            {
                // A null wrapper emits no pages; using tolerates the null.
                if (rwrp == null)
                    return;
                rwrp.PublicationID = item.PublicationID;

                // The table-of-contents and index wrappers receive the indexer so they can read
                // the entries collected from earlier items.
                var tocWrap = rwrp as TOCReportWrapper;
                if (tocWrap != null)
                {
                    tocWrap.SetIndexer(_bookIndexer);
                }
                else
                {
                    var indexWrap = rwrp as IndexReportWrapper;
                    if (indexWrap != null)
                    {
                        indexWrap.SetIndexer(_bookIndexer);
                    }
                }

                ReportPaginator paginator = rwrp.Paginator;

                bool generationCompleted = false;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo layoutError = null;

                // Puts the report into book mode so its own headers and footers show the chapter
                // and follow the preliminary and first-page numbering flags.
                var context = rwrp.GetReportBase().Context as BaseReportContext;
                if (context != null)
                {
                    context.SetupForBookMode(_bookProperties, this._chapterName, this._chapterNumber);
                    context.IsPreliminaryPage = item.IsPreliminary;
                    context.NoPageNumberOnFirstPage = item.ItemProperties.NoPageNumberOnFirstPage;
                }

                // Created unstarted and started just before layout begins; the task loop ends
                // promptly once cancellation is requested.
                Task addPagesTask = new Task(
                    () =>
                    {
                        int currIdx = 0;
                        while (token.IsCancellationRequested == false)
                        {
                            int numPages = paginator.PagesCount;
                            if (currIdx >= numPages)
                            {
                                Thread.Sleep(10);
                                // PagesCount is read again after the sleep so that pages added
                                // during the last interval are still forwarded before the task
                                // exits.
                                if (generationCompleted == true && currIdx >= paginator.PagesCount)
                                    return;
                                continue;
                            }
                            if (token.IsCancellationRequested)
                                return;
                            while (currIdx < numPages)
                            {
                                // This ensures we only add pages that are completed
                                _callbacks.AddPageFromPaginator(paginator, currIdx, token);

                                paginator.FreePageResources(currIdx);
                                IncrementPageNumber(item);
                                currIdx++;
                            }
                        }
                    });
                addPagesTask.Start();
                try
                {
                    // The progress handler is attached only for this report and detached after the
                    // page task has finished.
                    rwrp.ReportProgressUpdated = this.PaginatorProgressHandler;

                    rwrp.GenerateReportLayout(GetPageIndex(item), this._bookIndexer, token);  

                    _lastPageSize = paginator.PageSize;
                }
                catch (Exception x)
                {
                    // The error is captured rather than thrown here, so the page task can drain
                    // first; Throw later rethrows it with its original stack trace.
                    layoutError = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(x);
                }
                finally
                {
                    // Set in finally so the page task ends even when generation throws. The pages
                    // produced up to that point are still added, then the exception is passed on.
                    generationCompleted = true;
                }
                // Waiting ensures every page has been emitted and counted before the next item
                // reads the page index.
                addPagesTask.Wait();
                rwrp.ReportProgressUpdated = null;
                layoutError?.Throw();
            }
        }
        /// <summary>
        /// Builds chart options and a page generator for the chart, then sends each page of the
        /// generated tome to the callbacks with chart header and footer extras. Cancellation is
        /// checked before each page. Progress is reported as the fraction of this chart's pages
        /// done, e.g. page index 1 of 4 reports 0.25.
        /// </summary>
        private void PaginatePersistableChart(
            PersistableChart persistableChart,
            BookItem item,
            CancellationToken token)
        {
            using (BaseChartOptions opts =
                                    Utilities.ChartPageGenerator.
                                        GenerateChartOptions(persistableChart, this._dataManager))
            {
                opts.PublicationID = item.PublicationID;
                // Starts the chart's own page numbering at the item's current index.
                opts.SetupPageNumbering(GetPageIndex(item));
                using (Utilities.ChartPageGenerator gen = new Utilities.ChartPageGenerator(opts))
                {
                    var metaChart = gen.MetaChart;

                    this._bookIndexer?.ChartWillGenerate(metaChart);

                    BookHeaderFooterChartInfo extras
                        = BookHeaderFooterChartInfo.
                                    CreateHeaderFooterInfo(this._bookProperties, item.ItemProperties, false);

                    extras?.SetChapterInfo(this._chapterName, this._chapterNumber);

                    int numPages = metaChart.Tome.Count;
                    for (int i = 0; i < numPages; ++i)
                    {
                        if (token.IsCancellationRequested)
                            break;
                        extras?.SetPageNumber(GetPageNumber(item));
                        extras?.SetPageIndex(i);

                        _callbacks.AddPageFromChart(metaChart.Tome[i], extras, metaChart.ChartOptions.GraphicsUnit, token);

                        this.UpdateProgressForCurrentBook((double)i/(double)numPages);
                        IncrementPageNumber(item);
                    }
                    this._bookIndexer?.ChartDidGenerate(metaChart);
                }
            }
        }
        #endregion
        #region ReportDelegates
        private void PaginatorProgressHandler(ReportWrapper wrp, ReportWPFProgressInfo info)
        {
            this.UpdateProgressForCurrentBook(info.ProgressVal);
        }
        /// <summary>
        /// Spreads item progress across the whole book, e.g. item index 2 at 0.5 done with 5 items
        /// gives 2.5 / 5 = 0.5.
        /// </summary>
        private void UpdateProgressForCurrentBook(double curProgr)
        {
            double progr = ((double)this._currentBookIdx + curProgr)/(double)this._totalBooksCount;
            _callbacks?.DocumentRenderProgressUpdated(progr);
        }
        #endregion
        #endregion
    }
}
