/*
 * Models a chart page whose content area is split into header, middle and footer views stacked top
 * to bottom, with user gadgets living in the middle view. Changes to the header and footer heights
 * or to the page position run AdjustContentGadget, which lays out the three views again. During
 * drawing the page writes its page number and a content clip rectangle into the event args. The
 * middle view's setup and teardown delegates then narrow and restore the clip around its content.
 * Gadget queries, selection and hit testing are routed to the middle view, and the page itself can
 * never be selected.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Shared.Fonts;
using FTM.Shared.Logging;

using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;


namespace FTM.Charting.Shared.Gadgets
{
    public class Page : ViewRect, IDisposable
    {
        protected int pageNumber;
        protected BaseChartOptions chartOptions;

        /// <summary>
        /// This is the last location set through Bounds, Location, X or Y. Offset shifts the page
        /// from this base rather than from its current position.
        /// </summary>
        protected PointF setLocation;

        protected ViewRect middleView = new ViewRect();
        protected ViewRect headerView = new ViewRect();
        protected ViewRect footerView = new ViewRect();

        private float headerHeight;
        private float footerHeight;

        public Page(BaseChartOptions chartOptions)
        {
            this.zOrder = 0;
            this.chartOptions = chartOptions;
            this.selectable = false;
            this.userMoveable = false;
            this.userSizeable = false;
            this.hittable = true;

            // The middle view gets delegates back into this page, so the page sets and restores
            // its clip rectangle and its graphics clip.
            this.middleView.SetDrawingSetup(new DrawingSetup(MiddleViewSetupDrawing));
            this.middleView.SetDrawingTeardown(new DrawingTeardown(MiddleViewTeardownDrawing));
            this.middleView.SetClipSetup(new ClipSetup(MiddleViewSetupClip));
            this.middleView.SetClipTeardown(new ClipTeardown(MiddleViewTeardownClip));

            this.AddContentGadget(this.headerView);
            this.AddContentGadget(this.footerView);
            this.AddContentGadget(this.middleView);
        }

        public BaseChartOptions ChartOptions { get { return this.chartOptions; }}
        
        public ViewRect MiddleView { get { return this.middleView; } }
        public ViewRect HeaderView { get { return this.headerView; } }
        public ViewRect FooterView { get { return this.footerView; } }

        public float HeaderHeight 
        { 
            get { return this.headerHeight; }
            set 
            {
                // Negative heights are clamped to zero before the views are laid out again.
                if (value < 0)
                {
                    value = 0;
                }
                this.headerHeight = value;
                this.AdjustContentGadget();
            }
        }

        public float FooterHeight
        {
            get { return this.footerHeight; }
            set 
            {
                if (value < 0)
                {
                    value = 0;
                }
                this.footerHeight = value;
                this.AdjustContentGadget();
            }
        }

        public bool GadgetInPageContent(IGadget gadget)
        {
            // RectangleF.IntersectsWith uses strict comparisons, so a gadget that only touches the
            // edge of the middle view's content is not counted.
            RectangleF page_content_rect = middleView.ContentLogicalBounds;
            RectangleF gadget_rect = gadget.Bounds;

            return page_content_rect.IntersectsWith(gadget_rect);
        }

        public RectangleF BackgroundImageBounds { get { return this.middleView.ContentLogicalBounds; } }

        public PointF Offset
        {
            set
            {
                // This writes the bounds field directly, bypassing the overridden setters, so
                // setLocation keeps its value. For example, a location set to (2,3) followed by
                // Offset (1,1) gives (3,4), and a later Offset (0.5,0) gives (2.5,3), not (3.5,4).
                this.bounds.Location = new PointF(this.setLocation.X + value.X, this.setLocation.Y + value.Y);

                this.AdjustContentGadget();
            }
        }

        protected override void AdjustContentGadget()
        {
            base.AdjustContentGadget();

            // Example with content bounds (0,0,8,10), a header of 1 and a footer of 0.5: the
            // header becomes (0,0,8,1), the footer (0,9.5,8,0.5) and the middle (0,1,8,8.5).
            RectangleF content_bounds = this.contentGadget.LogicalBounds;

            this.headerView.Bounds = content_bounds;
            this.headerView.Height = this.headerHeight;

            this.footerView.Bounds = content_bounds;
            // Bottom is read after Bounds was reset to the full content rectangle, so it is the
            // content bottom and not the footer's previous bottom.
            this.footerView.Y = this.footerView.Bounds.Bottom - this.footerHeight;
            this.footerView.Height = this.footerHeight;

            this.middleView.Bounds = content_bounds;
            // The middle view starts below the header and loses the heights of both the header and
            // the footer.
            this.middleView.Y += this.headerView.Height;
            this.middleView.Height -= this.footerView.Height + this.headerView.Height;
        }

        public bool PointInPageMiddleView(PointF point)
        {
            return this.middleView.PointInContentLogicalBounds(point);
        }

        public int PageNumber
        {
            get { return this.pageNumber; }
            set { this.pageNumber = value; }
        }

        public PointF MiddleViewOrigin
        {
            get { return this.middleView.Origin; }
            set { this.middleView.Origin = value; }
        }

        public PointF BackgroundImageOrigin
        {
            get { return this.middleView.Origin; }
        }

        public GadgetSack MiddleViewGadgets
        {
            get { return this.middleView.Gadgets; }
        }

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs) 
        {
            if (this.ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);
                this.middleView.GadgetLoaded(eventArgs);
                this.headerView.GadgetLoaded(eventArgs);
                this.footerView.GadgetLoaded(eventArgs);
            }
        }

        /// <summary>
        /// Callers that add or read the page's gadgets work on the middle view's sack.
        /// </summary>
        public override GadgetSack Gadgets
        {
            get { return this.MiddleViewGadgets; }
        }

        public override GadgetSack SelectedGadgets
        {
            get
            {
                // The caller owns the returned sack. Each child's sack is disposed right after its
                // members are copied, and a gadget reported by several children is added once.
                GadgetSack selected_gadgets = new GadgetSack(this);

                if (this.Selected)
                {
                    selected_gadgets.Add(this);
                }

                if (this.Gadgets != null)
                {
                    for (int i = 0; i < this.Gadgets.Count; i++)
                    {
                        using (GadgetSack child_selected_gadgets = this.Gadgets.GetGadget(i).SelectedGadgets)
                        {
                            for (int j = 0; j < child_selected_gadgets.Count; j++)
                            {
                                IGadget childGadget = child_selected_gadgets.GetGadget(j);
                                if (!selected_gadgets.Contains(childGadget))
                                {
                                    selected_gadgets.Add(childGadget);
                                }
                            }
                        }
                    }
                }

                return selected_gadgets;
            }
        }

        public override IGadget HitGadget(PointF point)
        {
            IGadget result = null;

            GadgetSack hitGadgets = new GadgetSack(this);
            this.HitGadgets(point, hitGadgets);

            using (hitGadgets)
            {
                if (hitGadgets.Count > 0)
                {
                    // Scans the collected hits from last to first and returns the first hittable
                    // one, or null when none is hittable.
                    for (int i = hitGadgets.Count - 1; i >= 0; i--)
                    {
                        if (hitGadgets.GetGadget(i).Hittable)
                        {
                            result = hitGadgets.GetGadget(i);
                            break;
                        }
                    }
                }
            }

            return result;
        }

        public override void ClearGadgets()
        {
            base.ClearGadgets();
            
            this.middleView.ClearGadgets();
        }

        public void SetupGraphics(IChartRenderer graphics)
        {
            // Starts the renderer page in the chart's graphics unit at unit scale, then translates
            // so the page's top-left corner maps to the drawing origin.
            graphics.StartPage(this.chartOptions.GraphicsUnit, new SizeF(1.0f, 1.0f));
            graphics.TranslateTransform(-this.bounds.X, -this.bounds.Y);
        }

        internal void Draw(object sender, IChartRenderer graphics)
        {
            DrawableEventArgs eventArgs = new DrawableEventArgs(graphics);
            // The page clip rectangle exists only for this draw call, so SetupDrawing can map it
            // into middle view space.
            eventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, this.Bounds);
            this.Draw(sender, eventArgs);
            eventArgs.Remove(EventArgConstants.PAGE_CLIP_RECT);
        }

        public override void SetupDrawing(DrawableEventArgs eventArgs) 
        {
            // A page number already placed in the args by an outer caller is overwritten with this
            // page's number.
            if (eventArgs.ContainsKey(EventArgConstants.PAGENUMBER))
            {
                eventArgs[EventArgConstants.PAGENUMBER] = this.pageNumber;
            }
            else
            {
                eventArgs.Add(EventArgConstants.PAGENUMBER, this.pageNumber);
            }

            // Without PAGE_CLIP_RECT, the content clip falls back to the page's ContentBounds.
            RectangleF page_content_clip_rect = this.ContentBounds;

            if (eventArgs.ContainsKey(EventArgConstants.PAGE_CLIP_RECT))
            {
                RectangleF pageClipRect = (RectangleF)eventArgs[EventArgConstants.PAGE_CLIP_RECT];

                // Maps the page clip from parent space into page space, then into page content
                // space, then into middle view space.
                page_content_clip_rect = this.MapToMySpace(pageClipRect);

                page_content_clip_rect = this.MapMySpaceToMyContentSpace(page_content_clip_rect);
                page_content_clip_rect = this.MiddleView.MapToMySpace(page_content_clip_rect);

            }

            if (!eventArgs.ContainsKey(EventArgConstants.PAGE_CONTENT_CLIP_RECT))
            {
                eventArgs.Add(EventArgConstants.PAGE_CONTENT_CLIP_RECT, page_content_clip_rect);
            }
            else
            {
                eventArgs[EventArgConstants.PAGE_CONTENT_CLIP_RECT] = page_content_clip_rect;
            }

            base.SetupDrawing(eventArgs);
        }

        public override void TeardownDrawing(DrawableEventArgs eventArgs) 
        {
            base.TeardownDrawing(eventArgs);

            // The key is removed only after the base teardown, so it stays in the args for the
            // whole of that teardown.
            if (eventArgs.ContainsKey(EventArgConstants.PAGE_CONTENT_CLIP_RECT))
            {
                eventArgs.Remove(EventArgConstants.PAGE_CONTENT_CLIP_RECT);
            }
        }

        protected void MiddleViewSetupDrawing(DrawableEventArgs eventArgs) 
        {
            // The outer clip rectangle is stored only when the key is absent.
            // MiddleViewTeardownDrawing restores it and removes the key.
            if (!eventArgs.ContainsKey(EventArgConstants.OLD_PAGE_CLIPRECT))
            {
                eventArgs.Add(EventArgConstants.OLD_PAGE_CLIPRECT, eventArgs.ClipRectangle);
            }
            eventArgs.ClipRectangle = this.middleView.LogicalBounds;

            this.middleView.PrepareDrawing(eventArgs);
        }

        protected void MiddleViewTeardownDrawing(DrawableEventArgs eventArgs) 
        {
            this.middleView.RestoreDrawing(eventArgs);

            if (eventArgs.ContainsKey(EventArgConstants.OLD_PAGE_CLIPRECT))
            {
                eventArgs.ClipRectangle = (RectangleF)eventArgs[EventArgConstants.OLD_PAGE_CLIPRECT];
                eventArgs.Remove(EventArgConstants.OLD_PAGE_CLIPRECT);
            }
        }

        protected void MiddleViewSetupClip(DrawableEventArgs eventArgs) 
        {
            RectangleF clip_rect = this.MiddleView.Bounds;

            // The handle returned by PushClip is kept on the middle view and disposed in
            // MiddleViewTeardownClip.
            this.middleView.OldClip = eventArgs.Graphics.PushClip(clip_rect);
        }

        protected void MiddleViewTeardownClip(DrawableEventArgs eventArgs) 
        {
            this.middleView.OldClip?.Dispose();
            this.middleView.OldClip = null;
        }

        public override void PrepareClip(DrawableEventArgs eventArgs)
        {
            RectangleF clip_rect = this.Bounds;

            // Clips to the page's full Bounds rather than its content, and keeps the handle in
            // OldClip for RestoreClip.
            this.OldClip = eventArgs.Graphics.PushClip(clip_rect);
        }

        public override void RestoreClip(DrawableEventArgs eventArgs)
        {
            base.RestoreClip(eventArgs);
        }

        public override void DrawBackground(object sender, DrawableEventArgs eventArgs)
        {
            this.DrawChartOptions(eventArgs);
            base.DrawBackground(sender, eventArgs);
        }

        private void DrawChartOptions
            (
            DrawableEventArgs eventArgs)
        {
            Pen p = new Pen(Brushes.Black);
            p.Width = 0;
            RectangleF pageContent = this.LogicalBounds;
            Color chartBackgroundColor = System.Drawing.Color.White;
            // An empty option keeps white; otherwise GenerateColor parses the option, with white
            // as its fallback.
            if (this.chartOptions.ChartBackgroundColor != string.Empty)
            {
                chartBackgroundColor = GraphicsUtils.GenerateColor(this.chartOptions.ChartBackgroundColor, Color.White);
            }
            Brush backBrush = new SolidBrush(chartBackgroundColor);
            // A null pen fills the page's logical bounds with the background colour and draws no
            // outline.
            eventArgs.Graphics.DrawRectangle(null, backBrush, pageContent);
            backBrush.Dispose();
            p.Dispose();
        }

        public override RectangleF Bounds 
        {
            set 
            {
                base.Bounds = value;

                // setLocation tracks each explicit move, so later Offset values apply relative to
                // it.
                this.setLocation = this.bounds.Location;
            }
        }

        public override PointF Location 
        {
            set 
            {
                base.Location = value;
               
                this.setLocation = this.bounds.Location;
            }
        }

        public override float X
        {
            set
            {
                base.X = value;

                this.setLocation = this.bounds.Location;
            }
        }

        public override float Y
        {
            set
            {
                base.Y = value;

                this.setLocation = this.bounds.Location;
            }
        }

        public override bool Selected 
        {
            // These overrides keep the page unselectable whatever callers assign.
            get { return false; }
            set {}
        }

        public override bool Selectable 
        { 
            get { return false; }
            set {}
        }

        public override void Select() {}

        public override void Unselect() {}

        public override bool HitTest(PointF point)
        {
            // Only points inside the middle view's content count as hits on the page; the header
            // and footer areas do not.
            return this.PointInPageMiddleView(point);
        }

        public override void Dispose()
        {
            // The three views are detached from the page's content before their own gadgets are
            // cleared.
            base.ClearGadgets();
            this.RemoveContentGadget(this.headerView);
            this.RemoveContentGadget(this.footerView);
            this.RemoveContentGadget(this.middleView);
            
            this.middleView.ClearGadgets();
            this.headerView.ClearGadgets();
            this.footerView.ClearGadgets();
        }

        public GadgetSack HeaderGadgets
        {
            get { return this.headerView.Gadgets; }
        }

        public GadgetSack FooterGadgets
        {
            get { return this.footerView.Gadgets; }
        }

        protected static bool ChartHasBorder(BaseChartOptions chartOptions)
        {
            // True only for the Book layout with a line colour that is neither empty nor
            // GlobalStrings.None.
            return (chartOptions.Layout == ChartLayoutTypes.Book) &&
                    chartOptions.ChartLineColor != string.Empty &&
                    chartOptions.ChartLineColor != FTM.Shared.GlobalStrings.None;
        }
    }
}
