/*
 * Stores one named setting as a row of the Setting table: a name fixed when the record is built
 * and a string value that can also be read and written as an integer. The schema is static and
 * shared, the link list is empty, and both reach DbRecord through GetTable and GetLink. Properties
 * read and write _data slots directly, and the setters set Modified.
 */
using System;
using System.Text;
using System.Xml;
using FTM.Data.DF;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents Setting in the database.
    /// </summary>
    public sealed class DbSetting : DbRecord, IDbSetting, IComparable
    {
        /// <summary>
        /// Positions in _data, matching the order of the columns in TableData.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnName = 1;
        public const int ColumnValue = 2;
        public const int ColumnCreateDate = 3;
        public const int ColumnUpdateDate = 4;
        public const int ColumnUID = 5;

        /// <summary>
        /// Six columns in _data order; the value lives in the StringValue column, and ID and UID
        /// reject nulls.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "Setting", "Settings",
            new DbColumn[]
            {
                new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("Name", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("StringValue", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
            });

        /// <summary>
        /// New setting with the given name, an empty value and both dates at the local
        /// DateTime.Now.
        /// </summary>
        public DbSetting(IFtmDatabase db, int id, string name)
            : base(db, new object[] { id, name, string.Empty, DateTime.Now, DateTime.Now })
        { }

        /// <summary>
        /// Used for creating objects from storage
        /// </summary>
        public DbSetting(IFtmDatabase db, object[] data)
            : base(db, data)
        { }
        public DbSetting(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable()
        {
                return Table;
        }

        /// <summary>
        /// Empty: no other record kind is declared as linking to a setting.
        /// </summary>
        private static DbLink[] LinkData = new DbLink[] {};

        public static DbLink[] Link
        {
            get
            {
                return LinkData;
            }
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }

        public override DateTime CreateDate
        {
            get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); }
            set { _data[ColumnCreateDate] = value; Modified = true; }
        }
        public override DateTime UpdateDate
        {
            get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
            set { _data[ColumnUpdateDate] = value; Modified = true; }
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbSetting(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbSetting(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            // A setting created from an ID alone gets an empty name, and IDbSetting offers no Name
            // setter to change it afterwards.
            return new DbSetting(db, id, string.Empty);
        }

        #region DbSettingObject Members

        string IDbSetting.Name
        {
            get { return (string)_data[1] ?? string.Empty; }
        }
        string IDbSetting.Value
        {
            // The setter stores null as given, but the getter always returns a string, empty for
            // null.
            get { return (string)_data[2] ?? string.Empty; }
            set { _data[2] = value; Modified = true; }
        }
        int IDbSetting.IntValue
        {
            // Null or empty reads as 0; otherwise Convert.ToInt32 parses the text under the
            // current culture and throws FormatException for non-numeric text such as "abc" and
            // OverflowException outside the Int32 range. Example: "42" gives 42.
            get { return !string.IsNullOrEmpty((string)_data[2]) ? Convert.ToInt32((string)_data[2]) : 0; }
            set
            {
                // Writes the number as text under the current culture, so IntValue = -7 stores
                // "-7" and Value then reads "-7".
                _data[2] = value.ToString(); Modified = true;
            }
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Settings sort by culture-sensitive comparison of their ToString text; a null or
        /// non-setting argument throws ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbSetting rhs = obj as IDbSetting;
            if (rhs != null)
                return ToString().CompareTo(rhs.ToString());
            else
            {
                StringBuilder error = new StringBuilder();
                error.AppendFormat("Object is not a(n) {0}", GetType().Name);
                throw new ArgumentException(error.ToString());
            }
        }
        #endregion
    }
}
