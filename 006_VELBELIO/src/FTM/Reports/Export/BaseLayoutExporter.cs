/*
 * Adapts a paginated report to a per-page output format. PerformExport walks the paginator's
 * pages, skips any index outside the optional selection, and passes this object to the paginator
 * as its IPrimitivesRenderer. StartPage closes any open page renderer and asks the subclass for a
 * new one sized to the page. After that, every draw, transform, clip and pop call is forwarded
 * unchanged to the current renderer until ClosePage or the next StartPage hands it to
 * DestroyPageRenderer. The exporter also owns a WFBridge, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;
using FTM.Shared.PersonFormatUtilities;
using FTM.Reports.Interfaces;
using FTM.Charting.Shared.Drawing;
using System.Windows;
using FTM.Reports.Utils;
using FTM.BaseWPF.Reports.Document;
using static FTM.Reports.Export.ExportFormatInfo;
using FTM.Reports.Export.OpenXML;
using FTM.Reports.Export.HTML;
using FTM.Reports.Export.CSV;

namespace FTM.Reports.Export
{
    public abstract class BaseLayoutExporter : IPrimitivesRenderer, IDisposable
    {
        public class BaseDocInfo
        {
            public Size PageSize { get; set; }
            public int PagesCount { get; set; }
        }

        private IPrimitivesRenderer _pageRenderer;

        private Size _pagesSize;
        /// <summary>
        /// A null set means every page is exported; otherwise only the indices it holds are
        /// exported.
        /// </summary>
        private HashSet<int> _pageIndices; 

        private WFBridge _bridge;

		/// <summary>
		/// Returns true for any index when there is no selection. For example, with selection {0,
		/// 2}, index 1 gives false and index 2 gives true.
		/// </summary>
		public bool CanExportPageAtIndex(int idx)
		{
            return _pageIndices == null || _pageIndices.Contains(idx);
		}

		public abstract bool SelectOutputPath();
        /// <summary>
        /// StartPage calls this once per page. The returned renderer receives all drawing calls
        /// until ClosePage passes it to DestroyPageRenderer.
        /// </summary>
        protected abstract IPrimitivesRenderer CreatePageRenderer(Size pageSize);
        protected abstract void DestroyPageRenderer(IPrimitivesRenderer pageRenderer);

		public string Path { get; protected set; }

        public WFBridge WinFormsBridge => _bridge;

        /// <summary>
        /// Holds the size from the most recent StartPage, or the constructor's size before the
        /// first page.
        /// </summary>
        protected Size PageSize => _pagesSize;

        public bool RespectTextRect { get; set; }

        protected BaseLayoutExporter(Size pagesSize, int[] pageInds)
        {
            // A null or empty array leaves the set null, so CanExportPageAtIndex admits every
            // page. Duplicate indices collapse into one entry.
            _pageIndices = pageInds?.Length > 0 ? new HashSet<int>(pageInds) : null;
            _bridge = new WFBridge();
            _pagesSize = pagesSize;
        }

        #region IDisposable Support
        private bool _disposedValue = false;

        /// <summary>
        /// Only the first call does any work. The bridge is disposed and cleared only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _bridge?.Dispose();
                    _bridge = null;
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Progress is reported after every index, whether or not that page was rendered, as i /
        /// totalPages. With 4 pages this reports 0, 0.25, 0.5 and 0.75.
        /// </summary>
        public void PerformExport(ReportPaginator paginator, IDocumentRenderContext renderContext, CancellationToken token)
        {
            var totalPages = paginator.PagesCount;
            for (var i = 0; i < totalPages; i++)
            {
                // Checked before each page, so a cancelled token throws before the next page is
                // rendered.
                token.ThrowIfCancellationRequested();
                if (CanExportPageAtIndex(i))
                    paginator.Render(this, i);

                renderContext.DocumentRenderProgressUpdated(((double)i) / totalPages);
            }
        }

        public void StartPage(Size pageSize)
        {
            // Hands any renderer left open from the previous page to DestroyPageRenderer, so
            // callers need not close a page before starting the next.
            ClosePage();

            _pagesSize = pageSize;
            _pageRenderer = CreatePageRenderer(_pagesSize);
        }

        public void ClosePage()
        {
            // The null check makes repeated ClosePage calls harmless.
            if (_pageRenderer != null)
            {
                DestroyPageRenderer(_pageRenderer);
                _pageRenderer = null;
            }
        }

        /// <summary>
        /// Every drawing call needs an open page, because _pageRenderer is null before the first
        /// StartPage and after ClosePage.
        /// </summary>
        public void DrawImage(ImageSource src, Rect frame, bool isMainObject)
        {
            _pageRenderer.DrawImage(src, frame, isMainObject);
        }

        public void DrawText(string text, TextAttributes attrs, FormatExtras extras, Rect frame)
        {
            _pageRenderer.DrawText(text, attrs, extras, frame);
        }

        public void DrawTextOutlined(string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame)
        {
            _pageRenderer.DrawTextOutlined(text, attrs, color, extras, frame);
        }

        public void DrawLine(System.Windows.Media.Pen pen, Point x, Point y)
        {
            _pageRenderer.DrawLine(pen, x, y);
        }

        public void DrawChartRectangle(ChartBrush brush, System.Windows.Media.Pen pen, Rect rect, double cornerR)
        {
            _pageRenderer.DrawChartRectangle(brush, pen, rect, cornerR);
        }

        public void DrawRectangle(Brush brush, System.Windows.Media.Pen pen, Rect rect, double cornerR)
        {
            _pageRenderer.DrawRectangle(brush, pen, rect, cornerR);
        }

        public void DrawPath(Brush brush, System.Windows.Media.Pen pen, IPathInfo pathInfo)
        {
            _pageRenderer.DrawPath(brush, pen, pathInfo);
        }

        /// <summary>
        /// Pushes go straight to the current page renderer, so each one must be matched by a Pop
        /// before that page is closed.
        /// </summary>
        public void PushTransform(Transform tr)
        {
            _pageRenderer.PushTransform(tr);
        }

        public void PushClip(Rect clip)
        {
            _pageRenderer.PushClip(clip);
        }

        public void Pop()
        {
            _pageRenderer.Pop();
        }
    }
}
