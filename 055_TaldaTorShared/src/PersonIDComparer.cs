/*
 * Orders PersonID values by resolving each ID to its IPerson and comparing the people with an
 * inner comparer. When the inner comparer also implements ICaching, cache calls are forwarded to
 * it; otherwise they do nothing.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonIDComparer : IComparer<PersonID>, ICaching
    {
        #region private and protected fields

        protected IComparer<IPerson> _comparer;
        protected Func<PersonID, IPerson> _resolve;

        private ICaching _cache;
        private bool _reverse;
        #endregion

        #region constructors
        public PersonIDComparer(Func<PersonID, IPerson> resolver, IComparer<IPerson> innerComparer)
            : this(resolver, innerComparer, false)
        {
        }

        public PersonIDComparer(Func<PersonID, IPerson> resolver, IComparer<IPerson> innerComparer, bool reverse)
        {
            this._comparer = innerComparer;
            // _cache is null when the inner comparer does not implement ICaching, which turns the
            // three ICaching methods below into no-ops.
            _cache = this._comparer as ICaching;
            this._resolve = resolver;
            this._reverse = reverse;
        }
        #endregion

        #region IComparer<PersonID> implementation

        public virtual int Compare(PersonID x, PersonID y)
        {
            // Swapping before both the person comparison and the ID tiebreak means reverse order
            // also applies to the tiebreak.
            if (_reverse)
            {
                var t = x;
                x = y;
                y = t;
            }
            var xp = _resolve(x);
            var yp = _resolve(y);
            var r = _comparer.Compare(xp, yp);
            // Two different IDs whose people compare equal are still ordered by the IDs
            // themselves.
            if (r == 0)
            {
                return Comparer<PersonID>.Default.Compare(x, y);
            }
            return r;
        }
        #endregion

        #region properties
        /// <summary>
        /// Compare reads this delegate on every call, so replacing it affects later comparisons.
        /// </summary>
        public Func<PersonID, IPerson> Resolver
        {
            get { return _resolve; }
            set { _resolve = value; }
        }
        #endregion

        void ICaching.FlushCache(FlushOption option)
        {
            if (_cache != null)
            {
                _cache.FlushCache(option);
            }
        }

        void ICaching.EnableCache()
        {
            if (_cache != null)
            {
                _cache.EnableCache();
            }
        }

        void ICaching.DisableCache()
        {
            if (_cache != null)
            {
                _cache.DisableCache();
            }
        }
    }
}
