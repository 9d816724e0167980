/*
 * Keeps every page the builder produces in a list instead of a one-page handoff, so pages can be
 * drawn in any order, any number of times. AddPage returns without waiting for a consumer and
 * caches chart and DevEx pages on the builder thread as they arrive. Render and GetPageSize look
 * pages up by zero-based index.
 */
using System.Collections.Generic;
using System.Threading;

using FTM.Reports;
using FTM.Reports.Interfaces;
using System.Windows;

namespace FTM.UI.PublishModule
{
    public class BookPaginatedViewSource : BookPaginatedSource, IReportPaginatedViewSource
    {
        /// <summary>
        /// Guarded by the instance lock, because the builder adds from its task while views read.
        /// </summary>
        private readonly List<PageDesc> _pages;

        public BookPaginatedViewSource(BookBuilder builder) : base(builder)
        {
            _pages = new List<PageDesc>();
        }

        public Size GetPageSize(int pageNumber)
        {
            return GetPage(pageNumber)?.PageSize ?? System.Windows.Size.Empty;
        }

        protected override void AddPage(PageDesc page, CancellationToken token)
        {
            int newPagesCount = 0;
            lock (this)
            {
                _pages.Add(page);
                PagesCount++;
                newPagesCount = PagesCount;
            }

            // Caching releases the page's sources, so from here on it is drawn only through
            // RenderCache.
            if (page is CachedPageDesc charPage)
            {
                // cache a renderer object to avoid creating extra GDI objects used in XtraReport object
                charPage.CacheObjects();
            }

            // ViewModels can trigger the event to know a new page has been added
            OnPagesCountChanged(newPagesCount, token);
        }

        /// <summary>
        /// Cached pages replay their recording, while other pages are redrawn from their source on
        /// every call. An index outside 0 to count minus 1 draws nothing, and GetPageSize gives
        /// Size.Empty for it.
        /// </summary>
        public override void Render(IPrimitivesRenderer renderer, int pageNumber)
        {
            if (renderer == null)
                return;

            var page = GetPage(pageNumber);
            if (page is CachedPageDesc charPage)
                charPage.RenderCache(renderer);
            else
                page?.Render(renderer);
        }

        private PageDesc GetPage(int idx)
        {
            lock (this)
            {
                return 0 <= idx && idx < _pages.Count ? _pages[idx] : null;
            }
        }
    }
}
