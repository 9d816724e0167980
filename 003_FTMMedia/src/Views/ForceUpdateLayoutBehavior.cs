/*
 * Whenever the bound TriggerBinding value changes, calls UpdateLayout on the attached element so
 * it lays out at once instead of on the next layout pass.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace FTM.Media.Views
{
    public class ForceUpdateLayoutBehavior : Behavior<UIElement>
    {

        public static readonly DependencyProperty TriggerBindingProperty =
            DependencyProperty.Register("TriggerBinding", typeof(string), typeof(ForceUpdateLayoutBehavior),
                new PropertyMetadata((PropertyChangedCallback)TriggerBindingChanged));

        public object TriggerBinding
        {
            // The property is registered as string, so the getter casts to string even though the
            // wrapper is typed object.
            get => (string)GetValue(TriggerBindingProperty);
            set => SetValue(TriggerBindingProperty, value);
        }

        private static void TriggerBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (!(d is ForceUpdateLayoutBehavior behavior)) return;

            behavior.AssociatedObject.UpdateLayout();
        }

    }
}
