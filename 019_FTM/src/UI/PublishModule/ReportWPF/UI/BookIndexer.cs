/*
 * Contracts for indexing a book while it is generated. An IBookIndexer is told before and after
 * each wrapped report, text item, publication or chart is generated, and it receives a page count
 * for finished publications. It collects table of contents entries through UpdateTOC, with HasToC
 * and IsTOCReady flags and the ToC sequence. IPersistableBookProvider supplies the PersistableBook
 * and raises an event carrying itself when the book changes. IReportWrapper wraps a persisted
 * report or chart, lays it out from a start page number against an indexer, and handles printing
 * and exports.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.TOC;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportWPF.UI
{
    public interface IBookIndexer
    {
        IPersistableBookProvider BookProvider { get; }

        /* report/chart generation */
        void ReportWillGenerate(IReportWrapper wrp);
        void ReportDidGenerate(IReportWrapper wrp);
        void ReportWillGenerate(TextItemReport rep);
        void ReportDidGenerate(TextItemReport rep);
        void ReportWillGenerate(PublicationID id);
        void ReportDidGenerate(PublicationID id, int pagesCount);
        void ChartWillGenerate(MetaChart metaChart);
        void ChartDidGenerate(MetaChart metaChart);

        /* toc */
        bool HasToC { get; }
        bool IsTOCReady { get; }
        IEnumerable<TOCItemPrototype> ToC { get; }
        void UpdateTOC(PublicationID pubId, int pageNum);
    }

    
    public interface IPersistableBookProvider
    {
        PersistableBook PersistableBook { get; }
        event Action<IPersistableBookProvider> PersistableBookChanged;
    }

    /// <summary>
    /// Both PersistableReport and PersistableChart are wrapped in a IReportWrapper.
    /// </summary>
    
    public interface IReportWrapper
    {
        IReportPaginatedViewSource PagesSource { get; }
        ExportFeatures ExportFeatures { get; }

        PublicationID PublicationID { get; }

        void GenerateReportLayout(int startPageNum, IBookIndexer indexer, System.Threading.CancellationToken token);

        void OnPrint(int curPageIdx);
        void OnExportPDF(PostExportAction postAction, Workspace.Publish.Reports.BookIndexer indexer);
        void OnExportImage(PostExportAction postAction, Workspace.Publish.Reports.BookIndexer indexer);
        void OnExportText(PostExportAction postAction);
        void OnExportHtml(PostExportAction postAction);
        void OnExportCsv(PostExportAction postAction);
    }

}
