/*
 * Provides a scrollable chart surface: Origin holds the scroll offset, set by
 * originControl_Scroll, and both CreateAndSetupGraphics and Draw shift drawing by it. Draw works
 * out which part of the chart's Tome is visible, publishes that area in the event arguments under
 * PAGE_CLIP_RECT, and draws either the master page or just the grid cells overlapping it. Chart
 * options, print document and Tome are read through the assigned PublishMetaChart and are null
 * while none is set. The control accepts arrow keys and all characters as input and changes its
 * background on focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Shared;

using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.UI.PublishModule.Models;
using System.ComponentModel;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.Charting.Shared.Utilities;

namespace FTM.UI.PublishModule.Views.Controls
{
    [ToolboxItem(false)]
    public class OriginControl : UserControl, IGraphicsGenerator, IDrawable
    {
        protected PointF origin;
        protected PublishMetaChart metaChart;
        private System.ComponentModel.IContainer components;

        public OriginControl()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            DoubleBuffered = true;  // remove flicker
            InitializeComponent();
            // Applied after InitializeComponent so it replaces the designer's ControlLightLight;
            // OnLostFocus restores the same value.
            BackColor = Settings.Default.ControlLightColor;
        }

        public PointF Origin
        {
            set { origin = value; }
            get { return origin; }
        }

        public float OriginX
        {
            // origin is a struct field, so its X is changed in place here, which could not be done
            // through the copy the Origin property returns.
            set { origin.X = value; }
            get { return origin.X; }
        }

        public float OriginY
        {
            set { origin.Y = value; }
            get { return origin.Y; }
        }

        public BasicChartOptions ChartOptions
        {
            get
            {
                BasicChartOptions basicChartOptions = null;
                // Returns null both when no chart is set and when its options are not
                // BasicChartOptions.
                if (metaChart != null)
                {
                    basicChartOptions = metaChart.ChartOptions as BasicChartOptions;
                }
                return (basicChartOptions);
            }
            set
            {
                // Without a chart the value is dropped.
                if (metaChart != null)
                {
                    metaChart.ChartOptions = value;
                }
            }
        }

        public IChartPrintDocument ChartPrintDocument
        {
            get 
            {
                IChartPrintDocument printDoc = null;
                if (metaChart != null)
                {
                    printDoc = metaChart.ChartPrintDocument;
                }
                return (printDoc);
            }
            set
            {
                if (metaChart != null)
                {
                    metaChart.ChartPrintDocument = value;
                }
            }
        }

        public PublishMetaChart MetaChart
        {
            get { return metaChart; }
            set { metaChart = value; }
        }

        public Tome Tome
        {
            get 
            {
                Tome tome = null;
                if (metaChart != null)
                {
                    tome = metaChart.Tome;
                }
                return (tome);
            }
        }

        /// <summary>
        /// Returns a new Graphics on each call, which belongs to the caller.
        /// </summary>
        public virtual Graphics CreateAndSetupGraphics()
        {
            Graphics g = CreateGraphics();
            if (metaChart != null)
            {
                if (metaChart.ChartOptions != null)
                {
                    BasicChartOptions basicOptions = metaChart.ChartOptions as BasicChartOptions;
                    if (basicOptions != null)
                    {
                        // Options of another type keep the default unit but still get the origin
                        // shift below.
                        g.PageUnit = basicOptions.GraphicsUnit;
                    }

                    // account for the scrolled origin
                    System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
                    m.Translate(-origin.X, -origin.Y);
                    // Prepend puts the existing transform first, so points are mapped as before
                    // and then moved by minus the origin; with origin (0, 300) content moves 300
                    // page units up.
                    m.Multiply(g.Transform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    g.Transform = m;
                }
            }
            return g;
        }

        public void Draw(object sender, DrawableEventArgs eventArgs)
        {
            // MetaChart must be set before painting; an empty Tome draws nothing.
            if (metaChart.Tome.Count > 0)
            {
                System.Drawing.Drawing2D.Matrix m = eventArgs.Graphics.Transform;

                PointF org = eventArgs.Graphics.PagePointFromDevice(Origin);
                // TranslateTransform prepends, so the offset is in world units; the page offset is
                // divided by the X and Y scale elements to convert it, so a page offset of 100 at
                // scale 2 shifts by 50.
                eventArgs.Graphics.TranslateTransform(-org.X / m.Elements[0], -org.Y / m.Elements[3]);
                RectangleF newVisibleBounds = this.ClientRectangle;
                newVisibleBounds = eventArgs.Graphics.PageRectFromDevice(newVisibleBounds);

                // get clip bounds relative to origin
                System.Drawing.Drawing2D.Matrix mInv = eventArgs.Graphics.Transform.Clone();
                mInv.Invert();
                // The inverse transform maps the visible page area back into the space that the
                // cells' Bounds are compared in below.
                RectangleF pageClipRect = FTM.Charting.Shared.Drawing.MatrixUtils.TransformRectangle(mInv, newVisibleBounds);
                // Cell drawers can read this area; it is removed again once drawing ends.
                eventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, pageClipRect);

                if (metaChart.MasterPageActive)
                {
                    metaChart.Tome.MasterPage.Draw(this, eventArgs);
                }
                else
                {
                    int gadgetStartX = Int32.MaxValue;
                    int gadgetEndX = 0;
                    int gadgetStartY = Int32.MaxValue;
                    int gadgetEndY = 0;

                    bool first = false;
                    // Scans row 0 for visible columns, setting each cell's Y to the clip's so only
                    // horizontal overlap counts. The scan stops at the first miss after a hit,
                    // which relies on columns being ordered left to right. With columns 200 wide
                    // starting at 0, 200, 400 and 600 and a clip from x 250 to 550, columns 1 and
                    // 2 are kept and the loop stops at column 3.
                    for (int j=0; j<metaChart.Tome.Columns; j++)
                    {
                        RectangleF rect = metaChart.Tome[0, j].Bounds;
                        rect.Y = pageClipRect.Y;
                        // IntersectsWith uses strict comparisons, so a cell that only touches the
                        // clip edge is left out.
                        if (pageClipRect.IntersectsWith(rect))
                        {
                            first = true;
                            if (j < gadgetStartX)
                            {
                                gadgetStartX = j;
                                gadgetEndX = j;
                            }
                            else
                            {
                                gadgetEndX = j;
                            }
                        }
                        else if (first)
                        {
                            break;
                        }
                    }

                    first = false;
                    // The same scan runs down column 0 for rows, with X forced to the clip's.
                    for (int i = 0; i < metaChart.Tome.Rows; i++)
                    {
                        RectangleF rect = metaChart.Tome[i, 0].Bounds;
                        rect.X = pageClipRect.X;
                        if (pageClipRect.IntersectsWith(rect))
                        {
                            first = true;
                            if (i < gadgetStartY)
                            {
                                gadgetStartY = i;
                                gadgetEndY = i;
                            }
                            else
                            {
                                gadgetEndY = i;
                            }
                        }
                        else if (first)
                        {
                            break;
                        }
                    }

                    // If no column or no row overlaps, nothing is drawn; otherwise every cell in
                    // both ranges is drawn.
                    if (gadgetStartX != Int32.MaxValue && gadgetStartY != Int32.MaxValue)
                    {
                        for (int j = gadgetStartX; j <= gadgetEndX; j++)
                        {
                            for (int i = gadgetStartY; i <= gadgetEndY; i++)
                            {
                                metaChart.Tome[i, j].Draw(this, eventArgs);
                            }
                        }
                    }
                }
                eventArgs.Remove(EventArgConstants.PAGE_CLIP_RECT);
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            bool isInput=false;
            // Modifiers are masked off, so Shift or Ctrl with an arrow key is also kept by the
            // control.
            Keys keyPressed = keyData & Keys.KeyCode;
            if (keyPressed == Keys.Left   || keyPressed == Keys.Right ||
                keyPressed == Keys.Up     || keyPressed == Keys.Down    )
            {
                isInput = true;
            }
            else
            {
                isInput = base.IsInputKey(keyData);
            }
            return isInput;
        }

        protected override bool IsInputChar(char charCode)
        {
            // Every character is treated as input for this control, so none is handled first as a
            // dialog mnemonic.
            return (true);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            BackColor = Settings.Default.ControlColor;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            BackColor = Settings.Default.ControlLightColor;
        }

        public virtual void originControl_Scroll(object sender, ScrollsterEventArgs args)
        {
            Point p = args.ScrollValue;
            Origin = p;
            // The scroll position becomes the new origin, and Invalidate(true) repaints the child
            // controls too.
            this.Invalidate(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OriginControl));
            this.SuspendLayout();
            // 
            // OriginControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DoubleBuffered = true;
            this.Name = "OriginControl";
            this.ResumeLayout(false);

        }
    }
}
