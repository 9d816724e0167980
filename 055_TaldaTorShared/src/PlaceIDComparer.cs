/*
 * PlaceIDComparer keeps no cache of its own. It forwards cache control to the wrapped place
 * comparer when that comparer implements ICaching, and otherwise the three cache calls do nothing.
 */
#region Using Directives

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

#endregion

namespace TaldaTor.Shared
{
    /// <summary>
    /// Orders place IDs by resolving each through the PlaceManager and comparing the resulting
    /// places with the inner comparer. Sort order therefore depends on that inner
    /// comparer and on the reverse flag.
    /// </summary>
    public class PlaceIDComparer : IComparer<PlaceID>, ICaching
    {
        private IComparer<IPlace> _comparer;
        private PlaceManager _manager;
        private bool _reverse;

        /// <summary>
        /// The two-argument form sorts in ascending order.
        /// </summary>
        public PlaceIDComparer(PlaceManager manager, IComparer<IPlace> innerComparer)
            : this(manager, innerComparer, false)
        { }

        public PlaceIDComparer(PlaceManager manager, IComparer<IPlace> innerComparer, bool reverse)
        {
            _comparer = innerComparer;
            _manager = manager;
            _reverse = reverse;
        }

        #region IComparer<PlaceID> Members

        public int Compare(PlaceID x, PlaceID y)
        {
            IPlace px = _manager.Get(x);
            // Whatever Get returns goes to the inner comparer unchecked, so the inner comparer
            // decides where an unresolved place sorts.
            IPlace py = _manager.Get(y);

            // Reversing swaps the arguments instead of negating the result, so a tie stays zero
            // and no negation of int.MinValue can occur.
            return _reverse ? _comparer.Compare(py, px) : _comparer.Compare(px, py);
        }

        #endregion

        #region ICaching Members

        void ICaching.FlushCache(FlushOption option)
        {
            if (_comparer is ICaching)
            {
                ((ICaching)_comparer).FlushCache(option);
            }
        }

        void ICaching.EnableCache()
        {
            if (_comparer is ICaching)
            {
                ((ICaching)_comparer).EnableCache();
            }
        }

        void ICaching.DisableCache()
        {
            if (_comparer is ICaching)
            {
                ((ICaching)_comparer).DisableCache();
            }
        }

        #endregion
    }
}
