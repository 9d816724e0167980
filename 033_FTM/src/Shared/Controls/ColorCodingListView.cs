/*
 * Draws a WinForms list view in which one column shows a person's colors as a row of overlapping
 * circles, followed by three small dots when not all of them fit. It also keeps the header style
 * in step with that column. Column positions come from a fixed order list read through
 * GetColumnIndex. OnDrawListItem picks the row colors first; OnDrawListSubItem then paints the
 * color cell with DrawColorGroups before handing every cell to the base drawing. Header changes go
 * through UpdateColumnHeader, which sets one column's text and width and then recomputes
 * HeaderStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FTM.Shared.Controls;
using TaldaTor.Shared.Data;

namespace FTM.Shared.Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ColorCodingListView : ThemedListView
    {
        public virtual int NameColumnIndex
        {
            get { return GetColumnIndex(ColumnType.Name); }
        }
		
        public virtual int ColorColumnIndex
        {
            get { return GetColumnIndex(ColumnType.Color); }
        }
        
        public int GetColumnIndex(ColumnType columnType)
        {
            // IndexOf returns -1 for a type that is not in the list, so callers check against -1
            // and Columns.Count before indexing Columns.
            return _columnIdexes.IndexOf(columnType);
        }

        protected void DrawColorGroups(Graphics graphics, PersonColorSubItem pcsi, Rectangle region, Color backColor, Color foreColor)
        {
            // The background is filled even when pcsi is null (the sub-item is not a
            // PersonColorSubItem) or has no colors, so such cells are still painted with the row
            // color.
            FillRectangle(graphics, region, backColor);

            if (pcsi != null && pcsi.ColorsCount > 0)
            {
                // The circle fills the cell height minus the margin at top and bottom; for
                // example, a 20 px row with a margin of 2 gives a 16 px diameter.
                int diameter = region.Height - 2 * ColorCodingUtil.CircleMargin;
                int left = region.X + ColorCodingUtil.CircleMargin;
                var drawCircleCount = ColorCodingUtil.GetCountOfCirclesForWidth(region.Width, diameter, pcsi.ColorsCount, ColorCodingUtil.CircleMargin);

                for (var i = 0; i < drawCircleCount; i++)
                {
                    var color = pcsi.PersonColors[i];
                    // An empty color draws nothing and does not advance left, so the next circle
                    // takes its place. It still counts toward drawCircleCount.
                    if(color.IsEmpty)
                        continue;

                    var rect = new Rectangle
                    {
                        Height = diameter,
                        X = left,
                        Width = diameter,
                        Y = region.Y + ColorCodingUtil.CircleMargin
                    };
                        
                    // Each step is 0.75 of the diameter, so every circle covers the last quarter
                    // of the one before; a 16 px diameter steps 12 px.
                    left += (int) ColorCodingUtil.GetCircleStep(diameter);

                    // The smoothing mode is saved and restored around each circle so anti-aliasing
                    // does not carry over into later drawing on the same Graphics.
                    SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    FillEllipse(graphics, rect, color);
                        
                    graphics.SmoothingMode = originalSmoothingMode;
                }

                // Fewer circles than colors means the list was cut short. Three square dots in the
                // text color are then drawn along the bottom margin of the cell.
                if (drawCircleCount < pcsi.ColorsCount)
                {
                    // The dots start from drawCircleCount slots, so any skipped empty colors still
                    // reserve their room here.
                    left = ColorCodingUtil.GetDotsStartX(drawCircleCount, diameter, region.X + ColorCodingUtil.CircleMargin);

                    for(var i = 0; i < 3; i++)
                    {
                        var rect = new Rectangle
                        {
                            Height = ColorCodingUtil.DotDiameter,
                            Width = ColorCodingUtil.DotDiameter,
                            X = left,
                            Y = region.Y + region.Height - ColorCodingUtil.CircleMargin - ColorCodingUtil.DotDiameter
                        };
                        
                        var mode = graphics.SmoothingMode;
                        FillRectangle(graphics, rect, foreColor);
                        graphics.SmoothingMode = mode;

                        // Each dot is 2 px wide with a 2 px gap, a 4 px step.
                        left += ColorCodingUtil.GetDotStep();
                    }
                }
            }
        }

        public override void OnDrawListItem(DrawThemedListViewItemEventArgs args)
        {
            // Items are drawn entirely by this control and the base drawing, never by the default
            // renderer.
            args.DrawDefault = false;

            if (args.Item.Selected)
            {
                args.BackColor = ThemedBackColor;
                args.ForeColor = ThemedForeColor;
            }
            else
            {
                // An unselected row that has focus gets FocusedColor; every other unselected row
                // gets the control's BackColor.
                args.BackColor = args.Item.Focused ? FocusedColor : BackColor;
                args.ForeColor = ForeColor;
            }
            // The colors chosen above are set on args before the base call, so the base drawing
            // receives them.
            base.OnDrawListItem(args);
        }
		
        public override void OnDrawListSubItem(DrawThemedListViewSubItemEventArgs args)
        {
            // Only the color column gets the circles; base drawing still runs for every column
            // afterwards, this one included.
            if (args.ColumnIndex == ColorColumnIndex)
            {
                var pcsi = args.SubItem as PersonColorSubItem;
                DrawColorGroups(args.Graphics, pcsi, args.Bounds, args.BackColor, args.ForeColor);
            }

            base.OnDrawListSubItem(args);
        }
        
        /// <summary>
        /// The list order sets the indexes: Name is 0 and Color is 1.
        /// </summary>
        private readonly IList<ColumnType> _columnIdexes = new List<ColumnType> {ColumnType.Name, ColumnType.Color};

        protected virtual void UpdateColumnHeader(int columnIndex, string text, int width)
        {
            // An out-of-range index, such as -1 when the column type is absent, is ignored without
            // error.
            if (columnIndex < 0 || columnIndex >= Columns.Count)
                return;
            // Text, width and header style change inside one suspend/resume pair; Invalidate then
            // repaints the rows with the new widths.
            SuspendLayout();
            SetColumnText(Columns[columnIndex], text);
            SetColumnWidth(Columns[columnIndex], width);
            UpdateHeaderStyle();
            ResumeLayout();
            Invalidate();
        }

        protected virtual bool IsNonclickableHeaderStyle()
        {
            // The header is shown (Nonclickable) only when the color column exists, is not the
            // last column and has a width above zero. Otherwise HeaderStyle becomes None.
            return ColorColumnIndex > -1 && ColorColumnIndex < Columns.Count - 1 && Columns[ColorColumnIndex].Width > 0;
        }

        protected void UpdateHeaderStyle()
        {
            HeaderStyle = IsNonclickableHeaderStyle() ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None;
        }
        
        /// <summary>
        /// After the color column is set, the last column is cleared and collapsed to zero width.
        /// </summary>
        public void UpdateColorColumnHeader(string text, int width)
        {
            UpdateColumnHeader(ColorColumnIndex, text, width);
            UpdateColumnHeader(Columns.Count - 1, string.Empty, 0);
        }

        /// <summary>
        /// Only the color column is resized here, to the computed width; the last column is left as
        /// it is.
        /// </summary>
        public void UpdateColorColumnHeader(string text)
        {
            UpdateColumnHeader(ColorColumnIndex, text, GetDesiredColorColumnWidth());
        }

        /// <summary>
        /// A zero width also makes IsNonclickableHeaderStyle false, so the header is hidden.
        /// </summary>
        public void HideColorColumn()
        {
            UpdateColorColumnHeader(string.Empty, 0);
        }

        /// <summary>
        /// Width in pixels used when there are no rows, and a floor for the computed width.
        /// </summary>
        private const int MinColorColumnWidth = 44;
        
        public int GetDesiredColorColumnWidth()
        {
            if (Items.Count > 0)
            {
                // Uses the first row's height, the same way DrawColorGroups derives the diameter
                // from the cell bounds.
                int diameter = Items[0].Bounds.Height - 2 * ColorCodingUtil.CircleMargin;
                // The width fits MaxColorNumber - 1 = 3 circles plus the dots. For a 20 px row:
                // diameter 16, GetDotsStartX(3, 16, 0) = 36 + 8 - 2 = 42, and 2 + 42 + 10 = 54.
                var needWidth = ColorCodingUtil.GetColumnWidthForCirclesCount(ColorSelectorBaseVm.MaxColorNumber - 1, diameter, ColorCodingUtil.CircleMargin, true);
                // A color column that is not the last one is never shrunk below its current width.
                if (ColorColumnIndex > -1 && ColorColumnIndex < Columns.Count - 1)
                    needWidth = Math.Max(needWidth, Columns[ColorColumnIndex].Width);
                return Math.Max(needWidth, MinColorColumnWidth);
            }
            return MinColorColumnWidth;
        }
    }
}
