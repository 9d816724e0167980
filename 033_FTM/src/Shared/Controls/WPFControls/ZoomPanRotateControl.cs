using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FTM.Shared.Controls.WPFControls
{
    /// <summary>
    /// Shows its child at its own size, zoomed (ContentScale, ActualContentScale, the mouse wheel) and panned
    /// (dragging with the left mouse button, SnapTo).
    /// </summary>
    public class ZoomPanRotateControl : Decorator
    {
        /// <summary>
        /// How the content is zoomed: to fit the view (whole, width or height), by a factor, or to a rectangle.
        /// </summary>
        public class ZoomType
        {
            public enum ModeType
            {
                Fit,
                FitWidth,
                FitHeight,
                CustomZoomFactor,
                CustomZoomRect
            }

            public static readonly ZoomType Fit = new ZoomType(ModeType.Fit);
            public static readonly ZoomType FitWidth = new ZoomType(ModeType.FitWidth);
            public static readonly ZoomType FitHeight = new ZoomType(ModeType.FitHeight);

            private ZoomType(ModeType mode)
            {
                Mode = mode;
            }

            public ZoomType(double customZoomFactor) : this(ModeType.CustomZoomFactor)
            {
                CustomZoomFactor = customZoomFactor;
            }

            public ZoomType(Rect customZoomRect) : this(ModeType.CustomZoomRect)
            {
                CustomZoomRect = customZoomRect;
            }

            public ModeType Mode { get; }

            public double CustomZoomFactor { get; }

            public Rect CustomZoomRect { get; }
        }

        private readonly ScaleTransform _scaleTransform = new ScaleTransform();
        private readonly TranslateTransform _translateTransform = new TranslateTransform();
        private Point? _dragStart;
        private Point _dragOffset;

        public ZoomPanRotateControl()
        {
            ClipToBounds = true;
        }

        /// <summary>
        /// Called when the view is resized, to bring the part of the content that matters back into view.
        /// </summary>
        public Action SnapToViewHandler { get; set; }

        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(
            nameof(ContentScale), typeof(ZoomType), typeof(ZoomPanRotateControl),
            new PropertyMetadata(ZoomType.Fit, (d, e) => ((ZoomPanRotateControl)d).ContentScaleChanged?.Invoke(d, EventArgs.Empty)));

        public ZoomType ContentScale
        {
            get { return (ZoomType)GetValue(ContentScaleProperty); }
            private set { SetValue(ContentScaleProperty, value); }
        }

        public event EventHandler ContentScaleChanged;

        public static readonly DependencyProperty ActualContentScaleProperty = DependencyProperty.Register(
            nameof(ActualContentScale), typeof(double), typeof(ZoomPanRotateControl),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ActualContentScalePropertyChanged, CoerceActualContentScale));

        public double ActualContentScale
        {
            get { return (double)GetValue(ActualContentScaleProperty); }
            set { SetValue(ActualContentScaleProperty, value); }
        }

        public event EventHandler ActualContentScaleChanged;

        public static readonly DependencyProperty MinContentScaleProperty = DependencyProperty.Register(
            nameof(MinContentScale), typeof(double), typeof(ZoomPanRotateControl),
            new PropertyMetadata(0.05, (d, e) => d.CoerceValue(ActualContentScaleProperty)));

        public double MinContentScale
        {
            get { return (double)GetValue(MinContentScaleProperty); }
            set { SetValue(MinContentScaleProperty, value); }
        }

        public static readonly DependencyProperty MaxContentScaleProperty = DependencyProperty.Register(
            nameof(MaxContentScale), typeof(double), typeof(ZoomPanRotateControl),
            new PropertyMetadata(20.0, (d, e) => d.CoerceValue(ActualContentScaleProperty)));

        public double MaxContentScale
        {
            get { return (double)GetValue(MaxContentScaleProperty); }
            set { SetValue(MaxContentScaleProperty, value); }
        }

        private static object CoerceActualContentScale(DependencyObject d, object baseValue)
        {
            var control = (ZoomPanRotateControl)d;
            return Math.Max(control.MinContentScale, Math.Min(control.MaxContentScale, (double)baseValue));
        }

        /// <summary>
        /// The point of the content at the middle of the view stays there.
        /// </summary>
        private static void ActualContentScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomPanRotateControl)d;
            var viewport = control.ViewportSize;
            var center = control.ToContentPoint(new Point(viewport.Width / 2, viewport.Height / 2), (double)e.OldValue);
            control._scaleTransform.ScaleX = control._scaleTransform.ScaleY = (double)e.NewValue;
            control.PlaceContentPoint(center, new Point(viewport.Width / 2, viewport.Height / 2));
            control.InvalidateMeasure();
            control.ActualContentScaleChanged?.Invoke(control, EventArgs.Empty);
        }

        public override UIElement Child
        {
            get { return base.Child; }
            set
            {
                base.Child = value;
                if (value != null)
                {
                    value.RenderTransformOrigin = new Point(0, 0);
                    value.RenderTransform = new TransformGroup { Children = { _scaleTransform, _translateTransform } };
                }
            }
        }

        private Size ContentSize => Child?.DesiredSize ?? new Size();

        /// <summary>
        /// The visible area: the scroll viewer's view when the control is in one, else the control.
        /// </summary>
        private Size ViewportSize
        {
            get
            {
                var scrollViewer = FindScrollViewer();
                return scrollViewer != null && scrollViewer.ViewportWidth > 0
                    ? new Size(scrollViewer.ViewportWidth, scrollViewer.ViewportHeight)
                    : new Size(ActualWidth, ActualHeight);
            }
        }

        private ScrollViewer FindScrollViewer()
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is ScrollViewer))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as ScrollViewer;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (Child == null)
                return new Size();
            Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var scale = ActualContentScale;
            return new Size(
                double.IsInfinity(constraint.Width) ? Child.DesiredSize.Width * scale : constraint.Width,
                double.IsInfinity(constraint.Height) ? Child.DesiredSize.Height * scale : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Child?.Arrange(new Rect(Child.DesiredSize));
            return arrangeSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Lets the empty parts of the view take the mouse for panning.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            SnapToViewHandler?.Invoke();
        }

        private Point ToContentPoint(Point viewPoint, double scale)
        {
            return new Point((viewPoint.X - _translateTransform.X) / scale, (viewPoint.Y - _translateTransform.Y) / scale);
        }

        private void PlaceContentPoint(Point contentPoint, Point viewPoint)
        {
            _translateTransform.X = viewPoint.X - contentPoint.X * ActualContentScale;
            _translateTransform.Y = viewPoint.Y - contentPoint.Y * ActualContentScale;
        }

        private void CenterContent()
        {
            var viewport = ViewportSize;
            var content = ContentSize;
            SnapTo(new Point(content.Width / 2, content.Height / 2));
            if (content.Width * ActualContentScale > viewport.Width)
                _translateTransform.X = 0;
            if (content.Height * ActualContentScale > viewport.Height)
                _translateTransform.Y = 0;
        }

        private void Fit(ZoomType zoomType, bool width, bool height)
        {
            var viewport = ViewportSize;
            var content = ContentSize;
            if (content.Width > 0 && content.Height > 0 && viewport.Width > 0 && viewport.Height > 0)
            {
                var scaleX = viewport.Width / content.Width;
                var scaleY = viewport.Height / content.Height;
                ActualContentScale = width && height ? Math.Min(scaleX, scaleY) : width ? scaleX : scaleY;
                CenterContent();
            }
            ContentScale = zoomType;
        }

        public void ScaleToFit()
        {
            Fit(ZoomType.Fit, true, true);
        }

        public void AnimatedScaleToFit()
        {
            ScaleToFit();
        }

        public void ScaleToFitWidth()
        {
            Fit(ZoomType.FitWidth, true, false);
        }

        public void AnimatedScaleToFitWidth()
        {
            ScaleToFitWidth();
        }

        public void ScaleToFitHeight()
        {
            Fit(ZoomType.FitHeight, false, true);
        }

        public void AnimatedScaleToFitHeight()
        {
            ScaleToFitHeight();
        }

        /// <summary>
        /// Moves the content so that the given point of it is at the middle of the view.
        /// </summary>
        public void SnapTo(Point contentPoint)
        {
            var viewport = ViewportSize;
            PlaceContentPoint(contentPoint, new Point(viewport.Width / 2, viewport.Height / 2));
        }

        public void AnimatedSnapTo(Point contentPoint)
        {
            SnapTo(contentPoint);
        }

        public void ZoomTo(double contentScale)
        {
            ActualContentScale = contentScale;
            ContentScale = new ZoomType(contentScale);
        }

        public void AnimatedZoomTo(double contentScale)
        {
            ZoomTo(contentScale);
        }

        /// <summary>
        /// Zooms so that the given rectangle of the content fills the view, in its middle.
        /// </summary>
        public void ZoomTo(Rect contentRect)
        {
            var viewport = ViewportSize;
            if (contentRect.Width > 0 && contentRect.Height > 0)
                ActualContentScale = Math.Min(viewport.Width / contentRect.Width, viewport.Height / contentRect.Height);
            SnapTo(new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2));
            ContentScale = new ZoomType(contentRect);
        }

        public void AnimatedZoomTo(Rect contentRect)
        {
            ZoomTo(contentRect);
        }

        public void AnimatedZoomTo(double newScale, Rect contentRect)
        {
            ActualContentScale = newScale;
            SnapTo(new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2));
            ContentScale = new ZoomType(newScale);
        }

        /// <summary>
        /// Zooms keeping the given point of the content where it is in the view.
        /// </summary>
        public void AnimatedZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            var viewPoint = new Point(
                contentZoomFocus.X * ActualContentScale + _translateTransform.X,
                contentZoomFocus.Y * ActualContentScale + _translateTransform.Y);
            ActualContentScale = newContentScale;
            PlaceContentPoint(contentZoomFocus, viewPoint);
            ContentScale = new ZoomType(ActualContentScale);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            var focus = ToContentPoint(e.GetPosition(this), ActualContentScale);
            AnimatedZoomAboutPoint(ActualContentScale * (e.Delta > 0 ? 1.1 : 1 / 1.1), focus);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.Handled)
                return;
            _dragStart = e.GetPosition(this);
            _dragOffset = new Point(_translateTransform.X, _translateTransform.Y);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragStart == null)
                return;
            var position = e.GetPosition(this);
            _translateTransform.X = _dragOffset.X + position.X - _dragStart.Value.X;
            _translateTransform.Y = _dragOffset.Y + position.Y - _dragStart.Value.Y;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_dragStart == null)
                return;
            _dragStart = null;
            ReleaseMouseCapture();
        }
    }
}
