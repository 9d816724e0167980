using System;
using System.Collections.Generic;

namespace FTM.Shared
{
    /// <summary>
    /// Orders dates oldest first (Ascending) or newest first (Descending).
    /// </summary>
    public class DateTimeComparer : IComparer<DateTime>
    {
        private readonly ComparerDirection _direction;

        public DateTimeComparer(ComparerDirection direction)
        {
            _direction = direction;
        }

        public int Compare(DateTime x, DateTime y)
        {
            return _direction == ComparerDirection.Ascending ? x.CompareTo(y) : y.CompareTo(x);
        }
    }
}
