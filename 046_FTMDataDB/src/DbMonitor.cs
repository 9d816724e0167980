/*
 * Holds two helpers for the data layer. DbAnalyzerState is a progress record: code in this
 * assembly writes its counters, and callers read them through public properties, while Cancel only
 * sets a flag. DataObjectCache keeps one dictionary per table name, keyed by row ID. Most
 * registered tables hold weak references so unused rows can be collected, while the person,
 * relationship and child-relationship tables hold strong references. Lookups pick the tier from
 * the table name of the object passed in, checking the weak tier first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
//=============================================================================
namespace FTM.Data.DB
{
    public class DbAnalyzerState
    {
        /// <summary>
        /// Internal, so only this assembly updates them; the public properties below expose them
        /// read-only.
        /// </summary>
        internal long Records, Pos, Fixed;
        internal string Action;
        internal bool Cancelling;
        //---
        internal DbAnalyzerState()
        { }

        public long CountRecords
        { get { return Records; } }

        public long CurrentRecord
        { get { return Pos; } }

        /// <summary>
        /// Action is used as a format string, with {0} receiving Pos and {1} receiving Records. For
        /// example, "Checking {0} of {1}" with Pos 40 and Records 200 gives "Checking 40 of 200".
        /// </summary>
        public string CurrentAction
        { get { return String.Format(Action, Pos, Records); } }


        public long CountFixed
        { get { return Fixed; } }
        

        public void Cancel()
        {
            // Only sets Cancelling; nothing here stops any work, so whatever runs must check the
            // flag itself.
            Cancelling = true;
        }
    }

    /// <summary>
    /// Util class to hold WeakReferences to dataObjects.
    /// Caches are found by 
    /// the table name of the data object
    /// </summary>
    public class DataObjectCache
    {
        /// <summary>
        /// Weak tier, mapping table name to row ID to WeakReference. An entry can outlive its
        /// object, so every read has to check for a null or mismatched Target.
        /// </summary>
        private Dictionary<string, Dictionary<int, WeakReference>>  _caches1;
        /// <summary>
        /// Strong tier: objects stay alive until the table is cleared, the entry is removed, or
        /// ClearCaches replaces the dictionaries.
        /// </summary>
        private Dictionary<string, Dictionary<int, IDbDataObject>>  _caches2;

        /// <summary>
        /// Constructor
        /// </summary>
        public DataObjectCache()
        {
            this.ClearCaches();
        }

        //------------------------------------------------
        /// <summary>
        /// Used when a new database is opened
        /// </summary>
        public void ClearCaches()
        {
            // Before the dictionaries are replaced, every weakly held object that is still alive
            // and implements IDisposable is disposed. Strongly held objects are dropped without
            // disposal.
            if (_caches1 != null)
            {
                foreach (var cache in _caches1.Values)
                {
                    foreach (var reference in cache.Values)
                    { if (reference.Target is IDisposable) ((IDisposable)reference.Target).Dispose(); }
                }
            }

            _caches1 = new Dictionary<string, Dictionary<int, WeakReference>>();

            // Only tables registered here are cached, and GetCachedItem passes objects of any
            // other table through untouched. The numbers are initial capacities, not limits.
            _caches1[DbPlace.Table.TableName] = new Dictionary<int, WeakReference>(5000);
            _caches1[DbNote.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbMediaFile.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbMediaLink.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbTag.Table.TableName] = new Dictionary<int, WeakReference>(500);
            _caches1[DbFactType.Table.TableName] = new Dictionary<int, WeakReference>(500);
            _caches1[DbRepository.Table.TableName] = new Dictionary<int, WeakReference>(500);
            _caches1[DbSource.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbSourceLink.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbMasterSource.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbSetting.Table.TableName] = new Dictionary<int, WeakReference>(500);
            _caches1[DbTask.Table.TableName] = new Dictionary<int, WeakReference>(1000);
            _caches1[DbFact.Table.TableName] = new Dictionary<int, WeakReference>(15000);
            _caches1[DbWebLink.Table.TableName] = new Dictionary<int, WeakReference>(500);


            _caches2 = new Dictionary<string, Dictionary<int, IDbDataObject>>();

            _caches2[DbPerson.Table.TableName] = new Dictionary<int, IDbDataObject>(25000);
            _caches2[DbRelationship.Table.TableName] = new Dictionary<int, IDbDataObject>(15000);
            _caches2[DbChildRelationship.Table.TableName] = new Dictionary<int, IDbDataObject>(25000);
        }
        //------------------------------------------------

        /// <summary>
        /// clear performed when object saved which marks a possible modification in data
        /// </summary>
        public void ClearCache(IDbDataObject prototype)
        {
            Dictionary<int, WeakReference>  newItems1;

            // Empties every entry for the prototype's table, not only its own row. A table in
            // neither tier is left alone.
            if (_caches1.TryGetValue(prototype.Table.TableName, out newItems1))
                newItems1.Clear ();

            else
            {
                Dictionary<int, IDbDataObject>  newItems2;

                if (_caches2.TryGetValue(prototype.Table.TableName, out newItems2))
                    newItems2.Clear();
            }
        }

        /// <summary>
        /// Used to get the dictionary of objects - in particular where whole
        /// list is interated through - this avoids locking everytime an item is accessed
        /// </summary>
        public Dictionary<int, IDbDataObject> GetStrongReferenceCache<I>(I interfaceType) where I : class, IDbDataObject
        {
            // Returns the live dictionary rather than a copy, so edits to it change the cache. It
            // gives null for tables outside the strong tier. The argument is used only for its
            // table name.
            return (_caches2.ContainsKey(interfaceType.Table.TableName)) ? 
                                _caches2[interfaceType.Table.TableName] : null;
        }

        /// <summary>
        /// If the object has already been created it is accessed from the cache,
        /// otherwise the object passed is added to the cache and returned.
        /// </summary>
        public I GetCachedItem<I>(I interfaceType) where I : class, IDbDataObject
        {
            if (_caches1.ContainsKey(interfaceType.Table.TableName))
            {
                if (_caches1[interfaceType.Table.TableName].ContainsKey(interfaceType.ID))
                {
                    I obj = _caches1[interfaceType.Table.TableName][interfaceType.ID].Target as I;
                    if (obj != null)
                        return obj;

                    // The target was collected or is not an I, so the argument takes the slot and
                    // is returned below.
                    _caches1[interfaceType.Table.TableName][interfaceType.ID] = new WeakReference(interfaceType);
                }
                else
                    _caches1[interfaceType.Table.TableName][interfaceType.ID] = new WeakReference(interfaceType);
            }
            else if (_caches2.ContainsKey(interfaceType.Table.TableName))
            {
                // The strong tier never replaces an entry: an existing one wins. The 'as' cast
                // yields null if that entry is of another type.
                if (_caches2[interfaceType.Table.TableName].ContainsKey(interfaceType.ID))
                {
                    return _caches2[interfaceType.Table.TableName][interfaceType.ID] as I;
                }
                else
                    _caches2[interfaceType.Table.TableName][interfaceType.ID] = interfaceType;
            }

            // Reached when the argument was just cached, or when its table is in neither tier and
            // nothing was stored.
            return interfaceType;
        }

        public IList<I> GetAllCachedItems<I>(I interfaceType) where I : class, IDbDataObject
        {
            IList<I>    items = new List<I>();

            if (_caches2.ContainsKey(interfaceType.Table.TableName))
            {
                foreach (int id in _caches2[interfaceType.Table.TableName].Keys)
                {
                    items.Add(_caches2[interfaceType.Table.TableName][id] as I);
                }
            }

            return items;
        }

        public int GetCachedItemCount<I>(I interfaceType) where I : class, IDbDataObject
        {
            // Returns 0 for any table outside the strong tier, including weak-tier tables that
            // hold entries.
            return _caches2.ContainsKey(interfaceType.Table.TableName) ? 
                _caches2[interfaceType.Table.TableName].Count : 0;
        }
        //----------------------
        public I GetCachedItem<I>(I interfaceType, int id) where I : class, IDbDataObject
        {
            // A pure lookup by an explicit id: it never inserts, and the prototype supplies only
            // the table name. A null result means the row is not cached, was collected, or is not
            // an I.
            I   obj = null;

            if (_caches1 != null && _caches1.ContainsKey(interfaceType.Table.TableName) &&
                _caches1[interfaceType.Table.TableName] != null &&
                _caches1[interfaceType.Table.TableName].ContainsKey(id))
            {
                WeakReference item1 = _caches1[interfaceType.Table.TableName][id];
                if (item1 != null)
                    obj = item1.Target as I;
            }
            else if (_caches2 != null && _caches2.ContainsKey(interfaceType.Table.TableName) &&
                _caches2[interfaceType.Table.TableName] != null &&
                _caches2[interfaceType.Table.TableName].ContainsKey(id))
            {
                obj = _caches2[interfaceType.Table.TableName][id] as I;
            }

            return obj;
        }

        // remove just the temporary instance created for getatterties method
        public void RemoveCachedItem<I>(I interfaceType) where I : class, IDbDataObject
        {
            // Removes whatever entry sits under the object's ID, even one holding a different
            // instance. The weak tier is checked first, and a missing entry is ignored.
            if (_caches1.ContainsKey(interfaceType.Table.TableName) &&
                _caches1[interfaceType.Table.TableName].ContainsKey(interfaceType.ID))
            {
                _caches1[interfaceType.Table.TableName].Remove(interfaceType.ID);
            }
            else if (_caches2.ContainsKey(interfaceType.Table.TableName) &&
                _caches2[interfaceType.Table.TableName].ContainsKey(interfaceType.ID))
            {
                _caches2[interfaceType.Table.TableName].Remove(interfaceType.ID);
            }
        }
    }
}
