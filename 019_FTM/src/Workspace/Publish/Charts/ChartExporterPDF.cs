/*
 * Exports a chart to PDF, either with each chart page on its own PDF page or with all pages
 * stacked on one tall page. The constructor builds the document info: page count, title, author
 * taken from the submitter settings, and page size converted from the pages' inch sizes to points.
 * ShowUI asks for an output path, then renders through a primitives bridge onto the exporter.
 * After the exporter has been disposed, it opens the written file. It returns without rendering if
 * no path is chosen.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Reports.Export;
using FTM.Reports.Export.PDF;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;
using System;
using System.Drawing;
using System.Windows;

namespace FTM.Workspace.Publish.Charts
{
    public class ChartExporterPDF : IDisposable
    {
        private readonly bool _onePage;
        private PdfExporter.DocInfo _info;
        private PublishMetaChart _chart;
        /// <summary>
        /// Points per inch, the factor that turns chart page sizes in inches into PDF page sizes.
        /// </summary>
        const double kScalePageToContext = 72.0;

        public ChartExporterPDF(PublishMetaChart chart, bool onePage)
        {
            this._chart = chart;
            _onePage = onePage;
            PreparerInfo submitter = new PreparerInfo((chart.ChartOptions.IDataService as FTM.Data.DataManager).Settings.SubmitterInfo);
            _info = new PdfExporter.DocInfo()
            {
                PagesCount = _onePage ? 1 : chart.Tome.Count,
                Title = chart.ChartOptions.ChartTitle,
                Author = submitter.Name,
                Application = GlobalStrings.ProductName,
            };

            
            // With no pages, PageSize is left unset.
            if (chart.Tome.Count > 0)
            {
                double scaleToCtx = kScalePageToContext;

                if (_onePage)
                {
                    float w = 0;
                    float h = 0;

                    // One-page mode stacks the pages vertically: the width is that of the widest
                    // page and the height is the sum of all heights. For example, pages of 8.5x11
                    // and 8x11 inches give 8.5x22 inches, which is 612x1584 points.
                    for (int i = 0; i < chart.Tome.Count; i++)
                    {
                        w = Math.Max(w, chart.Tome[i].Size.Width);
                        h += chart.Tome[i].Size.Height;
                    }
                    _info.PageSize = new System.Windows.Size(scaleToCtx * w, scaleToCtx * h);
                }
                else 
                {
                    // Multi-page mode applies the first page's size to the whole document.
                    SizeF inchPageSize = chart.Tome[0].Size;
                    _info.PageSize = new System.Windows.Size(scaleToCtx * inchPageSize.Width, scaleToCtx * inchPageSize.Height);

                }
            }
        }

        public void Dispose()
        {
        }

        public void ShowUI()
        {
            PdfExporter exporter = PdfExporter.CreateExporterConfigured(this._info, () => ReportWrapper.AskReportPathPDF(this._info.Title));
            // A null exporter, or a path selection that does not return true, ends the export
            // before anything is written.
            if (exporter?.SelectOutputPath() != true)
                return;

            using (exporter)
            {
                exporter.RespectTextRect = true;
                using (ChartRendererPrimitivesBridge renderBridge = new ChartRendererPrimitivesBridge(exporter, exporter.WinFormsBridge))
                {
                    if (_onePage)
                    {
                        RectangleF drawingArea = _chart.CalculateFullDrawingArea();
                        // An empty drawing area ends the export inside the using block, so nothing
                        // is rendered and no file is opened.
                        if (drawingArea.Width == 0 || drawingArea.Height == 0)
                            return;

                        renderBridge.RenderChartOnePage(_chart, drawingArea);
                    }
                    else
                    {
                        for (int pageIdx = _info.PagesCount, currentPage = 0; currentPage < pageIdx; ++currentPage)
                        {
                            // Only pages the exporter accepts at that index are rendered; the
                            // others are skipped.
                            if (exporter.CanExportPageAtIndex(currentPage))
                                renderBridge.RenderChartPage(_chart.Tome[currentPage], null, _chart.ChartOptions.GraphicsUnit);
                        }
                    }
                }
            }

            // This runs after the using blocks have disposed the bridge and the exporter.
            ReportWrapper.TryOpenDocAtPath(exporter.Path);
        }
    }
}
