/*
 * Combines comparers like CompoundComparer and passes cache control on to the primary comparer
 * when it implements ICaching. Otherwise FlushCache, EnableCache and DisableCache do nothing, and
 * the alternate comparers never receive these calls.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class CachableComparer<T> : CompoundComparer<T>, ICaching
    {
        private readonly ICaching _cachingCompare;

        public CachableComparer(IComparer<T> primaryKey, params IComparer<T>[] alternateKeys)
            : base(primaryKey, alternateKeys)
        {
            // Captured once; the as-cast leaves this null for a primary comparer that does not
            // implement ICaching.
            _cachingCompare = primaryKey as ICaching;
        }

        public void FlushCache(FlushOption option)
        {
            if (_cachingCompare != null)
            {
                _cachingCompare.FlushCache(option);
            }
        }

        public void EnableCache()
        {
            if (_cachingCompare != null)
            {
                _cachingCompare.EnableCache();
            }
        }

        public void DisableCache()
        {
            if (_cachingCompare != null)
            {
                _cachingCompare.DisableCache();
            }
        }
    }
}
