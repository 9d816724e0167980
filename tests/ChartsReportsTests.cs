using System;
using System.IO;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Export.CSV;
using FTM.Reports.Export.HTML;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Export of a small report (a title, a header row and two person rows) through the report
    /// exporters, the way a report source renders its document.
    /// </summary>
    public class ReportExportTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ftm-export-" + Guid.NewGuid().ToString("N"));

        public ReportExportTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        class SmallReport : IDocumentRenderer, IDocumentRenderContext
        {
            static readonly ParagraphStyleID Body = new ParagraphStyleID("Body");

            public DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container)
            {
                var part = container.CreateNewPart();
                part.SetPageSize(8.5, 11);
                part.SetPageMargins(1, 1, 1, 1);
                part.GetParagraphStyle(Body).SetName("Body");
                using (var title = part.CreateHeader(HeaderFooterType.Even).AddParagraph())
                    title.AddText("Family list");
                return new DocumentPartsInfo(part.ID);
            }

            public void RenderDocument(IContentRendererProvider provider, DocumentPartsInfo partsInfo, IDocumentRenderContext renderContext)
            {
                using (var renderer = provider.DetachContentRenderer(partsInfo.SinglePartID, renderContext))
                using (var table = renderer.AddTable(2))
                {
                    table.SetWidth(100, SizeUnit.Percent);
                    table.SetColumnWidths(TableColumnWidth.FromStar(2), TableColumnWidth.FromStar(1));
                    using (var header = table.AppendTableHeader())
                    {
                        header.CellAtIndex(0).AddParagraphText("Name", Body);
                        header.CellAtIndex(1).AddParagraphText("Born", Body);
                    }
                    foreach (var person in new[] { new[] { "John \"Jack\" Smith", "1850" }, new[] { "Mary Brown", "1852" } })
                    {
                        using (var row = table.AppendRow())
                        {
                            row.CellAtIndex(0).AddParagraphText(person[0], Body);
                            row.CellAtIndex(1).AddParagraphText(person[1], Body);
                        }
                    }
                }
            }

            public CancellationToken Token => CancellationToken.None;
            public void DocumentRenderWillStart() { }
            public void DocumentRenderDidFinish(bool succeeded) { }
            public void DocumentRenderProgressUpdated(double progress) { }
        }

        [Fact]
        public void CsvExportWritesOneLinePerRowWithQuotedCells()
        {
            var path = Path.Combine(_dir, "list.csv");
            File.WriteAllText(path, new string('x', 500));
            var report = new SmallReport();

            Assert.True(CSVExporter.WriteToFile(path, ",", report, report));

            Assert.Equal("\"Name\",\"Born\",\n\"John \"\"Jack\"\" Smith\",\"1850\",\n\"Mary Brown\",\"1852\",\n", File.ReadAllText(path));
        }

        [Fact]
        public void CsvCellWithTwoParagraphsIsOneQuotedValue()
        {
            var cell = new CellImp();
            cell.AddParagraph().AddText("Born 1850");
            cell.AddParagraph().AddText(" in Leeds");
            var line = new System.Text.StringBuilder();

            cell.Write(line, ",");

            Assert.Equal("\"Born 1850 in Leeds\"", line.ToString());
        }

        [Fact]
        public void HtmlExportWritesCssLengthsWithAPointUnderACommaCulture()
        {
            var path = Path.Combine(_dir, "list.html");
            var report = new SmallReport();
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.True(HTMLExporter.WriteToFile(new HTMLExporter.Options { Path = path, Title = "Smith" }, report, report));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains("<th style=\" width:416.0px;\">", File.ReadAllText(path));
        }

        [Fact]
        public void HtmlExportWritesTitleAndTableCells()
        {
            var path = Path.Combine(_dir, "list.html");
            var report = new SmallReport();

            Assert.True(HTMLExporter.WriteToFile(new HTMLExporter.Options { Path = path, Title = "Smith & Brown" }, report, report));

            var html = File.ReadAllText(path);
            Assert.Contains("<title>Smith &amp; Brown</title>", html);
            Assert.Contains("Family list", html);
            int name = html.IndexOf(">Name<"), john = html.IndexOf(">John &quot;Jack&quot; Smith<"), mary = html.IndexOf(">Mary Brown<");
            Assert.True(name > 0 && john > name && mary > john, html);
            Assert.Contains(">1852<", html);
            // Star widths 2:1 share the 624 px content width (8.5 in page less two 1 in margins).
            Assert.Contains("<th style=\" width:416.0px;\">", html);
            Assert.Contains("<td style=\" width:208.0px;\">", html);
            Assert.EndsWith("</html>", html);
        }
    }
}
