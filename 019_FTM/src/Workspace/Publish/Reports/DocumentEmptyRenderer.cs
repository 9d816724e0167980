/*
 * Renders a document into nothing. One object stands for the renderer, paragraph, table, row and
 * cell, and every builder call either does nothing or returns that same object, so callers can
 * walk a whole document structure without producing output. AddText, AddStyledText and Format
 * return null, so a caller that formats the returned run or paragraph format gets null.
 */
using System;
using FTM.BaseWPF.Reports.Document;

namespace FTM.Workspace.Publish.Reports;

internal class DocumentEmptyRenderer : IContentRendererProvider, IDocumentContentRenderer, IContentRenderer, IDisposable,
    IParagraph, ITable, ITableRow, ITableCell
{
    public IDocumentContentRenderer DetachContentRenderer(DocumentPartID partId, IDocumentRenderContext renderContext)
    {
        return this;
    }

    public void AddPageBreak()
    {
    }

    public void AddAutoIndex()
    {
    }

    public void Dispose()
    {
    }

    public IParagraph AddParagraph()
    {
        return this;
    }

    public void SetStyleId(ParagraphStyleID id)
    {
    }

    public IRunFormat AddText(string text)
    {
        return null;
    }

    public IRunFormat AddStyledText(string text, RunStyleID id)
    {
        return null;
    }

    public void AddTab()
    {
    }

    public void AddField(FieldType field)
    {
    }

    public void AddImage(IImageSource src, double? w, double? h)
    {
    }

    public IParagraphFormat Format => null;

    public void AddIndexedText(string text, IndexOptions options)
    {
    }

    /// <summary>
    /// Holds the column count from the last AddTable call and reports it as both ColumnsCount and
    /// CellsCount, so loops over a row's cells run the expected number of times; CellAtIndex
    /// accepts any index.
    /// </summary>
    private int _lastCellsCount = 0;
    public ITable AddTable(int numCols)
    {
        _lastCellsCount = numCols;
        return this;
    }

    public int ColumnsCount => _lastCellsCount;
    public ITableRow AppendTableHeader()
    {
        return this;
    }

    public ITableRow AppendRow()
    {
        return this;
    }

    public void SetWidth(double w, SizeUnit u)
    {
    }

    public void SetColumnWidths(params TableColumnWidth[] values)
    {
    }

    public void SetIndent(double? indent)
    {
    }

    public void SetCellsPadding(double? left, double? top, double? right, double? bottom)
    {
    }

    public int CellsCount => _lastCellsCount;
    public ITableCell CellAtIndex(int colIdx)
    {
        return this;
    }

    public void SetSpans(int colSpan, int rowSpan)
    {
    }

    public void SetVerticalAlignment(VerticalAlignment val)
    {
    }

    public void SetPadding(double? left, double? top, double? right, double? bottom)
    {
    }

    public void SetBorder(RectSide side, double thickness, string colorStr)
    {
    }
}
