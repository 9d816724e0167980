/*
 * Reads Enterprise Library cache items from isolated storage for migration. GetAllCachedItems
 * lazily yields the items of a named storage directory. When that directory is absent, it derives
 * a location under an older publisher folder from the store's internal root path and copies the
 * directory in from there. It then reads from the copy and deletes the copy once enumeration ends.
 * Items that fail to load are skipped. The deletion runs after the loop inside the iterator, so it
 * happens only if the caller enumerates to the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using FTM.Shared;
using System.Security.Policy;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Caching.BackingStoreImplementations;

namespace FTM.Migrate
{
  public class IsolatedStorageHintMigrateBase
  {
    const string OldPublisherPath = @"Publisher.yuti5ywexhn3k3xlb1wp35gl24mguha0";
    const string RootDirFieldName = "m_RootDir";

    protected static TimeSpan GetTimeSpan(CacheItem cacheItem)
    {
      // The remaining lifetime comes from the first absolute expiration. It is negative when
      // already expired, and zero when there is no absolute expiration.
      AbsoluteTime item = cacheItem.GetExpirations().OfType<AbsoluteTime>().FirstOrDefault();
      if (item != null)
        return item.AbsoluteExpirationTime - DateTime.UtcNow;
      return TimeSpan.Zero;
    }

    protected static IEnumerable<CacheItem> GetAllCachedItems(string storageName)
    {
      bool needRemove = false;
      string rootPath = null;

      // Assembly evidence is taken from the caching library's backing-store assembly, so the store
      // opened is keyed to that assembly.
      using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, AppDomain.CurrentDomain.Evidence, null, typeof(IsolatedStorageBackingStore).Assembly.Evidence, null))
      {
        // Returns false only when the old location cannot be resolved. A failed copy still returns
        // true, and enumeration then finds whatever directories exist.
        if (!TryPrepareDirectory(storageName, store, ref rootPath, ref needRemove))
          yield break;

        // Each cache item lives in its own subdirectory of the storage directory.
        foreach (string permitFile in store.GetDirectoryNames(Path.Combine(storageName, "*")))
        {
          CacheItem cacheItem;

          try
          {
            cacheItem = new IsolatedStorageCacheItem(store, Path.Combine(storageName, permitFile), null).Load();
          }
          catch
          {
            continue;
          }

          yield return cacheItem;
        }
      }

      // Skipped if the caller stops enumerating early, which leaves the copied directory in place.
      if (needRemove)
        TryRemoveDirectory(rootPath);
    }

    private static bool TryPrepareDirectory(string storageName, IsolatedStorageFile store, ref string path, ref bool isCopied)
    {
      //no items to migrate
      if (store.DirectoryExists(storageName))
        return true;

      string currentPath;

      // Reached only when the storage directory is missing from the current store.
      if (!TryGetFullPath(store, out currentPath))
        return false;

      string oldPath = GenerateOldPath(currentPath);

      if (oldPath == null)
        return false;

      path = Path.Combine(currentPath, storageName);
      var from = Path.Combine(oldPath, storageName);

      // True tells GetAllCachedItems to delete the copy after enumeration.
      isCopied = TryCopyDirectory(from, path);

      return true;
    }

    private static bool TryGetFullPath(IsolatedStorageFile store, out string path)
    {
      try
      {
        // Reads the store's private root-directory field by reflection; a missing field or any
        // error yields false.
        var fieldInfo = store.GetType().GetField(RootDirFieldName, BindingFlags.Instance | BindingFlags.NonPublic);
        if (fieldInfo == null)
        {
          path = null;
          return false;
        }

        path = fieldInfo.GetValue(store).ToString();
        return true;
      }
      catch
      {
        path = null;
        return false;
      }
    }

    private static string GenerateOldPath(string path)
    {
      DirectoryInfo dirInfo = new DirectoryInfo(path);
      // Example: for A\B\C\D\E the user directory is A\B, and the result is A\B plus the old
      // publisher folder, then D\E. Null is returned when fewer than three parents exist.
      string normalUserDirPath = dirInfo.Parent?.Parent?.Parent?.FullName;
      if (normalUserDirPath != null)
        return Path.Combine(normalUserDirPath, OldPublisherPath, dirInfo.Parent.Name, dirInfo.Name);

      return null;
    }

    private static bool TryCopyDirectory(string from, string to)
    {
      try
      {
        if (!Directory.Exists(from))
          return false;
      
        // Subdirectories, then files, are recreated by replacing every occurrence of the source
        // path with the destination, and existing files are overwritten.
        if (!Directory.Exists(to))
          Directory.CreateDirectory(to);

        //create dir tree
        foreach (string dirPath in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
          Directory.CreateDirectory(dirPath.Replace(from, to));

        //copy files
        foreach (string filePath in Directory.GetFiles(from, "*.*", SearchOption.AllDirectories))
          File.Copy(filePath, filePath.Replace(from, to), true);

        return true;
      }
      catch
      {
        // Any IO error returns false and may leave a partial copy.
        return false;
      }
    }

    private static void TryRemoveDirectory(string path)
    {
      try
      {
        // Deletes recursively and ignores failures.
        Directory.Delete(path, true);
      }
      catch
      {
      }
    }

  }
}
