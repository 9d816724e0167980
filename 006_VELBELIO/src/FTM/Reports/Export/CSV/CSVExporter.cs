/*
 * Turns a rendered report into CSV text. WriteToFile has the renderer set up its document parts on
 * a single CSVDocPart, renders into a CSVExporter, and then writes the collected rows to the file.
 * Each paragraph or table the renderer adds produces rows, which TableImp.AppendRow registers with
 * the exporter in creation order; cells keep their paragraphs until Flush. Styles, formats, page
 * setup, headers and footers are accepted but produce no output. Each row is written as quoted
 * fields, each followed by the separator, and is padded so every line has as many fields as the
 * widest row.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Export.HTML;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FTM.Reports.Export.CSV
{
    public class CSVExporter : IContentRendererProvider, IDocumentContentRenderer, IDisposable
    {
        /// <summary>
        /// Rows from every table, in the order AppendRow created them; null until the first row is
        /// added, so Flush then writes nothing.
        /// </summary>
        List<RowImp> _rows;
        /// <summary>
        /// Widest row seen so far, which Flush uses to pad every line to the same field count.
        /// </summary>
        int _maxColCount;
        string _separator;

        /// <summary>
        /// Returns true once the file holds the CSV text and false on an IOException; other
        /// exceptions propagate to the caller. The file is opened only after rendering has
        /// finished, so text added to cells during rendering is already present when the rows are
        /// written.
        /// </summary>
        public static bool WriteToFile(string path, string separator, IDocumentRenderer renderer, IDocumentRenderContext context)
        {
            try
            {
                var docPart = new CSVDocPart(path);
                // The factory ignores which part is requested and always hands back the same
                // CSVDocPart, so every part shares one set of styles, headers and footers.
                DocumentPartsContainer container = new DocumentPartsContainer(delegate
                {
                    return docPart;
                });
                DocumentPartsInfo info = renderer.SetupDocumentParts(container);
                CSVExporter exporter = new CSVExporter(separator);
                renderer.RenderDocument(exporter, info, context);

                // OpenOrCreate keeps the existing bytes, so SetLength(0) is what empties an older,
                // longer file before the new text is written.
                using (var stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    stream.SetLength(0);
                    exporter.Flush(stream);
                }

                return true;
            }
            catch (IOException)
            {
            }
            return false;
        }

        private CSVExporter(string separator)
        {
            _separator = separator;
        }
        #region IDisposable
        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Called by TableImp.AppendRow as each row is created. Example: rows of 2, 5 and 3 cells
        /// leave _maxColCount at 5.
        /// </summary>
        internal void AddRow(RowImp row)
        {
            if (_rows == null)
            {
                _rows = new List<RowImp>();
            }
            _rows.Add(row);
            _maxColCount = Math.Max(row.CellsCount, _maxColCount);
        }

        /// <summary>
        /// Writes rows in the order they were added, each padded to _maxColCount fields.
        /// </summary>
        void Flush(System.IO.Stream stream)
        {
            if (_rows != null)
            {
                foreach (RowImp item in _rows)
                {
                    item.Write(stream, _maxColCount, _separator);
                }
            }
        }


        #region IDocumentContentRenderer
        /// <summary>
        /// Returns the same exporter for every part, so all parts collect their rows into one list.
        /// </summary>
        public IDocumentContentRenderer DetachContentRenderer(DocumentPartID partId, IDocumentRenderContext renderContext)
        {
            return this;
        }
        #endregion


        #region IContentRendererProvider

        public void AddAutoIndex()
        {
        }

        #endregion



        #region IContentRenderer

        /// <summary>
        /// A bare paragraph becomes a one-cell row of a new single-column table. The row is
        /// registered immediately, so the paragraph keeps its place among table rows.
        /// </summary>
        public IParagraph AddParagraph()
        {
            TableImp t = new TableImp(1, this);
            ITableRow row = t.AppendRow();
            return row.CellAtIndex(0).AddParagraph();
            // pure paragraph should be enclosed in a table for the CSV export
        }

        public ITable AddTable(int numCols)
        {
            // Only records the column count; rows reach the exporter when AppendRow is called on
            // the returned table.
            TableImp t = new TableImp(numCols, this);
            return t;
        }

        public void AddPageBreak()
        {
        }

        #endregion
    }
    /// <summary>
    /// Document part that accepts styling and page layout requests without effect. Each style and
    /// header or footer kind is created once and then returned for every id or type.
    /// </summary>
    class CSVDocPart : DocumentPartBase
    {
        //one instance of fake for all requests
        private ParagraphStyleImp _parStyleFake;
        private RunStyleImp _runStyleFake;
        private HeaderImp _headerFake;
        private FooterImp _footerFake;

        internal CSVDocPart(string path): base(DocumentPartID.MainPart)
        {
        }

        protected override IParagraphStyle CreateParagraphStyle(ParagraphStyleID id)
        {
            if (_parStyleFake == null)
            {
                _parStyleFake = new ParagraphStyleImp();
            }
            return _parStyleFake;
        }

        protected override IRunStyle CreateRunStyle(RunStyleID id)
        {
            if (_runStyleFake == null)
            {
                _runStyleFake = new RunStyleImp();
            }
            return _runStyleFake;
        }

        public override IHeader CreateHeader(HeaderFooterType type)
        {
            if (_headerFake == null)
            {
                _headerFake = new HeaderImp();
            }
            return _headerFake;
        }

        public override IFooter CreateFooter(HeaderFooterType type)
        {
            if (_footerFake == null)
            {
                _footerFake = new FooterImp();
            }
            return _footerFake;
        }

        public override void SetColumns(short count, double spacing)
        {
        }

        public override void SetPageSize(double w, double h)
        {
        }

        public override void SetPageMargins(double left, double top, double right, double bottom)
        {
        }

        public override void SetHeaderFooterMargins(double? header, double? footer)
        {
        }
    }


    class ParagraphStyleImp : IParagraphStyle
    {
        //serve one instance and never change it
        ParagraphFormatImp _parFormat;
        RunFormatImp _runFormat;

        #region IParagraphStyle
        /// <summary>
        /// Created on first access and reused for every later call.
        /// </summary>
        public IParagraphFormat ParagraphFormat => _parFormat != null ? _parFormat : _parFormat = new ParagraphFormatImp();
        #endregion

        #region IStyleBase
        public IRunFormat RunFormat => _runFormat != null ? _runFormat : _runFormat = new RunFormatImp();

        public void SetBasedOn(ParagraphStyleID styleId)
        {
        }

        public void SetDefault()
        {
        }

        public void SetName(string name)
        {
        }

        #endregion
    }
    class RunStyleImp : IRunStyle
    {
        //serve one instance and never change it
        RunFormatImp _runFormat;

        #region IRunStyle
        public IRunFormat RunFormat => _runFormat != null ? _runFormat : _runFormat = new RunFormatImp();
        #endregion

        #region IStyleBase
        public void SetBasedOn(RunStyleID id)
        {
        }

        public void SetDefault()
        {
        }

        public void SetName(string name)
        {
        }

        #endregion
    }
    class ParagraphFormatImp : IParagraphFormat
    {
        #region IParagraphFormat

        public void SetBackgroundColor(string hexColor)
        {
        }

        public void SetBorders(double? left, double? top, double? right, double? bottom)
        {
        }

        public void SetContentsLevel(ContentsLevel? level)
        {
        }

        public void SetDontSplitLines(bool? flag)
        {
        }

        public void SetKeepWithNextParagraph(bool? doKeep)
        {
        }

        public void SetMargins(double? top, double? bottom)
        {
        }

        public void SetIndentation(double? start, double? end, double? firstLine)
        {
        }

        public void SetTabStops(params double[] spacings)
        {
        }

        public void SetTextAlignment(HorizontalAlignment? val)
        {
        }

        public void SetVerticalAlignment(VerticalAlignment? val)
        {
        }

        #endregion
    }
    class RunFormatImp : IRunFormat
    {
        #region IRunFormat

        public void SetBold(bool? flag)
        {
        }

        public void SetItalic(bool? flag)
        {
        }

        public void SetUnderline(bool? flag)
        {
        }

        public void SetFontColor(string hexColor)
        {
        }

        public void SetFontName(string name)
        {
        }

        public void SetFontPosition(FontPosition? pos)
        {
        }

        public void SetFontSize(double? points)
        {
        }

        public void SetSmallCaps(bool? flag)
        {
        }

        #endregion
    }
    /// <summary>
    /// AddParagraph returns a new ParagraphImp that nothing else references, so header text never
    /// reaches the CSV output.
    /// </summary>
    class HeaderImp : IHeader
    {
        public IParagraph AddParagraph()
        {
            return new ParagraphImp();
        }

        /// <summary>
        /// Tables are not placed in a header or footer.
        /// </summary>
        public ITable AddTable(int numCols)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Like HeaderImp, footer paragraphs are not attached to any row and are not written.
    /// </summary>
    class FooterImp : IFooter
    {
        public IParagraph AddParagraph()
        {
            return new ParagraphImp();
        }

        /// <summary>
        /// Tables are not placed in a header or footer.
        /// </summary>
        public ITable AddTable(int numCols)
        {
            throw new System.NotSupportedException();
        }
    }
    class ParagraphImp : IParagraph
    {
        ParagraphFormatImp _parFmtFake;
        RunFormatImp _runFmtFake;
        /// <summary>
        /// Accumulates every text piece added; it stays null until the first AddText call.
        /// </summary>
        string _text;

        internal string Text => _text;

        #region IParagraph
        public IParagraphFormat Format => _parFmtFake != null ? _parFmtFake : _parFmtFake = new ParagraphFormatImp();
        #endregion



        #region IDisposable
        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Writes nothing for null or empty text, which leaves an empty field. Otherwise embedded
        /// quotes are doubled and the value is wrapped in quotes. Example: He said "hi" becomes "He
        /// said ""hi""".
        /// </summary>
        internal void Write(StringBuilder builder, string separator)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return;
            }
            var quotedString = _text.Replace("\"", "\"\"");
            builder.Append("\"");
            builder.Append(quotedString);
            builder.Append("\"");
        }

        public IRunFormat AddText(string text)
        {
            // String concatenation treats a null _text as empty, so the first call needs no
            // initialisation.
            _text += text;
            return _runFmtFake != null ? _runFmtFake : _runFmtFake = new RunFormatImp();
        }

        /// <summary>
        /// The style id is ignored; the text is appended exactly as AddText would append it.
        /// </summary>
        public IRunFormat AddStyledText(string text, RunStyleID id)
        {
            AddText(text);
            return _runFmtFake != null ? _runFmtFake : _runFmtFake = new RunFormatImp();
        }

        public void SetStyleId(ParagraphStyleID id)
        {
        }

        public void AddTab()
        {
        }

        public void AddField(FieldType field)
        {
        }

        /// <summary>
        /// Images, fields, tabs and indexed text add nothing to the text and are therefore absent
        /// from the CSV.
        /// </summary>
        public void AddImage(IImageSource src, double? w, double? h)
        {
        }

        public void AddIndexedText(string text, IndexOptions options)
        {
        }


    }
    class TableImp : ITable
    {
        CSVExporter _host;
        public int ColumnsCount
        {
            get;
        }

        internal TableImp(int columnsCount, CSVExporter host)
        {
            ColumnsCount = columnsCount;
            _host = host;
        }

        #region ITable

        public void Dispose()
        {
        }

        /// <summary>
        /// The row is added to the exporter as soon as it is created, so cells filled later still
        /// appear in it at Flush time.
        /// </summary>
        public ITableRow AppendRow()
        {
            RowImp ret = new RowImp(ColumnsCount);
            _host.AddRow(ret);
            return ret;

        }

        /// <summary>
        /// Header rows are treated as ordinary rows and keep their creation position.
        /// </summary>
        public ITableRow AppendTableHeader()
        {
            return AppendRow();
        }

        public void SetCellsPadding(double? left, double? top, double? right, double? bottom)
        {
        }

        public void SetColumnWidths(params TableColumnWidth[] values)
        {
        }

        public void SetWidth(double w, SizeUnit u)
        {
        }

        public void SetIndent(double? indent)
        {
        }

        #endregion
    }
    class RowImp : ITableRow
    {
        CellImp[] _cells;

        #region ITableRow
        public void Dispose()
        {
        }

        /// <summary>
        /// Indexes the array directly; an index outside 0 to CellsCount-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ITableCell CellAtIndex(int colIdx)
        {
            return _cells[colIdx];
        }
        #endregion

        public int CellsCount => _cells.Length;

        internal RowImp(int columnsCount)
        {
            _cells = new CellImp[columnsCount];
            for (int i = 0; i < columnsCount; ++i)
            {
                _cells[i] = new CellImp();
            }
        }

        /// <summary>
        /// Builds the line in the builder that StreamDump exposes for the stream. Example: cells a
        /// and b, separator ",", maxColCount 4 give "a","b",,, followed by a newline; each cell
        /// adds one separator and the loop adds the missing two.
        /// </summary>
        internal void Write(System.IO.Stream stream, int maxColCount, string separator)
        {
            using (var stringBuilderStreamer = new BaseElementImp.StreamDump(stream))
            {
                StringBuilder builder = stringBuilderStreamer.Builder;
                int cnt = 0;
                foreach (var cell in _cells)
                {
                    cell.Write(builder, separator);
                    builder.Append(separator);
                    ++cnt;
                }
                while (cnt < maxColCount)
                {
                    builder.Append(separator);
                    ++cnt;
                }
                // Lines always end in a bare "\n", whatever the platform.
                builder.Append("\n");
            }
        }

    }
    class CellImp : ITableCell
    {
        List<ParagraphImp> _paragraphs;

        /// <summary>
        /// A cell with no paragraphs writes nothing, so its field is empty.
        /// </summary>
        internal void Write(StringBuilder builder, string separator)
        {
            if (_paragraphs != null)
            {
                // Several paragraphs are joined into one quoted value, with nothing between them.
                ParagraphImp joined = new ParagraphImp();
                foreach (ParagraphImp item in _paragraphs)
                {
                    joined.AddText(item.Text);
                }
                joined.Write(builder, separator);
            }
        }

        #region ITableCell
        public IParagraph AddParagraph()
        {
            ParagraphImp ret = new ParagraphImp();
            if (_paragraphs == null)
            {
                _paragraphs = new List<ParagraphImp>();
            }
            _paragraphs.Add(ret);
            return ret;
        }

        /// <summary>
        /// Nested tables cannot be flattened into a single field.
        /// </summary>
        public ITable AddTable(int numCols)
        {
            throw new NotSupportedException();
        }

        public void SetSpans(int colSpan, int rowSpan)
        {
        }

        public void SetBorder(RectSide side, double thickness, string colorStr)
        {
        }

        public void SetPadding(double? left, double? top, double? right, double? bottom)
        {
        }

        public void SetVerticalAlignment(VerticalAlignment val)
        {
        }
        #endregion
    }
}
