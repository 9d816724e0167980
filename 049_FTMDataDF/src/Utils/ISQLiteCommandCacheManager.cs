namespace FTM.Data.DF.Utils
{
    /// <summary>
    /// Defines an interface all SQLite command cache managers must implement
    /// for administrative and sql connection isolation level command cache
    /// resources.
    /// </summary>
    internal interface ISQLiteCommandCacheManager : ISQLiteCommandCache
    {
        /// <summary>
        /// Each call creates a separate command cache.
        /// </summary>
        ISQLitePrivateCommandCache CreatePrivateCache();
    }
}
