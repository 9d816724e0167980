using System.Collections.Generic;

namespace FTM.Shared
{
    /// <summary>
    /// AddRange on any list, as List has it.
    /// </summary>
    public static class ListAddRangeExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
                list.Add(item);
        }
    }
}
