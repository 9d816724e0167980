/*
 * A process-wide, thread-safe cache of tree attribute records keyed by TreeId, created lazily on
 * first use. GetTreeInfo returns a cached record only when its DateModified equals the caller's.
 * Otherwise it drops the entry and returns null, so the caller fetches the tree again. AddTreeInfo
 * replaces an entry and Invalidate removes one.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System;
	using System.Collections.Concurrent;
	using FTM.Services;

	public sealed class TreeInfoCache
	{
		private static readonly Lazy<TreeInfoCache> _instance = new Lazy<TreeInfoCache>(() => { return new TreeInfoCache(); }, true);

		public static TreeInfoCache Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		private readonly ConcurrentDictionary<long, MemberTreeAttributes> _cache = new ConcurrentDictionary<long, MemberTreeAttributes>();

		public MemberTreeAttributes GetTreeInfo(MemberTreeAttributes tree)
		{
			MemberTreeAttributes cacheTree = null;
			this._cache.TryGetValue(tree.TreeId, out cacheTree);
			if (cacheTree != null && cacheTree.DateModified == tree.DateModified)
			{
				return cacheTree;
			}

			this._cache.TryRemove(tree.TreeId, out cacheTree);
			return null;
		}
		
		public void AddTreeInfo(MemberTreeAttributes tree)
		{
			MemberTreeAttributes cacheTree = null;
			this._cache.TryRemove(tree.TreeId, out cacheTree);
			// Remove and add are two separate steps; if another thread adds the same TreeId in
			// between, TryAdd fails and that thread's record is kept.
			this._cache.TryAdd(tree.TreeId, tree);
		}

		public void Invalidate(MemberTreeAttributes tree)
		{
			MemberTreeAttributes cacheTree = null;
			this._cache.TryRemove(tree.TreeId, out cacheTree);
		}
	}
}
