using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data.FactServiceAgent
{
    /// <summary>
    /// Compares two items by their dates.
    /// </summary>
    public class TimelineEventItemComparer : IComparer<ListViewItem>, IComparer
    {
        /// <summary>
        /// Created once per comparer and reused for every comparison in a sort.
        /// </summary>
        readonly IComparer<IFact> _dateComparer = new FactDateComparer();
        readonly IComparer<IFact> _chronoComparer = new ChronologicalFactComparer();

        /// <summary>
        /// Orders by date first, then by TimelineEventType declaration order, then chronologically.
        /// Every item's Tag must be a TimelineEventItem: a null or other Tag throws during
        /// unboxing. Subtraction cannot overflow with such small enum values.
        /// </summary>
        int IComparer<ListViewItem>.Compare(ListViewItem x, ListViewItem y)
        {
            var xItem = (TimelineEventItem)x.Tag;
            var yItem = (TimelineEventItem)y.Tag;
            int result = _dateComparer.Compare(xItem.Fact, yItem.Fact);
            if (result == 0)
                result = (int)xItem.EventType - (int)yItem.EventType;
            if (result == 0)
                result = _chronoComparer.Compare(xItem.Fact, yItem.Fact);
            return result;
        }

        //When IComparer's Compare() method is called, it's given two objects
        //and has to report which one is less than the other (or if they're equal).
        //Since TimelineEventItemComparer knows that it's only going to be comparing
        //ListViewItem objects, it's easy for it to do the comparison. 
        int IComparer.Compare(object x, object y)
        {
            // Non-generic entry point needed for ListView sorting; non-ListViewItem arguments
            // throw InvalidCastException.
            return ((IComparer<ListViewItem>)this).Compare((ListViewItem)x, (ListViewItem)y);
        }
    }
}
