/*
 * Exposes a DependencyObject's visual children and visual parent, read through VisualTreeHelper,
 * under the ILinqTree interface for tree queries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LinqToVisualTree
{
    public class VisualTreeAdapter : ILinqTree<DependencyObject>
    {
        private DependencyObject _item;
        public VisualTreeAdapter(DependencyObject item)
        {
            _item = item;
        }

        public IEnumerable<DependencyObject> Children()
        {
            // The children are yielded lazily, and the count is read once when enumeration starts.
            // Parent returns null at the visual root.
            for (int i = 0, n = VisualTreeHelper.GetChildrenCount(_item); i < n; i++)
            {
                yield return VisualTreeHelper.GetChild(_item, i);
            }
        }

        public DependencyObject Parent => VisualTreeHelper.GetParent(_item);
    }
}
