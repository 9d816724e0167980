/*
 * Adapts an incrementally paginated report source to WPF printing through DocumentPaginator,
 * optionally limited to a contiguous page range. GetPage runs synchronously: it starts the
 * source's pagination, pumps the current dispatcher until the requested page exists or pagination
 * ends, and then draws that page into a DrawingVisual. Source events and the wait loop both feed
 * UpdateProgress, which publishes a never-decreasing progress value and a page label through
 * INotifyPropertyChanged. Dispose cancels the shared token and detaches from the source's events,
 * so each instance should be disposed once printing ends.
 */
using FTM.Themes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace FTM.Reports.Printing
{
    public class ReportPrintingPaginator : DocumentPaginator, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Zero-based first source page of the printed range; -1 means no range was set and the
        /// whole document prints.
        /// </summary>
        int _startPage = -1;
        private readonly IReportPaginatedSource _source;
        private readonly CancellationTokenSource _cts;
        private int _pagesCount;
        /// <summary>
        /// A range applies only when both a non-negative start and a positive count are set;
        /// otherwise every member falls back to the full source.
        /// </summary>
        private bool HasPagesRange => _pagesCount > 0 && !(_startPage < 0);

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected internal void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Overrides of DocumentPaginator

        public override IDocumentPaginatorSource Source => null;
        /// <summary>
        /// With a range, the count is clipped to the pages the source has so far. For example, 10
        /// source pages with start 3 and count 5 gives min(7, 5) = 5, while 2 source pages with
        /// start 3 gives 0.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (!HasPagesRange)
                    return _source.PagesCount;
                if (_source.PagesCount <= _startPage)
                    return 0;
                int count = _source.PagesCount - _startPage;
                if (count > _pagesCount)
                    count = _pagesCount;
                return count;
            }
        }
        /// <summary>
        /// With a range, the count becomes final as soon as the source already holds start + count
        /// pages, even while pagination is still running.
        /// </summary>
        public override bool IsPageCountValid => !HasPagesRange ? _source.IsPaginationCompleted 
                                                                : (_source.IsPaginationCompleted || !(_source.PagesCount < (_startPage + _pagesCount)));
        public override Size PageSize
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Source page count seen in the last wait iteration of GetPage; UpdateProgress treats it
        /// as the number of pages reached.
        /// </summary>
        public int LastPageIndex { get; private set; }
        #endregion

        private double _progress;
        public double ProgressValue
        {
            get => _progress;
            private set { _progress = value; RaisePropertyChanged(); }
        }

        private string _progressStr;
        public string ProgressText
        {
            get => _progressStr;
            private set { _progressStr = value; RaisePropertyChanged(); }
        }

        public ReportPrintingPaginator(IReportPaginatedSource source)
        {
            _source = source;
            _cts = new CancellationTokenSource();
            _source.PagesCountChanged += OnPagesCountChanged;
            _source.PaginationCompleted += OnPaginationCompleted;
        }

        #region IDisposable
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _source.PagesCountChanged -= OnPagesCountChanged;
            _source.PaginationCompleted -= OnPaginationCompleted;

        }
        #endregion

        public void CancelPagination()
        {
            _cts?.Cancel();
        }

        /// <summary>
        /// A count of zero or less, or a negative start, leaves HasPagesRange false, so the whole
        /// document prints.
        /// </summary>
        public void SetPagesRange(int startPage, int pagesCount)
        {
            _startPage = startPage;
            _pagesCount = pagesCount;
        }

        #region Overrides of DocumentPaginator

        public override DocumentPage GetPage(int pageNumber)
        {
            #region Pagination
            _source.StartPaginationIfNeeded(_cts.Token);
            // pageNumber is relative to the range, so it is shifted by the range start to get the
            // source page index.
            int startPgIdx = HasPagesRange ? _startPage : 0;

            int pgn = pageNumber + startPgIdx;
            int pgCnt = _source.PagesCount;
            // Blocks until the source has laid out page pgn, pumping the dispatcher on each
            // iteration; progress is refreshed only when the page count has moved.
            while (pgn >= _source.PagesCount)
            {
                if (pageNumber == 0 && startPgIdx > 0)
                {
                    _source.Render(null, -1);
                }
                DoEvents();
                if (_source.IsPaginationCompleted)
                    break;
                LastPageIndex = _source.PagesCount;
                if (LastPageIndex != pgCnt)
                {
                    pgCnt = LastPageIndex;
                    UpdateProgress();
                }
            }
            #endregion
            
            // Pagination finished without reaching the requested page, so a blank page is
            // returned.
            if (pgn >= _source.PagesCount) // empty
            {
                return new DocumentPage(new DrawingVisual());
            }

            var dv = new DrawingVisual();
            using (DrawingContext context = dv.RenderOpen())
            {
                _source.Render(new DrawingContextRenderer(context), pgn);
                context.Close();
            }
            UpdateProgress();
            DocumentPage doc = null;
            // Sources that report their own page sizes have them applied to the DocumentPage;
            // other sources get its default size.
            if (_source is IReportPaginatedViewSource vs)
            {
                doc = new DocumentPage(dv, vs.GetPageSize(pgn), Rect.Empty, Rect.Empty);
            }
            else
            {
                doc = new DocumentPage(dv);
            }
            
            return doc;
        }

        public override void GetPageAsync(int pageNumber, object userState)
        {
            throw new System.NotImplementedException();
        }
        public override void ComputePageCount()
        {
            throw new System.NotImplementedException();
        }
        public override void ComputePageCountAsync(object userState)
        {
            throw new System.NotImplementedException();
        }
        public override void CancelAsync(object userState)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region Private members
        private void OnPagesCountChanged(int cnt, IReportPaginatedSource src)
        {
            UpdateProgress();
        }
        private void OnPaginationCompleted(IReportPaginatedSource userState, bool succeeded)
        {
            // Reports completion through the DocumentPaginator event, passing a failed pagination
            // as cancelled.
            OnComputePageCountCompleted(new AsyncCompletedEventArgs(null, !succeeded, userState));
            UpdateProgress();
        }

        /// <summary>
        /// Blends layout progress (30%) with the share of expected pages reached (70%); while
        /// layout is incomplete, the expected count adds up to 20 extra pages. Example without a
        /// range: PagesCount 30 and LayoutProgress 0.75 give 30 + 5 = 35 expected pages;
        /// LastPageIndex 14 gives 14/35 = 0.4, so progress is 0.225 + 0.28 = 0.505.
        /// </summary>
        private void UpdateProgress()
        {
            double l1 = _source.LayoutProgress;
            double pct2 = 0.0;
            int  expCnt = 1;
            if(HasPagesRange)
            {
                // Range example: count 5 and LayoutProgress 0.5 give 5 + 10 = 15 expected pages.
                // After completion, the expected count is capped at the pages remaining past the
                // start, and it is floored at 1 so the division below never divides by zero.
                expCnt = _pagesCount + (int)(20.0 * (1.0 - l1));
                if (_source.IsPaginationCompleted)
                {
                    int rest = _source.PagesCount - _startPage;
                    if (expCnt > rest)
                        expCnt = rest;
                }
                if(expCnt == 0) expCnt = 1;
                pct2 = LastPageIndex > _startPage ? ((double)(LastPageIndex - _startPage) / (double)expCnt) : 0.0;
            }
            else
            {
                expCnt = _source.PagesCount + (int)(20.0 * (1.0 - l1));
                if (expCnt == 0) expCnt = 1;
                pct2 = (double)LastPageIndex / (double)expCnt;
            }
            double prog = 0.3 * l1 + 0.7 * pct2;
            if (prog > 1.0)
                prog = 1.0;

            if(_source.IsPaginating)
            {
                ProgressText = $"{Localized.Get("Page:")} {LastPageIndex + 1}";
            }
            else
            {
                ProgressText = $"{Localized.Get("Page:")} {LastPageIndex+1} of {expCnt}";
            }

            // The progress value never moves backward: a lower estimate keeps the previous value,
            // although the text above has already been updated.
            if (prog < ProgressValue)
                return;
            ProgressValue = prog;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs, so
        /// queued higher-priority work executes before GetPage checks the source again.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        public object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;

            return null;
        }
        #endregion
    }

}
