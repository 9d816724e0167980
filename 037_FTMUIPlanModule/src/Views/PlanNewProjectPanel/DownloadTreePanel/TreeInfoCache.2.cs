/*
 * Process-wide cache of tree attributes keyed by TreeId, kept valid by DateModified. GetTreeInfo
 * returns a stored entry only while its DateModified matches the caller's copy, and evicts the
 * entry otherwise. AddTreeInfo replaces any entry that already has the same id.
 */
using FTM.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public sealed class TreeInfoCache
    {
        #region Singleton

        /// <summary>
        /// The true argument makes creation thread-safe, so concurrent first calls share one
        /// instance.
        /// </summary>
        private static readonly Lazy<TreeInfoCache> _instance = new Lazy<TreeInfoCache>(
            () => new TreeInfoCache(), true);

        public static TreeInfoCache Instance => _instance.Value;

        #endregion Singleton

        private readonly ConcurrentDictionary<long, MemberTreeAttributes> _cache = new ConcurrentDictionary<long, MemberTreeAttributes>();

        public MemberTreeAttributes GetTreeInfo(MemberTreeAttributes tree)
        {
            MemberTreeAttributes cacheInfo = null;

            _cache.TryGetValue(tree.TreeId, out cacheInfo);

            // Example: an entry stored with an older DateModified, requested with a newer one, is
            // removed here and null is returned; the caller must then store fresh data through
            // AddTreeInfo.
            if (cacheInfo != null && cacheInfo.DateModified == tree.DateModified)
                return cacheInfo;

            _cache.TryRemove(tree.TreeId, out cacheInfo);
            return null;
        }

        public void AddTreeInfo(MemberTreeAttributes tree)
        {
            MemberTreeAttributes cacheInfo = null;

            _cache.TryRemove(tree.TreeId, out cacheInfo);
            _cache.TryAdd(tree.TreeId, tree);
        }
    }
}
