using System.Windows;
using System.Windows.Media;

namespace FTM.UI.Extensions
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Returns a parent of the given child object of the given type.
        /// </summary>
        /// <typeparam name="T">The type of parent to find.</typeparam>
        /// <param name="child">The look for the parent of.</param>
        /// <returns>The first parent of that type, or null if not found.</returns>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            // Walks visual parents only, starting above child, so child itself is never returned.
            // child must be a Visual or Visual3D.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // Check whether we got to the end of the visual tree.
            if (parentObject == null)
                return null;

            if (parentObject is T parent)
                return parent;

            return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Returns the first child of the given object that is of the given type.
        /// </summary>
        /// <typeparam name="T">The type of child to search for.</typeparam>
        /// <param name="obj">The object to search under.</param>
        /// <returns>The first child object of that type, or null if not found.</returns>
        public static T FirstChildOfType<T>(this DependencyObject obj)
            where T : DependencyObject
        {
            if (obj == null)
                return null;

            // Depth-first in child order, so a deep match under an earlier child wins over a
            // direct later child. obj itself is never tested.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child as T == null)
                    child = child.FirstChildOfType<T>();

                if (child != null)
                {
                    return (T)child;
                }
            }
            return null;
        }
    }
}
