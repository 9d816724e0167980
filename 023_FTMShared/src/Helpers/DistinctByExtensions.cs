using System.Collections.Generic;

namespace System.Linq
{
    /// <summary>
    /// DistinctBy as the callers use it from System.Linq: keeps the first item of each key, in
    /// order.
    /// </summary>
    public static class DistinctByExtensions
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
