/*
 * Builds a Word table and streams it through an XmlWriter. Table properties and the column grid
 * are collected on the in-memory W.Table first, then written out and detached when the table start
 * is written. After that, rows are produced as TableRowImp objects. SetWidth fixes an absolute
 * width in dxa, which SetColumnWidths then divides among star columns. StartSpan records spans in
 * arrays that are handed to every row created afterwards.
 */
using DocumentFormat.OpenXml;
using FTM.BaseWPF.Reports.Document;
using System;
using System.Linq;
using System.Xml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML
{
    class TableImp : OpenXmlElementContainer<W.Table>, ITable
    {
        #region Private

        private W.TableProperties _props;
        internal OpenXMLDocPart _part;
        internal int[] _colIntWidths;
        internal string[] _colStrWidths;
        /// <summary>
        /// Zero until SetWidth runs, and SetColumnWidths then falls back to the page width.
        /// </summary>
        private double _absoluteWidth;
        internal int[] _rowSpans;
        internal int[] _colSpans;


        internal W.TableProperties Props => _props;
        #endregion
        #region ITable interface

        public int ColumnsCount { get; }

        #endregion

        public TableImp(XmlWriter writer, int numCols, OpenXMLDocPart part)
            : this(writer, new W.Table(), numCols, part)
        {

        }

        public TableImp(XmlWriter writer, W.Table tab, int numCols, OpenXMLDocPart part)
            : base(writer, tab)
        {
            _part = part;

            // Starts left-aligned with automatic width, so a table that gets no further settings
            // still has properties.
            _props = Element.AppendChild(new W.TableProperties());
            _props.AppendChild(new W.Justification() { Val = W.JustificationValues.Left });
            _props.AppendChild(new W.TableWidth() { Width = "0", Type = W.TableWidthUnitValues.Auto });
            
            ColumnsCount = numCols;
        }

        protected override void WriteStart()
        {
            base.WriteStart();
            // Properties and the grid are written right after the table start and then detached
            // from the element. Once _props is null, Props returns null, so SetWidth, SetIndent
            // and SetCellsPadding must be called before this runs.
            _props?.WriteTo(Writer);
            _props?.Remove();
            _props = null;

            var grid = Element.OfType<W.TableGrid>().LastOrDefault();
            grid?.WriteTo(Writer);
            grid?.Remove();
        }

        public ITableRow AppendTableHeader() { WriteStartIfNeeded(); return new TableRowImp(this, ColumnsCount, true); }

        public ITableRow AppendRow() { WriteStartIfNeeded(); return new TableRowImp(this, ColumnsCount, _rowSpans, _colSpans); }

        #region Internals

        internal void AddPageBreakBefore()
        {
            W.Paragraph brPar = new W.Paragraph();
            var run = new W.Run();
            brPar.AppendChild(run);
            run.AppendChild(new W.Break() { Type = W.BreakValues.Page });

            // The paragraph goes straight to the writer, so it lands at the writer's current
            // position rather than inside the table element.
            brPar.WriteTo(Writer);
        }
        #endregion

        #region ITable

        public void SetWidth(double w, SizeUnit u)
        {
            // A percent width comes from the page width: 50 percent of a 9000-dxa page gives 4500.
            // The untruncated value is kept for SetColumnWidths.
            _absoluteWidth = u == SizeUnit.Points ? OpenXMLUtils.DXAUintSizeFromDouble(w) : _part.GetPageWidthDXA() * w / 100;
            Props.TableWidth = new W.TableWidth() { Type = W.TableWidthUnitValues.Dxa, Width = ((int)_absoluteWidth).ToString(System.Globalization.CultureInfo.InvariantCulture) };
        }

        public void SetColumnWidths(params TableColumnWidth[] values)
        {
            var grid = Element.OfType<W.TableGrid>().LastOrDefault();
            if (grid == null)
                grid = Element.AppendChild(new W.TableGrid());
            else
                grid.RemoveAllChildren();
            
            double absSum = 0;
            double starSum = 0;
            // Every entry counts toward the sums, even past ColumnsCount. The loop below reads the
            // first ColumnsCount entries, so values needs at least that many.
            foreach (var val in values)
            {
                if (val.IsStar)
                    starSum += val.Val;
                else
                    absSum += val.Val;
            }

            // Absolute columns are scaled by 20 into dxa, and star columns share what remains in
            // proportion. With a width of 9000 and values 100, 1* and 2*, the columns get 2000,
            // 2333 and 4666 after truncation. If the absolute columns exceed the width, star
            // columns get 0.
            double pageWidth = _absoluteWidth <= 0 ? _part.GetPageWidthDXA() : _absoluteWidth;
            double mulAbs = absSum * 20;
            double totalStar = pageWidth - mulAbs;
            if (totalStar < 0)
                totalStar = 0;
            _colIntWidths = new int[ColumnsCount];
            _colStrWidths = new string[ColumnsCount];
            for (int i = 0; i < ColumnsCount; i++)
            {
                double wd = 0;
                var col = values[i];
                if (col.IsStar)
                {
                    // Avoids dividing by zero when the star values sum to zero or less.
                    if (starSum <= 0)
                        starSum = 1;
                    wd = col.Val * totalStar / starSum;
                }
                else
                    wd = col.Val * 20;

                _colIntWidths[i] = (int)wd;
                _colStrWidths[i] = _colIntWidths[i].ToString();
                grid.AppendChild(new W.GridColumn()
                {
                    Width = _colStrWidths[i]
                });
            }
        }

        public void SetIndent(double? indent)
        {
            if (indent != null)
                Props.TableIndentation = new W.TableIndentation() { Type = W.TableWidthUnitValues.Dxa, Width = (int)OpenXMLUtils.DXAUintSizeFromDouble(indent.Value) };
            else
                Props.TableIndentation = null;
        }

        public void SetCellsPadding(double? left, double? top, double? right, double? bottom)
        {
            // Each call builds a fresh margin element that replaces the previous one, so sides
            // passed as null end up with no default margin.
            W.TableCellMarginDefault margin = new W.TableCellMarginDefault();

            if (left != null)
                margin.TableCellLeftMargin = new W.TableCellLeftMargin() { Type = W.TableWidthValues.Dxa, Width = (short)OpenXMLUtils.DXAUintSizeFromDouble(left.Value) };
            else
                margin.StartMargin = null;
            if (top != null)
                margin.TopMargin = new W.TopMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(top.Value) };
            else
                margin.TopMargin = null;
            if (right != null)
                margin.TableCellRightMargin = new W.TableCellRightMargin() { Type = W.TableWidthValues.Dxa, Width = (short)OpenXMLUtils.DXAUintSizeFromDouble(right.Value) };
            else
                margin.StartMargin = null;
            if (bottom != null)
                margin.BottomMargin = new W.BottomMargin() { Type = W.TableWidthUnitValues.Dxa, Width = OpenXMLUtils.DXASizeFromDouble(bottom.Value) };
            else
                margin.BottomMargin = null;

            Props.TableCellMarginDefault = margin;
        }

        #endregion
        internal void StartSpan(int colSpan, int rowSpan, int colIdx)
        {
            // Only spans covering more than one row are recorded, and a column span alone leaves
            // both arrays untouched. For example, colSpan 2 and rowSpan 3 at colIdx 1 in a
            // four-column table give _rowSpans [0,2,2,0] and _colSpans[1] = 2.
            if (rowSpan <= 1)
                return;
            if (_rowSpans == null)
                _rowSpans = new int[ColumnsCount];
            for (int i = colIdx; i < (colIdx + colSpan); i++)
            {
                // Columns that the span would push past the table's edge are skipped.
                if (i < ColumnsCount)
                    _rowSpans[i] = (rowSpan - 1);
            }
            if (colSpan > 1)
            {
                if (_colSpans == null)
                    _colSpans = new int[ColumnsCount];
                _colSpans[colIdx] = colSpan;
            }
        }
    }
}
