/*
 * LINQ-style helpers over any sequence: one splits it into fixed-size chunks, the other finds the
 * position of the first match.
 */
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.Helpers
{
    public static class ListExtensions
    {
        /// <summary>
        /// Each chunk is a deferred Skip/Take query, so the source is enumerated again for every
        /// chunk and again whenever a chunk is read. Example: 7 items with chunkSize 3 give
        /// positions 0–2, 3–5 and 6, and the loop ends once Skip(9) is empty.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> SplitIntoChunks<T>(this IEnumerable<T> source, int chunkSize)
        {
            int pos = 0;
            while (source.Skip(pos).Any())
            {
                yield return source.Skip(pos).Take(chunkSize);
                pos += chunkSize;
            }
        }

        /// <summary>
        /// The position of the first item that matches, or -1 when none does.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> source, System.Func<T, bool> match)
        {
            int index = 0;
            foreach (T item in source)
            {
                if (match(item))
                    return index;
                index++;
            }
            return -1;
        }
    }
}
