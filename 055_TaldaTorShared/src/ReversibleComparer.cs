/*
 * Compares values through IComparable<T> with nulls sorted last. Reversing multiplies every result
 * by -1, which also moves nulls first.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace TaldaTor.Shared
{
    public class ReversibleComparer<T> : IComparer<T> where T:IComparable<T>
    {
        private int _reverse;

        internal ReversibleComparer(bool reverse)
        {
            // Stored as a sign factor of -1 or 1.
            _reverse = reverse ? -1 : 1;
        }

        public int Compare(T x, T y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            else
            {
                return _reverse*(x==null ? 1 : (y==null ? -1 : x.CompareTo(y)));                
            }
        }
    }
}
