/*
 * A process-wide static map of named sets of longs, shared by the FTM_Array SQL functions. Sets
 * are created by add, read by contains and removed by drop.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace FTM.SQLiteCustomFunctions
{
    class FTMArraysStorage
    {
        /// <summary>
        /// The ConcurrentDictionary keeps adding, finding and removing names thread-safe. The
        /// HashSet contents are not, so callers lock the set itself.
        /// </summary>
        static ConcurrentDictionary<string, HashSet<long>> _arrays = new ConcurrentDictionary<string, HashSet<long>>();

        public static HashSet<long> CreateArray(string arrayId)
        {
            // GetOrAdd returns the existing set for a repeated id.
            return _arrays.GetOrAdd(arrayId, id => new HashSet<long>());
        }

        public static HashSet<long> GetArray(string arrayId)
        {
            HashSet<long> array;
            return _arrays.TryGetValue(arrayId, out array) == false ? null : array;
        }

        public static bool DropArray(string arrayId)
        {
            HashSet<long> array;
            return _arrays.TryRemove(arrayId, out array);
        }
    }
}
