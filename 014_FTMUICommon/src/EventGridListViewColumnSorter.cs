using System;
using System.Collections;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// Sorts the event grid by the text of its primary column in OrderOfSort, rows equal there by
    /// the secondary column, ascending.
    /// </summary>
    public class EventGridListViewColumnSorter : IComparer
    {
        public int PrimarySortColumn { get; set; }

        public int SecondarySortColumn { get; set; }

        public SortOrder OrderOfSort { get; set; }

        public int Compare(object x, object y)
        {
            ListViewItem item1 = x as ListViewItem;
            ListViewItem item2 = y as ListViewItem;
            if (item1 == null || item2 == null || OrderOfSort == SortOrder.None)
                return 0;
            int result = CompareColumn(item1, item2, PrimarySortColumn);
            if (OrderOfSort == SortOrder.Descending)
                result = -result;
            if (result == 0 && SecondarySortColumn != PrimarySortColumn)
                result = CompareColumn(item1, item2, SecondarySortColumn);
            return result;
        }

        private static int CompareColumn(ListViewItem item1, ListViewItem item2, int column)
        {
            string text1 = column < item1.SubItems.Count ? item1.SubItems[column].Text : string.Empty;
            string text2 = column < item2.SubItems.Count ? item2.SubItems[column].Text : string.Empty;
            return string.Compare(text1, text2, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
