using System;
using System.Collections;
using System.Windows.Forms;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Custom sorting for listview on columns with DateTime and Boolean values.
    /// </summary>
    public class TaskListViewColumnSorter : IComparer
    {
        #region Properties

        /// <summary>
        /// Gets or sets which column is being sorted.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the sort order (ascending or descending).
        /// </summary>
        public SortOrder Order { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskListViewColumnSorter"/> class.
        /// </summary>
        public TaskListViewColumnSorter()
        {
            Column = 0;
            Order = SortOrder.None;
        }

        #endregion

        #region IComparer Members

        /// <summary>
        /// Compares the values between 2 <see cref="ListViewItem"/>s.
        /// </summary>
        /// <param name="x">An <see cref="ListViewItem"/> to sort.</param>
        /// <param name="y">An <see cref="ListViewItem"/> to sort.</param>
        /// <returns>Comparison result for the 2 items.</returns>
        public int Compare ( object x, object y )
        {
            if ( x == null || y == null )
            {
                return ( 0 );
            }

            // A null or non-ListViewItem argument throws here rather than returning 0, because the
            // as-cast result is dereferenced directly.
            ITask item1 = ( ( x as ListViewItem ).Tag as ITask );
            ITask item2 = ( ( y as ListViewItem ).Tag as ITask );

            // Rows without an ITask tag compare as equal to everything, so their position among
            // tagged rows is unspecified.
            if ( ( item1 == null ) || ( item2 == null ) )
            {
                return ( 0 );
            }
            SortOrder order = Order;
            // Determine which column is being sorted by and perform the default related comparison functions for the column content.
            int compareResult = 0;
            switch ( Column )
            {
            case 0:
                compareResult = item1.IsComplete.CompareTo ( item2.IsComplete );
                break;

            case 1:
                compareResult = item1.Text.CompareTo ( item2.Text );
                break;

            case 2:
                // Column 2 reads sub-item 3, the displayed category text, rather than the task
                // object, so the list view must keep at least four sub-items.
                string category1 = ( ( x as ListViewItem ).SubItems [ 3 ] as ListViewItem.ListViewSubItem ).Text;
                string category2 = ( ( y as ListViewItem ).SubItems [ 3 ] as ListViewItem.ListViewSubItem ).Text;
                compareResult = category1.CompareTo ( category2 );
                break;

            case 3:
                // A task without a due date compares as greater than one with a due date, and two
                // undated tasks compare as equal, so undated tasks end up after dated ones in
                // ascending order.
                compareResult = ( item1.DueDate.HasValue ) ? ( ( item2.DueDate.HasValue ) ? item1.DueDate.Value.CompareTo ( item2.DueDate.Value ) : -1 ) : ( ( item2.DueDate.HasValue ) ? 1 : 0 );
                break;

            case 4:
                compareResult = item1.CreateDate.CompareTo ( item2.CreateDate );
                break;
            }

            // If the equal, for equals, sort by first sort completed, priority and then tasktext
            if ( compareResult == 0 )
            {
                // Tie-breaks skip the key already compared. They always run ascending, so a
                // descending sort only flips the primary column. For example, in a descending
                // due-date sort, equal dates still list incomplete before complete.
                if ( Column != 0 )
                {
                    compareResult = item1.IsComplete.CompareTo ( item2.IsComplete );
                    order = SortOrder.Ascending;
                }

                if ( compareResult == 0 && Column != 1 )
                {
                    compareResult = item1.Priority.CompareTo ( item2.Priority );
                    order = SortOrder.Ascending;
                }

                // Text is skipped only when sorting column 2, the category column, not column 1,
                // which already compared text.
                if ( compareResult == 0 && Column != 2 )
                {
                    compareResult = item1.Text.CompareTo ( item2.Text );
                    order = SortOrder.Ascending;
                }
            }

            // Calculate correct return value based on object comparison
            compareResult *= ( order == SortOrder.Descending ) ? -1 : 1;
            return ( compareResult );
        }

        #endregion
    }
}
