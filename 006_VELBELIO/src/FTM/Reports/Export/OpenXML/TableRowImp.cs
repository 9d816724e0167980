using FTM.BaseWPF.Reports.Document;
using System;
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML
{
    /// <summary>
    /// Builds one Word table row. _cells has one slot per grid column, but a slot gets a handler
    /// only where a cell starts. Columns covered by a span from a row above keep a null slot.
    /// </summary>
    internal class TableRowImp : OpenXmlElementContainer<W.TableRow>, ITableRow
    {
        #region Variables

        private bool _isHeader;

        #endregion Variables

        #region Properties

        /// <summary>Table handler.</summary>
        internal TableImp _parent;

        /// <summary>Column handlers.</summary>
        internal TableCellImp[] _cells;

        /// <summary>
        /// Reading this property creates and attaches an empty TableRowProperties if there is none,
        /// so even a read changes the row element.
        /// </summary>
        internal W.TableRowProperties Props
        {
            get { return Element.TableRowProperties ?? (Element.TableRowProperties = new W.TableRowProperties()); }
        }

        /// <summary>
        /// This is the table's column count, not the number of W.TableCell elements. That number is
        /// smaller when cells span columns.
        /// </summary>
        public int CellsCount
        {
            get { return _parent.ColumnsCount; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>Constructor.</summary>
        /// <param name="parent">Table.</param>
        /// <param name="numCols">Number of columns in the row.</param>
        public TableRowImp(TableImp parent, int numCols, bool isHeader)
            : this(parent, numCols, isHeader, null, null)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="parent">Table.</param>
        /// <param name="numCols">Number of columns in the row.</param>
        /// <param name="rowSpans">Vertical spans of the previous row's cells, extending to this one.</param>
        /// <param name="colSpans">Horizontal spans of the corresponding cells in the previous row.</param>
        public TableRowImp(TableImp parent, int numCols, int[] rowSpans, int[] colSpans)
            : this(parent, numCols, false, rowSpans, colSpans)
        {
        }

        /// <summary>
        /// rowSpans is changed in place: each covered column's remaining count goes down by one.
        /// The same array therefore carries span state into the next row built from it.
        /// </summary>
        private TableRowImp(TableImp parent, int numCols, bool isHeader, int[] rowSpans, int[] colSpans)
            : base(parent.Writer, new W.TableRow())
        {
            // Parent.
            this._parent = parent;

            // Column handlers.
            this._cells = new TableCellImp[numCols];

            this._isHeader = isHeader;

            // Column handlers + cells + column sizes.
            int colspanLeft = 0;
            // colspanLeft counts the columns left in the current horizontal run of covered
            // columns. A new cell starts only when the count reaches zero.
            for (int c = 0; c < numCols; ++c)
            {
                // See if we are creating a new cell here.
                bool makeCell = false;
                W.VerticalMerge vMerge = null;
                int cellWidthInDxa = this._parent._colIntWidths[c];
                // A positive count means a cell from an earlier row still covers column c.
                if (rowSpans != null && rowSpans[c] > 0)
                {
                    // Extending a cell from the previous row.
                    rowSpans[c]--;
                    // Example: colSpans[c] = 3 starts a cell at c with colspanLeft 3. Columns c+1
                    // and c+2 count it down to 1 with no cell. A still-covered c+3 reaches 0 and
                    // starts the next cell.
                    if (colspanLeft > 0)
                        colspanLeft--;  // Skip columns occupied by colSpan.
                    if (colspanLeft <= 0)
                    {
                        // Time to start another cell.
                        makeCell = true;
                        // A null colSpans makes every covered column its own one-column cell.
                        colspanLeft = colSpans != null ? colSpans[c] : 1;
                        vMerge = new W.VerticalMerge() { Val = W.MergedCellValues.Continue };
                        // Adding up the widths of all columns spanned by this cell.
                        for (int i = 1; i < colspanLeft && c + i < numCols; ++i)
                            cellWidthInDxa += this._parent._colIntWidths[c + i];
                    }
                }
                else
                {
                    // Starting a cell.
                    colspanLeft = 0;
                    makeCell = true;
                }

                if (makeCell)
                {
                    // Create the cell.
                    var cell = this.Element.AppendChild<W.TableCell>(new W.TableCell());
                    // Add a handler for it.
                    var ch = new TableCellImp(this, c, cell);
                    // Store it where the column can see it.
                    _cells[c] = ch;

                    // Set any properties.
                    if (vMerge != null)
                        ch.Props.VerticalMerge = vMerge;
                    // GridSpan is written only for two or more columns. Single-column cells carry
                    // none.
                    if (colspanLeft >= 2)
                        ch.Props.GridSpan = new W.GridSpan() { Val = colspanLeft };

                    // The width is always written in dxa, twentieths of a point.
                    ch.Props.TableCellWidth = new W.TableCellWidth() { Type = W.TableWidthUnitValues.Dxa, Width = cellWidthInDxa.ToString() };
                }
            }

            // The TableHeader flag makes Word repeat this row at the top of each page the table
            // runs onto.
            if (_isHeader)
                this.Props.AppendChild<W.TableHeader>(new W.TableHeader() { Val = W.OnOffOnlyValues.On });
        }
        #endregion Constructor

        #region ITableRow interface

        /// <summary>Retrieves the specified cell handler.</summary>
        /// <param name="colIdx">Cell index.</param>
        /// <returns>The handler.</returns>
        public ITableCell CellAtIndex(int colIdx)
        {
            // Returns null for a column that has no cell of its own in this row. An index at or
            // past the column count throws.
            return _cells[colIdx];
        }

        #endregion ITableRow interface

        #region OpenXmlElementContainer overrides

        /// <summary>
        /// Every cell must get at least one paragraph before the row is written, because Word
        /// requires block content in each table cell.
        /// </summary>
        protected override void WriteChildren()
        {
            foreach (var ch in _cells)
                ch?.CheckContents();
            base.WriteChildren();
        }

        #endregion OpenXmlElementContainer overrides

        /// <summary>
        /// Applies spans starting at colIdx. A row span above 1 is first reported to the table,
        /// which uses it when it builds the following rows.
        /// </summary>
        internal void StartSpan(int colSpan, int rowSpan, int colIdx)
        {
            // If this is a row-spanning cell, notify the parent about the cell's presence.
            if (rowSpan > 1)
                _parent.StartSpan(colSpan, rowSpan, colIdx);

            // Extend the handler for the first column of this cell to span the given number of columns;
            // remove the handlers for the remaining columns.
            int lastSpannedColIdx = colIdx + colSpan;
            // The loop stops at the row's end even when colIdx + colSpan runs past it.
            for (int c = colIdx; c < _cells.Length && c < lastSpannedColIdx; ++c)    // _cells.Length may be smaller than lasySpannedColIdx.
            {
                var ch = _cells[c];
                var props = ch.Props;

                if (colSpan > 1)
                {
                    if (c == colIdx)
                    {
                        props.GridSpan = new W.GridSpan() { Val = colSpan };
                        // Combine column widths.
                        int cellWidthInDxa = 0;
                        for (int i = 0; i < colSpan && c + i < _cells.Length; ++i)
                            cellWidthInDxa += this._parent._colIntWidths[c + i];

                        props.TableCellWidth?.Remove();
                        props.TableCellWidth = new W.TableCellWidth() { Type = W.TableWidthUnitValues.Dxa, Width = cellWidthInDxa.ToString() };
                    }
                    else
                        ch.RemoveFromRow();  // So it won't be written out later.
                }

                // This is set on every column in the range, including the ones whose elements were
                // just removed.
                if (rowSpan > 1)
                    props.VerticalMerge = new W.VerticalMerge() { Val = c == colIdx ? W.MergedCellValues.Restart : W.MergedCellValues.Continue };
            }
        }
    }
}
