using TaldaTor.Shared.Interfaces;
using System;
using System.Collections;
using System.Windows.Forms;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class MasterTaskListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int _columnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder _orderOfSort;

        public int SortColumn { get { return _columnToSort; } set { _columnToSort = value; } }
        public SortOrder Order { get { return _orderOfSort; } set { _orderOfSort = value; } }

        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public MasterTaskListViewColumnSorter()
        {
            // Initialize the column to '0'
            _columnToSort = 0;

            // Initialize the sort order to 'none'
            _orderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the tasks of the two list view items passed.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            int compareResult = 0;

            // Each item's Tag is expected to hold a Tuple of the task and its related person or
            // place; an item that is not a ListViewItem throws here.
            var xTaskTag = (x as ListViewItem).Tag as Tuple<ITask, Object>;
            var yTaskTag = (y as ListViewItem).Tag as Tuple<ITask, Object>;

            // Items without such a tag compare as equal, so they keep no defined place in the
            // order.
            if (xTaskTag == null || yTaskTag == null)
                return 0;

            // Copied so the tie-breakers below can force ascending order without touching the
            // column's chosen order.
            var desc = this._orderOfSort;
            var sortCol = this._columnToSort;
            switch (sortCol)
            {
                case 0:  //Completed
                    // A bool compares false before true, so open tasks come first when ascending.
                    compareResult = xTaskTag.Item1.IsComplete.CompareTo(yTaskTag.Item1.IsComplete);
                    break;
                case 1: //Task description
                    compareResult = xTaskTag.Item1.Text.CompareTo(yTaskTag.Item1.Text);
                    break;
                case 2: //Related to
                    // Tasks with no related object sort first, then people, then places; within
                    // one kind the display names are compared.
                    if (xTaskTag.Item2 == null && yTaskTag.Item2 == null)
                        compareResult = 0;
                    else if (xTaskTag.Item2 == null && yTaskTag.Item2 != null)
                        compareResult = -1;
                    else if (xTaskTag.Item2 != null && yTaskTag.Item2 == null)
                        compareResult = 1;
                    else if (xTaskTag.Item2 is IPerson && yTaskTag.Item2 is IPlace)
                        compareResult = -1;
                    else if (xTaskTag.Item2 is IPlace && yTaskTag.Item2 is IPerson)
                        compareResult = 1;
                    else
                    {
                        if (xTaskTag.Item2 is IPerson && yTaskTag.Item2 is IPerson)
                        {
                            var xPerson = xTaskTag.Item2 as IPerson;
                            var yPerson = yTaskTag.Item2 as IPerson;
                            compareResult = xPerson.Name.ToString().CompareTo(yPerson.Name.ToString());
                        }
                        if (xTaskTag.Item2 is IPlace && yTaskTag.Item2 is IPlace)
                        {
                            var xPlace = xTaskTag.Item2 as IPlace;
                            var yPlace = yTaskTag.Item2 as IPlace;
                            compareResult = xPlace.Name.ToString().CompareTo(yPlace.Name.ToString());
                        }
                    }
                    break;
                case 3:  //Category
                    // Category is read from the item's fourth subitem rather than the task, so it
                    // sorts by the text the list shows.
                    var xCategory = (x as ListViewItem).SubItems[3].Text;
                    var yCategory = (y as ListViewItem).SubItems[3].Text;
                    compareResult = xCategory.CompareTo(yCategory);
                    break;
                case 4: //Due date
                    // A task with no due date sorts after a dated task; two undated tasks compare
                    // as equal.
                    if (xTaskTag.Item1.DueDate != null && yTaskTag.Item1.DueDate != null)
                        compareResult = xTaskTag.Item1.DueDate.Value.CompareTo(yTaskTag.Item1.DueDate.Value);
                    else
                        compareResult = (xTaskTag.Item1.DueDate == null ? 1 : 0) - (yTaskTag.Item1.DueDate == null ? 1 : 0);
                    break;
                case 5:  //Created
                    compareResult = xTaskTag.Item1.CreateDate.CompareTo(yTaskTag.Item1.CreateDate);
                    break;
            }

            //Secondary sorting, default key is completed
            if (compareResult == 0 && _columnToSort != 0)
            {
                // Ties on any column except Completed fall back to completion state, and every
                // tie-breaker resets the direction to ascending so it is not reversed with the
                // main column.
                compareResult = xTaskTag.Item1.IsComplete.CompareTo(yTaskTag.Item1.IsComplete);
                desc = SortOrder.Ascending;
            }
            //We want the priority to be the secondary filter
            if (compareResult == 0 && _columnToSort != 1)
            {
                // sortCol is reused to hold the priority; the switch above has already consumed
                // the column index.
                sortCol = xTaskTag.Item1.Priority;
                compareResult = sortCol.CompareTo(yTaskTag.Item1.Priority);
                desc = SortOrder.Ascending;
            }
            //Final secondary filter is the text
            if (compareResult == 0 && _columnToSort != 2)
            {
                // When the main column is Related to, a tie on everything else is left unbroken
                // instead of comparing text.
                compareResult = xTaskTag.Item1.Text.CompareTo(yTaskTag.Item1.Text);
                desc = SortOrder.Ascending;
            }

            // Only the primary comparison honours Descending; once a tie-breaker has run, the
            // result is ascending.
            compareResult = desc == SortOrder.Descending ? compareResult * -1 : compareResult * 1;

            // The chosen column is written to user settings on every comparison so the sort can be
            // restored; settings are not saved here.
            Properties.Settings.Default.TaskSortColumn = _columnToSort;

            // Return the result of the comparison

            return compareResult;
        }

    }
}
