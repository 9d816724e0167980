/*
 * Wraps two delegates as an IEqualityComparer, so that LINQ operators and dictionaries can use ad
 * hoc equality.
 */
using System;
using System.Collections.Generic;

namespace FTM.UI
{
    public class InlineComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> getEquals;
        private readonly Func<T, int> getHashCode;

        /// <summary>
        /// The delegates must agree with each other: any two values that the equality delegate
        /// accepts must receive the same hash.
        /// </summary>
        public InlineComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
        {
            getEquals = equals;
            getHashCode = hashCode;
        }

        public bool Equals(T x, T y)
        {
            return getEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return getHashCode(obj);
        }
    }
}
