/*
 * Rebuilds full-canvas GIF animation frames from WPF's raw frames, each of which may cover only a
 * sub-rectangle of the logical screen. GetFullSizedFrameBitmaps walks the frames lazily: it reads
 * each frame's rectangle, disposal method and background colour, draws the frame over the current
 * base with MakeFrame, yields the result, and then picks the next base according to the disposal
 * method. FillFrame and ClearFrameArea build that base for the background-restore case. The
 * drawing converts pixel rectangles to device-independent units at the current DPI and renders
 * into Pbgra32 RenderTargetBitmaps, which are frozen where possible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.Shared.Controls.WPFUtils;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    /// A frame's pixel rectangle within the logical screen, with its disposal method and background
    /// colour, as read by GetFrameMetadata.
    /// </summary>
    public class GifFrameMetadata
    {
        public GifFrameMetadata(int left, int top, int width, int height, GifFrameDisposalMethod disposalMethod, Color backgroundColor)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            DisposalMethod = disposalMethod;
            BackgroundColor = backgroundColor;
        }

        public int Left { get; }
        public int Top { get; }
        public int Width { get; }
        public int Height { get; }
        public Color BackgroundColor { get; }
        public GifFrameDisposalMethod DisposalMethod { get; }
    }

    /// <summary>
    /// Logical-screen size in pixels. It is 0 x 0 when the GIF metadata lacks the width and height.
    /// </summary>
    public struct Int32Size
    {
        public Int32Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public static class GifBitmapHelper
    {
        public static IEnumerable<BitmapSource> GetFullSizedFrameBitmaps(GifBitmapDecoder decoder)
        {
            // The canvas size comes from the decoder-level metadata, not from any single frame.
            var fullSize = GetFullSize(decoder.Metadata);
            // Null until the first frame has been handled. This lets MakeFrame return a first
            // frame unchanged when it already covers the whole canvas.
            BitmapSource baseFrame = null;
            foreach (var rawFrame in decoder.Frames)
            {
                var metadata = GetFrameMetadata(rawFrame);
                var fullFrame = MakeFrame(fullSize, baseFrame, rawFrame, metadata);
                // The base update below runs only when the caller asks for the next frame.
                yield return fullFrame;

                switch (metadata.DisposalMethod)
                {
                    // The next frame is drawn over this complete composite.
                    case GifFrameDisposalMethod.Replace:
                    case GifFrameDisposalMethod.Combine:
                        baseFrame = fullFrame;
                        break;

                    // The base is built as a background-colour canvas with this composite drawn
                    // over it, minus this frame's rectangle. The full-canvas metadata makes
                    // MakeFrame draw the cleared image at 0,0 at full size.
                    case GifFrameDisposalMethod.RestoreBackground:
                        // Fills only this frame's rectangle with the background colour; the rest of
                        // the screen is kept.
                        baseFrame = MakeFrame(
                            fullSize,
                            FillFrame(fullFrame, metadata.BackgroundColor),
                            ClearFrameArea(fullFrame, metadata),
                            new GifFrameMetadata(0, 0, fullSize.Width, fullSize.Height, metadata.DisposalMethod, metadata.BackgroundColor));
                        break;

                    // baseFrame is left as it was, so the next frame is drawn over the composite
                    // from before this one. Disposal values with no matching case also leave it
                    // unchanged.
                    case GifFrameDisposalMethod.RestorePrevious:
                        // The base from before this frame is kept for the next frame.
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a copy of fullFrame with the frame's own rectangle left transparent. Example: on
        /// a 100 x 100 canvas, a frame at (10,10) sized 20 x 20 clears pixels 10 to 29 on each axis
        /// and keeps the rest.
        /// </summary>
        private static BitmapSource ClearFrameArea(BitmapSource fullFrame, GifFrameMetadata metadata)
        {
            var dpi = TransformUtils.GetDPI();
            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                // BitmapSource.Width and Height are already in device-independent units, so this
                // covers the whole image.
                var frameRect = new Rect(
                    0,
                    0,
                    fullFrame.Width,
                    fullFrame.Height);

                var frameRect2 = new Rect(
                    TransformUtils.PixelToDip(metadata.Left, dpi.Item1),
                    TransformUtils.PixelToDip(metadata.Top, dpi.Item2),
                    TransformUtils.PixelToDip(metadata.Width, dpi.Item1),
                    TransformUtils.PixelToDip(metadata.Height, dpi.Item2));

                // Exclude removes the frame's rectangle from the full rectangle, so drawing under
                // this clip leaves that area untouched.
                var clip = Geometry.Combine(new RectangleGeometry(frameRect), new RectangleGeometry(frameRect2), GeometryCombineMode.Exclude, null);
                drawingContext.PushClip(clip);

                drawingContext.DrawImage(fullFrame, frameRect);
            }

            // Same pixel size as the input. Pbgra32 keeps the cleared area transparent.
            var rtb = new RenderTargetBitmap(
                fullFrame.PixelWidth,
                fullFrame.PixelHeight,
                dpi.Item1,
                dpi.Item2,
                PixelFormats.Pbgra32);

            rtb.Render(drawingVisual);

            // A frozen bitmap is read-only and can be used from threads other than the one that
            // made it.
            if (!rtb.IsFrozen && rtb.CanFreeze)
            {
                rtb.Freeze();
            }

            return rtb;
        }

        /// <summary>
        /// Only fullFrame's size is used: the result is a solid image of that size in the given
        /// colour.
        /// </summary>
        private static BitmapSource FillFrame(BitmapSource fullFrame, Color color)
        {
            var dpi = TransformUtils.GetDPI();
            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                var brush = new SolidColorBrush(color);
                // The brush is frozen before drawing because it is never changed afterwards.
                if (brush.CanFreeze)
                {
                    brush.Freeze();
                }

                drawingContext.DrawRectangle(brush, null, new Rect(
                    0,
                    0,
                    fullFrame.Width,
                    fullFrame.Height));
            }

            var rtb = new RenderTargetBitmap(
                fullFrame.PixelWidth,
                fullFrame.PixelHeight,
                dpi.Item1,
                dpi.Item2,
                PixelFormats.Pbgra32);

            rtb.Render(drawingVisual);

            if (!rtb.IsFrozen && rtb.CanFreeze)
            {
                rtb.Freeze();
            }

            return rtb;
        }

        private static BitmapSource MakeFrame(Int32Size fullSize, BitmapSource baseFrame, BitmapSource rawFrame, GifFrameMetadata metadata)
        {
            // Shortcut: a first frame that covers the canvas exactly is returned as decoded,
            // without rendering. A partial first frame is drawn onto a transparent canvas.
            if (baseFrame == null && IsFullFrame(metadata, fullSize))
            {
                return rawFrame;
            }

            var dpi = TransformUtils.GetDPI();
            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                if (baseFrame != null)
                {
                    // The base is stretched over the whole canvas, using the canvas's pixel size
                    // converted at the current DPI.
                    drawingContext.DrawImage(
                        baseFrame,
                        new Rect(
                            0,
                            0,
                            TransformUtils.PixelToDip(fullSize.Width, dpi.Item1),
                            TransformUtils.PixelToDip(fullSize.Height, dpi.Item2)));
                }

                // The raw frame is placed at its own offset and size within the canvas.
                drawingContext.DrawImage(
                    rawFrame,
                    new Rect(
                        TransformUtils.PixelToDip(metadata.Left, dpi.Item1),
                        TransformUtils.PixelToDip(metadata.Top, dpi.Item2),
                        TransformUtils.PixelToDip(metadata.Width, dpi.Item1),
                        TransformUtils.PixelToDip(metadata.Height, dpi.Item2)));
            }

            // The output always has the logical-screen pixel size, whatever size the raw frame
            // has.
            var rtb = new RenderTargetBitmap(
                fullSize.Width,
                fullSize.Height,
                dpi.Item1,
                dpi.Item2,
                PixelFormats.Pbgra32);

            rtb.Render(drawingVisual);

            if (!rtb.IsFrozen && rtb.CanFreeze)
            {
                rtb.Freeze();
            }

            return rtb;
        }

        public static Int32Size GetFullSize(BitmapMetadata metadata)
        {
            // Standard GIF logical-screen-descriptor queries; a missing value gives 0.
            var fullWidth = metadata.GetQueryOrDefault("/logscrdesc/Width", 0);
            var fullHeight = metadata.GetQueryOrDefault("/logscrdesc/Height", 0);
            return new Int32Size(fullWidth, fullHeight);
        }

        public static bool IsFullFrame(GifFrameMetadata metadata, Int32Size frameFullSize)
        {
            // Only an exact match of offset and size counts, so a zero-size canvas never matches a
            // real frame.
            return metadata.Left == 0
                   && metadata.Top == 0
                   && metadata.Width == frameFullSize.Width
                   && metadata.Height == frameFullSize.Height;
        }

        public static GifFrameMetadata GetFrameMetadata(BitmapFrame frame)
        {
            var metadata = (BitmapMetadata) frame.Metadata;

            // White is kept when the background index is beyond the frame's palette.
            var backgroundColor = Colors.White;
            // Read from the frame's own metadata; when the query is absent the index is 0, i.e.
            // the palette's first colour.
            var backgroundColorIndex = metadata.GetQueryOrDefault("/logscrdesc/BackgroundColorIndex", (byte) 0);
            if (backgroundColorIndex < frame.Palette.Colors.Count)
            {
                backgroundColor = frame.Palette.Colors[backgroundColorIndex];
            }

            // Left and Top default to 0, and Width and Height to the frame's pixel size. The
            // disposal byte is cast straight to GifFrameDisposalMethod.
            return new GifFrameMetadata(
                metadata.GetQueryOrDefault("/imgdesc/Left", (int) 0),
                metadata.GetQueryOrDefault("/imgdesc/Top", (int) 0),
                metadata.GetQueryOrDefault("/imgdesc/Width", frame.PixelWidth),
                metadata.GetQueryOrDefault("/imgdesc/Height", frame.PixelHeight),
                (GifFrameDisposalMethod) metadata.GetQueryOrDefault("/grctlext/Disposal", (byte) 0),
                backgroundColor);
        }
    }
}
