/*
 * Adapts chart drawing calls made with System.Drawing pens, brushes, fonts and rectangles onto an
 * IPrimitivesRenderer that takes WPF types, converting each value through WFBridge. Output goes
 * only to the renderer. A private 16x16 bitmap Graphics is kept alongside it, and it mirrors
 * pushed transforms and clips so that measuring, clip bounds and coordinate conversions give
 * page-unit answers. RenderChartPage drives a page: StartPage pushes the page-to-renderer scale,
 * optional header and footer push two more transforms, the page is drawn under a translate, and
 * then every push is popped before ClosePage. Each Push method returns a disposable that pops the
 * renderer and restores the Graphics, so these must be disposed in reverse order of creation.
 */
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Reports.Export;
using FTM.Reports.Interfaces;
using FTM.UI.PublishModule;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Media;
using IChartRenderer = FTM.Charting.Shared.Drawing.IChartRenderer;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using Point = System.Windows.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace FTM.Workspace.Publish.Charts
{

    internal class ChartRendererPrimitivesBridge : IChartRenderer, IDisposable
    {
        /// <summary>
        /// Renderer units per inch; all the page scales in ScalePageToRenderer are derived from it.
        /// </summary>
        const float kDpi = 100;
        /// <summary>
        /// Renderer units per page unit, at 100 per inch. Inch gives 100, Millimeter gives 100/25.4
        /// (about 3.937), Point gives 100/72 (about 1.389), and Pixel gives 1. Any other unit throws.
        /// </summary>
        static public float ScalePageToRenderer(GraphicsUnit pageUnit)
        {
            switch (pageUnit)
            {
                case GraphicsUnit.Pixel:
                    return 1f;
                case GraphicsUnit.Point:
                    return kDpi / (72/*72=GDI unit ratio to Inch*/);
                case GraphicsUnit.Inch:
                    return kDpi;
                case GraphicsUnit.Millimeter:
                    return kDpi / 25.4f;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Set by each StartPage call and used to turn renderer-sized values back into page units;
        /// it stays 1 until a page has been started.
        /// </summary>
        private float _pageToRendererScale = 1f;

        /// <summary>
        /// Drawing never targets this bitmap; it only backs _gr, which is used for measuring text
        /// and for tracking transform and clip.
        /// </summary>
        Image _grImage;
        Graphics _gr;

        WFBridge _bridge;
        IPrimitivesRenderer _renderer;

        /// <summary>
        /// The renderer receives all output, and the bridge converts System.Drawing values into the
        /// renderer's types.
        /// </summary>
        internal ChartRendererPrimitivesBridge(IPrimitivesRenderer renderer, WFBridge bridge)
        {
            _renderer = renderer;
            _bridge = bridge;
            _grImage = new Bitmap(16, 16);
            _gr = Graphics.FromImage(_grImage);
        }

        /// <summary>
        /// Nulling the fields makes a second Dispose do nothing, but any later call that uses _gr
        /// will throw.
        /// </summary>
        public void Dispose()
        {
            _gr?.Dispose();
            _gr = null;

            _grImage?.Dispose();
            _grImage = null;
        }

        /// <summary>
        /// Every renderer push made here is matched: the extras' two transforms are popped in
        /// finally and the StartPage scale is popped by ClosePage. Any exception from drawing is
        /// swallowed, so the page is still closed.
        /// </summary>
        internal void RenderChartPage(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit pageUnit)
        {
            StartPage(pageUnit, page.Size);
            bool hasExtras = extras != null;
            try
            {
                if (hasExtras)
                {
                    AddExtrasAndPushTransfrom(page, extras);
                }

                // Gadgets receive the page bounds as their clip rectangle under PAGE_CLIP_RECT.
                DrawableEventArgs drawableEventArgs = new DrawableEventArgs(this);
                drawableEventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, page.Bounds);

                // Shifts the page's own area to the origin; for example, bounds starting at (800,
                // 0) are drawn with a translate of (-800, 0), so that page's content begins at the
                // left edge of the output page.
                PointF pivot = page.Bounds.Location;
                using (PushTranslate(-pivot.X, -pivot.Y))
                {
                    page.Draw(this, drawableEventArgs);
                }
            }
            catch
            {
                // do nothing
            }
            finally
            {
                // These two pops match the scale and translate that AddExtrasAndPushTransfrom
                // pushes whenever extras are given.
                if (hasExtras)
                {
                    _renderer.Pop();
                    _renderer.Pop();
                }
            }
            ClosePage();
        }

        /// <summary>
        /// Builds a temporary page sized to totalAreaNeeded that holds the chart's own gadgets plus
        /// the middle-view gadgets of every page in the tome. It then renders that page without
        /// header or footer, so the whole chart comes out as one page.
        /// </summary>
        internal void RenderChartOnePage(MetaChart chart, RectangleF totalAreaNeeded)
        {
            Page onePage = new Page(chart.ChartOptions)
            {
                PageNumber = -1,
                Location = new PointF(0.0f, 0.0f),
                Size = totalAreaNeeded.Size,
                MiddleViewOrigin = new PointF(0.0f, 0.0f)
            };
            for (int i = 0; i < chart.Gadgets.Count; ++i)
            {
                IGadget g = chart.Gadgets.GetGadget(i);
                onePage.MiddleViewGadgets.Add(g);
            }
            foreach (var p in chart.Tome)
            {
                for (int i = 0; i < p.MiddleViewGadgets.Count; ++i)
                {
                    IGadget g = p.MiddleViewGadgets.GetGadget(i);
                    // Graph views are left out, and the Contains check keeps a gadget that sits on
                    // several pages from being added more than once.
                    if (g is FTM.Charting.Shared.Views.GraphView.BasicGraphChartView || onePage.MiddleViewGadgets.Contains(g))
                        continue;
                    onePage.MiddleViewGadgets.Add(g);
                }
            }
            // Sorting after collection puts gadgets drawn from different pages back into a single
            // z-order.
            onePage.MiddleViewGadgets.SortGadgetsByZOrder();
            onePage.Gadgets.SortGadgetsByZOrder();
            RenderChartPage(onePage, null, chart.ChartOptions.GraphicsUnit);
            // Removes the gadgets from the temporary page once it has been drawn.
            onePage.ClearGadgets();
        }

        /// <summary>
        /// Draws the header at the top and the footer at the bottom of an inset page box, shrinks
        /// the remaining area r, and then pushes a scale and a translate that fit the whole page
        /// into r.
        /// </summary>
        void AddExtrasAndPushTransfrom(Page page, BookHeaderFooterChartInfo extras)
        {
            SizeF szpg = page.Size;
            RectangleF rBox = new RectangleF(0, 0, szpg.Width, szpg.Height);
            // The inset is in page units: 0.5 off each side and 0.25 off top and bottom. For
            // example, an 8.5 x 11 inch page gives a box at (0.5, 0.25) sized 7.5 x 10.5.
            rBox.Inflate(-0.5f, -0.25f);
            RectangleF r = rBox;

            using (SolidBrush sb = new SolidBrush(System.Drawing.Color.Black))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center })
            {
                // Header and footer text are drawn only if both appends succeed, but the two
                // transforms below are pushed either way, because RenderChartPage always pops two.
                if (_bridge.Append(sb) && _bridge.Append(sf))
                {
                    RectangleF rf;
                    if (extras.HasHeader)
                    {
                        string s = extras.GetHeader();
                        if (s != null)
                        {
                            rf = rBox; 
                            // The font height is treated as renderer units and converted to page
                            // units; on an Inch page a height of 20 becomes 0.2.
                            rf.Height = extras.HeaderFont.Height / _pageToRendererScale;
                            // The band height plus a 0.05 gap is taken off the top of the content
                            // area.
                            float offset = rf.Height + 0.05f;
                            r.Y += offset;
                            r.Height -= offset;
                            // The height is clamped at 1 so that fy below can never be zero or
                            // negative, even when the bands fill the page.
                            if (r.Height < 1)
                            {
                                r.Height = 1;
                            }
                            DrawString(s, extras.HeaderFont, sb, rf, sf);
                        }
                    }
                    if (extras.HasFooter)
                    {
                        string s = extras.GetFooter();
                        if (s != null)
                        {
                            
                            rf = rBox;
                            rf.Height = extras.FooterFont.Height / _pageToRendererScale;
                            // The footer band sits on the bottom edge of the box, so r loses
                            // height but keeps its Y.
                            rf.Y = rBox.Bottom - rf.Height;
                            float offset = rf.Height + 0.05f;
                            r.Height -= offset;
                            if (r.Height < 1)
                            {
                                r.Height = 1;
                            }
                            DrawString(s, extras.FooterFont, sb, rf, sf);
                        }
                    }

                }

                // These are the content scale factors. For an 8.5-wide page with no header, r is
                // 7.5 wide, so fx is about 0.882.
                float fx = r.Width / szpg.Width;
                float fy = r.Height / szpg.Height;

                _renderer.PushTransform(new ScaleTransform(fx, fy));
                _renderer.PushTransform(new TranslateTransform(r.X, r.Y));
            }

        }

        /// <summary>
        /// Reads the clip of the measuring Graphics, which ClipState narrows together with the
        /// renderer clip.
        /// </summary>
        public RectangleF GetClipBounds()
        {
            return _gr.Clip.GetBounds(_gr);
        }

        public IDisposable PushClip(RectangleF r)
        {
            return new ClipState(r, this);
        }

        /// <summary>
        /// Changes only the measuring Graphics; nothing is pushed to the renderer.
        /// </summary>
        public void SetClip(Region clipRegion)
        {
            _gr.Clip = clipRegion;
        }

        public SizeF PointSize { get { return GraphicsUtils.PointSize(_gr); } }

        /// <summary>
        /// The current clip is available through GetClipBounds instead.
        /// </summary>
        public RectangleF ClipBounds { get { throw new NotSupportedException(); } }

        /// <summary>
        /// On an Inch page of 8.5 x 11, the renderer page is 850 x 1100 and a scale of 100 is
        /// pushed, so coordinates given in inches land at the right size. _gr gets the same unit so
        /// that measurements come back in page units. Each call must be paired with ClosePage,
        /// which pops this scale.
        /// </summary>
        public void StartPage(GraphicsUnit pageUnit, SizeF size)
        {
            _pageToRendererScale = ScalePageToRenderer(pageUnit);
            _gr.PageUnit = pageUnit;
            _renderer.StartPage(new System.Windows.Size(size.Width * _pageToRendererScale, size.Height * _pageToRendererScale));
            _renderer.PushTransform(new ScaleTransform(_pageToRendererScale, _pageToRendererScale));
        }

        public void ClosePage()
        {
            _renderer.Pop();
            _renderer.ClosePage();
        }

        /// <summary>
        /// Reads and writes only the measuring Graphics; the renderer is unaffected, as it is for
        /// the two methods below.
        /// </summary>
        public Matrix Transform { get { return _gr.Transform; } set { _gr.Transform = value; } }

        public void ScaleTransform(float sx, float sy)
        {
            _gr.ScaleTransform(sx, sy);
        }

        public void TranslateTransform(float dx, float dy)
        {
            _gr.TranslateTransform(dx, dy);
        }

        /// <summary>
        /// The base State has an empty Restore, so disposing this changes neither the renderer nor
        /// the measuring Graphics.
        /// </summary>
        public IDisposable PushState()
        {
            return new State(this);
        }

        public IDisposable PushState(TextRenderingHint hint)
        {
            return new State(this);
        }

        public IDisposable PushState(SmoothingMode mode)
        {
            return new State(this);
        }

        /// <summary>
        /// Both this and PushRotate go through TransformState, which applies the transform to the
        /// renderer and to _gr together.
        /// </summary>
        public IDisposable PushTranslate(float dx, float dy)
        {
            return PushTransform(new TranslateTransform(dx, dy));
        }

        public IDisposable PushRotate(float ang, float centerX, float centerY)
        {
            return PushTransform(new RotateTransform(ang, centerX, centerY));
        }

        IDisposable PushTransform(System.Windows.Media.Transform tr)
        {
            return new TransformState(tr, this);
        }

        /// <summary>
        /// Measured on the private Graphics in the page unit that StartPage set, with its current
        /// transform.
        /// </summary>
        public SizeF MeasureString(string str, Font font)
        {
            return _gr.MeasureString(str, font);
        }

        public PointF PagePointFromDevice(PointF devicePoint)
        {
            return GraphicsUtils.TransformPoint(_gr, CoordinateSpace.Page, CoordinateSpace.Device, devicePoint);
        }

        public RectangleF PageRectFromDevice(RectangleF deviceRect)
        {
            return GraphicsUtils.TransformRectangle(_gr, CoordinateSpace.Page, CoordinateSpace.Device, deviceRect);
        }

        /// <summary>
        /// Converts with PageUnit temporarily set to Inch, then restores the earlier unit before
        /// the second conversion, so the caller's page unit is left as it was.
        /// </summary>
        public SizeF SizeFromInchesToDevice(SizeF sz)
        {
            GraphicsUnit pageunit = _gr.PageUnit;
            _gr.PageUnit = GraphicsUnit.Inch;
            sz = GraphicsUtils.TransformSize(_gr, CoordinateSpace.Device, CoordinateSpace.Page, sz);

            _gr.PageUnit = pageunit;

            return GraphicsUtils.TransformSize(_gr, CoordinateSpace.Page, CoordinateSpace.Device, sz);
        }

        /// <summary>
        /// A pen with zero or negative thickness is given PointSize.Width. A null result is passed
        /// on to the renderer unchanged.
        /// </summary>
        System.Windows.Media.Pen PenFromSDPenSafe(System.Drawing.Pen p)
        {
            var pen = _bridge.PenFromSDPen(p);
            if (pen != null && pen.Thickness <= 0)
            {
                pen.Thickness = PointSize.Width;
            }
            return pen;
        }

        public void DrawLine(Pen pen, PointF a, PointF b)
        {
            var ppen = PenFromSDPenSafe(pen);
            _renderer.DrawLine(ppen, WFBridge.PointFromPointF(a), WFBridge.PointFromPointF(b));
        }

        

        /// <summary>
        /// A radius of 0 asks the renderer for square corners.
        /// </summary>
        public void DrawRectangle(Pen pen, Brush brush, RectangleF rect)
        {
            _renderer.DrawRectangle(_bridge.BrushFromSDBrush(brush), PenFromSDPenSafe(pen), WFBridge.RectFromRectF(rect), 0);
        }

        public void DrawRectangle(Pen pen, Brush brush, RectangleF rect, float radius)
        {
            _renderer.DrawRectangle(_bridge.BrushFromSDBrush(brush), PenFromSDPenSafe(pen), WFBridge.RectFromRectF(rect), radius);
        }

        /// <summary>
        /// The ChartBrush is passed through as is; only the pen is converted.
        /// </summary>
        public void DrawChartRectangle(Pen pen, ChartBrush brush, RectangleF rect, float radius)
        {
            _renderer.DrawChartRectangle(brush, PenFromSDPenSafe(pen), WFBridge.RectFromRectF(rect), radius);
        }

        public void DrawPath(Pen pen, Brush brush, PathBuffer path)
        {
            _renderer.DrawPath(_bridge.BrushFromSDBrush(brush), PenFromSDPenSafe(pen), new ChartRendererPathInfo(path));
        }

        /// <summary>
        /// 1.3888888 is the ratio ScalePageToRenderer returns for Point. Divided by the page scale,
        /// it gives 1 on a Point page and about 0.0139 on an Inch page. Only this rectangle
        /// overload sets ForceLimitedWidth.
        /// </summary>
        public void DrawString(string str, Font font, Brush brush, RectangleF r, StringFormat fmt)
        {
            var attrs = _bridge.GetAttributes(font, brush, fmt, 1.3888888f / _pageToRendererScale);
            attrs.ForceLimitedWidth = true;
            var rr = WFBridge.RectFromRectF(r);
            _renderer.DrawText(str, attrs, null, rr);
        }

        public void DrawString(string str, Font font, Brush brush, PointF pt)
        {
            DrawString(str, font, brush, pt, null);
        }

        /// <summary>
        /// The 10000 x 10000 box gives the text room to run from the point. fmt may be null when
        /// called from the overload above.
        /// </summary>
        public void DrawString(string str, Font font, Brush brush, PointF pt, StringFormat fmt)
        {
            Rect r = new Rect(pt.X, pt.Y, 10000, 10000);
            var attrs = _bridge.GetAttributes(font, brush, fmt, 1.3888888f / _pageToRendererScale);
            _renderer.DrawText(str, attrs, null, r);
        }

        /// <summary>
        /// The outline colour is taken from pen.Color, so pen must not be null here.
        /// </summary>
        public void DrawStringOutlined(string str, Font font, Brush brush, Pen pen, RectangleF r, StringFormat fmt)
        {
            var rr = WFBridge.RectFromRectF(r);
            var attrs = _bridge.GetAttributes(font, brush, fmt, 1.3888888f / _pageToRendererScale);
            _renderer.DrawTextOutlined(str, attrs, WFBridge.ColorFromSDColor(pen.Color), null, rr);
        }

        public void DrawImage(Image image, RectangleF destRect, float transparency)
        {
            DrawImage(image, destRect);
        }

        public void DrawImage(Image image, RectangleF destRect)
        {
            var img = _bridge.ImageFromSDImage(image);
            _renderer.DrawImage(img, WFBridge.RectFromRectF(destRect), false);
        }

        public void DrawLine(Pen pen, float left, float top, float right, float bottom)
        {
            var ppen = PenFromSDPenSafe(pen);
            _renderer.DrawLine(ppen, new Point(left, top), new Point(right, bottom));
        }

        

        public void ShadowPath(Brush brush, GraphicsPath path)
        {
            // NO SUPPORT needs primitives
        }

        /// <summary>
        /// Builds an outline for a shadow offset right and down by ShadowSize. Only the L-shaped
        /// part outside the rectangle is traced, and it is then filled with the brush and no pen.
        /// </summary>
        public void ShadowRectangle(Brush brush, RectangleF rect, float cornerR)
        {
            using (PathBuffer path = new PathBuffer())
            {
                SizeF ss = GraphicsUtils.ShadowSize();
                // A zero or negative radius takes the square case. For rect (0,0,10,10) with
                // shadow (2,2), the path runs (2,10), (10,10), (10,2), (12,2), (12,12), (2,12) and
                // back to (2,10).
                if (cornerR <= float.Epsilon)
                {
                    float y1 = rect.Top + ss.Height;
                    float y2 = rect.Bottom + ss.Height;
                    float x2 = rect.Right + ss.Width;
                    float x1 = rect.Left + ss.Width;

                    path.AddLine(x1, rect.Bottom, rect.Right, rect.Bottom);
                    path.AddLine(rect.Right, rect.Bottom, rect.Right, y1);
                    path.AddLine(rect.Right, y1, x2, y1);
                    path.AddLine(x2, y1, x2, y2);
                    path.AddLine(x2, y2, x1, y2);
                    path.AddLine(x1, y2, x1, rect.Bottom);
                }
                else
                {
                    // In the rounded case, the first three lines follow the rectangle's own bottom
                    // and right edges, cutting the corner by cornerR/2. The arcs that follow lie
                    // on the offset shadow outline.
                    path.AddLine(rect.Left + ss.Width, rect.Bottom, rect.Right - cornerR / 2, rect.Bottom);
                    path.AddLine(rect.Right - cornerR / 2, rect.Bottom, rect.Right, rect.Bottom - cornerR / 2);
                    path.AddLine(rect.Right, rect.Bottom - cornerR / 2, rect.Right, rect.Top + ss.Height);

                    //Instead of polygon based approach use Arcs for rounded corners
                    float d = cornerR * 2;
                    // The arc box is 2 x cornerR on each side, so each arc has radius cornerR.
                    RectangleF roundedrect = new RectangleF(rect.Location, new SizeF(d, d));

                    //Arc top-right
                    roundedrect.X = rect.Right + ss.Width - d;
                    roundedrect.Y = rect.Top + ss.Height;
                    path.AddArc(roundedrect, 270, 90);


                    path.AddLine(rect.Right + ss.Width, roundedrect.Y + d, rect.Right + ss.Width, rect.Bottom + ss.Height - d);

                    //Arc bottom-right
                    roundedrect.Y = rect.Bottom + ss.Height - d;
                    path.AddArc(roundedrect, 0, 90);

                    path.AddLine(rect.Right + ss.Width - d, rect.Bottom + ss.Height, rect.Left + ss.Width + d, rect.Bottom + ss.Height);

                    // Arc bottom-left
                    roundedrect.X = rect.Left + ss.Width;
                    path.AddArc(roundedrect, 90, 90);
                }
                // Passing no pen fills the shadow without stroking it.
                DrawPath(null, brush, path);
            }
        }

        /// <summary>
        /// Dispose runs Restore at most once; clearing _bridge makes any repeated Dispose do
        /// nothing.
        /// </summary>
        class State : IDisposable
        {
            ChartRendererPrimitivesBridge _bridge;

            protected internal State(ChartRendererPrimitivesBridge bridge)
            {
                _bridge = bridge;
            }

            public void Dispose()
            {
                if (_bridge != null)
                {
                    Restore(_bridge);
                    _bridge = null;
                }
            }

            protected virtual void Restore(ChartRendererPrimitivesBridge bridge)
            {
            }
        }

        class TransformState : State
        {
            System.Drawing.Drawing2D.Matrix _oldM;
            /// <summary>
            /// Pushes to the renderer first and then composes the same matrix into _gr, so both
            /// track the same nesting.
            /// </summary>
            public TransformState(System.Windows.Media.Transform tr, ChartRendererPrimitivesBridge bridge)
                : base(bridge)
            {
                bridge._renderer.PushTransform(tr);

                _oldM = bridge._gr.Transform;
                // The clone is modified so that _oldM keeps the earlier transform for Restore.
                // Matrix.Multiply with its default order prepends the new transform.
                var matr = _oldM.Clone();
                matr.Multiply(WFBridge.SDMatrixFromMatrix(tr.Value));
                bridge._gr.Transform = matr;
            }

            protected override void Restore(ChartRendererPrimitivesBridge bridge)
            {
                // The renderer is popped and the earlier matrix put back, undoing exactly what the
                // constructor did.
                bridge._renderer.Pop();
                bridge._gr.Transform = _oldM;
            }

           
        }

        class ClipState : State
        {
            readonly GraphicsState _state;
            /// <summary>
            /// Saving the Graphics state before intersecting lets Restore undo the intersection.
            /// The saved state also includes the transform at that moment.
            /// </summary>
            public ClipState(RectangleF clip, ChartRendererPrimitivesBridge bridge)
                : base(bridge)
            {
                bridge._renderer.PushClip(WFBridge.RectFromRectF(clip));
                _state = bridge._gr.Save();
                bridge._gr.IntersectClip(clip);
            }

            protected override void Restore(ChartRendererPrimitivesBridge bridge)
            {
                bridge._renderer.Pop();
                // Restoring the saved state also brings back the transform from when the clip was
                // pushed, so clip and transform scopes must be disposed in reverse order.
                bridge._gr.Restore(_state);
            }
        }
    }

}
