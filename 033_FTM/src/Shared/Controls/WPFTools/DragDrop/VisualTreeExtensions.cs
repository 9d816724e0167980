using System.Windows;
using System.Windows.Media;

namespace FTM.Shared.Controls.WPFTools.DragDrop
{
    /// <summary>
    /// Walks up the visual tree from an element to find the item container or the named element a
    /// drag works with.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null. The element itself is not tested.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The nearest visual ancestor of type T named <paramref name="name"/>, or null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject element, string name) where T : FrameworkElement
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found && found.Name == name)
                    return found;
            }
            return null;
        }
    }
}
