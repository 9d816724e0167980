/*
 * Comparer for IDate values that passes its reverse flag to ReversibleComparer; Default and the
 * parameterless constructor pass false.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class DateComparer : ReversibleComparer<IDate>
    {
        public new static readonly DateComparer Default = new DateComparer();
        public DateComparer() : base(false)
        {
        }
        public DateComparer(bool reverse)
            : base(reverse)
        {
        }
    }
}
