using System;

namespace FTM.Data.DF.Utils
{
    /// <summary>
    /// A command cache of its own, made by ISQLiteCommandCacheManager.CreatePrivateCache; disposing
    /// it frees its commands.
    /// </summary>
    internal interface ISQLitePrivateCommandCache : ISQLiteCommandCache, IDisposable
    {
    }
}
