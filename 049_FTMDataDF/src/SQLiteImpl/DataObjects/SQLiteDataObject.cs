/*
 * Wraps one row, held as a dictionary from column name to value, behind IDataObject and
 * IOriginator, with reads and writes going through an ISlimDataObjectProvider. Writes land both in
 * the content and in a pending-changes map, which Save sends to the provider and then clears. With
 * tracking on, the first write after a save copies the prior content so GetObjectBeforeChanges can
 * return the row as it stood. In lazy mode, a missing key listed in the provider's column info is
 * read on first access and cached. Remove sets the state to Deleted, a failed Remove or Save sets
 * it to Fault, and mementos work only while the state is Ready.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using FTM.Data.DF.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.DF.SQLiteImpl.DataObjects
{
    internal class SQLiteDataObject : IDataObject, IOriginator<object>
    {
        IDictionary<string, object> _content = null;
        ISlimDataObjectProvider _slimDOProvider = null;

        #region Properties
        /// <summary>
        /// Set only in the constructor, so ID keeps its value even if the ID entry in content is
        /// later overwritten through the indexer or replaced by SetMemento.
        /// </summary>
        long? _unboxedValue_Id = null;  //we cache it to provide faster performance
        DataObjectState _state = DataObjectState.Ready;
        /// <summary>
        /// Holds the latest value per key written since the last successful Save, so a second write
        /// to the same key replaces the first.
        /// </summary>
        Dictionary<string, object> _pendingChanges = new Dictionary<string, object>();

        IDictionary<string, object> _columnsInfo = null; //holds keys with types and default values. Do not access this field directly, use ColumnsInfo the instead
        #endregion
        //-----------------------------

        public SQLiteDataObject(IDictionary<string, object> content, ISlimDataObjectProvider slimDOProvider, bool lazyMode = false, bool isIDAvailable = true)
        {
            // Null arguments raise NullReferenceException rather than ArgumentNullException, which
            // callers catching argument exceptions will not receive.
            if (content == null)
            {
                throw new NullReferenceException("'content' param in 'SQLiteDataObject' object");
            }
            if (slimDOProvider == null)
            {
                throw new NullReferenceException("'slimDOProvider' param in 'SQLiteDataObject' object");
            }
            _content = content;

            if (_content.ContainsKey(FieldNames.ID))
            {
                _unboxedValue_Id = IntegralUnboxing.ToInt64(_content[FieldNames.ID]);
            }
            else if (isIDAvailable)
            {
                throw new ArgumentException("The received content must contains 'ID' field");
            }

            _slimDOProvider = slimDOProvider;
            _state = DataObjectState.Ready;
            _pendingChanges = new Dictionary<string, object>();
            _lazyMode = lazyMode;
        }

        //-----------------------------
        #region IDataObject members
        public long ID
        {
            get
            {
                // Reading Value on an empty nullable throws InvalidOperationException, which can
                // only happen for an object built with isIDAvailable false and no ID entry.
                return _unboxedValue_Id.Value;
            }
        }

        public DataObjectState State { get { return _state; } }

        public bool HasChanges
        {
            get
            {
                return _pendingChanges.Count > 0;
            }
        }

        public int KeysCount
        {
            get
            {
                // Counts the provider's columns, not the keys in content, so a lazy object reports
                // the full column count before any value is loaded.
                return ColumnsInfo.Count;
            }
        }

        bool _isTrackUnsavedChangesEnable = true;
        public bool IsTrackUnsavedChangesEnable
        {
            get
            {
                return _isTrackUnsavedChangesEnable;
            }

            set
            {
                // Turning tracking off drops the snapshot, so GetObjectBeforeChanges returns null;
                // turning it back on starts without one, and the next write takes a fresh copy.
                if (value == _isTrackUnsavedChangesEnable)
                    return;
                if (!value)
                    _contentBeforeSave = null;
                _isTrackUnsavedChangesEnable = value;
            }
        }
        
        public string KeyForIndex(int idx)
        {
            // Indexes the column info in its enumeration order through ElementAt, so the key order
            // is whatever the provider's dictionary yields.
            if ((idx < 0) || (idx >= ColumnsInfo.Count))
            {
                throw new IndexOutOfRangeException("idx for KeyForIndex");
            }
            return ColumnsInfo.ElementAt(idx).Key;
        }
        //----------------------
        object IDataObject.this[string key]
        {
            get
            {
                return this[key];
            }
            set
            {
                this[key] = value;
            }
        }

        /// <summary>
        /// member '_lazyMode' specifies a mode in which data evaluation while constructing the object is looking like a lazy evaluation.
        /// Its primary usage is to skip the big and not necessary data (such as blob) while getting a logical tree from the DB.
        /// If values of this object are requested, raised method will check the existance of value - and request NOT loaded from DB values
        /// because of the condition 'if (_lazyMode)' below.
        /// For instance it is used in the 'Media' code (CtlMediaEditor.vb, ClsMedia.vb, and others places) to avoid a lot of reading of rows with big data.
        /// Because CtlMediaEditor uses own DB connection, it allows to modify data in the different DB transaction independently from a rest of a tree.
        /// </summary>
        public object this[string key]
        {
            get
            {
                object value = null;
                if (!_content.TryGetValue(key, out value))
                {
                    // Outside lazy mode a missing key is not an error: value stays null, and null
                    // is stored under the key and returned. For example, reading an unknown key
                    // adds it to content with null.
                    if (_lazyMode)
                    {
                        if (ColumnsInfo.ContainsKey(key))
                        {
                            try
                            {
                                // The read is keyed by ID, so lazy loading needs an object
                                // constructed with an ID.
                                value = _slimDOProvider.ReadValue(ID, key);
                            }
                            catch (DataIsNotAvailableException)
                            {
                                // A DataIsNotAvailableException is rethrown as is and any other
                                // failure is wrapped in one, so callers need to catch only that
                                // type for a failed lazy read.
                                throw;
                            }
                            catch (Exception e)
                            {
                                var details = new DataIsNotAvailableException("", e);
                                throw details;
                            }
                        }
                        else
                        {
                            throw new KeyNotFoundException("Key '" + key + "' is not found");
                        }
                    }
                    // Caching means each column is fetched from the provider at most once; the
                    // cached value is not added to pending changes, so Save does not write it
                    // back.
                    _content[key] = value;
                }
                return value;
            }
            set
            {
                // The copy is taken before the write and only when none exists, so it holds the
                // content as of the first change since the last save or since tracking was
                // enabled.
                if(IsTrackUnsavedChangesEnable && _contentBeforeSave == null)
                {
                    _contentBeforeSave = new Dictionary<string, object>(_content);
                }

                _content[key] = value;

                // Writing a value equal to the current one still counts as a change and is sent on
                // the next Save.
                _pendingChanges[key] = value;
            }
        }

        public void Remove()
        {
            try
            {
                _slimDOProvider.RemoveObject(ID);
                // Deleted is set only after the provider call returns; any exception marks the
                // object Fault and propagates.
                _state = DataObjectState.Deleted;
            }
            catch (Exception)
            {
                _state = DataObjectState.Fault;
                throw;
            }
        }

        public void Save()
        {
            // With nothing pending, Save makes no provider call and the state is untouched.
            if (_pendingChanges.Count > 0)
            {
                try
                {
                    _slimDOProvider.SaveObject(ID, _pendingChanges);
                    // Pending changes and the snapshot are cleared only after SaveObject succeeds;
                    // on failure both remain and the Fault state then blocks CreateMemento and
                    // SetMemento.
                    _pendingChanges.Clear();
                    _contentBeforeSave = null;
                }
                catch (Exception)
                {
                    _state = DataObjectState.Fault;
                    throw;
                }
            }
        } 
        #endregion
        //-----------------------------
        #region IOriginator members
        public void SetMemento(object memento)
        {
            if (memento == null)
            {
                throw new ArgumentNullException("'memento' is equal tu null");
            }
            var datamemento = (memento as DataObjectMemento);
            if (datamemento == null)
            {
                throw new ArgumentException("received an unsupported type of the memento");
            }
            // The weak reference must still be alive and point to this very instance, so a memento
            // taken from one object cannot be restored into another.
            if (!datamemento.Originator.IsAlive || (datamemento.Originator.Target != this))
            {
                throw new ArgumentException("received memento is belong to another object");
            }
            if (_state != DataObjectState.Ready)
            {
                throw new InvalidOperationException("object is in the invalid state");
            }

            // Only content, state and lazy mode are restored; the cached ID, pending changes, the
            // snapshot and the column info keep their current values.
            _content = datamemento.Content;
            _state = datamemento.State;
            _lazyMode = datamemento.LazyMode;
        }

        public object CreateMemento()
        {
            if (_state != DataObjectState.Ready)
            {
                throw new InvalidOperationException("object is in the invalid state");
            }
            // The originator is held through a WeakReference, so a stored memento does not keep
            // this object alive.
            return new DataObjectMemento(_content, _state, _lazyMode, new WeakReference(this));
        }
        #endregion
        //-----------------------------

        internal IDataObject GetObjectBeforeChanges()
        {
            if (!IsTrackUnsavedChangesEnable)
                return null;

            // With no write since the last save the snapshot is null and the current content is
            // used, so the copy matches this object; it shares the provider and lazy mode and
            // takes over this object's state.
            return new SQLiteDataObject(_contentBeforeSave ?? _content, _slimDOProvider, _lazyMode) { _state = _state };
        }
        //-------------------- membres

        bool _lazyMode = false;

        IDictionary<string, object> ColumnsInfo
        {
            get
            {
                if (_columnsInfo == null)
                {
                    // The provider is asked once; later calls reuse the same dictionary for the
                    // object's lifetime.
                    _columnsInfo = _slimDOProvider.GetColumnsInfo();
                }
                return _columnsInfo;
            }
        }

        IDictionary<string, object> _contentBeforeSave = null;
        bool _isChanged = false;
    }
}
