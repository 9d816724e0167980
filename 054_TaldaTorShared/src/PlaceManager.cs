/*
 * A place manager with default lookups that report no references, no roots, no children and no
 * parent. Subclasses override these members. The place count comes from the IDFProvider given at
 * construction, and listing all places is refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Migration;

namespace TaldaTor.Shared
{
    public abstract class PlaceManager : Manager2<PlaceID, IPlace, Place>
    {
        #region Construction
        /// <summary>
        /// Read only by Count.
        /// </summary>
        private IDFProvider _dfProv;
        /// <summary>
        /// Passes no cache to the base constructor.
        /// </summary>
        protected PlaceManager(IDFProvider dfProv)
            : this(dfProv, null)
        {

        }

        protected PlaceManager(IDFProvider dfProv, MyCache<IPlace> cache)
            : base(cache)
        {
            _dfProv = dfProv;
        }
        #endregion

        #region Methods

        public virtual IPlace Create(IPlaceName name)
        {
            // The name must be a PlaceName; any other IPlaceName makes the cast throw
            // InvalidCastException.
            return base.Create(new Place() { Name = (PlaceName)name });
        }

        public virtual IPlace Find(IPlaceName name)
        {
            // Matching uses the given name's Equals, so a null name throws NullReferenceException.
            return base.Find(delegate(IPlace pl) { return name.Equals(pl.Name); });
        }

        /// <summary>
        /// The defaults from here down return zero, empty collections or null.
        /// </summary>
        public virtual int GetReferenceCount(IPlace place)
        {
            return 0;
        }

        public virtual IList<object> GetReferences(IPlace place, bool includeChildren = false)
        {
            return new List<object>();
        }

        public virtual ICollection<IPlace> GetRootPlaces()
        {
            return new Collection<IPlace>();
        }

        public virtual IEnumerable<IPlace> EnumerateRootPlaces()
        {
            return new Collection<IPlace>();
        }

        public virtual bool HasChildren(IPlace place)
        {
            return false;
        }

        public virtual ICollection<IPlace> GetChildren(IPlace place)
        {
            return new Collection<IPlace>();
        }

        public virtual IPlace GetParent(IPlace place)
        {
            return null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Counts through the provider, not the cache, and narrows its result to int.
        /// </summary>
        public override int Count
        {
            get { return (int)_dfProv.GetCount(); }
        }

        #region Should be removed
        /// <summary>
        /// Any call that lists every place through this override gets NotSupportedException.
        /// </summary>
        [Obsolete("AB.CD: Should be removed")]
        protected override IList<IPlace> InnerGetAll()
        {
            throw new NotSupportedException("Mustn't get all objects");
        }
        #endregion

        #endregion
    }
}
