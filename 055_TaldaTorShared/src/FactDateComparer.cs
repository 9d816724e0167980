/*
 * Compares facts by their dates through a DateComparer built with the given reverse flag. A null
 * fact counts as a null date, so DateComparer decides where nulls sort.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class FactDateComparer : IComparer<IFact>
    {
        private DateComparer _dateComparer;

        public FactDateComparer() : this(false)
        {
        }
        public FactDateComparer(bool reverse)
        {
            _dateComparer = new DateComparer(reverse);
        }

        #region IComparer<IFact> Members
        public int Compare(IFact x, IFact y)
        {
            IDate d1 = x == null ? null : x.Date;
            IDate d2 = y == null ? null : y.Date;
            return _dateComparer.Compare(d1, d2);
        }
        #endregion
    }
}
