/*
 * A disposable cache of object values keyed by string, with an IsAlive flag.
 */
using System;

namespace FTM.Shared.GlobalCachingProvider
{
    public interface ICachingProvider:
            IDisposable
    {
        void AddItem(string key, object value);

        object GetItem(string key);

        void RemoveItem(string key);

        bool Contains(string key);

        bool IsAlive { get; }
    }
}
