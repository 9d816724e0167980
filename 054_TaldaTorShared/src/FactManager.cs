/*
 * Keeps a collection of facts through the base Manager and tracks one preferred fact for each fact
 * type on top of it. Create and Attach make a new fact preferred when its type has none. Detach
 * and Delete pass the preference to another fact of the same type when the preferred one leaves.
 * Preference reads and writes go through two delegates, which default to the local _preferred map
 * but can be supplied by the caller. Count can likewise come from a supplied function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class FactManager : Manager<FactID, IFact, FactData>
    {
        public delegate IFact DelegateGetPreferred(FactTypeID factTypeID);
        public delegate bool DelegateSetPreferred(FactTypeID factTypeID, IFact fact);

        /// <summary>
        /// Both delegates are set once construction ends: Initialize installs the map-based
        /// defaults, then replaces each one only when a non-null delegate is supplied.
        /// </summary>
        protected DelegateGetPreferred _GetPreferred;
        protected DelegateSetPreferred _SetPreferred;
        /// <summary>
        /// Stays null unless a count function is passed in; while it is null, Count falls back to
        /// the base count.
        /// </summary>
        protected Func<int> _GetCount;

        /// <summary>
        /// Maps a fact type to the ID of its preferred fact. Only the default delegates read or
        /// write it, so a supplied delegate bypasses it.
        /// </summary>
        protected Dictionary<FactTypeID, FactID> _preferred =
            new Dictionary<FactTypeID, FactID>();
        public FactManager(DelegateCreate createFunc, DelegateDelete deleteFunc)
            : this(createFunc, deleteFunc, null)
        {
        }
        public FactManager(DelegateCreate createFunc, DelegateDelete deleteFunc, Func<int> getCountFunc)
            : base(createFunc, deleteFunc)
        {
            Initialize(null, null, getCountFunc);
        }
        public FactManager(DelegateCreate createFunc, DelegateDelete deleteFunc, DelegateList listFunc, DelegateGet getFunc,
            DelegateAttach attachFunc, DelegateDetach detachFunc, DelegateGetPreferred getPreferredFunc, DelegateSetPreferred setPreferredFunc, Func<int> getCountFunc)
            : base(createFunc, deleteFunc, listFunc, getFunc, attachFunc, detachFunc)
        {
            Initialize(getPreferredFunc, setPreferredFunc, getCountFunc);
        }
        private void Initialize(DelegateGetPreferred getPreferredFunc, DelegateSetPreferred setPreferredFunc, Func<int> getCountFunc)
        {
            // Returns null for an unknown type or a default ID; otherwise it looks up the stored
            // ID in the base item collection.
            _GetPreferred = factTypeID =>
            {
                if (!_preferred.ContainsKey(factTypeID))
                {
                    return null;
                }
                var id = _preferred[factTypeID];
                if (id != default(FactID))
                {
                    return _items[id];
                }
                return null;
            };
            // Always reports success. A null fact removes the type's entry rather than storing
            // anything.
            _SetPreferred = (factTypeID, fact) =>
            {
                if (fact != null)
                {
                    _preferred[factTypeID] = fact.ID;
                }
                else
                {
                    if (_preferred.ContainsKey(factTypeID))
                    {
                        _preferred.Remove(factTypeID);
                    }
                }
                return true;
            };
            if (getPreferredFunc != null)
            {
                _GetPreferred = getPreferredFunc;
            }
            if (setPreferredFunc != null)
            {
                _SetPreferred = setPreferredFunc;
            }

            _GetCount = getCountFunc;
        }
        /// <summary>
        /// If the outgoing fact is preferred, the first other fact of its type takes over before
        /// the base detach. With no other fact, SetPreferred gets null while the old preference
        /// still exists, so the preference is cleared instead of being re-picked.
        /// </summary>
        public override IFact Detach(IFact item)
        {
            var fact = GetPreferred(item.Type.ID);
            if (fact != null && fact.ID == item.ID)
            {
                IFact subst = null;
                foreach (var f in FindAll(item.Type.ID))
                {
                    if (!f.Equals(item))
                    {
                        subst = f;
                        break;
                    }
                }
                SetPreferred(item.Type.ID, subst);
            }
            return base.Detach(item);
        }

        /// <summary>
        /// A new fact becomes preferred only if its type had none, so the first fact created for
        /// each type keeps the preference.
        /// </summary>
        public override IFact Create(FactData data)
        {
            var fact = base.Create(data);
            if (GetPreferred(data.Type.ID) == null)
            {
                SetPreferred(data.Type.ID, fact);
            }
            return fact;
        }

        /// <summary>
        /// Builds FactData from a type stub and then goes through Create(FactData), so the
        /// preferred-fact rule applies here as well.
        /// </summary>
        public virtual IFact Create(FactTypeID factTypeID, IText text, IDate date, IPlace place)
        {
            var data = new FactData(GetFactTypeData(factTypeID), text, date, place);
            return Create(data);
        }

        protected virtual FactTypeData GetFactTypeData(FactTypeID id)
        {
            return new FactTypeData { ID = id };
        }

        /// <summary>
        /// Example: facts A then B of one type leave A preferred. Deleting A clears the preference,
        /// removes A, and then the second call finds none set and makes B preferred.
        /// </summary>
        public override FactData Delete(IFact item)
        {
            var factTypeID = item.Type.ID;
            var bWasPreferred = item.Equals(GetPreferred(factTypeID));
            if (bWasPreferred)
            {
                // With the old entry still present, passing null clears it.
                SetPreferred(factTypeID, null);
            }
            var res = base.Delete(item);
            if (bWasPreferred)
            {
                // With no entry left, passing null picks the first remaining fact, if any.
                SetPreferred(factTypeID, null);
            }
            return res;
        }

        /// <summary>
        /// Uses the same rule as Create: an attached fact becomes preferred only when its type has
        /// none.
        /// </summary>
        public override IFact Attach(IFact item)
        {
            var fact = base.Attach(item);
            if (GetPreferred(item.Type.ID) == null)
            {
                SetPreferred(item.Type.ID, item);
            }
            return fact;
        }

        public virtual IList<IFact> FindAll(FactTypeID factTypeID)
        {
            return FindAll(f => f.Type.ID == factTypeID);
        }

        /// <summary>
        /// Returns each fact that equals the preferred fact of its own type, calling GetPreferred
        /// once for every fact.
        /// </summary>
        public virtual IList<IFact> GetPreferred()
        {
            return FindAll(f => f.Equals(GetPreferred(f.Type.ID)));
        }

        public virtual IFact GetPreferred(FactTypeID factTypeID)
        {
            return _GetPreferred(factTypeID);
        }

        /// <summary>
        /// A null fact is replaced by the first fact of that type only when no preference exists
        /// yet. When one exists, null passes through and, with the default delegate, clears it.
        /// </summary>
        public virtual void SetPreferred(FactTypeID factTypeID, IFact fact)
        {
            if (_GetPreferred(factTypeID) == null && fact == null)
            {
                var facts = FindAll(factTypeID);
                if (facts.Count > 0)
                {
                    fact = facts[0];
                }
            }
            _SetPreferred(factTypeID, fact);
        }

        public override int Count
        {
            get
            {
                if (_GetCount != null)
                {
                    return _GetCount();
                }
                return base.Count;
            }
        }
    }
}
