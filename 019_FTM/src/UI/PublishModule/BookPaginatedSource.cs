/*
 * Turns a BookBuilder's page callbacks into a paginated source that passes pages to a consumer one
 * at a time. StartPaginationIfNeeded runs PaginateBook on a background task. The builder then
 * calls the AddPageFrom… methods, and each one wraps its input in a PageDesc and hands it through
 * the single _currentPage slot. AddPage blocks the builder thread until the consumer's Render
 * draws and clears that slot, so at most one page is ever pending. Progress, page count and
 * completion are reported through properties and events, with PagesCountChanged marshalled to the
 * dispatcher of the constructing thread. All shared state is guarded by locking on the instance.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Interfaces;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.ReportsWPF.ProgressUI;
using FTM.Workspace.Publish.Charts;
using FTM.Workspace.Publish.Reports;
using FTM.Charting.Shared.Gadgets;
using TaldaTor.Shared.Interfaces;

using DevExCustomGraphics = FTM.UI.PublishModule.ReportsWPF.DevExCustomGraphics;
using DevExBrickPage = DevExpress.XtraPrinting.Page;
using DevExXtraReport = DevExpress.XtraReports.UI.XtraReport;
using GraphicsUnit = System.Drawing.GraphicsUnit;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// AddPage and Render are virtual so a subclass can replace the one-page handoff with its own
    /// page storage.
    /// </summary>
    public class BookPaginatedSource : IReportPaginatedSource, IBookBuilderCallbacks, IDisposable
    {
        /// <summary>
        /// One book page: its size in renderer units and a Render that draws the whole page; the
        /// concrete kinds differ in where the drawing comes from.
        /// </summary>
        protected abstract class PageDesc
        {
            public abstract System.Windows.Size PageSize { get; }
            internal abstract void Render(IPrimitivesRenderer renderer);
        }

        /// <summary>
        /// A page whose drawing can be recorded once into a CachedPrimitivesRenderer and replayed
        /// later, so its source objects can be released after recording.
        /// </summary>
        protected abstract class CachedPageDesc : PageDesc
        {
            protected CachedPrimitivesRenderer CachedRenderer { get; private set; }

            /// <summary>
            /// Records Render's output into the cache, then calls CleanupAfterCaching; since
            /// subclasses drop their sources there, only RenderCache should draw the page
            /// afterwards.
            /// </summary>
            internal void CacheObjects()
            {
                if (CachedRenderer == null)
                    CachedRenderer = new CachedPrimitivesRenderer();
                Render(CachedRenderer);
                CleanupAfterCaching();
            }

            /// <summary>
            /// Hook for releasing objects needed only to produce the drawing; the base releases
            /// nothing.
            /// </summary>
            protected virtual void CleanupAfterCaching()
            {
                
            }

            /// <summary>
            /// Replays the recording; if CacheObjects was never called the cache is null and
            /// nothing is drawn.
            /// </summary>
            internal void RenderCache(IPrimitivesRenderer renderer)
            {
                CachedRenderer?.Render(renderer, false);
            }
        }

        /// <summary>
        /// Blank page of a given size, optionally carrying header/footer extras.
        /// </summary>
        private class EmptyPageDesc : PageDesc
        {
            private readonly BookHeaderFooterReportInfo _extras;

            public override System.Windows.Size PageSize { get; }

            public EmptyPageDesc(System.Windows.Size pageSize)
            {
                PageSize = pageSize;
            }

            public EmptyPageDesc(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras)
            {
                PageSize = pageSize;
                _extras = extras;
            }

            internal override void Render(IPrimitivesRenderer renderer)
            {
                renderer.StartPage(PageSize);
                // When _extras is null, this transparent full-page rectangle is the page's only
                // content.
                var emptyBrush = Brushes.Transparent;
                renderer.DrawRectangle(emptyBrush, null, new Rect(new Point(0, 0), PageSize), 0d);
                
                if (_extras != null)
                    ReportExtensions.RenderExtras(renderer, PageSize, _extras);
                    
                renderer.ClosePage();
            }
        }

        /// <summary>
        /// Page taken by index from a ReportPaginator; every Render delegates to the paginator, so
        /// the paginator must outlive this description.
        /// </summary>
        private class PaginatorPageDesc : PageDesc
        {
            private readonly ReportPaginator _paginator;
            private readonly int _pageIdx;
            public override System.Windows.Size PageSize { get; }

            internal PaginatorPageDesc(ReportPaginator paginator, int pageIdx)
            {
                // The size is read from the paginator once, at construction.
                PageSize = paginator.PageSize;
                _paginator = paginator;
                _pageIdx = pageIdx;
            }

            internal override void Render(IPrimitivesRenderer renderer)
            {
                _paginator.Render(renderer, _pageIdx);
            }
        }

        /// <summary>
        /// Chart page whose size is the chart page's own size multiplied by the renderer scale for
        /// its graphics unit.
        /// </summary>
        private class ChartPageDesc : CachedPageDesc
        {
            private Page _page;
            private readonly GraphicsUnit _graphicsUnit;
            private readonly BookHeaderFooterChartInfo _extras;
            public override System.Windows.Size PageSize { get; }

            public ChartPageDesc(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit)
            {
                _page = page;
                _extras = extras;
                _graphicsUnit = graphicsUnit;
                
                // For example, a 100 x 150 page with a scale of 2 gives a PageSize of 200 x 300.
                float gScale = ChartRendererPrimitivesBridge.ScalePageToRenderer(graphicsUnit);
                var pSz = _page.Size;
                PageSize = new System.Windows.Size(pSz.Width * gScale, pSz.Height * gScale);
            }

            internal override void Render(IPrimitivesRenderer renderer)
            {
                // need to make sure that the page gets rendered at the correct size
                using (var bridge = new ChartRendererPrimitivesBridge(renderer, new WFBridge()))
                {
                    var emptyBrush = Brushes.Transparent;
                    renderer.DrawRectangle(emptyBrush, null, new Rect(new Point(0, 0), PageSize), 0d);
                    
                    bridge.RenderChartPage(_page, _extras, _graphicsUnit);
                }
            }

            /// <summary>
            /// Drops the chart page once its drawing is recorded, so Render cannot run again after
            /// caching.
            /// </summary>
            protected override void CleanupAfterCaching()
            {
                _page = null; // release memory
            }
        }

        /// <summary>
        /// DevExpress report page drawn through a DevExCustomGraphics built over the renderer, the
        /// shared WFBridge and the report's printing system.
        /// </summary>
        private class DevExPageDesc : CachedPageDesc
        {
            private DevExBrickPage _page;
            private DevExXtraReport _report;
            private WFBridge _bridge;
            public override System.Windows.Size PageSize { get; }

            public DevExPageDesc(DevExpress.XtraPrinting.Page page, DevExXtraReport report, WFBridge bridge)
            {
                _page = page;
                _report = report;
                _bridge = bridge;

                var sz = _page.PageSize;
                // Here the scale does not depend on a graphics unit; both sides are multiplied by
                // the same factor.
                float gScale = DevExCustomGraphics.ScalePageToRenderer();
                PageSize = new Size(sz.Width * gScale, sz.Height * gScale);
            }

            internal override void Render(IPrimitivesRenderer renderer)
            {
                using (var gr = new DevExCustomGraphics(renderer, _bridge, _report.PrintingSystem))
                {
                    var pageSize = PageSize;
                    // StartPage is paired with the ClosePage after the try block, so the page is
                    // still closed when the exporter throws.
                    renderer.StartPage(pageSize);

                    try
                    {
                        // Same as in
                        // DevExpress.XtraPrinting.Page.Print(IGraphics gr, RectangleF pageBounds)
                        _page.NoClip = true;
                        // The factory may return null, in which case the page is opened and closed
                        // with no content.
                        var exporter = DevExpress.XtraPrinting.BrickExporters.ExportersFactory.CreateExporter(_page);
                        var rect = _page.Rect;
                        exporter?.Draw(gr, rect, rect);
                    }
                    // Just ignore exporter issues
                    catch { /* Ignore */ }
                    
                    renderer.ClosePage();
                }
            }

            /// <summary>
            /// All three references go after caching, leaving RenderCache as the only way to draw
            /// this page.
            /// </summary>
            protected override void CleanupAfterCaching()
            {
                _page = null; // release memory
                _report = null;
                _bridge = null;
            }
        }

        public event Action<int, IReportPaginatedSource> PagesCountChanged;
        public event Action<IReportPaginatedSource, bool> PaginationCompleted;

        /// <summary>
        /// Completes with the result of the first pagination run to finish; later TrySetResult
        /// calls have no effect.
        /// </summary>
        private TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();
        /// <summary>
        /// Captured from the constructing thread; PagesCountChanged is raised on it and Dispose
        /// pumps it.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly BookBuilder _builder;
        private readonly WFBridge _bridge;
        /// <summary>
        /// The single handoff slot: set by AddPage on the builder thread and cleared by Render. A
        /// non-null value means a page is waiting to be drawn.
        /// </summary>
        private PageDesc _currentPage;
        /// <summary>
        /// Used by the parameterless StartPaginationIfNeeded overload; null when built through the
        /// public constructor.
        /// </summary>
        private readonly BookIndexer _externalIndexer;

        public BookPaginatedSource(BookBuilder builder)
            : this(builder, null)
        {
        }
        
        internal BookPaginatedSource(BookBuilder builder, BookIndexer externalIndexer)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _builder = builder;
            _bridge = new WFBridge();
            _externalIndexer = externalIndexer;
        }

        /// <summary>
        /// Blocks until a running pagination ends, then disposes the bridge shared with DevEx
        /// pages. It does not cancel pagination, so without a cancelled token it waits for the
        /// whole book.
        /// </summary>
        public void Dispose()
        {
            // Polling under the lock, rather than blocking on _tcs, lets the loop keep the
            // dispatcher thread serviced while the run finishes.
            while (true)
            {
                lock (this)
                {
                    if (!IsPaginating)
                        break;
                }

                // On the dispatcher thread, let queued work (continuations, builder callbacks) run.
                if (_dispatcher.CheckAccess())
                    _dispatcher.Invoke(() => { }, DispatcherPriority.Background);

                // The flag is rechecked every 20 ms, so disposal can trail the end of pagination
                // by about that much.
                Thread.Sleep(20);
            }
            _bridge?.Dispose();
        }

        public int PagesCount { get; protected set; }
        public bool IsPaginationCompleted { get; private set; }
        public bool IsPaginating { get; private set; }
        public double LayoutProgress { get; private set; }

        /// <summary>
        /// Called with the instance lock held; _tcs is completed before the event so awaiters get
        /// the result even if a handler throws.
        /// </summary>
        private void OnPaginationCompleted(bool succeed)
        {
            _tcs.TrySetResult(succeed);
            
            // trying to keep it thread-safe working on the wrongly-propagated data
            var paginationCompleted = PaginationCompleted;
            paginationCompleted?.Invoke(this, succeed);
        }

        public void StartPaginationIfNeeded(CancellationToken token)
        {
            StartPaginationIfNeeded(_externalIndexer, token);
        }

        /// <summary>
        /// Completes when the first run ends; the success flag is discarded, so success and failure
        /// look the same here.
        /// </summary>
        internal async Task WaitPaginationCompleted()
        {
            await _tcs.Task;
        }
        
        /// <summary>
        /// Being async void, it gives callers no task; they learn the outcome from
        /// PaginationCompleted or WaitPaginationCompleted. Calls while running or after a
        /// successful run return at once, while a failed run leaves IsPaginationCompleted false, so
        /// a new call starts over.
        /// </summary>
        public async void StartPaginationIfNeeded(IBookIndexer bookIndexer, CancellationToken token)
        {
            try
            {
                lock (this)
                {
                    // Check and set happen under one lock, so only one caller can start a run.
                    if (IsPaginating || IsPaginationCompleted)
                        return;
                    PagesCount = 0;
                    _currentPage = null;
                    IsPaginating = true;
                }

                // The builder runs on its own task, so its callbacks such as AddPage arrive on
                // that thread, not the dispatcher.
                var task = new Task(() =>
                {
                    _builder.PaginateBook(this, bookIndexer, token);
                });

                task.Start();
                // Awaiting rethrows the builder's exception, including OperationCanceledException
                // from a cancelled token, into the catch below.
                await task; // wait

                lock (this)
                {
                    IsPaginating = false;
                    IsPaginationCompleted = true;
                    OnPaginationCompleted(true);
                }
            }
            catch (Exception x)
            {
                // Any failure, cancellation included, leaves the source not completed and reports
                // false; no exception leaves this method.
                lock (this)
                {
                    IsPaginating = false;
                    IsPaginationCompleted = false;
                    OnPaginationCompleted(false);
                }
                
                // ignore OperationCanceledException
                if (x is OperationCanceledException
                    || (x is AggregateException ae 
                        && ae.InnerExceptions.Any(e => e is OperationCanceledException)))
                    return;
            }
        }

        /// <summary>
        /// Draws whatever page is in the slot and ignores pageNumber; clearing the slot releases
        /// the builder thread waiting in AddPage. A null renderer simply discards the page.
        /// </summary>
        public virtual void Render(IPrimitivesRenderer renderer, int pageNumber)
        {
            lock (this)
            {
                if (renderer != null)
                    _currentPage?.Render(renderer);
                
                _currentPage = null; // release even if the render was null
            }
        }

        // IBookBuilderCallbacks
        public void DocumentRenderWillStart()
        {
            
        }

        public void DocumentRenderDidFinish(bool res)
        {
            
        }

        /// <summary>
        /// Stored under the lock with no event raised, so readers must poll LayoutProgress.
        /// </summary>
        public void DocumentRenderProgressUpdated(double p)
        {
            lock (this)
            {
                LayoutProgress = p;
            }
        }

        public void ReportPaginationWillStart(bool isChart)
        {
            
        }

        public void UpdateTOC(PublicationID pubId, int pageNum)
        {
            
        }

        public void AddEmptyPage(Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token)
        {
            AddPage(new EmptyPageDesc(pageSize, extras), token);
        }
        
        public void AddPageFromPaginator(ReportPaginator paginator, int pageIdx, CancellationToken token)
        {
            AddPage(new PaginatorPageDesc(paginator, pageIdx), token);
        }

        public void AddPageFromChart(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token)
        {
            AddPage(new ChartPageDesc(page, extras, graphicsUnit), token);
        }

        public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, DevExpress.XtraReports.UI.XtraReport report, CancellationToken token)
        {
            // DevEx pages share this source's _bridge, which Dispose releases.
            AddPage(new DevExPageDesc(page, report, _bridge), token);
        }

        /// <summary>
        /// Runs on the builder thread. The first wait makes sure the previous page was consumed
        /// before the slot is overwritten. The second blocks until this page is rendered, so
        /// PagesCountChanged fires only after Render has cleared it. For pages 1 and 2, page 2's
        /// call waits for page 1's Render, sets the slot to page 2 and count 2, then waits for page
        /// 2's Render.
        /// </summary>
        protected virtual void AddPage(PageDesc page, CancellationToken token)
        {
            PrintCurrentPage(token); // ensure freeing internal sync.-object

            int newPagesCount = 0;
            lock (this)
            {
                _currentPage = page;
                PagesCount++;    
                newPagesCount = PagesCount;
            }

            PrintCurrentPage(token); // Render page to a renderer object
            OnPagesCountChanged(newPagesCount, token);
        }

        /// <summary>
        /// Polls every 10 ms until Render clears _currentPage, checking the token each round so
        /// cancellation ends the wait with OperationCanceledException. The unlocked check is only a
        /// fast exit; the loop rechecks under the lock.
        /// </summary>
        private void PrintCurrentPage(CancellationToken ct)
        {
            // NOTE: A synchronization object.
            if (_currentPage == null)
                return;

            while (true)
            {
                lock (this)
                {
                    if (_currentPage == null)
                        break;
                }
                
                ct.ThrowIfCancellationRequested();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// With no subscribers it returns before checking the token, so cancellation is raised here
        /// only when someone listens. On the dispatcher thread handlers run directly; otherwise the
        /// builder thread blocks on a synchronous Invoke at Normal priority.
        /// </summary>
        protected void OnPagesCountChanged(int cnt, CancellationToken token)
        {
            if (PagesCountChanged == null)
                return;

            // Throw OperationCanceledException during the report-generation
            token.ThrowIfCancellationRequested();

            if (_dispatcher.CheckAccess())
            {
                // NOTE: Ignore a safety race issue
                // just created object used in event callbacks may be released
                //    after the condition above.
                PagesCountChanged.Invoke(cnt, this); 
            }
            else
            {
                // NOTE: Ignore a safety race issue
                // just created object used in event callbacks may be released
                //    after the condition above... but `token` prevents
                //    callback execution when the destinated object may already  
                //    be released, with the heavy chance.
                _dispatcher.Invoke(() => PagesCountChanged?.Invoke(cnt, this),
                        DispatcherPriority.Normal,
                        token);
            }
        }
    }
}
