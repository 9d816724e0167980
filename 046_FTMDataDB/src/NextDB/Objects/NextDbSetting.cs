using System;
using System.Text;
using System.Xml;

using FTM.Data.DB;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// A row of the Setting table read through the settings provider; the same columns as
    /// DbSetting (Name, StringValue).
    /// </summary>
    public sealed class NextDbSetting : NextDbRecord, IDbSetting, IComparable
    {
        public NextDbSetting(IDataObject dataObject, IFtmDatabaseNext db)
            : base(dataObject, DbSetting.Table)
        { }

        public static IDbDataObjectMetaData MetaData
        {
            get { return DbUtil.Setting; }
        }

        /// <summary>
        /// The row of a new setting, laid out as DbSetting lays it out.
        /// </summary>
        public static object[] MakeData(int id, string name)
        {
            return new object[] { id, name, string.Empty, DateTime.Now, DateTime.Now };
        }

        protected override DbTable GetTable()
        {
            return DbSetting.Table;
        }

        protected override DbLink[] GetLink()
        {
            return DbSetting.Link;
        }

        public override DateTime CreateDate
        {
            get { return ((DateTime)_data[DbSetting.ColumnCreateDate]).ToUniversalTime(); }
            set { _data[DbSetting.ColumnCreateDate] = value; Modified = true; }
        }

        public override DateTime UpdateDate
        {
            get { return ((DateTime)_data[DbSetting.ColumnUpdateDate]).ToUniversalTime(); }
            set { _data[DbSetting.ColumnUpdateDate] = value; Modified = true; }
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
            return new DbSetting(db, id, string.Empty);
        }

        public string Name
        {
            get { return (string)_data[DbSetting.ColumnName] ?? string.Empty; }
        }

        public string Value
        {
            get { return (string)_data[DbSetting.ColumnValue] ?? string.Empty; }
            set { _data[DbSetting.ColumnValue] = value; Modified = true; }
        }

        public int IntValue
        {
            get { return !string.IsNullOrEmpty((string)_data[DbSetting.ColumnValue]) ? Convert.ToInt32((string)_data[DbSetting.ColumnValue]) : 0; }
            set { _data[DbSetting.ColumnValue] = value.ToString(); Modified = true; }
        }

        int IComparable.CompareTo(object obj)
        {
            IDbSetting rhs = obj as IDbSetting;
            if (rhs != null)
                return ToString().CompareTo(rhs.ToString());
            StringBuilder error = new StringBuilder();
            error.AppendFormat("Object is not a(n) {0}", GetType().Name);
            throw new ArgumentException(error.ToString());
        }
    }
}
