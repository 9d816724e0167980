using System;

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

        public IDbDataObject Data { get { return _data; } }
        public object[] OldValues { get { return _oldValues; } }
        public object[] NewValues { get { return _newValues; } }
    }
}
