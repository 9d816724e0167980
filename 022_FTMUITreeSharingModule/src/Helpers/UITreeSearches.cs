using System;
using System.Windows;
using System.Windows.Media;

namespace FTM.UI.TreeSharingModule.Helpers
{
    /// <summary>
    /// Searches of the visual tree.
    /// </summary>
    public static class UITreeSearches
    {
        /// <summary>
        /// The first element below parent (depth first) with the given name and of the given type;
        /// null when there is none.
        /// </summary>
        public static DependencyObject FindChild(DependencyObject parent, string name, Type type)
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (type.IsInstanceOfType(child) && (child as FrameworkElement)?.Name == name)
                {
                    return child;
                }
                var found = FindChild(child, name, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
