/*
 * Orders persons by their name alone, formatted with the stored format string and compared by a
 * TextComparer that can reverse the result. The whole person is not formatted. A cache keyed by
 * person ID can be switched on through ICaching so that each name is formatted at most once while
 * a list is sorted. Flushing empties it, and disabling discards it.
 */
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonNameComparer : IComparer<IPerson>, ICaching
    {
        string _format;
        TextComparer _comparer;
        /// <summary>
        /// Null until EnableCache is called, and set back to null by DisableCache.
        /// </summary>
        Dictionary<PersonID, string> _cache;
        bool _cacheEnabled;

        public PersonNameComparer(string format) : this(format, false)
        {
        }

        public PersonNameComparer(string format, bool reverse)
        {
            _format = format;
            _comparer = new TextComparer(reverse);
        }

        #region IComparer Members

        public int Compare(IPerson x, IPerson y)
        {
            // Null persons are handled before any name is read, so they go last whatever the
            // reverse flag says, and two nulls compare equal.
            if (x == null && y != null)
                return 1;

            if (x != null && y == null)
                return -1;

            if (x == null && y == null)
                return 0;

            string s = null;
            string t = null;

            if (_cacheEnabled)
            {
                // The cache is keyed by ID, so two persons sharing an ID share whichever name text
                // was stored first.
                if (!_cache.TryGetValue(x.ID, out s))
                {
                    _cache.Add(x.ID, s = x.Name.ToString(_format));
                }

                if (!_cache.TryGetValue(y.ID, out t))
                {
                    _cache.Add(y.ID, t = y.Name.ToString(_format));
                }
            }
            else
            {
                s = x.Name.ToString(_format);
                t = y.Name.ToString(_format);
            }

            return _comparer.Compare(s, t);
        }

        #endregion

        #region ICaching Members

        /// <summary>
        /// Every FlushOption clears all entries; the argument is ignored.
        /// </summary>
        void ICaching.FlushCache(FlushOption option)
        {
            if (_cache != null)
            {
                _cache.Clear();
            }
        }

        void ICaching.EnableCache()
        {
            if (!_cacheEnabled)
            {
                _cacheEnabled = true;
                _cache = new Dictionary<PersonID, string>();
            }
        }

        void ICaching.DisableCache()
        {
            if (_cacheEnabled)
            {
                _cacheEnabled = false;
                _cache = null;
            }
        }

        #endregion
    }
}
