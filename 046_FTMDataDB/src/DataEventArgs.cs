using System;
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public class DataEventArgs : EventArgs
    {
        private IDbDataObject _data;
        private object[] _oldValues;
        private object[] _newValues;

        public DataEventArgs(IDbDataObject data)
            : this(data, null, null)
        {

        }
        
        /// <summary>
        /// Either value array may be null, since the single-argument constructor passes null for
        /// both.
        /// </summary>
        public DataEventArgs(IDbDataObject data, object[] oldValues, object[] newValues)
        {
            _data = data;
            _oldValues = oldValues;
            _newValues = newValues;
        }

        /// <summary>
        /// Row values keyed by column name, as the record managers report a save: old values
        /// only for a delete, new values only for an insert, both for an edit.
        /// </summary>
        public DataEventArgs(IDbDataObject data, object[] oldValues, object[] newValues,
            IDictionary<string, object> oldValuesDictionary, IDictionary<string, object> newValuesDictionary)
            : this(data, oldValues, newValues)
        {
            OldValuesDictionary = oldValuesDictionary;
            NewValuesDictionary = newValuesDictionary;
        }

        public IDbDataObject Data { get { return _data; } }
        public object[] OldValues { get { return _oldValues; } }
        public object[] NewValues { get { return _newValues; } }
        public IDictionary<string, object> OldValuesDictionary { get; }
        public IDictionary<string, object> NewValuesDictionary { get; }
    }
}
