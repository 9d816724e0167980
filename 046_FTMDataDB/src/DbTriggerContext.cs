using System;

namespace FTM.Data.DB
{
    /// <summary>
    /// Contextual information for trigger execution.
    /// </summary>
    public class DbTriggerContext
    {
        #region Class Fields

        private DbRecord _dbObj;
        private bool[] _updated;
        private object[] _oldData;
        private object[] _newData;
        private TriggerOperation _operation;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TriggerContext class.
        /// </summary>
        /// <param name="dbObj">The entity instance for this context.</param>
        /// <param name="oldValues">Provides the old values for the instance.</param>
        /// <param name="newValues">Provides the new values for the instance.</param>
        /// <remarks>
        /// TriggerContext does not change any instance values,
        /// ensure that the same instance is passed when doing inserts/updates.
        /// </remarks>
        public DbTriggerContext(DbRecord dbObj, object[] oldValues, object[] newValues)
        {
            this._dbObj = dbObj;
            this._oldData = oldValues;
            this._newData = newValues;
            // At least one of the two arrays must be non-null, or the Length access throws. The
            // column count comes from the old array when present.
            this._updated = new bool[(_oldData ?? _newData).Length];
            if (_oldData != null && _newData != null)
            {
                this._operation = TriggerOperation.Update;
	            object[]  jnkA;
	            object[]  delta;

                // Find which properties have been updated
                dbObj.GetDelta(_oldData, _newData, out jnkA, out delta);

                for (int i = 0; i < _updated.Length; i++)
                {
                    this._updated[i] = !DBNull.Value.Equals(delta[i]);
                }
            }
            else if (_oldData == null && _newData != null)
            {
                this._operation = TriggerOperation.Insert;
                // Insert and delete count every column as updated.
                for (int i = 0; i < _updated.Length; i++)
                {
                    this._updated[i] = true;
                }
            }
            else if (_oldData != null && _newData == null)
            {
                this._operation = TriggerOperation.Delete;
                for (int i = 0; i < _updated.Length; i++)
                {
                    this._updated[i] = true;
                }
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Checks whether the column at the ordinal has been updated.
        /// </summary>
        /// <param name="columnOrdinal">Zero indexed column.</param>
        /// <returns>Whether the column has been updated.</returns>
        public bool IsUpdatedColumn(int columnOrdinal)
        {
            // columnOrdinal must be below ColumnCount.
            return this._updated[columnOrdinal];
        }

        /// <summary>
        /// Gets the number of columns of the entity this context applies to.
        /// </summary>
        public int ColumnCount
        {
            get { return _updated.Length; }
        }

        /// <summary>
        /// Gets the operation being performed by this context.
        /// </summary>
        public TriggerOperation Operation
        {
            get { return this._operation; }
        }
        
        /// <summary>
        /// Gets the new values of the entity instance.  Changes to this array
        /// do not have any affect.
        /// </summary>
        public object[] New
        {
            // This is the caller's array, not a copy, and it is null on delete.
            get { return this._newData; }
        }

        /// <summary>
        /// Gets the old values of the entity instance.  Changes to this array
        /// do not have any affect.
        /// </summary>
        public object[] Old
        {
            // This is the caller's array, not a copy, and it is null on insert.
            get { return this._oldData; }
        }

        /// <summary>
        /// Gets the entity instance.  Changes to this do not have any effect.
        /// </summary>
        public DbRecord DataObject
        {
            get { return this._dbObj; }
        }

        #endregion
    }
}
