/*
 * Copies unexpired entries from five isolated-storage stores into SQLite hint caches, one cache
 * per provider name, keeping keys and values as they are. Each store is copied in its own call, so
 * a failure in one store does not stop the others.
 */
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;



namespace FTM.Migrate
{
    public class IsolatedStorageHintMigrateVersion24 : IsolatedStorageHintMigrateBase
    {
        public static void Migrate() 
        {
            CopyCache("Fenbera", "HintCache_23_anc");
            CopyCache("FenberaCount", "HintCache_23_ancc");
            CopyCache("FamilySearch", "HintCache_23_fam");
            CopyCache("FsHistoryRecord", "HintCache_23_fshr");
            CopyCache("Solrerio", "HintCache_23_fmp");
        }

        private static void CopyCache(string providerName, string storageName)
        {
            // Any exception, including one from opening the cache, ends the copy of this store
            // silently; items already added stay in the new cache.
            try
            {
                var newCache = new HintSqliteCache(providerName, isReadOnly: false);

                foreach (var item in GetAllCachedItems(storageName))
                {
                    // Keys already present in the new cache are kept, and the old value is not
                    // written over them.
                    if (newCache.ContainsKey(item.Key))
                        continue;

                    var timeSpan = GetTimeSpan(item);

                    if (timeSpan.TotalMilliseconds <= 0)
                    {
                        continue;
                    }

                    newCache.AddToCache(item.Key, item.Value as string, timeSpan);
                }
            }
            catch
            {
            }
        }
    }
}
