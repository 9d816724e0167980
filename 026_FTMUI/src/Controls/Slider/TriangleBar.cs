/*
 * Draws one filled three-cornered shape in place of tick marks, for use as a TickBar. OnRender
 * picks the corners from Placement, IsDirectionReversed and ReservedSpace. It skips drawing when
 * ReservedSpace leaves less than about two units of length, and fills and outlines the path with
 * Fill. BarSize sets the bar's thickness: height for Top and Bottom, width for Left and Right. The
 * TriangleBarSize and TriangleBarBrush attached properties, defaulting to 14 and the system
 * window-text brush, are registered with AffectsRender for the elements they are set on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace FTM.UI.Controls.Slider
{
    public class TriangleBar : TickBar
    {
        public static readonly DependencyProperty TriangleBarSizeProperty =
            DependencyProperty.RegisterAttached("TriangleBarSize",
                typeof(double),
                typeof(TriangleBar),
                new FrameworkPropertyMetadata((double)14,
                                              FrameworkPropertyMetadataOptions.AffectsRender));

        public static double GetTriangleBarSize(UIElement target)
        {
            return (double)target.GetValue(TriangleBarSizeProperty);
        }

        public static void SetTriangleBarSize(UIElement target, double value)
        {
            target.SetValue(TriangleBarSizeProperty, value);
        }

        public static readonly DependencyProperty TriangleBarBrushProperty =
            DependencyProperty.RegisterAttached("TriangleBarBrush",
                typeof(Brush),
                typeof(TriangleBar),
                new FrameworkPropertyMetadata(SystemColors.WindowTextBrush,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public static Brush GetTriangleBarBrush(UIElement target)
        {
            return (Brush)target.GetValue(TriangleBarBrushProperty);
        }

        public static void SetTriangleBarBrush(UIElement target, Brush value)
        {
            target.SetValue(TriangleBarBrushProperty, value);
        }

        public static readonly DependencyProperty BarSizeProperty =
            DependencyProperty.Register("BarSize", typeof(double),
            typeof(TriangleBar),
            new PropertyMetadata((double)14, ChangeBarSize));

        public double BarSize
        {
            get { return (double)GetValue(BarSizeProperty); }
            set { SetValue(BarSizeProperty, value); }
        }

        /// <summary>
        /// Runs only when BarSize actually changes, so the default of 14 is never applied on its
        /// own, and a later Placement change does not move the size to the other axis.
        /// </summary>
        private static void ChangeBarSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TriangleBar tb = d as TriangleBar;
            switch (tb.Placement)
            {
                case TickBarPlacement.Top:
                case TickBarPlacement.Bottom:
                    tb.Height = (double)e.NewValue;
                    break;
                case TickBarPlacement.Left:
                case TickBarPlacement.Right:
                    tb.Width = (double)e.NewValue;
                    break;
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            Size size = new Size(ActualWidth, ActualHeight);
            // Corners are inset from each end of the bar by half of ReservedSpace.
            double halfReservedSpace = ReservedSpace * .5;

            Point startPoint = new Point(0.0, 0.0);
            Point middlePoint = new Point(0.0, 0.0);
            Point endPoint = new Point(0.0, 0.0);

           

            switch (Placement)
            {
                case TickBarPlacement.Top:
                    // GreaterThanOrClose returns early when ReservedSpace is within 2 units of the
                    // width or larger; for example width 100 with ReservedSpace 99 gives 99 - 100
                    // = -1 > -2, so nothing is drawn, while ReservedSpace 97 gives -3 and drawing
                    // goes ahead.
                    if (GreaterThanOrClose(ReservedSpace, size.Width))
                        return;

                    // Example with width 100, height 14 and ReservedSpace 10, so the half is 5:
                    // not reversed gives corners (5,14), (95,0) and (95,14), a wedge reaching full
                    // height at the right end; reversed moves the apex to (5,0), above the start
                    // corner.
                    startPoint = new Point(halfReservedSpace, size.Height);
                    middlePoint = new Point(!IsDirectionReversed ? size.Width - halfReservedSpace : halfReservedSpace, 0.0);
                    endPoint = new Point(size.Width - halfReservedSpace, size.Height);
               
                    break;
            
                 case TickBarPlacement.Bottom:
                    if (GreaterThanOrClose(ReservedSpace, size.Width))
                        return;

                    // The Bottom, Left and Right cases follow the same pattern along their own
                    // axis, with IsDirectionReversed choosing which end holds the full-thickness
                    // edge.
                    startPoint = new Point(halfReservedSpace, 0.0);
                    middlePoint = new Point((size.Width - (!IsDirectionReversed ? halfReservedSpace : ReservedSpace)), 0.0);
                    endPoint = new Point(!IsDirectionReversed ? size.Width - halfReservedSpace : halfReservedSpace, size.Height);
                    break;
                case TickBarPlacement.Left:
                    if (GreaterThanOrClose(ReservedSpace, size.Height))
                        return;

                    startPoint = new Point(size.Width, size.Height - halfReservedSpace );
                    middlePoint = new Point(size.Width, !IsDirectionReversed ? halfReservedSpace :ReservedSpace);
                    endPoint = new Point(0.0, !IsDirectionReversed ? halfReservedSpace : size.Height - halfReservedSpace);
                    break;
                case TickBarPlacement.Right:
                    if (GreaterThanOrClose(ReservedSpace, size.Height))
                        return;

                    startPoint = new Point(0.0, halfReservedSpace);
                    middlePoint = new Point(0.0, (size.Height - (!IsDirectionReversed ? halfReservedSpace : ReservedSpace)));
                    endPoint = new Point(size.Width, !IsDirectionReversed ? size.Height - halfReservedSpace : halfReservedSpace);
                    break;
            }
            PathFigure triangle = new PathFigure();
            triangle.StartPoint = startPoint;
            triangle.Segments.Add(new LineSegment(middlePoint, true));
            triangle.Segments.Add(new LineSegment(endPoint, true));

            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(triangle);
            // Fill serves as both the brush and the 1-unit outline pen, so the outline matches the
            // fill.
            Pen p = new Pen(Fill,1);
            dc.DrawGeometry(Fill, p, pathGeometry);
        }

        private bool GreaterThanOrClose(double lft, double rgt)
        {
            // Counts lft as close to rgt down to just under 2 units below it; for example lft 98
            // and rgt 100 give -2, which is not greater than -2, so the result is false.
            return lft - rgt > -2;
        }
    }
}
