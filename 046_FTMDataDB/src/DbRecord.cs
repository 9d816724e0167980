using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace FTM.Data.DB
{
    /// <summary>
    /// Base for table records. It holds the row as an object array indexed by the subclass's column
    /// constants, tracks modification and runs the subclass's triggers.
    /// </summary>
    public abstract class DbRecord : IDbDataObject
    {
        private         IFtmDatabase    _db;
        private         bool            _isModified;
        private         bool            _isValid        = true;
        protected       object[]        _data;
        private         int             _id;
        private         bool            _executingTriggers;     // prevent recursion

        /// <summary>
        /// On creation need to specify where the database object lives
        /// This includes a reference to the Db through which access can be made
        /// and a table that adds meta data to describe the fields 
        /// that building it
        /// </summary>
        internal DbRecord(IFtmDatabase db, params object[] data)
        {
            if (data == null)
                throw new FtmDbException("Null Data parameter");

            _db = db;
            this.Init(data);
        }
        //---------------------------------------------------------------------------------
        internal DbRecord(IFtmDatabase db, XmlNode node)
        {
            _db = db;
            this.FromXmlNode(node);
        }
        //---------------------------------------------------------------------------------
        private void Init(object[] data)
        {
            // Once IsValid is false, Init leaves the data and ID unchanged, so later Data
            // assignments and FromXmlNode do not alter the content.
            if (this.IsValid)
            {
                // The array is stored as a copy, so later changes to the caller's array do not
                // reach the record. Element 0 must be a boxed int, or the ID cast throws.
                _data = (object[])data.Clone();

                _id = (int)_data[0];
            }
        }
        //---------------------------------------------------------------------------------
        internal bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }
        //---------------------------------------------------------------------------------
        public int ID
        {
            get { return _id; }
        }
        //---------------------------------------------------------------------------------
        DbTable IDbDataObjectMetaData.Table
        {
            get { return this.GetTable(); }
        }
        //---------------------------------------------------------------------------------
        DbLink[] IDbDataObjectMetaData.Link
        {
            get { return this.GetLink(); }
        }
        //---------------------------------------------------------------------------------
        protected abstract DbTable GetTable();
        protected abstract DbLink[] GetLink();
        protected virtual DbTrigger[] GetTriggers() { return new DbTrigger[0]; }

        public object[] Data
        {
            // Returns a copy. Edit columns with SetData so the record is marked modified.
            get { return (object[])_data.Clone(); }
            set 
            { 
                this.Init(value); 
                this.Modified = true; 
            }
        }
        //---------------------------------------------------------------------------------
        public void SetData(int column, object value)
        {
            // Writing column 0 also moves ID, so the value there must be a boxed int.
            _data[column] = value;
            if (column == 0)
                _id = (int)value;

            this.Modified = true;
        }
        //---------------------------------------------------------------------------------
        public T GetData<T>(int column)
        {
            // A null entry cast to a non-nullable value type throws; a nullable T returns null.
            T   val = (T)_data[column];

            // if the value is null and the delay load had been set then
            // get value from database
            if (this.GetTable().Columns[column].DelayLoad)
            {
                // Only delay-load columns fetch from the database, and only when the cached value
                // equals default(T): null for references, 0 for int. The fetched value replaces
                // the cached one.
                if (EqualityComparer<T>.Default.Equals(val, default(T)))
                    _data[column] = val = _db.GetColumnData<T>(this, column);
            }

            return val;
        }
        //---------------------------------------------------------------------------------
        public virtual bool IsColumnChanging(int column, object[] oldData, object[] newData)
        {
            // A missing side means insert or delete, where every column counts as changing.
            if (oldData == null || newData == null)
                return true;

            object[]  delta1;
            object[]  delta2;

            return (this.GetDelta(oldData, newData, out delta1, out delta2)
                    && !DBNull.Value.Equals(delta2[column]));
        }
        //---------------------------------------------------------------------------------
        /// <summary>
        /// Calculates the difference in the data of two arrays
        /// </summary>
        public static bool AreDifferent(object[] oldData, object[] newData, params int[] ignoreColumns)
        {
            object[]  delta1;
            object[]  delta2;

            // Ignored columns are nulled in the caller's own arrays, not in copies, so both arrays
            // come back with those entries cleared.
            if (ignoreColumns != null)
            {
                foreach (int col in ignoreColumns)
                    oldData[col] = newData[col] = null;
            }

            return GetObjDelta(oldData, newData, out delta1, out delta2);
        }

        /// <summary>
        /// As above for a save reported with its row values by column index and by column name;
        /// ignoreColumns gives each ignored column's index and name. The callers' arrays and
        /// dictionaries are left unchanged.
        /// </summary>
        public static bool AreDifferent(object[] oldData, object[] newData, IDictionary<string, object> oldValues,
            IDictionary<string, object> newValues, IDictionary<int, string> ignoreColumns)
        {
            if (oldData != null && newData != null
                && AreDifferent((object[])oldData.Clone(), (object[])newData.Clone(), new List<int>(ignoreColumns.Keys).ToArray()))
                return true;

            if (oldValues != null && newValues != null)
            {
                foreach (var pair in newValues)
                {
                    object oldValue;
                    if (!ignoreColumns.Values.Contains(pair.Key)
                        && (!oldValues.TryGetValue(pair.Key, out oldValue) || !Equals(oldValue, pair.Value)))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calculates the difference in the data of two arrays
        /// </summary>
        public virtual bool GetDelta(object[] x, object[] y, out object[] deltaX, out object[] deltaY)
        {
            return GetObjDelta(x, y, out deltaX, out deltaY);
        }
        //---------------
        private static bool GetObjDelta(object[] x, object[] y, out object[] deltaX, out object[] deltaY)
        {
            // arrays are the same size as has been checked before
            deltaX = (object[])x.Clone();
            deltaY = (object[])y.Clone();
            bool isChanged = false;

            // Example: old {1, "a", null} and new {1, "b", null} give {DBNull, "a", DBNull} and
            // {DBNull, "b", DBNull}, and the method returns true. Equal or both-null entries
            // become DBNull. y must be at least as long as x.
            for (int i = 0; i < deltaX.Length; i++)
            {
                if (deltaX[i] == null && deltaY[i] == null)
                {
                    deltaX[i] = deltaY[i] = DBNull.Value;
                }
                else if (deltaX[i] != null && deltaY[i] != null && deltaX[i].Equals(deltaY[i]))
                {
                    deltaX[i] = deltaY[i] = DBNull.Value;
                }
                else
                {
                    isChanged = true;
                }
            }

            return isChanged;
        }
        //---------------------------------------------------------------------------------
        public bool Modified
        {
            get { return _isModified; }
            // Ignored on an invalid record, so its flag stays frozen.
            set { if (this.IsValid) { _isModified = value; } }
        }
        //---------------------------------------------------------------------------------
        public IFtmDatabase Db
        {
            get { return this._db; }
            set { _db = value; }
        }
        //---------------------------------------------------------------------------------
        public virtual bool SaveWithoutTimeStamp()
        {
            bool    saved = false;

            // only save if data has actually been changed
            // and object is still active 
            if ((this.Modified) && (this.IsValid))
                saved = _db.Save(this);

            // Cleared only when the database accepted the write, so a failed write stays pending.
            if (saved)
                this.Modified = false;

            return saved;
        }

        /// <summary>
        /// Save the object
        /// </summary>
        public virtual bool Save()
        {
            bool    saved = false;
            
            // only save if data has actually been changed
            // and object is still active 
            if ((this.Modified) && (this.IsValid))
            {
                // Stamped before the write so the stored row carries the new time. This sets
                // Modified again, which is cleared below once the write succeeds.
                this.UpdateDate = DateTime.Now;
                saved = _db.Save(this);
            }

            if (saved)
                this.Modified = false;

            return saved;
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public virtual bool Remove()
        {
            throw new NotImplementedException("XQV.JR - this method for new API only");
        }
        //---------------------------------------------------------------------------------
        public void PerformTriggers(object[] oldData, object[] newData)
        {
            // The guard is per instance. Re-entry on this record is skipped, while triggers on
            // other records still run.
            if (_executingTriggers)
                return;

            // Prevents recursion, but will still allow existing threads to complete. 
            try
            {
                this._executingTriggers = true;

                // Fire the triggers.
                var triggers = this.GetTriggers();
                var context = new DbTriggerContext(this, oldData, newData);
                foreach (var trigger in triggers)
                {
                    // The context decides the operation from which arrays are null, so only
                    // triggers for that operation run.
                    if (context.Operation == trigger.Operation)
                    {
                        trigger.Execute(context);
                    }
                }
            }
            finally
            { 
                // Ensure this flag is turned off, no matter what. 
                this._executingTriggers = false;
            }
        }
        #region xml node
        /// <summary>
        /// Create an XML node representation of the data
        /// </summary>
        public XmlNode ToXmlNode(XmlDocument doc)
        {
            return DbUtil.GetNodeFromObjectArray(doc, this.GetTable(), this.Data);
        }
        //---------
        public bool FromXmlNode(XmlNode node)
        {
            // The node name must match the table name, compared case-insensitively under
            // DbUtil.CultureInfo.
            if (String.Compare(node.Name, this.GetTable().TableName, true, DbUtil.CultureInfo) != 0)
            {
                StringBuilder   sb = new StringBuilder();
                sb.AppendFormat("A {0} node cannot create a {1}", node.Name, this.GetTable().TableName);
                throw new InvalidCastException(sb.ToString());
            }

            this.Init(DbUtil.GetObjectArray(this.GetTable(), node));
            return true;
        }
        #endregion
        //--------
        public override string ToString()
        {
            // Builds the full XML of the record on every call. Subclass CompareTo methods order
            // records by this text.
            return this.ToXmlNode(new XmlDocument()).OuterXml;
        }
        //---------------------------------------------------------------------------------
        public abstract DateTime CreateDate { get; set; }
        public abstract DateTime UpdateDate { get; set; }
        public abstract IDbDataObject  NewInstance(IFtmDatabase db, object[] data);
        public abstract IDbDataObject  NewInstance(IFtmDatabase db, XmlNode node);
        public abstract IDbDataObject  NewInstance(IFtmDatabase db, int id);
    }
}
