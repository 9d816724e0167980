/*
 * An extension method that wraps any sequence's enumerator in a TwoWayEnumerator<T>. A null source
 * throws ArgumentNullException before GetEnumerator is called.
 */
using System;
using System.Collections.Generic;

namespace FTM.Shared.Helpers
{
    public static class TwoWayEnumeratorHelper
    {
        public static ITwoWayEnumerator<T> GetTwoWayEnumerator<T>(this IEnumerable<T> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return new TwoWayEnumerator<T>(source.GetEnumerator());
        }
    }
}
