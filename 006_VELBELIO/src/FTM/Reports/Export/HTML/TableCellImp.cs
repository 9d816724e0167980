/*
 * Renders a table cell as an HTML th or td element, with layout expressed through attributes and
 * inline styles. SetSpans sets the colspan and rowspan attributes and marks the sibling cells that
 * a column span covers as not actual. Row spans are passed to the parent row through StartSpan.
 * Padding and border sizes are converted to text by HTMLExporter helpers.
 */
using FTM.BaseWPF.Reports.Document;
using System;

namespace FTM.Reports.Export.HTML
{
    class TableCellImp : BaseElementImp, ITableCell
    {
        private readonly TableRowImp _parent;
        private readonly int _idx;

        public override string Tag
        {
            // The tag follows the parent row's header flag, so every cell of a header row becomes
            // th.
            get { return _parent._isHeader ? "th" : "td"; }
        }

        /// <summary>
        /// Starts true; SetSpans clears it on cells hidden under a neighbour's column span.
        /// </summary>
        internal bool IsActual
        {
            get;
            set;
        } = true;

        internal TableCellImp(TableRowImp parent, int idx, string widthStr)
        {
            _parent = parent;
            _idx = idx;
            AddStyleAttribute(@"width", widthStr);
        }

        public IParagraph AddParagraph()
        {
            // The new paragraph uses the part reached through the row's parent.
            ParagraphImp ret = new ParagraphImp(null, _parent._parent._part);
            AddChild(ret);
            return ret;
        }

        public ITable AddTable(int numCols)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Example: with _idx 1 and colSpan 3 in a 5-cell row, cells 2 and 3 get IsActual false.
        /// The loop also stops at the row length, so a span running past the end only marks the
        /// cells that exist.
        /// </summary>
        public void SetSpans(int colSpan, int rowSpan)
        {
            if (colSpan > 1)
            {
                AddAttribute(@"colspan", colSpan.ToString());
                // A spanning cell loses its single-column width.
                RemoveStyleAttribute(@"width");
            }
            if (rowSpan > 1)
            {
                AddAttribute(@"rowspan", rowSpan.ToString());
                _parent.StartSpan(colSpan, rowSpan, _idx);
            }

            int e = _idx + colSpan;
            for (int i = _idx; i < _parent._cells.Length && i < e; ++i)
            {
                TableCellImp cell = _parent._cells[i];
                if (colSpan > 1 && i > _idx)
                {
                    cell.IsActual = false;
                }
            }

        }

        public void SetVerticalAlignment(VerticalAlignment val)
        {
            string str = "";
            // Maps Bottom, Center and Top to the CSS values bottom, middle and top.
            switch (val)
            {
            case VerticalAlignment.Bottom:
                str = @"bottom";
                break;
            case VerticalAlignment.Center:
                str = @"middle";
                break;
            case VerticalAlignment.Top:
                str = @"top";
                break;
            }
            AddStyleAttribute(@"vertical-align", str);
        }

        public void SetPadding(double? left, double? top, double? right, double? bottom)
        {
            AddStyleAttribute(@"padding-left", HTMLExporter.StringFromSize(left));
            AddStyleAttribute(@"padding-top", HTMLExporter.StringFromSize(top));
            AddStyleAttribute(@"padding-right", HTMLExporter.StringFromSize(right));
            AddStyleAttribute(@"padding-bottom", HTMLExporter.StringFromSize(bottom));
        }

        public void SetBorder(RectSide side, double thickness, string colorStr)
        {
            // When no colour is given, 000000 is used.
            if (colorStr == null)
            {
                colorStr = @"000000";
            }
            // Each side is tested against the side flags; sides not selected pass null for their
            // border style.
            AddStyleAttribute(@"border-left", ((side & RectSide.Left) != 0) ? HTMLExporter.StringFromBorderParams(thickness, colorStr) : null);
            AddStyleAttribute(@"border-top", ((side & RectSide.Top) != 0) ? HTMLExporter.StringFromBorderParams(thickness, colorStr) : null);
            AddStyleAttribute(@"border-right", ((side & RectSide.Right) != 0) ? HTMLExporter.StringFromBorderParams(thickness, colorStr) : null);
            AddStyleAttribute(@"border-bottom", ((side & RectSide.Bottom) != 0) ? HTMLExporter.StringFromBorderParams(thickness, colorStr) : null);
        }

    }
}
