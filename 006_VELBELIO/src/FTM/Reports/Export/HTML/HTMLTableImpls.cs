/*
 * Writes report tables as HTML table elements on the shared stream. A TableImp opens its tag when
 * the first row is appended, and each row creates one cell per column. A row writes itself when
 * disposed, and the table writes the rest of its markup when disposed, so rows must be disposed in
 * order before the table. Column widths and pending row spans carry from the table into the rows
 * created after them.
 */
using System.IO;
using FTM.BaseWPF.Reports.Document;


namespace FTM.Reports.Export.HTML
{
    internal class TableImp : BaseElementImp, ITable
    {
    	internal Stream _stream;
    	internal HTMLDocPart _part;
		
		internal string[] _colWidths;
		/// <summary>
		/// Stays -1 until SetWidth is called; factor columns then have no width to share.
		/// </summary>
		double _tblWidth = -1;
		
		/// <summary>
		/// Per column, the number of further rows still covered by a span started above; null when
		/// no span is pending.
		/// </summary>
		internal int[] _rowSpans;
	
// --- BaseElementImp ---
        public override string Tag { get { return "table"; } }
         
// --- IBaseElement ---		
		public TableImp (Stream stream, int numCols, HTMLDocPart part)
		{
			_stream = stream;
			_part = part;
			ColumnsCount = numCols;
		}

// --- ITableFormat ---
		public int ColumnsCount { get; }
		
		public void Dispose()
		{
			Write (_stream);
		}

		public ITableRow AppendTableHeader()
		{
			WriteOpenTagIfNeeded (_stream);
			return new TableRowImp (this, ColumnsCount, true);
		}
		
		public ITableRow AppendRow()
		{
			WriteOpenTagIfNeeded (_stream);
			TableRowImp row = new TableRowImp (this, ColumnsCount, false);
			
			// Hides cells covered by spans from earlier rows; once no span reaches past this row
			// the array is dropped.
			if (_rowSpans != null && row.ConsumeRowSpans (_rowSpans))
				_rowSpans = null;
			
			return row;
		}

		public void SetWidth (double w, SizeUnit u)
        {
			// Percentages are resolved against the page content width, e.g. 50% of 624 gives 312;
			// the pixel value is kept for SetColumnWidths.
			_tblWidth = (u == SizeUnit.Points) ? w : _part.ContentWidth * w / 100;				
			AddStyleAttribute ("width", HTMLExporter.StringFromSize (_tblWidth));
        }
        
        
        /// <summary>
        /// Fixed columns keep their value; factor columns split the remaining table width in
        /// proportion. E.g. a table of 600 with columns fixed 100, factor 1 and factor 3 gives 100,
        /// 125 and 375. Needs SetWidth first and at least ColumnsCount values; without a table
        /// width the factor columns get 0.
        /// </summary>
        public void SetColumnWidths (params TableColumnWidth[] values)
        {
			double widthLimit = _tblWidth;
			
			double fixedWidth = 0;
			double factorsSum = 0;
			foreach (TableColumnWidth v in values)
			{
				if (v.WidthStyle == TableColumnWidth.Style.Factor)
					factorsSum += v.Val;
				else
					fixedWidth += v.Val;
			}
			
			double flexWidth = widthLimit - fixedWidth;
			if (flexWidth < 0)
				flexWidth = 0;
			
			_colWidths = new string [ColumnsCount];
			
			for (int i = 0; i < ColumnsCount; i++)
			{
				string colWidth = HTMLExporter.StringFromSize (
					values[i].WidthStyle == TableColumnWidth.Style.Factor
					? values[i].Val * flexWidth / factorsSum
					: values[i].Val);

				_colWidths[i] = colWidth;
			}
        }
        
        
		public void SetIndent (double? indent)
        {
        	// Null, zero or negative indents add no margin.
        	if (indent == null || indent.Value <= 0)
        		return;
	        AddStyleAttribute ("margin-left", HTMLExporter.StringFromSize (indent.Value));
        }


		public void SetCellsPadding (double? left, double? top, double? right, double? bottom)
        {
        }
        
// --- Internals ---
		internal void StartSpan (int colSpan, int rowSpan, int colIdx)
		{
			if (_rowSpans == null)
				_rowSpans = new int [ColumnsCount];
			
			// Clipped at the last column, e.g. colSpan 2 and rowSpan 3 at column 1 set columns 1
			// and 2 to 2 further rows.
			for (int i = colIdx; i < colIdx + colSpan && i < ColumnsCount; i++)
				_rowSpans[i] = rowSpan - 1;
		}
    }

    internal class TableRowImp : BaseElementImp, ITableRow
    {
    	internal TableImp _parent;
    	internal TableCellImp[] _cells;
    	internal bool _isHeader;
		
// --- BaseElementImp ---
        public override string Tag { get { return "tr"; } }
         
// --- IBaseElement ---		
		public TableRowImp (TableImp parent, int numCols, bool isHeader)
		{
			_parent = parent;
			
			_cells = new TableCellImp[numCols];
			_isHeader = isHeader;
			
			// Read when the row is created, so SetColumnWidths affects only rows appended
			// afterwards.
			string[] colWidths = _parent._colWidths;
			for (int i = 0; i < numCols; i++)
			{
				TableCellImp newCell = new TableCellImp (this, i, colWidths == null ? null : colWidths[i]);
				_cells[i] = newCell;
			}
		}
	
// --- ITableRow ---
		public int CellsCount { get { return _parent.ColumnsCount; } }
		
		public void Dispose()
		{
        	foreach (var cell in _cells)
        	{
        		// Cells covered by a span from above are not actual and are left out of the
        		// markup.
        		if (cell.IsActual)
					AddChild (cell);
        	}

			Write (_parent._stream);
			
			_parent._stream.WriteByte ((byte)'\n');
		}

		public ITableCell CellAtIndex (int colIdx)
		{
			return _cells[colIdx];
		}

		internal void StartSpan (int colSpan, int rowSpan, int colIdx)
		{
			_parent.StartSpan (colSpan, rowSpan, colIdx);
		}
		
		/// <summary>
		/// Hides this row's cell in each column with a pending span and counts that span down, e.g.
		/// 2 becomes 1 and returns false, then on the next row 1 becomes 0 and returns true. True
		/// means no column is covered beyond this row.
		/// </summary>
		internal bool ConsumeRowSpans (int[] rowSpans)
		{
			bool hasActualSpans = false;
			for (int i = 0; i < rowSpans.Length; i++)
			{
				if (rowSpans[i] > 0)
				{
					_cells[i].IsActual = false;
					--rowSpans[i];
					
					if (rowSpans[i] >= 1)
						hasActualSpans = true;
				}
			}
			
			return !hasActualSpans;
		}
    }
}
