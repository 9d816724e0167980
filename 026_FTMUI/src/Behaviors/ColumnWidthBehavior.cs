/*
 * Splits a ListView's width evenly across the columns of its GridView each time the ListView
 * changes size. When a vertical ScrollBar is found among its visual descendants, that bar's Width
 * plus an eight-unit margin is taken off first. Views other than a GridView are left alone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using LinqToVisualTree;

namespace FTM.UI.Behaviors
{
    public class ColumnWidthBehavior : Behavior<ListView>
    {
        /// <summary>
        /// Extra space subtracted next to the scroll bar's width; GetVerticalScrollbarWidth returns
        /// it alone when there is no vertical bar.
        /// </summary>
        private const double FUDGE_FACTOR = 8;

        protected override void OnAttached()
        {
            this.AssociatedObject.SizeChanged += ListView_SizeChanged;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.SizeChanged -= ListView_SizeChanged;
        }

        private void ListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var gridView = this.AssociatedObject.View as GridView;

            if (gridView != null)
            {
                // Takes the actual width, minus the vertical scroll bar**, 
                // divided by the number of columns.
                // If there is no data & thus no scrollbar then the actual width is used
                var columnCount = gridView.Columns.Count;
                var actualWidth = this.AssociatedObject.ActualWidth;

                // Only the first vertical ScrollBar found in the visual tree is used; with no data
                // and no bar the full width is shared out.
                var vertScroll = this.AssociatedObject.Descendants()
                    .FirstOrDefault(d => d is ScrollBar scrollbar && 
                        scrollbar.Orientation == Orientation.Vertical) as ScrollBar;
                if (vertScroll != null)
                    actualWidth -= vertScroll.Width + FUDGE_FACTOR;

                // Example: ActualWidth 400, scroll bar Width 16, four columns: 400 − (16 + 8) =
                // 376, so each column gets 94.
                var width = actualWidth / columnCount;

                foreach (var column in gridView.Columns)
                {
                    // Recalculate the new actual column width
                    column.Width = width;
                }
            }
        }

        /// <summary>
        /// Returns the first vertical ScrollBar's Width plus 8, or just 8 when the ListView has no
        /// vertical ScrollBar in its visual tree.
        /// </summary>
        public static double GetVerticalScrollbarWidth(ListView listView)
        {
            var scrollBar = listView.Descendants().OfType<ScrollBar>()
                .FirstOrDefault(bar => bar.Orientation == Orientation.Vertical);

            if (scrollBar != null)
            {
                return scrollBar.Width + FUDGE_FACTOR;
            }

            return FUDGE_FACTOR;
        }
    }
}
