using System;

using FTM.Data.DB;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// A record of the tree file read through a data-object provider. The row is laid out in
    /// the column order of the record's DbTable, as DbRecord expects; Save writes the changed
    /// columns back to the data object and saves it, Remove deletes it.
    /// </summary>
    public abstract class NextDbRecord : DbRecord
    {
        private readonly IDataObject _dataObject;

        protected NextDbRecord(IDataObject dataObject, DbTable table)
            : base(null, ToRow(dataObject, table))
        {
            _dataObject = dataObject;
        }

        /// <summary>
        /// Integer columns hold ints and date columns DateTimes (the file keeps seconds since
        /// 1970), whatever type the provider read.
        /// </summary>
        private static object[] ToRow(IDataObject dataObject, DbTable table)
        {
            var row = new object[table.Columns.Length];
            for (int i = 0; i < row.Length; i++)
            {
                object value = dataObject[table.ColumnName(i)];
                if (value == DBNull.Value)
                    value = null;
                if (value != null && table.Columns[i].Type == ColumnType.Integer)
                    value = Convert.ToInt32(value);
                else if (value != null && table.Columns[i].Type == ColumnType.DateTime && !(value is DateTime))
                    value = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(value)).UtcDateTime;
                row[i] = value;
            }
            row[0] = (int)dataObject.ID;
            return row;
        }

        public override bool Save()
        {
            if (!Modified)
                return false;
            UpdateDate = DateTime.UtcNow;
            return SaveWithoutTimeStamp();
        }

        public override bool SaveWithoutTimeStamp()
        {
            if (!Modified)
                return false;
            var table = ((IDbDataObjectMetaData)this).Table;
            var row = Data;
            for (int i = 1; i < row.Length; i++)
            {
                if (!Equals(_dataObject[table.ColumnName(i)], row[i]))
                    _dataObject[table.ColumnName(i)] = row[i];
            }
            _dataObject.Save();
            Modified = false;
            return true;
        }

        public override bool Remove()
        {
            _dataObject.Remove();
            return true;
        }
    }
}
