/*
 * Attached property that hides an element only inside a XAML designer and does nothing at runtime.
 * Hiding sets a zero ScaleTransform as the RenderTransform. A render transform applies after
 * layout, so the hidden element still takes up its layout space.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace FTM.UI.DesignData
{
    public static class DesignMode
    {
        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.RegisterAttached("IsHidden", typeof(bool), typeof(DesignMode),
                new FrameworkPropertyMetadata(false, OnIsHiddenChanged));

        public static void SetIsHidden(FrameworkElement element, bool value)
        {
            element.SetValue(IsHiddenProperty, value);
        }

        public static bool GetIsHidden(FrameworkElement element)
        {
            return (bool)element.GetValue(IsHiddenProperty);
        }

        /// <summary>
        /// The casts below assume the property is attached to a FrameworkElement.
        /// </summary>
        private static void OnIsHiddenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If we are not in design / blend, exit
            if (!DesignerProperties.GetIsInDesignMode(d))
                return;

            // Clearing the flag sets RenderTransform to null, which also removes any transform the
            // element had before.
            if ((bool) e.NewValue)
                ((FrameworkElement) d).RenderTransform = new ScaleTransform(0, 0);
            else
                ((FrameworkElement) d).RenderTransform = null;
        }
    }
}
