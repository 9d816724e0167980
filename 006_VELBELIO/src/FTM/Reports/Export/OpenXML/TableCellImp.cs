/*
 * Wraps one Open XML Wordprocessing table cell and gives the report document model a way to fill
 * and format it. Content calls append paragraphs. Formatting calls write into the cell's
 * TableCellProperties, which are created the first time they are needed. Span requests go to the
 * owning TableRowImp, which merges columns and starts vertical merges. Before the row is written,
 * CheckContents adds an empty paragraph to any cell with no paragraph or table.
 */
using FTM.BaseWPF.Reports.Document;
using System;
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML
{
    internal class TableCellImp : ITableCell, IContentRenderer
    {
        #region Variables

        /// <summary>
        /// The owning row; through its table it also gives access to the document part that new
        /// paragraphs need.
        /// </summary>
        private readonly TableRowImp _parent;
        /// <summary>
        /// Column index of this cell within its row, passed back to the row when spans are set.
        /// </summary>
        private readonly int _idx;
        private readonly W.TableCell _cell;
        private bool _isActive = true;

        #endregion Variables

        internal W.TableCellProperties Props
        {
            // Creates and attaches an empty properties element on first access, so setters can
            // assign into it directly.
            get { return _cell.TableCellProperties ?? (_cell.TableCellProperties = new W.TableCellProperties()); }
        }

        internal bool IsActive { get { return _isActive; } }

        #region Constructor

        internal TableCellImp(TableRowImp parent, int idx, W.TableCell cell)
        {
            _parent = parent;
            _idx = idx;
            _cell = cell;
        }

        #endregion Constructor

        #region ITableCell interface

        /// <summary>Adds a paragraph to the end of the cell.</summary>
        /// <returns>The paragraph handler.</returns>
        public IParagraph AddParagraph()
        {
            // The paragraph is appended after any existing content and wrapped with the part of
            // the table that owns this row.
            return new ParagraphImp(_cell.AppendChild<W.Paragraph>(new W.Paragraph()), _parent._parent._part);
        }

        public ITable AddTable(int numCols)
        {
            // Nested tables are not supported in cells and always throw.
            throw new NotSupportedException();
        }

        /// <summary>Sets the column and row spans.</summary>
        /// <param name="colSpan">Number of columns this cell spans.</param>
        /// <param name="rowSpan">Number of rows this cell spans.</param>
        public void SetSpans(int colSpan, int rowSpan)
        {
            // The row does the work: for a column span it widens this cell and removes the cells
            // it covers; for a row span it also tells the table and marks a vertical merge
            // restart.
            _parent.StartSpan(colSpan, rowSpan, _idx);
        }

        #endregion ITableCell interface

        /// <summary>Removes the cell from the row.
        /// Used for extending a spanned cell.</summary>
        internal void RemoveFromRow()
        {
            // Detaches the underlying XML cell so it is left out when the row is written; the
            // handler object itself stays in the row's array.
            _cell?.Remove();
        }

        /// <summary>Sets the cell's width.</summary>
        /// <param name="w">The width.</param>
        /// <param name="u">The width unit.</param>
        internal void SetWidth(double w, SizeUnit u)
        {
            Props.TableCellWidth = OpenXMLUtils.GetTableCellWidth(w, u);
        }

        public void SetVerticalAlignment(VerticalAlignment val)
        {
            // Any value other than Top, Center or Bottom keeps the Top default.
            W.TableVerticalAlignmentValues alignVal = W.TableVerticalAlignmentValues.Top;
            switch (val)
            {
                case VerticalAlignment.Top:
                    alignVal = W.TableVerticalAlignmentValues.Top;
                    break;
                case VerticalAlignment.Center:
                    alignVal = W.TableVerticalAlignmentValues.Center;
                    break;
                case VerticalAlignment.Bottom:
                    alignVal = W.TableVerticalAlignmentValues.Bottom;
                    break;
            }
            Props.TableCellVerticalAlignment = new W.TableCellVerticalAlignment() { Val = alignVal };
        }

        public void SetPadding(double? left, double? top, double? right, double? bottom)
        {
            // Each call replaces the whole margin element, so a side set by an earlier call is
            // lost unless it is passed again; a null side is simply left out.
            var m = new W.TableCellMargin();
            this.Props.TableCellMargin = m;
            if (left.HasValue)
                m.LeftMargin = new W.LeftMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(left.Value) };
            if (top.HasValue)
                m.TopMargin = new W.TopMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(top.Value) };
            if (right.HasValue)
                m.RightMargin = new W.RightMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(right.Value) };
            if (bottom.HasValue)
                m.BottomMargin = new W.BottomMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(bottom.Value) };
        }

        /// <summary>
        /// RectSide is treated as flags: Left | Top sets two single-line borders and leaves borders
        /// set earlier on the other sides unchanged.
        /// </summary>
        public void SetBorder(RectSide side, double thickness, string colorStr)
        {
            // A null color falls back to the hex value 000000.
            if (colorStr == null)
                colorStr = "000000";
            if (Props.TableCellBorders == null)
                Props.TableCellBorders = new W.TableCellBorders();
            if ((side & RectSide.Left) == RectSide.Left)
                Props.TableCellBorders.LeftBorder = new W.LeftBorder() { Val = W.BorderValues.Single, Size = OpenXMLUtils.DXAUintSizeFromDouble(thickness), Color = colorStr };
            if ((side & RectSide.Top) == RectSide.Top)
                Props.TableCellBorders.TopBorder = new W.TopBorder() { Val = W.BorderValues.Single, Size = OpenXMLUtils.DXAUintSizeFromDouble(thickness), Color = colorStr };
            if ((side & RectSide.Right) == RectSide.Right)
                Props.TableCellBorders.RightBorder = new W.RightBorder() { Val = W.BorderValues.Single, Size = OpenXMLUtils.DXAUintSizeFromDouble(thickness), Color = colorStr };
            if ((side & RectSide.Bottom) == RectSide.Bottom)
                Props.TableCellBorders.BottomBorder = new W.BottomBorder() { Val = W.BorderValues.Single, Size = OpenXMLUtils.DXAUintSizeFromDouble(thickness), Color = colorStr };
        }

        /// <summary>Called before writing the table row.
        /// Makes sure there is at least a paragraph inside the cell.
        /// </summary>
        internal void CheckContents()
        {
            bool hasPara = false;

            // A nested table also counts as block content, so a cell holding only a table gets no
            // extra paragraph.
            foreach (var item in _cell.ChildElements)
                if (item is W.Paragraph || item is W.Table)
                {
                    hasPara = true;
                    break;
                }

            // An empty cell gets an empty paragraph, so it always holds block-level content when
            // written.
            if (!hasPara)
                _cell.AppendChild<W.Paragraph>(new W.Paragraph());
        }
    }
}
