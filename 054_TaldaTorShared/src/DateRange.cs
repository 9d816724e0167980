/*
 * Holds a date span as an SDNDate subclass: the inherited code is the begin date and a second
 * SDNDate holds the end. The span is exposed through both IRange<Date> and IRange<IDate>. Ranges
 * order by begin and then by end, and the IDate comparison is routed through the Date comparison.
 */
using System;

namespace TaldaTor.Shared
{
    public class DateRange : SDNDate, IRange<Date>, IComparable<IRange<Date>>, IRange<Interfaces.IDate>, IComparable<IRange<Interfaces.IDate>>, IEquatable<DateRange>
    {
        /// <summary>
        /// End of the span, set once by the constructor; the begin lives in the inherited code.
        /// </summary>
        private SDNDate _end;

        internal DateRange(uint begin, uint end)
            : base(begin)
        {
            _end = new SDNDate(end);
        }

        public SDNDate Begin
        {
            get { return new SDNDate(_code.Value); }
        }

        public SDNDate End
        {
            get { return _end; }
        }

        #region IRange<Date> Members

        Date IRange<Date>.Begin
        {
            get { return Begin; }
        }

        Date IRange<Date>.End
        {
            get { return End; }
        }

        #endregion

        #region IRange<IDate> Members

        Interfaces.IDate IRange<Interfaces.IDate>.Begin
        {
            get { return Begin; }
        }

        Interfaces.IDate IRange<Interfaces.IDate>.End
        {
            get { return End; }
        }

        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _end.GetHashCode();
        }

        #region IEquatable<DateRange> Members

        bool IEquatable<DateRange>.Equals(DateRange other)
        {
            // Begin is checked through the inherited Equals and End through the end date's Equals;
            // a null other throws on other.Begin.
            return Equals((object)other.Begin) && _end.Equals((Date)other.End);
        }

        #endregion

        #region IComparable<IRange<Interfaces.IDate>> Members

        int IComparable<IRange<Interfaces.IDate>>.CompareTo(IRange<Interfaces.IDate> other)
        {
            // The argument is cast to IRange<Date>, so an IRange<IDate> that does not also
            // implement IRange<Date> throws InvalidCastException.
            return ((IComparable<IRange<Date>>)this).CompareTo((IRange<Date>)other);
        }

        #endregion

        #region IComparable<IRange<Date>> Members

        int IComparable<IRange<Date>>.CompareTo(IRange<Date> other)
        {
            // Lexicographic order: the begin dates decide, and the ends are compared only when the
            // begins tie.
            int c = ((IComparable<Date>)this).CompareTo(other.Begin);
            if (c == 0)
            {
                c = ((IComparable<Date>)_end).CompareTo(other.End);
            }
            return c;
        }

        #endregion
    }
}
