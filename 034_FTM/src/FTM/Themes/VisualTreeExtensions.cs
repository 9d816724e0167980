using System.Windows;
using System.Windows.Media;

namespace FTM.Themes
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The first element of type T below this one in the visual tree (breadth first); null
        /// when there is none or the element is not shown yet.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }
            var queue = new System.Collections.Generic.Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                    {
                        return found;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
