/*
 * Serves as the callback sink for BookBuilder. It draws pages into a BaseLayoutExporter and
 * forwards the start, finish and progress notifications to an optional render context.
 */
namespace FTM.UI.PublishModule
{
    using System.Drawing;
    using System.Threading;

    using FTM.BaseWPF.Reports.Document;
    using FTM.Charting.Shared.Gadgets;
    using FTM.Reports;
    using FTM.Reports.Export;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.ReportsWPF;
    using FTM.Workspace.Publish.Charts;
    using FTM.Workspace.Publish.Reports;

    using TaldaTor.Shared.Interfaces;

    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrinting.BrickExporters;
    using DevExpress.XtraReports.UI;

    public sealed class BookBuilderLayoutCallbacks: IBookBuilderCallbacks
    {
        private readonly BaseLayoutExporter _exporter;

        private readonly IDocumentRenderContext _renderCtx;

        internal BookBuilderLayoutCallbacks(BaseLayoutExporter exporter, IDocumentRenderContext renderCtx)
        {
            _exporter = exporter;
            _renderCtx = renderCtx;
        }

        public void DocumentRenderWillStart()
        {
            _renderCtx?.DocumentRenderWillStart();
        }
        public void DocumentRenderDidFinish(bool res)
        {
            _renderCtx?.DocumentRenderDidFinish(res);
        }

        public void DocumentRenderProgressUpdated(double p)
        {
            this._renderCtx?.DocumentRenderProgressUpdated(p);
        }
        /// <summary>
        /// Runs before each report or chart: clears the WinForms bridge and turns RespectTextRect
        /// on only for charts.
        /// </summary>
        public void ReportPaginationWillStart(bool isChart)
        {
            _exporter.WinFormsBridge.Cleanup();
            _exporter.RespectTextRect = isChart;
        }

        /// <summary>
        /// Intentionally empty; table-of-contents page numbers are recorded through the book
        /// indexer.
        /// </summary>
        public void UpdateTOC(PublicationID pubId, int pageNum)
        {
            // do nothing here, it is done otherwise
        }

        /// <summary>
        /// Extras are drawn only when supplied, as they are for placeholder pages; odd-page fillers
        /// pass null and stay blank.
        /// </summary>
        public void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token)
        {
            this._exporter.StartPage(pageSize);
            if (extras != null)
            {
                this._exporter.RenderExtras(pageSize, extras);
            }
            this._exporter.ClosePage();
        }

        public void AddPageFromPaginator(ReportPaginator paginator, int pageIdx, CancellationToken token)
        {
            paginator.Render(this._exporter, pageIdx);
        }
        /// <summary>
        /// A new primitives bridge is created for each chart page and disposed once the page is
        /// drawn.
        /// </summary>
        public void AddPageFromChart(FTM.Charting.Shared.Gadgets.Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token)
        {
            using (var bridge = new ChartRendererPrimitivesBridge(this._exporter, this._exporter.WinFormsBridge))
            {
                bridge.RenderChartPage(page, extras, graphicsUnit);
            }
        }
        /// <summary>
        /// Draws a DevExpress page through its brick exporter inside its own StartPage and
        /// ClosePage pair. Any exception while drawing is swallowed, and a null exporter draws
        /// nothing, so the page is still closed and emitted.
        /// </summary>
        public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, XtraReport report, CancellationToken token)
        {
            DevExCustomGraphics devPrim = new DevExCustomGraphics(_exporter,  report.PrintingSystem);
            System.Windows.Size size = new System.Windows.Size(report.PageSize.Width, report.PageSize.Height);
            _exporter.StartPage(size);
            try
            {
                ((BrickBase) page).NoClip = true;
                var exporter = ExportersFactory.CreateExporter(page);
                var rect = ((BrickBase) page).Rect;
                if (exporter != null)
                {
                    exporter.Draw(devPrim, rect, rect);
                }
            }
            catch
            {
            }
            _exporter.ClosePage();
        }
    }
}
