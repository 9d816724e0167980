/*
 * Describes a report source that lays out pages incrementally. A consumer calls
 * StartPaginationIfNeeded with a cancellation token, watches PagesCount, LayoutProgress and the
 * two events while layout runs, and renders any page laid out so far, by number, into an
 * IPrimitivesRenderer. The view variants add page dimensions, which ReportPrintingPaginator
 * applies to printed pages when the source offers them.
 */
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace FTM.Reports
{
    public interface IReportPaginatedSource
    {
        int PagesCount { get; }
        bool IsPaginationCompleted { get; }
        bool IsPaginating { get; }
        void StartPaginationIfNeeded(CancellationToken token);
        void Render(IPrimitivesRenderer renderer, int pageNumber);

        double LayoutProgress { get; }

        event Action<int, IReportPaginatedSource> PagesCountChanged;
        event Action<IReportPaginatedSource, bool> PaginationCompleted;
    }

    public interface IReportPaginatedViewSource : IReportPaginatedSource
    {
        Size GetPageSize(int pageNumber);
    }

    public interface IReportPaginatedViewSourceEx : IReportPaginatedViewSource, IReportPaginatedSource
    {
        Size PageSize { get; }
        double ContentWidth { get; }

        event Action<Size, IReportPaginatedViewSourceEx> PageSizeChanged;
    }
}
