// Stand-in for the Enterprise Library caching block (Microsoft.Practices.EnterpriseLibrary.Caching,
// .Caching.Expirations, .Caching.BackingStoreImplementations): the item, priority, refresh-action
// and expiration contracts the project's caches are written against, the absolute-time
// expiration, and the reading of an item kept in isolated storage. Written from the callers.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemPriority
    {
        None,
        Low,
        Normal,
        High,
        NotRemovable,
    }

    public enum CacheItemRemovedReason
    {
        Expired,
    }

    /// <summary>Told when an item leaves the cache, so the value can be refreshed.</summary>
    public interface ICacheItemRefreshAction
    {
        void Refresh(string removedKey, object expiredValue, CacheItemRemovedReason removalReason);
    }

    /// <summary>Decides when a cached item has expired.</summary>
    public interface ICacheItemExpiration
    {
        void Notify();
        void Initialize(CacheItem owningCacheItem);
    }

    /// <summary>A cached value with its key, priority, refresh action and expirations.</summary>
    public class CacheItem
    {
        ICacheItemExpiration[] _expirations;

        public CacheItem(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            Key = key;
            Value = value;
            ScavengingPriority = scavengingPriority;
            RefreshAction = refreshAction;
            _expirations = expirations ?? new ICacheItemExpiration[0];
            LastAccessedTime = DateTime.Now;
            foreach (ICacheItemExpiration e in _expirations)
                e.Initialize(this);
        }

        public string Key { get; }
        public object Value { get; }
        public CacheItemPriority ScavengingPriority { get; }
        public ICacheItemRefreshAction RefreshAction { get; }
        public DateTime LastAccessedTime { get; set; }

        public ICacheItemExpiration[] GetExpirations() => (ICacheItemExpiration[])_expirations.Clone();
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    /// <summary>Expires at a fixed time (kept in UTC).</summary>
    [Serializable]
    public class AbsoluteTime : ICacheItemExpiration
    {
        public AbsoluteTime(DateTime absoluteTime)
        {
            AbsoluteExpirationTime = absoluteTime.ToUniversalTime();
        }

        public AbsoluteTime(TimeSpan timeFromNow)
            : this(DateTime.Now + timeFromNow)
        {
        }

        public DateTime AbsoluteExpirationTime { get; }

        public void Notify()
        {
        }

        public void Initialize(CacheItem owningCacheItem)
        {
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Caching.BackingStoreImplementations
{
    /// <summary>Encrypts and decrypts the stored bytes of an item.</summary>
    public interface IStorageEncryptionProvider
    {
        byte[] Encrypt(byte[] plaintext);
        byte[] Decrypt(byte[] ciphertext);
    }

    /// <summary>
    /// The cache's isolated-storage store; the project uses its assembly to reach the store that
    /// holds the items, and reads them with IsolatedStorageCacheItem.
    /// </summary>
    public class IsolatedStorageBackingStore
    {
    }

    /// <summary>
    /// One cache item kept in an isolated-storage directory: the files "Key" (UTF-8 text), "Val"
    /// (the binary-serialized value), "Priority" (the priority name) and "Expirations" (the
    /// binary-serialized expirations), each encrypted when an encryption provider is given.
    /// </summary>
    public class IsolatedStorageCacheItem
    {
        readonly IsolatedStorageFile _store;
        readonly string _directory;
        readonly IStorageEncryptionProvider _encryption;

        public IsolatedStorageCacheItem(IsolatedStorageFile storage, string itemDirectoryRoot, IStorageEncryptionProvider encryptionProvider)
        {
            _store = storage;
            _directory = itemDirectoryRoot;
            _encryption = encryptionProvider;
        }

        public CacheItem Load()
        {
            string key = Encoding.UTF8.GetString(Read("Key"));
            object value = Deserialize(Read("Val"));
            CacheItemPriority priority = CacheItemPriority.Normal;
            if (_store.FileExists(Path.Combine(_directory, "Priority")))
                Enum.TryParse(Encoding.UTF8.GetString(Read("Priority")), out priority);
            var expirations = _store.FileExists(Path.Combine(_directory, "Expirations"))
                ? (ICacheItemExpiration[])Deserialize(Read("Expirations"))
                : new ICacheItemExpiration[0];
            return new CacheItem(key, value, priority, null, expirations);
        }

        byte[] Read(string name)
        {
            using (var stream = new IsolatedStorageFileStream(Path.Combine(_directory, name), FileMode.Open, FileAccess.Read, _store))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                byte[] bytes = memory.ToArray();
                return _encryption != null ? _encryption.Decrypt(bytes) : bytes;
            }
        }

        static object Deserialize(byte[] bytes)
        {
            if (bytes.Length == 0)
                return null;
            using (var memory = new MemoryStream(bytes))
                return new BinaryFormatter().Deserialize(memory);
        }
    }
}
