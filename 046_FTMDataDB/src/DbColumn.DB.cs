/*
 * Describes one table column as a DataColumn that also records its ColumnType, whether it is
 * indexed and whether its loading is delayed. The constructor derives the CLR DataType from the
 * ColumnType.
 */
using System;
using System.Data;

namespace FTM.Data.DB
{
    public class DbColumn : DataColumn
    {
        private ColumnType _type;
        private bool _index;
        private bool _delayLoad;

        public DbColumn(string columnName, ColumnType columnType, int size, IndexType index, LoadType load = LoadType.NoDelay)
        {
            ColumnName = columnName;
            this._type = columnType;
            DataType = ToClrType(columnType);
            // Only String columns get a length limit. Columns of every other type keep
            // DataColumn's default MaxLength of -1.
            if (columnType == ColumnType.String)
                MaxLength = size;
            _index = index == IndexType.DoIndex;
            _delayLoad = load == LoadType.DoDelay;
        }

        public String Name
        {
            get { return ColumnName; }
        }

        public ColumnType Type
        {
            get { return _type; }
        }

        public int Size
        {
            // Clamped so that columns with no length limit, whose MaxLength is -1, report 0.
            get { return Math.Max(0, MaxLength); }
        }

        public bool Index
        {
            get { return _index; }
        }

        public bool DelayLoad
        {
            get { return _delayLoad; }
        }
        /// <summary>
        /// Both string kinds map to string and both binary blob kinds map to byte[]. A ColumnType
        /// not listed here throws ArgumentOutOfRangeException, so a new ColumnType needs a case
        /// before any column uses it.
        /// </summary>
        private static Type ToClrType(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Integer:
                    return typeof(int);
                case ColumnType.String:
                    return typeof(string);
                case ColumnType.Boolean:
                    return typeof(bool);
                case ColumnType.BlobString:
                    return typeof(string);
                case ColumnType.DateTime:
                    return typeof(DateTime);
                case ColumnType.Guid:
                    return typeof(Guid);
                case ColumnType.BlobBinary:
                    return typeof(byte[]);
                case ColumnType.BlobBitmap:
                    return typeof(byte[]);
                case ColumnType.Int64:
                    return typeof(Int64);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

}
