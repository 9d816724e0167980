/*
 * Attached property that runs an ICommand whenever a FrameworkElement's IsEnabled changes, passing
 * the new IsEnabled value as the command parameter.
 */
using System.Windows;
using System.Windows.Input;

namespace FTM.Media.Views
{
    public static class EventHelper
    {
        public static readonly DependencyProperty IsEnabledEventCommandProperty = DependencyProperty.RegisterAttached("IsEnabledEventCommand", typeof(ICommand), typeof(EventHelper), new PropertyMetadata(OnIsEnabledEventCommandPropertyChanged));

        public static ICommand GetIsEnabledEventCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(IsEnabledEventCommandProperty);
        }

        public static void SetIsEnabledEventCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(IsEnabledEventCommandProperty, value);
        }

        private static void OnIsEnabledEventCommandPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is FrameworkElement element)) return;
            // The handler is always removed first, so setting the property again never adds a
            // second handler, and clearing it to null leaves none.
            element.IsEnabledChanged -= FrameworkElementOnIsEnabledChanged;
            if (args.NewValue == null) return;
            element.IsEnabledChanged += FrameworkElementOnIsEnabledChanged;
            // Unloading the element also removes the handler, so the command stops firing once the
            // element leaves the tree.
            element.Unloaded += (s, e) => ((FrameworkElement)s).IsEnabledChanged -= FrameworkElementOnIsEnabledChanged;
        }

        private static void FrameworkElementOnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (!(sender is DependencyObject element)) return;
            // The command is read when the event fires, so replacing one non-null command with
            // another takes effect without rehooking.
            var command = GetIsEnabledEventCommand(element);
            command?.Execute(args.NewValue);
        }
    }
}
