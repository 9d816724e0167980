/*
 * Draws report pages through a graphics interface by sending each primitive either to a PDF page's
 * graphics or to a WPF primitives renderer. Which path is used is fixed by the constructor and by
 * SetDrawingPage: a PdfExporter supplies per-page PdfGraphics, and any other renderer gets WPF
 * pens, brushes, images and text built by the WFBridge. All rectangle-based calls go through
 * TransformRect, which adds the current translation and multiplies by the page-to-renderer factor.
 * SetDrawingPage must come before drawing on a page, and ResetDrawingPage must follow it so a
 * pushed clip is popped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Pdf;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Export.PDF;
using FTM.Reports.Interfaces;
using FTM.Shared;
using TaldaTor.Shared;
using System.Windows.Interop;

namespace FTM.UI.PublishModule.ReportsWPF
{
    internal class DevExCustomGraphics : IGraphics
    {
        /// <summary>
        /// Saved transform states, pushed by SaveTransformState and read back by
        /// ApplyTransformState. The stack is non-generic, so every read casts to Matrix, and Pop or
        /// Peek on an empty stack throws InvalidOperationException.
        /// </summary>
        private class TransformStack
        {
            public void Push(Matrix transform) {
                stack.Push(transform);
            }
            public Matrix Pop() {
                return (Matrix)stack.Pop();
            }
            public Matrix Peek() {
                return (Matrix)stack.Peek();
            }
            Stack stack = new Stack();
        }

        /// <summary>
        /// Reported through the Dpi property; it plays no part in the coordinate scaling, which
        /// uses ScalePageToRenderer.
        /// </summary>
        const float kDpi = 100;
        /// <summary>
        /// Factor applied to every page coordinate and size before drawing, and divided out again
        /// when reading ClipBounds: a page width of 300 becomes 100 in renderer units.
        /// </summary>
        public static float ScalePageToRenderer() {
            return 1f / 3f;
        }

        IPrimitivesRenderer _renderer;
        WFBridge _bridge;
        PdfExporter _pdfExporter;
        /// <summary>
        /// Non-null only between SetDrawingPage and ResetDrawingPage on the PDF path; each drawing
        /// method tests it to pick the PDF branch over the renderer branch.
        /// </summary>
        PdfGraphics _currentPageGraphics;
        Page _currentPage;
        Matrix _transform = new Matrix(1, 0, 0, 1, 0, 0);
        TransformStack _transformStack = new TransformStack();
        /// <summary>
        /// Held in renderer units, not page units; ClipBounds converts on the way in and on the way
        /// out.
        /// </summary>
        RectangleF _clipRect;

        internal DevExCustomGraphics(IPrimitivesRenderer renderer, WFBridge bridge, PrintingSystemBase ps)
            : this(bridge, ps) {
            _renderer = renderer;
        }
        /// <summary>
        /// A PdfExporter here sets _pdfExporter, which later makes SetDrawingPage take the PDF page
        /// graphics instead of starting a renderer page.
        /// </summary>
        internal DevExCustomGraphics(BaseLayoutExporter layoutExporter, PrintingSystemBase ps)
            : this(layoutExporter.WinFormsBridge, ps) {
            _renderer = layoutExporter;
            _pdfExporter = layoutExporter as PdfExporter;
        }
        DevExCustomGraphics(WFBridge bridge, PrintingSystemBase ps) {
            _bridge = bridge;
            this.PrintingSystem = ps;
        }

        #region IGraphics
        public PrintingSystemBase PrintingSystem { get; private set; }
        public Page DrawingPage { get { return _currentPage; } }
        public float Dpi { get { return kDpi; } }
        /// <summary>
        /// The getter converts with the translation current at read time, so reading after a
        /// TranslateTransform gives a rectangle shifted from the one last set.
        /// </summary>
        public RectangleF ClipBounds {
            get {
                return TransformRectRev(_clipRect); 
                }
            set {
                _clipRect = TransformRect(value);
            }
        }
        public GraphicsUnit PageUnit { get { return GraphicsUnit.Point; } set { } }
        public SmoothingMode SmoothingMode { get { return SmoothingMode.None; } set { } }

        public Measurer Measurer { get { throw new NotImplementedException(); } }

        public void Dispose() {

        }
        public object GetService(Type serviceType) {
            return null;
        }
        /// <summary>
        /// The page rectangle keeps the page size but moves its origin by the left and top margins,
        /// then is mapped into renderer units with the transform as it stands on entry, before the
        /// PDF path resets it. For a page at (0,0) with margins 30 and 60 and no translation, the
        /// clip origin becomes (10, 20).
        /// </summary>
        public void SetDrawingPage(Page page) {
            _currentPage = page;

            // Set straight from the page bounds, without going through TransformRect.
            _clipRect = new RectangleF(0, 0, PrintingSystem.PageBounds.Width, PrintingSystem.PageBounds.Height);
            RectangleF pageRect = new RectangleF(page.Rect.X + page.MarginsF.Left, page.Rect.Y + page.MarginsF.Top, page.Rect.Width, page.Rect.Height);
            RectangleF transformRect = TransformRect(pageRect);
            if(_pdfExporter != null) {
                _currentPageGraphics = _pdfExporter.CurrentPageGraphics;
                ResetTransform();
                _currentPageGraphics.IntersectClip(transformRect);
            } else {
                var pageSize = new RectangleF(0, 0, PrintingSystem.PageBounds.Width, PrintingSystem.PageBounds.Height);
                // The renderer page is sized from the unscaled page bounds and painted white
                // before any content is drawn over it.
                _renderer.StartPage(WFBridge.SizeFromSizeF(pageSize.Size));
                _renderer.DrawRectangle(System.Windows.Media.Brushes.White, null, WFBridge.RectFromRectF(pageSize), 0);

                var drawingCtx = _renderer as DrawingContextRenderer;
                if(drawingCtx != null) {
                    // Only a DrawingContextRenderer gets the clip pushed, matching the Pop done in
                    // ResetDrawingPage for the same type.
                    drawingCtx.PushClip(WFBridge.RectFromRectF(transformRect));
                }
            }
        }
        /// <summary>
        /// Clearing _currentPageGraphics sends later drawing calls to the renderer branch until the
        /// next SetDrawingPage.
        /// </summary>
        public void ResetDrawingPage() {
            var drawingCtx = _renderer as DrawingContextRenderer;
            if(drawingCtx != null) {
                drawingCtx.Pop();
            }
            _currentPage = null;
            _currentPageGraphics = null;
        }
        public bool CanPublish(Brick brick) { return true; }

        public void SaveTransformState() {
            // A clone is pushed so that later Scale or Translate calls on _transform do not alter
            // the saved state.
            _transformStack.Push(_transform.Clone());
        }

        public void ResetTransform() {
            _transform = new Matrix(1, 0, 0, 1, 0, 0);
        }

        /// <summary>
        /// Multiplies the saved matrix into the current one instead of replacing it; with
        /// removeState false the state stays on the stack and can be applied again.
        /// </summary>
        public void ApplyTransformState(MatrixOrder order, bool removeState) {
            Matrix state = removeState ? _transformStack.Pop() : _transformStack.Peek(); // Get the transformation status
            _transform.Multiply(state, order);  // Apply the state
        }

        public void RotateTransform(float angle) {
        }

        public void RotateTransform(float angle, MatrixOrder order) {
        }

        public void ScaleTransform(float sx, float sy) {
            _transform.Scale(sx, sy);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder order) {
            _transform.Scale(sx, sy, order);
        }

        public void TranslateTransform(float dx, float dy) {
            _transform.Translate(dx, dy);
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order) {
            _transform.Translate(dx, dy, order);
        }

        /// <summary>
        /// Only the translation part of the matrix is read; its scale and shear elements do not
        /// change width or height here. With offsets (30, 60) and factor 1/3, the rectangle (0, 0,
        /// 300, 150) becomes (10, 20, 100, 50).
        /// </summary>
        RectangleF TransformRect(RectangleF rect) {
            float sp = ScalePageToRenderer();
            rect.X = (rect.X + _transform.OffsetX) * sp;
            rect.Y = (rect.Y + _transform.OffsetY) * sp;
            rect.Width *= sp;
            rect.Height *= sp;
            return rect;
        }
        /// <summary>
        /// Reverses TransformRect with the same offsets and factor: (10, 20, 100, 50) becomes (0,
        /// 0, 300, 150) again when the offsets are (30, 60).
        /// </summary>
        RectangleF TransformRectRev(RectangleF rect) {
            float sp = ScalePageToRenderer();
            rect.X = (rect.X / sp) - _transform.OffsetX;
            rect.Y = (rect.Y / sp) - _transform.OffsetY;
            rect.Width /= sp;
            rect.Height /= sp;
            return rect;
        }

        public void DrawCheckBox(RectangleF rect, System.Windows.Forms.CheckState state) {
            throw new NotImplementedException();
        }

        public void DrawEllipse(Pen pen, RectangleF rect) {
            throw new NotImplementedException();
        }

        public void DrawEllipse(Pen pen, float x, float y, float width, float height) {
            throw new NotImplementedException();
        }

        public void FillEllipse(Brush brush, RectangleF rect) {
            throw new NotImplementedException();
        }

        public void FillEllipse(Brush brush, float x, float y, float width, float height) {
            throw new NotImplementedException();
        }

        public void DrawImage(Image image, RectangleF rect) {
            rect = TransformRect(rect);
            if(_currentPageGraphics != null) {
                _currentPageGraphics.DrawImage(image, rect);
                return;
            }

            // On the renderer path the System.Drawing image is first turned into a WPF ImageSource
            // by the bridge.
            System.Windows.Media.ImageSource imgSrc = _bridge.ImageFromSDImage(image);
            _renderer.DrawImage(imgSrc,
                WFBridge.RectFromRectF(rect),
                false);
        }

        /// <summary>
        /// The underlying colour is not used; drawing is the same as the two-argument overload.
        /// </summary>
        public void DrawImage(Image image, RectangleF rect, System.Drawing.Color underlyingColor) {
            DrawImage(image, rect);
        }

        public void DrawImage(Image image, Point point) {
            throw new NotImplementedException();
        }

        public void DrawLine(Pen pen, PointF pt1, PointF pt2) {
            _renderer.DrawLine(_bridge.PenFromSDPen(pen), WFBridge.PointFromPointF(pt1), WFBridge.PointFromPointF(pt2));
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2) {
            DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
        }

        /// <summary>
        /// Draws one segment for each pair of neighbouring points, so n points give n-1 segments:
        /// three points give two lines, one point or a null array draws nothing. The pen is
        /// converted once and reused for every segment.
        /// </summary>
        public void DrawLines(Pen pen, PointF[] points) {
            var n = points?.Length ?? 0;
            System.Windows.Point lastPt = new System.Windows.Point(); ;
            var wpfPen = _bridge.PenFromSDPen(pen);
            for(int i=0; i<n; ++i) {
                if(i == 0) {
                    lastPt = WFBridge.PointFromPointF(points[0]);
                    continue;
                }
                var nextPt = WFBridge.PointFromPointF(points[i]);
                _renderer.DrawLine(wpfPen, lastPt, nextPt);
                lastPt = nextPt;
            }
        }

        public void DrawPath(Pen pen, GraphicsPath path) {
            throw new NotImplementedException();
        }

        public void DrawRectangle(Pen pen, RectangleF bounds) {
            bounds = TransformRect(bounds);
            if(_currentPageGraphics != null) {
                _currentPageGraphics.DrawRectangle(pen, bounds);
                return;
            }
            // Passing a null brush and a real pen draws only the outline; FillRectangle below does
            // the reverse, with a brush and a null pen.
            _renderer.DrawRectangle(null, _bridge.PenFromSDPen(pen), WFBridge.RectFromRectF(bounds), 0d);
        }

        public void FillRectangle(Brush brush, RectangleF bounds) {
            bounds = TransformRect(bounds);
            if(_currentPageGraphics != null) {
                _currentPageGraphics.FillRectangle(brush, bounds);
                return;
            }
            _renderer.DrawRectangle(_bridge.BrushFromSDBrush(brush), null, WFBridge.RectFromRectF(bounds), 0d);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height) {
            FillRectangle(brush, new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// On the PDF path the shared GenericDefault format is cloned before its margins, alignment
        /// and trimming are changed. Alignment and trimming are carried over by numeric value, with
        /// EllipsisPath turned into EllipsisCharacter first. The brush must be a SolidBrush here,
        /// or the cast throws InvalidCastException.
        /// </summary>
        public void DrawString(string s, Font font, Brush brush, RectangleF bounds, StringFormat format) {
            bounds = TransformRect(bounds);
            if(_currentPageGraphics != null) {
                var pdfStringFormat = (PdfStringFormat)PdfStringFormat.GenericDefault.Clone();
                pdfStringFormat.TrailingMarginFactor = pdfStringFormat.LeadingMarginFactor = 0.0;
                pdfStringFormat.Alignment = (PdfStringAlignment)format.Alignment;
                pdfStringFormat.Trimming = (PdfStringTrimming)(format.Trimming == StringTrimming.EllipsisPath ? StringTrimming.EllipsisCharacter : format.Trimming);
                _currentPageGraphics.DrawString(s, font, (SolidBrush)brush, bounds, pdfStringFormat);
                return;
            }
            // The renderer path passes the same page-to-renderer factor to the bridge together
            // with font, brush and format when building the WPF text attributes.
            var wpfAttribs = _bridge.GetAttributes(font, brush, format, (float)ScalePageToRenderer());
            _renderer.DrawText(s, wpfAttribs, null, WFBridge.RectFromRectF(bounds));
        }

        public void DrawString(string s, Font font, Brush brush, RectangleF bounds) {
            DrawString(s, font, brush, bounds, StringFormat.GenericDefault);
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format) {
            throw new NotImplementedException();
        }

        public void DrawString(string s, Font font, Brush brush, PointF point) {
            DrawString(s, font, brush, point, StringFormat.GenericDefault);
        }

        public void FillPath(Brush brush, GraphicsPath path) {
            throw new NotImplementedException();
        }

        public Brush GetBrush(Color color) {
            throw new NotImplementedException();
        }

        public int GetPageCount(int basePageNumber, DefaultBoolean continuousPageNumbering) {
            throw new NotImplementedException();
        }

        public SizeF MeasureString(string text, Font font, GraphicsUnit graphicsUnit) {
            throw new NotImplementedException();
        }

        public SizeF MeasureString(string text, Font font, PointF location, StringFormat stringFormat, GraphicsUnit graphicsUnit) {
            throw new NotImplementedException();
        }

        public SizeF MeasureString(string text, Font font, float width, StringFormat stringFormat, GraphicsUnit graphicsUnit) {
            throw new NotImplementedException();
        }

        public SizeF MeasureString(string text, Font font, SizeF size, StringFormat stringFormat, GraphicsUnit graphicsUnit) {
            throw new NotImplementedException();
        }
        #endregion IGraphics
    }
}
