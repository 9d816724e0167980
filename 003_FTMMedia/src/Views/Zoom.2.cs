/*
 * Attached property that links a ZoomAnimator to the FrameworkElement it animates.
 */
using System.Windows;

namespace FTM.Media.Views
{
    public static class Zoom
    {
        public static readonly DependencyProperty ZoomAnimatorProperty = DependencyProperty.RegisterAttached("ZoomAnimator", typeof(ZoomAnimator), typeof(Zoom), new PropertyMetadata(ZoomAnimatorPropertyChanged));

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
            // On a target that is not a FrameworkElement, the value is stored but no animator is
            // linked.
            if (!(obj is FrameworkElement element)) return;
            // The replaced animator loses its element and is disposed, which unhooks its Completed
            // handler, before the new animator gets the element and targets its transforms.
            if (args.OldValue is ZoomAnimator oldZoomAnimator)
            {
                oldZoomAnimator.FrameworkElement = null;
                oldZoomAnimator.Dispose();
            }
            if (args.NewValue is ZoomAnimator newZoomAnimator)
            {
                newZoomAnimator.FrameworkElement = element;
            }
        }
    }
}
