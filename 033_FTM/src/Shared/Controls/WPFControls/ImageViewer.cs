/*
 * Shows one frame of a decoded image inside an inner zoom-pan-rotate control, and keeps the chosen
 * zoom mode applied as the image, its rotation or the viewer's size changes. Loading runs as a
 * chain of dependency-property callbacks. A file URI yields a BitmapDecoderLite, and the decoder's
 * frames are wrapped into Frames. Frames then resets CurrentFrameIndex, and the index selects
 * CurrentFrame, which is resampled to 96 DPI and placed into the image control. Setting the
 * decoder directly clears the URI, while loading from the URI keeps it, and a static flag tells
 * the two paths apart. The zoom members forward to the inner control, and the last scale mode it
 * reports is reapplied after each load, resize or rotation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FTM.Shared.Controls.ImageProcessing;

namespace FTM.Shared.Controls.WPFControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Интерактивный просмотр, зуммирование и поворот изображений форматов,
    /// поддерживаемых WIC и (чуть шире) классом BitmapDecoderLite.
    /// </summary>
    public partial class ImageViewer : UserControl
    {
        /// <summary>
        /// Marks "no frame". It is the default of CurrentFrameIndex, coercion passes it through
        /// unchanged, and RefreshCurrentFrame turns it into a null CurrentFrame.
        /// </summary>
        public const int InvalidFrameIndex = -1;

        /// <summary>
        /// Holds the same list of wrapped frames that SetDecoder assigns to Frames, or null when
        /// there is no decoder.
        /// </summary>
        private List<TransformableBitmapFrameShort> _frames;

        public ImageViewer()
        {
            this.InitializeComponent();
            // This subscription keeps _currentImageScale in step with the mode the inner control
            // reports, so later loads and resizes reuse that mode.
            _zoomPanRotateControl.ContentScaleChanged += this.ZoomPanRotateControl_ContentScaleChanged;
            this.Loaded += ImageViewer_Loaded;
            this.SizeChanged += ImageViewer_SizeChanged;
        }

        /// <summary>
        /// Starts as Fit, so an image is fitted until the inner control reports another scale mode.
        /// ApplyImageZoom reads it.
        /// </summary>
        private ZoomPanRotateControl.ZoomType _currentImageScale = ZoomPanRotateControl.ZoomType.Fit;

        private void ZoomPanRotateControl_ContentScaleChanged(object sender, EventArgs e)
        {
            _currentImageScale = _zoomPanRotateControl.ContentScale;
        }

        private static void ImageViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var viewer = sender as ImageViewer;
            // A resize reapplies the stored mode, so a fitted image stays fitted to the new size
            // instead of keeping its old factor.
            viewer.ApplyImageZoom();
        }

        private static void ImageViewer_Loaded(object sender, RoutedEventArgs e)
        {
            var viewer = sender as ImageViewer;
            // CurrentFramePropertyChanged skips zooming before the control is loaded, so the
            // stored mode is first applied here.
            viewer.ApplyImageZoom();
        }

        /// <summary>
        /// Загружаемый URI.
        /// </summary>
        public Uri ImageSourceUri
        {
            get { return (Uri)GetValue(ImageSourceUriProperty); }
            set { SetValue(ImageSourceUriProperty, value); }
        }

        public static readonly
            DependencyProperty ImageSourceUriProperty = DependencyProperty.Register(
                nameof(ImageSourceUri),
                typeof(Uri),
                typeof(ImageViewer),
                new PropertyMetadata(
                    null,
                    ImageSourceUriPropertyChanged
                ));

        /// <summary>
        /// The field is static, so one flag serves every ImageViewer. It is raised only while the
        /// URI callback assigns a decoder, which tells ImageSourceBitmapDecoderPropertyChanged not
        /// to clear the URI that caused the load. It also makes the URI callback return at once if
        /// it is reentered while raised.
        /// </summary>
        private static bool _imageSourceUriPropertyChangedInProgress = false;
        private static void ImageSourceUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (_imageSourceUriPropertyChangedInProgress)
                return;

            _imageSourceUriPropertyChangedInProgress = true;
            try
            {
                var viewer = d as ImageViewer;
                // A null URI loads nothing and leaves the current image as it is. This includes
                // the null written when a decoder is assigned directly.
                if (e.NewValue == null)
                    return;
                // Only the URI's local path is used. FileInfo.Extension keeps the leading dot, for
                // example ".png", and is passed to BitmapDecoderLite.Create together with the
                // stream.
                var fileInfo = new FileInfo((e.NewValue as Uri)?.LocalPath);
                // A missing file is ignored without an error, so the previously shown image stays.
                if (!fileInfo.Exists)
                    return;

                // Assigning the decoder runs the rest of the loading chain synchronously, down to
                // CurrentFrame, before the stream is disposed at the end of this block.
                using (var fileStream = fileInfo.OpenRead())
                    viewer.ImageSourceBitmapDecoder = BitmapDecoderLite.Create(fileStream, fileInfo.Extension);
            }
            finally
            {
                // The reset is in finally, so an exception from the file or the decoder still lets
                // later direct decoder assignments clear the URI.
                _imageSourceUriPropertyChangedInProgress = false;
            }
        }

        /// <summary>
        /// Подготовленный BitmapDecoderLite. При присваивании этого свойства 
        /// установка свойства <see cref="ImageSourceUri"/> на загрузку,
        /// подходящую под декодер, не происходит.
        /// </summary>
        public BitmapDecoderLite ImageSourceBitmapDecoder
        {
            get { return (BitmapDecoderLite) GetValue(ImageSourceBitmapDecoderProperty); }
            set { SetValue(ImageSourceBitmapDecoderProperty, value); }
        }

        public static readonly
            DependencyProperty ImageSourceBitmapDecoderProperty = DependencyProperty.Register(
                nameof(ImageSourceBitmapDecoder),
                typeof(BitmapDecoderLite),
                typeof(ImageViewer),
                new PropertyMetadata(
                    null,
                    ImageSourceBitmapDecoderPropertyChanged
                ));

        private static void ImageSourceBitmapDecoderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = d as ImageViewer;
            // When the decoder comes from outside, the URI no longer describes what is shown, so
            // it is cleared. This reenters ImageSourceUriPropertyChanged with null, which then
            // does nothing.
            if (!_imageSourceUriPropertyChangedInProgress)
                viewer.ImageSourceUri = null;
            // A null decoder leads to null Frames, index -1 and a null CurrentFrame, which empties
            // the image control.
            viewer.SetDecoder((BitmapDecoderLite)e.NewValue);
        }

        /// <summary>
        /// Последовательность доступных через <see cref="CurrentFrameIndex"/>
        /// кадров указанного изображения. Обычно - один кадр.
        /// Задающихся, к примеру, присваиванием свойства <see cref="ImageSourceUri"/>.
        /// </summary>
        public IReadOnlyList<TransformableBitmapFrameShort> Frames
        {
            get { return (IReadOnlyList<TransformableBitmapFrameShort>) GetValue(FramesProperty); }
            private set { SetValue(FramesPropertyKey, value); }
        }

        private static readonly 
            DependencyPropertyKey FramesPropertyKey = DependencyProperty.RegisterReadOnly(
                nameof(Frames),
                typeof(IReadOnlyList<TransformableBitmapFrameShort>),
                typeof(ImageViewer),
                new PropertyMetadata(
                    default(IReadOnlyList<TransformableBitmapFrameShort>),
                    FramesPropertyChanged
                ));

        public static readonly
            DependencyProperty FramesProperty = FramesPropertyKey.DependencyProperty;

        private static void FramesPropertyChanged(
            DependencyObject d, 
            DependencyPropertyChangedEventArgs e)
        {
            var viewer = d as ImageViewer;
            // A null list resets the index to -1, and any other list moves the selection to its
            // first frame. Coercion limits the index only when it is set, so the old index may not
            // fit the new list.
            if ((e.NewValue as IReadOnlyList<TransformableBitmapFrameShort>) == null)
                viewer.CurrentFrameIndex = InvalidFrameIndex;
            else if (viewer.CurrentFrameIndex != 0)
                viewer.CurrentFrameIndex = 0;
            else // индекс не меняется, поэтому кадр обновляется явно
                viewer.RefreshCurrentFrame();
        }

        /// <summary>
        /// Индекс кадра, назначаемого <see cref="CurrentFrame"/>,
        /// для указанных в <see cref="Frames"/> кадров.
        /// </summary>
        public int CurrentFrameIndex
        {
            get { return (int)GetValue(CurrentFrameIndexProperty); }
            set { SetValue(CurrentFrameIndexProperty, value); }
        }

        public static readonly
            DependencyProperty CurrentFrameIndexProperty = DependencyProperty.Register(
                nameof(CurrentFrameIndex),
                typeof(int),
                typeof(ImageViewer),
                new PropertyMetadata(
                    InvalidFrameIndex,
                    CurrentFrameIndexPropertyChanged,
                    CoerceCurrentFrameIndexPropertyValue
                ));

        /// <summary>
        /// Each accepted index change, after coercion, replaces CurrentFrame with the frame at that
        /// index.
        /// </summary>
        private static void CurrentFrameIndexPropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as ImageViewer).RefreshCurrentFrame();
        }

        /// <summary>
        /// Ограничивает значение присваиваемого свойства <see cref="CurrentFrameIndex"/>
        /// фактически имеющимися у свойства <see cref="Frames"/> элементами.
        /// </summary>
        private static object CoerceCurrentFrameIndexPropertyValue(DependencyObject d, object baseValue)
        {
            // Example with three frames: 7 becomes Math.Min(7, 2) = 2, -5 becomes Math.Max(0, -5)
            // = 0, and -1 stays -1. When Frames is null, every value becomes -1.
            var viewer = d as ImageViewer;
            var intValue = (int)baseValue;
            return intValue == InvalidFrameIndex
                ? InvalidFrameIndex
                : viewer.Frames == null
                    ? InvalidFrameIndex
                    : Math.Max(0, Math.Min(intValue, viewer.Frames.Count - 1));
        }

        /// <summary>
        /// Текущий отображаемый кадр.
        /// </summary>
        public TransformableBitmapFrameShort CurrentFrame
        {
            get { return (TransformableBitmapFrameShort)GetValue(CurrentFrameProperty); }
            private set { SetValue(CurrentFramePropertyKey, value); }
        }

        private static readonly
            DependencyPropertyKey CurrentFramePropertyKey = DependencyProperty.RegisterReadOnly(
                nameof(CurrentFrame),
                typeof(TransformableBitmapFrameShort),
                typeof(ImageViewer),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    CurrentFramePropertyChanged
                ));

        public static readonly
            DependencyProperty CurrentFrameProperty = CurrentFramePropertyKey.DependencyProperty;

        private static void CurrentFramePropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var me = d as ImageViewer;
            // The old frame's rotation handler is removed first, so a frame that is no longer
            // shown cannot redraw the image control.
            var oldFrame = (TransformableBitmapFrameShort) e.OldValue;
            if (oldFrame != null)
                oldFrame.RotationChanged -= me.TransformableBitmapFrame_RotationChanged;

            TransformableBitmapFrameShort frame = (TransformableBitmapFrameShort)e.NewValue;
            BitmapSource imageSource = frame?.Source;
            // WPF sizes a bitmap in device-independent units as pixels × 96 / DPI, so a
            // 3000-pixel-wide image at 300 DPI would show 960 units wide. Copying the pixels into
            // a new 96-DPI bitmap makes one unit equal one pixel, the same conversion NormalizeDpi
            // performs.
            if (imageSource != null && (imageSource.DpiX != 96 || imageSource.DpiY != 96))
            {
                // фиксированный на 96 DPI
                var width = imageSource.PixelWidth;
                var height = imageSource.PixelHeight;
                var bytesPerPixel = (imageSource.Format.BitsPerPixel + 7) / 8;
                // Each row is rounded up to a multiple of 4 bytes. A 5-pixel row at 24 bits per
                // pixel has 3 bytes per pixel, so 15 bytes, and a stride of 4 × ((15 + 3) / 4) =
                // 16.
                var pixelsStride = 4 * ((width * bytesPerPixel + 3) / 4);
                var pixels = new byte[pixelsStride * height];
                imageSource.CopyPixels(pixels, pixelsStride, 0);

                imageSource = BitmapSource.Create(width, height,
                    96, 96, imageSource.Format, imageSource.Palette,
                    pixels, pixelsStride);
            }

            me._imageControl.Source = imageSource;
            // Subscribing to the new frame lets a rotation of that frame refresh the displayed
            // image without a frame change.
            if (frame != null)
                frame.RotationChanged += me.TransformableBitmapFrame_RotationChanged;
            // UpdateLayout runs measure and arrange now, so the zoom that follows works with the
            // new image's size. Before loading, this step is left to ImageViewer_Loaded.
            if (me.IsLoaded)
            {
                me.UpdateLayout();
                me.ApplyImageZoom();
            }
            // Raised only after the image control and the zoom are updated, and it bubbles up the
            // element tree.
            me.RaiseEvent(new RoutedEventArgs(CurrentFrameChangedEvent, me));
        }

        /// <summary>
        /// Only the shown frame is subscribed. The handler takes that frame's Source again,
        /// normalizes it to 96 DPI and reapplies the stored zoom mode.
        /// </summary>
        private void TransformableBitmapFrame_RotationChanged(object sender, EventArgs e)
        {
            _imageControl.Source = NormalizeDpi(CurrentFrame?.Source);
            if (IsLoaded)
            {
                UpdateLayout();
                ApplyImageZoom();
            }
        }

        /// <summary>
        /// A null image, or one already at 96 DPI on both axes, is returned as it is. Any other
        /// image gets a 96-DPI copy with the same pixels, format and palette.
        /// </summary>
        private static BitmapSource NormalizeDpi(BitmapSource imageSource)
        {
            if (imageSource == null || (imageSource.DpiX == 96 && imageSource.DpiY == 96))
                return imageSource;
            var width = imageSource.PixelWidth;
            var height = imageSource.PixelHeight;
            var bytesPerPixel = (imageSource.Format.BitsPerPixel + 7) / 8;
            var pixelsStride = 4 * ((width * bytesPerPixel + 3) / 4);
            var pixels = new byte[pixelsStride * height];
            imageSource.CopyPixels(pixels, pixelsStride, 0);
            return BitmapSource.Create(width, height,
                96, 96, imageSource.Format, imageSource.Palette,
                pixels, pixelsStride);
        }

        /// <summary>
        /// An index of -1 or a null Frames gives no frame. Any other index is used as given, having
        /// been limited by coercion when it was set.
        /// </summary>
        private void RefreshCurrentFrame()
        {
            CurrentFrame = CurrentFrameIndex == InvalidFrameIndex
                ? null
                : Frames?[CurrentFrameIndex];
        }

        /// <summary>
        /// Registered with bubbling routing, so a container can handle CurrentFrameChanged for any
        /// viewer inside it.
        /// </summary>
        private static readonly
            RoutedEvent CurrentFrameChangedEvent = EventManager.RegisterRoutedEvent(
                nameof(CurrentFrameChanged),
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(ImageViewer));

        public event RoutedEventHandler CurrentFrameChanged
        {
            add { AddHandler(CurrentFrameChangedEvent, value); }
            remove { RemoveHandler(CurrentFrameChangedEvent, value); }
        }

        /// <summary>
        /// Reuses the inner control's dependency property, and the ImageScale getter reads the
        /// inner control directly.
        /// </summary>
        public static readonly DependencyProperty ImageScaleProperty = ZoomPanRotateControl.ContentScaleProperty;
        public ZoomPanRotateControl.ZoomType ImageScale
        {
            get
            {
                return _zoomPanRotateControl.ContentScale;
            }
        }

        /// <summary>
        /// Handlers attach to the inner control's event itself, alongside the viewer's own handler
        /// that records the mode.
        /// </summary>
        public event EventHandler ImageScaleChanged
        {
            add { _zoomPanRotateControl.ContentScaleChanged += value; }
            remove { _zoomPanRotateControl.ContentScaleChanged -= value; }
        }

        public static readonly DependencyProperty ActualImageScaleProperty = ZoomPanRotateControl.ActualContentScaleProperty;
        public double ActualImageScale
        {
            get
            {
                return _zoomPanRotateControl.ActualContentScale;
            }
        }

        public event EventHandler ActualImageScaleChanged
        {
            add { _zoomPanRotateControl.ActualContentScaleChanged += value; }
            remove { _zoomPanRotateControl.ActualContentScaleChanged -= value; }
        }

        /// <summary>
        /// Reads and writes go straight to the inner control, and the viewer keeps no copy of the
        /// value.
        /// </summary>
        public static readonly DependencyProperty MinImageScaleProperty = ZoomPanRotateControl.MinContentScaleProperty;
        public double MinImageScale
        {
            get
            {
                return _zoomPanRotateControl.MinContentScale;
            }
            set
            {
                _zoomPanRotateControl.MinContentScale = value;
            }
        }

        public static readonly DependencyProperty MaxImageScaleProperty = ZoomPanRotateControl.MaxContentScaleProperty;
        public double MaxImageScale
        {
            get
            {
                return _zoomPanRotateControl.MaxContentScale;
            }
            set
            {
                _zoomPanRotateControl.MaxContentScale = value;
            }
        }

        /// <summary>
        /// These zoom and snap methods pass their arguments straight to the inner control. If the
        /// inner control then reports a new scale through ContentScaleChanged, that scale is stored
        /// in _currentImageScale and reapplied later.
        /// </summary>
        public void AnimatedScaleToFit()
        {
            _zoomPanRotateControl.AnimatedScaleToFit();
        }

        public void ScaleToFit()
        {
            _zoomPanRotateControl.ScaleToFit();
        }

        public void AnimatedScaleToFitHeight()
        {
            _zoomPanRotateControl.AnimatedScaleToFitHeight();
        }

        public void ScaleToFitHeight()
        {
            _zoomPanRotateControl.ScaleToFitHeight();
        }

        public void AnimatedScaleToFitWidth()
        {
            _zoomPanRotateControl.AnimatedScaleToFitWidth();
        }

        public void ScaleToFitWidth()
        {
            _zoomPanRotateControl.ScaleToFitWidth();
        }

        public void AnimatedSnapTo(Point contentPoint)
        {
            _zoomPanRotateControl.AnimatedSnapTo(contentPoint);
        }

        public void SnapTo(Point contentPoint)
        {
            _zoomPanRotateControl.SnapTo(contentPoint);
        }

        public void AnimatedZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            _zoomPanRotateControl.AnimatedZoomAboutPoint(newContentScale, contentZoomFocus);
        }

        public void AnimatedZoomTo(double contentScale)
        {
            _zoomPanRotateControl.AnimatedZoomTo(contentScale);
        }

        public void ZoomTo(double contentScale)
        {
            _zoomPanRotateControl.ZoomTo(contentScale);
        }

        public void AnimatedZoomTo(double newScale, Rect contentRect)
        {
            _zoomPanRotateControl.AnimatedZoomTo(newScale, contentRect);
        }

        public void AnimatedZoomTo(Rect contentRect)
        {
            _zoomPanRotateControl.AnimatedZoomTo(contentRect);
        }
        
        public void ZoomTo(Rect contentRect)
        {
            _zoomPanRotateControl.ZoomTo(contentRect);
        }

        /// <summary>
        /// Wraps each decoder frame in a TransformableBitmapFrameShort, in decoder order. With a
        /// null decoder or null Frames, the null-conditional chain short-circuits, ToList is
        /// skipped and Frames becomes null.
        /// </summary>
        private void SetDecoder(BitmapDecoderLite decoder)
        {
            _frames =
                decoder
                ?.Frames
                ?.Select(bitmapFrame => new TransformableBitmapFrameShort(bitmapFrame))
                .ToList();
            // Assigning Frames starts FramesPropertyChanged, which either selects frame 0 or
            // clears the selection.
            Frames = _frames;
        }

        /// <summary>
        /// Reapplies the last reported scale mode through the viewer's own forwarding methods. A
        /// mode not listed falls through and changes nothing.
        /// </summary>
        private void ApplyImageZoom()
        {
            switch (_currentImageScale.Mode)
            {
                case ZoomPanRotateControl.ZoomType.ModeType.Fit:
                    this.ScaleToFit();
                    return;
                case ZoomPanRotateControl.ZoomType.ModeType.FitWidth:
                    this.ScaleToFitWidth();
                    return;
                case ZoomPanRotateControl.ZoomType.ModeType.FitHeight:
                    this.ScaleToFitHeight();
                    return;
                // The custom modes replay the stored factor or content rectangle, so a manual zoom
                // survives resizes and frame changes as that same factor or rectangle.
                case ZoomPanRotateControl.ZoomType.ModeType.CustomZoomFactor:
                    this.ZoomTo(_currentImageScale.CustomZoomFactor);
                    return;
                case ZoomPanRotateControl.ZoomType.ModeType.CustomZoomRect:
                    this.ZoomTo(_currentImageScale.CustomZoomRect);
                    return;

            }
        }
    }
}
