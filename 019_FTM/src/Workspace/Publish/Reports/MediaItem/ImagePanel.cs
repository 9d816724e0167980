/*
 * Draws a report image that is first fitted to its available space and then shrunk by the
 * percentage set through the Scaling dependency property, centered horizontally. MeasureOverride
 * computes the drawn width and stores it in _measuredWidth. OnRender and RenderLayout both read
 * that width to place the same rectangle, so both depend on the last measure pass.
 */
using FTM.Reports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FTM.Workspace.Publish.Reports.MediaItem
{
    public class ImagePanel : Image, IReportItemCustomRenderer
    {
        private double _measuredWidth;

        public ImageSizeScaling Scaling
        {
            get { return (ImageSizeScaling)GetValue(ScalingProperty); }
            set { SetValue(ScalingProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.Source == null)
                return Size.Empty; // zero size

            double w = this.Source.Width, h = this.Source.Height;
            if (w == 0 || h == 0)
                return Size.Empty; // zero size

            // Fits the source inside the available size while keeping its aspect ratio: an 800x600
            // source with 400 available width becomes 400x300, and an infinite width never shrinks
            // it.
            if (w > availableSize.Width)
            {
                h *= availableSize.Width / w;
                w = availableSize.Width;
            }
            if (h > availableSize.Height)
            {
                w *= availableSize.Height / h;
                h = availableSize.Height;
            }

            // Auto and any unlisted value keep the fitted size; Scale_50 would turn 400x300 into
            // 200x150.
            double scale = 1.0;
            switch (this.Scaling)
            {
                case ImageSizeScaling.Scale_25: scale = 0.25; break;
                case ImageSizeScaling.Scale_33: scale = 0.33; break;
                case ImageSizeScaling.Scale_50: scale = 0.50; break;
                case ImageSizeScaling.Scale_67: scale = 0.67; break;
                case ImageSizeScaling.Scale_75: scale = 0.75; break;
                case ImageSizeScaling.Scale_100: scale = 1.0; break;
                default: scale = 1.0; break;
            }

            _measuredWidth = w * scale;
            // Reports the full available width when it is finite, so the panel fills its slot and
            // the image is centered within it; only an unbounded width falls back to the scaled
            // image width.
            return new Size(double.IsInfinity(availableSize.Width) ? _measuredWidth : availableSize.Width, h * scale);
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        /// <summary>
        /// The left edge is half the spare width: an ActualWidth of 400 and a measured width of 200
        /// put the image at x=100.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (this.Source != null)
            {
                dc.DrawImage(this.Source, new Rect(
                    0.5 * (this.ActualWidth - _measuredWidth), 0, _measuredWidth, this.DesiredSize.Height
                    ));
            }
        }

		/// <summary>
		/// Passes the same centered rectangle as OnRender, mapped through transform, to the layout
		/// renderer instead of a WPF drawing context.
		/// </summary>
		public void RenderLayout(ILayoutResult renderer, GeneralTransform transform)
        {
            if (this.Source != null)
            {
                renderer.RenderImage(this.Source, transform.TransformBounds(new Rect(
                    0.5 * (this.ActualWidth - _measuredWidth), 0, _measuredWidth, this.DesiredSize.Height
                    )));
            }
        }

        /// <summary>
        /// Defaults to Auto; AffectsMeasure and AffectsRender make a new value re-run
        /// MeasureOverride, which refreshes _measuredWidth, and then redraw.
        /// </summary>
        public static readonly DependencyProperty ScalingProperty =
            DependencyProperty.Register("Scaling", typeof(ImageSizeScaling), typeof(ImagePanel),
			                            new FrameworkPropertyMetadata(ImageSizeScaling.Auto,
			                                                          FrameworkPropertyMetadataOptions. AffectsMeasure | FrameworkPropertyMetadataOptions. AffectsRender));

    }
}
