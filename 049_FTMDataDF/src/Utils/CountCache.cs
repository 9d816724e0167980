/*
 * Keeps values under string keys and, once more than MaxCount entries are held, evicts the
 * least-read ones, ranking entries by how many times Get has returned them rather than by age. Add
 * and the MaxCount setter both trigger trimming, and Dispose also disposes any cached values that
 * are IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.DF.Utils {
  /// <summary>
  /// This Cache works by number of the usage and not by time as.
  /// </summary>
  internal class CountCache<T> : IDisposable {
    private class Holder {
      public T CachedObject;

      /// <summary>
      /// Counts successful Get calls since Add; it starts at 0 and is the only ranking used for
      /// eviction.
      /// </summary>
      public long HitNumber;
    }

    private Dictionary<string, Holder> _cache;

    private bool _disposedValue;

    private int _maxCount = 200;

    public CountCache() {
      _cache = new Dictionary<string, Holder>(_maxCount / 2);
    }

    public int MaxCount {
      get {
        return _maxCount;
      }
      set {
        _maxCount = value;

        // Lowering the limit trims at once; raising it never removes anything.
        CheckSize();
      }
    }

    private void CheckSize() {
      if (_cache.Count > _maxCount) {
        // Keeps the max - max/10 - 1 most-hit entries and drops the rest; with max 200 and 201
        // entries, 179 stay and 22 go, freeing room ahead of later adds. A just-added entry has 0
        // hits, so it ranks among the first to go.
        foreach (var pair in _cache.OrderByDescending(pair => pair.Value.HitNumber).Skip(_maxCount - (_maxCount / 10) - 1)) {
          _cache.Remove(pair.Key);
        }
      }
    }

    public bool Add(string key, T value) {
      if (_cache.ContainsKey(key)) {
        // An existing key keeps its value and hit count; nothing is replaced.
        return false;
      }

      _cache[key] = new Holder {
        CachedObject = value,
        HitNumber = 0
      };

      CheckSize();

      return true;
    }

    public T Get(string key) {
      Holder item;

      T value;

      if (_cache.TryGetValue(key, out item)) {
        item.HitNumber++;

        value = item.CachedObject;
      } else {
        // A miss returns default(T) and changes no counts.
        value = default(T);
      }

      return value;
    }

    public T Remove(string key) {
      Holder item;

      T value;

      if (_cache.TryGetValue(key, out item)) {
        value = item.CachedObject;

        _cache.Remove(key);
      } else {
        value = default(T);
      }

      return value;
    }

    // This code added to correctly implement the disposable pattern.
    protected virtual void Dispose(bool disposing) {
      if (!_disposedValue) {
        if (disposing) {
          // The cache is set to null below, so no member may be used after Dispose.
          foreach (var pair in _cache) {
            if (pair.Value.CachedObject is IDisposable) {
              ((IDisposable)pair.Value.CachedObject).Dispose();
            }
          }

          _cache.Clear();
          _cache = null;
        }

        _disposedValue = true;
      }
    }
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
