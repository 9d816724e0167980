/*
 * Lays out and draws the family view's ancestor tree. Each child element is placed by the Index on
 * its TreeItem.PersonInfo. Indexes 0–6 go into three overlapping left columns mapped onto seven
 * rows, and indexes 7–14 go into a narrower right column as pairs that straddle the top and bottom
 * edges of rows 0, 2, 4 and 6. MeasureOverride computes the row heights and tops, and
 * ArrangeOverride uses them and records the right column's tops. RenderLayout draws connector
 * lines from all of these values, so it assumes that measure and arrange have already run.
 */
using FTM.Reports;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace FTM.Workspace.Publish.Reports.FamilyView
{
    public class TreeViewPanel : Panel, IReportItemCustomRenderer
    {
        private const double vSpacing = 4;
        private const double lastHSpacing = 12;
        /// <summary>
        /// Fractions of the available width; for a width of 220, a left cell is 80 wide and a right
        /// cell 60 − 12 = 48.
        /// </summary>
        private const double kCellWidth = 8.0 / 22;
        private const double kLastCellWidth = 6.0 / 22;

        /// <summary>
        /// Maps a tree index to a display row, so each parent sits between its own parents. Root 0
        /// goes to row 3, parents 1 and 2 to rows 1 and 5, and grandparents 3–6 to rows 0, 2, 4 and
        /// 6.
        /// </summary>
        private static readonly int[] rowRemap = new int[] { 3, 1, 5, 0, 2, 4, 6 };
        /// <summary>
        /// Horizontal start of each index in cell widths: the root at 0, the parents at 0.5 and the
        /// grandparents at 1.
        /// </summary>
        private static readonly double[] xOffset = new double[] { 0, 0.5, 0.5, 1, 1, 1, 1 };

        private double _cellWidth;
        private double _lastCellWidth;
        private List<double> _rowHeights;
        private List<double> _rowPos;
        private List<double> _lastColPos;
        private List<double> _lastColHeights;
        /// <summary>
        /// Room above and below the left rows for the first and last right-column cells, which are
        /// centred on the outer row edges and so stick out.
        /// </summary>
        private double _topExtra;
        private double _botExtra;

        #region implementation

        protected override Size MeasureOverride(Size availableSize)
        {
            // Initialize data
            _rowHeights = new List<double>(7) { 0, 0, 0, 0, 0, 0, 0 };
            _rowPos = new List<double>(7) { 0, 0, 0, 0, 0, 0, 0 };
            _lastColHeights = new List<double>(8) { 0, 0, 0, 0, 0, 0, 0, 0 };
            _lastColPos = new List<double>(8) { 0, 0, 0, 0, 0, 0, 0, 0 };
            double leftHeight = 0;
            double rightHeight = 0;

            // Part widths
            _cellWidth = availableSize.Width * kCellWidth;
            _lastCellWidth = availableSize.Width * kLastCellWidth - lastHSpacing;

            // Measure elements
            foreach (FrameworkElement elem in InternalChildren)
            {
                Size sz = availableSize;
                TreeItem.PersonInfo info = elem.DataContext as TreeItem.PersonInfo;
                int idx = 0;
                if (info != null)
                {
                    idx = info.Index;
                    // Elements without person info are measured at the full size and then ignored;
                    // indexes of 15 and above get the right-column width but are never counted or
                    // arranged.
                    sz.Width = idx < 7 ? _cellWidth : _lastCellWidth;
                }
                elem.Measure(sz);

                // Heights
                if (info != null)
                {
                    if (idx < 7)
                    {
                        int ridx = rowRemap[idx];
                        _rowHeights[ridx] = elem.DesiredSize.Height;
                        leftHeight += elem.DesiredSize.Height;
                    }
                    else if (idx < 15)
                    {
                        _lastColHeights[idx - 7] = elem.DesiredSize.Height;
                        rightHeight += elem.DesiredSize.Height;
                    }
                }
            }

            // Extra space for last column alignment
            _topExtra = (_lastColHeights[0] + vSpacing) * 0.5;
            _botExtra = (_lastColHeights[7] + vSpacing) * 0.5;

            // Top vertical positions
            int pos = 1;
            _rowPos[0] = _topExtra;
            // Each row's top is the previous top plus its height and one spacing. With a top extra
            // of 10 and every height 20, the tops are 10, 34, 58 and so on. The break stops the
            // loop before the seventh height would write past the seventh entry.
            foreach (var h in _rowHeights)
            {
                _rowPos[pos] = _rowPos[pos - 1] + h + vSpacing;
                ++pos;
                if (pos >= _rowPos.Count) break;
            }

            // Seven left rows have 6 gaps and eight right cells have 7, so the taller of the two
            // stacks, plus the top and bottom extras, sets the height.
            return new Size(availableSize.Width, Math.Max(leftHeight + 6 * vSpacing, rightHeight + 7 * vSpacing) + _topExtra + _botExtra);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arrange elements
            foreach (FrameworkElement elem in InternalChildren)
            {
                TreeItem.PersonInfo info = elem.DataContext as TreeItem.PersonInfo;
                if (info == null) continue;
                int idx = info.Index;
                Rect rc = new Rect();
                if (idx < 7)
                {
                    int ridx = rowRemap[idx];
                    rc.X = xOffset[idx] * _cellWidth;
                    rc.Y = _rowPos[ridx];
                    rc.Width = _cellWidth;
                    rc.Height = _rowHeights[ridx];
                }
                else if (idx < 15)
                {
                    int lidx = idx - 7;
                    rc.X = finalSize.Width - _lastCellWidth;
                    rc.Width = _lastCellWidth;
                    rc.Height = _lastColHeights[lidx];
                    // Pairs 0/1, 2/3, 4/5 and 6/7 map to rows 0, 2, 4 and 6. The even member of
                    // each pair is centred on the row's top edge and the odd member on its bottom
                    // edge.
                    int ridx = lidx & 0xFE;
                    rc.Y = _rowPos[ridx] - 0.5 * _lastColHeights[lidx];
                    if ((lidx & 1) != 0)
                    {
                        rc.Y += _rowHeights[ridx];
                    }
                    // Stored for RenderLayout, which centres its connector stubs on these cells.
                    _lastColPos[lidx] = rc.Y;
                }
                elem.Arrange(rc);
            }

            return finalSize;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
        }

        public void RenderLayout(ILayoutResult renderer, GeneralTransform transform)
        {
            Pen pen = new Pen(Brushes.Black, 1);

            // Joins the root cell to its parents. The vertical line sits lastHSpacing left of the
            // parent column; it runs from the root's top up to the father's mid-height, and from
            // the root's bottom (row 4's top minus one spacing) down to the mother's mid-height.
            RenderLinesBlock(_cellWidth * 0.5 - lastHSpacing, _cellWidth * 0.5, _rowPos[3], _rowPos[1] + _rowHeights[1] * 0.5, _rowPos[4] - vSpacing, _rowPos[5] + _rowHeights[5] * 0.5, renderer, pen);
            // Same elbow shape one column further right: it joins the father in row 1 to his
            // parents in rows 0 and 2.
            RenderLinesBlock(_cellWidth - lastHSpacing, _cellWidth, _rowPos[1], _rowPos[0] + _rowHeights[0] * 0.5, _rowPos[2] - vSpacing, _rowPos[2] + _rowHeights[2] * 0.5, renderer, pen);
            // Joins the mother in row 5 to her parents in rows 4 and 6.
            RenderLinesBlock(_cellWidth - lastHSpacing, _cellWidth, _rowPos[5], _rowPos[4] + _rowHeights[4] * 0.5, _rowPos[6] - vSpacing, _rowPos[6] + _rowHeights[6] * 0.5, renderer, pen);

            // Starts at x = 2 × cell width, the right edge of the grandparent column, and ends
            // lastHSpacing further right. That end equals the right column's left edge, because
            // Width − (6/22·Width − 12) = 16/22·Width + 12.
            RenderLinesBlock2(_cellWidth * 2, _cellWidth * 2 + lastHSpacing, _rowPos[0] + _rowHeights[0] * 0.5, _lastColPos[0] + 0.5 * _lastColHeights[0], _lastColPos[1] + 0.5 * _lastColHeights[1], renderer, pen);
            RenderLinesBlock2(_cellWidth * 2, _cellWidth * 2 + lastHSpacing, _rowPos[2] + _rowHeights[2] * 0.5, _lastColPos[2] + 0.5 * _lastColHeights[2], _lastColPos[3] + 0.5 * _lastColHeights[3], renderer, pen);
            RenderLinesBlock2(_cellWidth * 2, _cellWidth * 2 + lastHSpacing, _rowPos[4] + _rowHeights[4] * 0.5, _lastColPos[4] + 0.5 * _lastColHeights[4], _lastColPos[5] + 0.5 * _lastColHeights[5], renderer, pen);
            RenderLinesBlock2(_cellWidth * 2, _cellWidth * 2 + lastHSpacing, _rowPos[6] + _rowHeights[6] * 0.5, _lastColPos[6] + 0.5 * _lastColHeights[6], _lastColPos[7] + 0.5 * _lastColHeights[7], renderer, pen);
        }

        /// <summary>
        /// Draws two elbows. The first goes vertically from (x1, y1) to (x1, y2), then horizontally
        /// to (x2, y2); the second does the same from y3 to y4. p2 is reused as the corner of each
        /// elbow.
        /// </summary>
        private void RenderLinesBlock(double x1, double x2, double y1, double y2, double y3, double y4, ILayoutResult renderer, Pen pen)
        {
            Point p1 = new Point();
            Point p2 = new Point();

            p1.X = x1; p1.Y = y1;
            p2.X = x1; p2.Y = y2;
            renderer.StrokeLine(p1, p2, pen);

            p1.X = x2; p1.Y = y2;
            renderer.StrokeLine(p2, p1, pen);

            p1.X = x1; p1.Y = y3;
            p2.X = x1; p2.Y = y4;
            renderer.StrokeLine(p1, p2, pen);

            p1.X = x2; p1.Y = y4;
            renderer.StrokeLine(p2, p1, pen);
        }

        /// <summary>
        /// Draws a bracket. A stub runs from (x1, y1) to the midpoint x, a vertical bar joins y2
        /// and y3 at that x, and one stub from each end of the bar reaches x2.
        /// </summary>
        private void RenderLinesBlock2(double x1, double x2, double y1, double y2, double y3, ILayoutResult renderer, Pen pen)
        {
            double x12 = (x1 + x2) * 0.5;

            Point p1 = new Point();
            Point p2 = new Point();

            p1.X = x1;
            p1.Y = y1;
            p2.X = x12;
            p2.Y = y1;
            renderer.StrokeLine(p1, p2, pen);

            p1.X = x12;
            p1.Y = y2;
            p2.X = x12;
            p2.Y = y3;
            renderer.StrokeLine(p1, p2, pen);

            p1.X = x12;
            p1.Y = y2;
            p2.X = x2;
            p2.Y = y2;
            renderer.StrokeLine(p1, p2, pen);

            p1.X = x12;
            p1.Y = y3;
            p2.X = x2;
            p2.Y = y3;
            renderer.StrokeLine(p1, p2, pen);
        }

        #endregion
    }
}
