using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using TaldaTor.Shared.Data;
using System;
using System.Diagnostics;

namespace FTM.Data
{
    /// <summary>
    /// Base class for managed object wrapping database objects, supporting IEditableObject
    /// to allow nested configuration. 
    /// </summary>
    /// <typeparam name="DBT">Type of database object being wrapped (Person, Source, etc).</typeparam>
    /// <remarks>
    /// Managed wrappers are lazy - the underlying database object is not retrieved from the
    /// associated database manager until needed to read or modify a value.
    /// </remarks>
    abstract public class BaseManaged23<DBT> : System.ComponentModel.IEditableObject, System.ComponentModel.INotifyPropertyChanged, IDisposable where DBT : DB.IDbDataObject
    {
        // Constructors

        /// <summary>
        /// Constructs a managed data object wrapping a database object.
        /// </summary>
        /// <param name="dbObj">Database object to be wrapped. (Ex: Person, Source, etc.)</param>
        /// <seealso cref="BaseManaged23(int, DbDataManager)"/>
        internal BaseManaged23(DBT dbObj)
        {
            // No manager is stored with this constructor, so if Record is later set to null, the
            // next read of Record will fail.
            _dbObj = dbObj;
        }

        /// <summary>
        /// Constructs a managed data object around the database associated with a given database
        /// manager for an object identified by ID.
        /// </summary>
        /// <param name="id">Database ID of object to be wrapped (Ex: the id of the Person associated with this Name.)</param>
        /// <param name="dbManager">Manager for the database that holds the object with this ID.</param>
        /// <seealso cref="BaseManaged23(DBT)"/>
        internal BaseManaged23(int id, DbDataManager dbManager)
        {
            _id = id;
            _dbManager = dbManager;
            // Only the ID and manager are kept here; the object is fetched on first use of Record.
            _dbObj = default(DBT);      // Lazy, unless the database object already exists.
        }

        // Data members

        private int _id;
        private FTM.Data.NextDB.Managers.DbDataManager _dbManager;
        private DBT _dbObj;

        // Debug

        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type t = GetType();
            // Only public properties are found, so a misspelled or non-public name is flagged in
            // debug builds.
            if (t.GetProperty(propertyName) == null)
                string.Format(GlobalStrings.IsNotAPublicPropertyOf, propertyName, t.Name);
        }

        ~BaseManaged23()
        {
            // The finalizer passes false so overrides touch only their own unmanaged state, not
            // other managed objects.
            this.Dispose(false);
        }

        protected virtual void Dispose(bool disposing) { }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the finalizer is skipped, so Dispose(false) does not run
            // again.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// This method is called by the object's OnRecordSaved method to process
        /// the e.OldValues and e.NewValues arrays notifying listeners of changes
        /// to the underlying database object.  If this managed object is being
        /// wrapped around a database object for the very first time, this method
        /// sets the wrapped item to a reference to the new object, so the Record
        /// property does not have to go retrive it from the database manager again.  
        /// A save of another copy of the row (the tree file reads a new record per
        /// read) is taken into the wrapped object, so it, and whoever holds it, reads
        /// the saved row.
        /// </summary>
        internal virtual void OnRecordSaved(FTM.Data.DB.DataEventArgs e)
        {
            if ((e.OldValues == null) && (e.NewValues != null))
            {
                // Only a first save (no old values, new values present) replaces the wrapped
                // object, so Record needs no further manager lookup.
                this.Record = (DBT)e.Data;
            }
            else if (e.NewValues != null && !ReferenceEquals(_dbObj, e.Data) && _dbObj is DbRecord held)
            {
                held.Data = e.NewValues;
                held.Modified = false;
            }
            else if (e.NewValues == null)
            {
                object[] deletedValues = e.OldValues;
            }
            // An empty property name tells listeners that every property may have changed.
            this.NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Database ID of wrapped database object. 
        /// </summary>
        public int ID { get { return _dbObj == null ? _id : _dbObj.ID; } }

        /// <summary>
        /// Wrapped active database object. This property is lazy 
        /// - that is the actual database object (ex: Person, Source, etc)
        /// is not recalled from the database on construction, but rather
        /// only the first time this property is referenced.
        /// </summary>
        public virtual DBT Record
        {
            get
            {
                // A null record is taken as not yet loaded, so a manager lookup that returns null
                // is retried on each access.
                if (_dbObj == null)
                    _dbObj = (DBT)_dbManager.GetDataObject(_id);
                return _dbObj;
            }

            set
            {
                _dbObj = value;
            }
        }

        // IEditable data and implementation

        protected bool _editing = false;
        protected object[] _memento = null;

        protected virtual void OnBeginEdit(){}
        protected virtual void OnCancelEdit(){}
        protected virtual void OnEndEdit(){}

        void System.ComponentModel.IEditableObject.BeginEdit()
        {
            // Nested BeginEdit calls only run the hook; the first call alone takes the snapshot,
            // so no matching EndEdit count is kept.
            if (!_editing)
            {
                _editing = true;
                // Cancel restores exactly this array, so it must be the state from before the
                // first nested BeginEdit; later nested calls leave it untouched.
                _memento = Record.Data;  // Save state for Cancel
            }
            OnBeginEdit();
        }

        void System.ComponentModel.IEditableObject.CancelEdit()
        {
            if (_editing)
            {
                _editing = false;
                DBT DataObj = this.Record;
                // Writing the whole Data array back undoes every field change made since the first
                // BeginEdit.
                DataObj.Data = _memento;  // Restore state.
            }
            OnCancelEdit();
        }

        void System.ComponentModel.IEditableObject.EndEdit()
        {
            if (_editing)
            {
                _memento = null;
                // Save runs before _editing is cleared, so if it throws the object stays in edit
                // mode, though the snapshot is already gone.
                this.Record.Save();
                _editing = false;
            }
            OnEndEdit();
        }

        // Notifications

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
