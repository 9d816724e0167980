using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.Helpers
{
    public static class ListExtensions
    {
        /// <summary>
        /// Each chunk re-enumerates source from the start. chunkSize must be positive or pos never
        /// advances. 5 items, size 2: 2, 2, 1.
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
    }
}
