/*
 * Attached property that connects a ZoomAnimator to the FrameworkElement it animates. When the
 * value changes, the old animator loses its element and is disposed, and the new one receives the
 * element, which sets up its animation targets. Objects that are not FrameworkElements are
 * ignored.
 */
using System.Windows;

namespace FTM.Media.Views
{
    public static class Zoom
    {
        public static readonly DependencyProperty ZoomAnimatorProperty =
            DependencyProperty.RegisterAttached(
                "ZoomAnimator",
                typeof(ZoomAnimator),
                typeof(Zoom),
                new PropertyMetadata(ZoomAnimatorPropertyChanged));

        public static ZoomAnimator GetZoomAnimator(DependencyObject obj)
        {
            return (ZoomAnimator)obj.GetValue(ZoomAnimatorProperty);
        }

        public static void SetZoomAnimator(DependencyObject obj, ZoomAnimator value)
        {
            obj.SetValue(ZoomAnimatorProperty, value);
        }

        private static void ZoomAnimatorPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is FrameworkElement uiElement)) return;
            if (args.OldValue is ZoomAnimator oldZa)
            {
                // The animator is disposed as soon as it is replaced or cleared here, so it cannot
                // be reused afterwards.
                oldZa.FrameworkElement = null;
                oldZa.Dispose();
            }
            if (args.NewValue is ZoomAnimator newZa) newZa.FrameworkElement = uiElement;
        }
    }
}
