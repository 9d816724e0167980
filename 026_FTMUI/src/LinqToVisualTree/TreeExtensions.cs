using System.Collections.Generic;
using System.Windows;

namespace LinqToVisualTree
{
    /// <summary>
    /// Tree queries over the visual tree, walked through VisualTreeAdapter.
    /// </summary>
    public static class TreeExtensions
    {
        /// <summary>
        /// Every visual descendant of the item, depth first in child order; the item itself is not
        /// included.
        /// </summary>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject item)
        {
            ILinqTree<DependencyObject> adapter = new VisualTreeAdapter(item);
            foreach (var child in adapter.Children())
            {
                yield return child;

                foreach (var grandChild in child.Descendants())
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// The item's visual ancestors of type T, nearest first; the item itself is not included.
        /// </summary>
        public static IEnumerable<T> Ancestors<T>(this DependencyObject item) where T : DependencyObject
        {
            ILinqTree<DependencyObject> adapter = new VisualTreeAdapter(item);
            var parent = adapter.Parent;
            while (parent != null)
            {
                if (parent is T found)
                {
                    yield return found;
                }
                adapter = new VisualTreeAdapter(parent);
                parent = adapter.Parent;
            }
        }
    }
}
