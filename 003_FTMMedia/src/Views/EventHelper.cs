/*
 * Runs a bound command whenever an element's IsEnabled changes, passing the new IsEnabled value as
 * the parameter. Setting the attached property on a FrameworkElement subscribes the shared static
 * handler to IsEnabledChanged. Loaded and Unloaded handlers remove it and add it back, so it
 * follows the element in and out of the tree. Elements that are not FrameworkElements are ignored.
 */
using System.Windows;
using System.Windows.Input;

namespace FTM.Media.Views
{
    public static class EventHelper
    {
        public static readonly DependencyProperty IsEnabledEventCommandProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabledEventCommand",
                typeof(ICommand),
                typeof(EventHelper),
                new PropertyMetadata(OnIsEnabledEventCommandPropertyChanged));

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
            var view = obj as FrameworkElement;

            if (view == null) return;

            // Removing first keeps one subscription when the command is replaced; removing a
            // handler that was never added does nothing.
            view.IsEnabledChanged -= FrameworkElementOnIsEnabledChanged;

            if (args.NewValue == null) return;

            view.IsEnabledChanged += FrameworkElementOnIsEnabledChanged;
            view.Unloaded += (s, e) => ((FrameworkElement)s).IsEnabledChanged -= FrameworkElementOnIsEnabledChanged;
            view.Loaded += (s, e) =>
            {
                var element = (FrameworkElement)s;
                element.IsEnabledChanged -= FrameworkElementOnIsEnabledChanged;
                // Re-added only if a command is still set, since the property may have been
                // cleared while the element was unloaded.
                if (GetIsEnabledEventCommand(element) != null) element.IsEnabledChanged += FrameworkElementOnIsEnabledChanged;
            };
        }

        private static void FrameworkElementOnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var depObject = sender as DependencyObject;

            if (depObject == null) return;

            var command = GetIsEnabledEventCommand(depObject);
            // NewValue here is the boxed new IsEnabled bool.
            command?.Execute(args.NewValue);
        }
    }
}
