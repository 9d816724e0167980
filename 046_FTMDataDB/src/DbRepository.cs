/*
 * Maps one row of the Repository table onto a DbRecord, exposing its name and contact details
 * through IDbRepository and ordering repositories by their text for IComparable. The static schema
 * and a single link entry for master sources are shared by every instance and supplied to the base
 * class through GetTable and GetLink. Every string property reads and writes a _data slot and sets
 * Modified, and the master sources that use a repository are fetched through Db rather than stored
 * in the row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FTM.Data.DF;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents repository
    /// </summary>
    public sealed class DbRepository : DbRecord, IDbRepository, IComparable
    {
        /// <summary>
        /// Positions in _data, matching the order of the columns in TableData.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnName = 1;
        public const int ColumnContact = 2;
        public const int ColumnAddress = 3;
        public const int ColumnPhone = 4;
        public const int ColumnEmail = 5;
        public const int ColumnCreateDate = 6;
        public const int ColumnUpdateDate = 7;
        public const int ColumnUID = 8;

        /// <summary>
        /// Nine columns in _data order; ID and UID reject nulls, and ID and UpdateDate are indexed.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "Repository", "Repositories",
            new DbColumn[]
            {
                new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("Name", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Contact", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Address", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Phone", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Email", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
            });

        /// <summary>
        /// Cached link array, null until Link is first read.
        /// </summary>
        private static DbLink[] LinkData;
        /// <summary>
        /// Built on first read and reused: master sources are the only related kind, declared with
        /// LinkRemove.Cell, whereas DbSource declares all of its links with LinkRemove.Row.
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    LinkData = new DbLink[]
                    {
                        new DbLink(DbUtil.MasterSource, 6, LinkRemove.Cell),
                    };
                }
                return LinkData;
            }
        }

        /// <summary>
        /// New repository: the five text fields start as empty strings rather than null, and both
        /// dates take the local DateTime.Now.
        /// </summary>
        public DbRepository(IFtmDatabase db, int id)
                    : base(db, new object[] { id, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.Now, DateTime.Now })
        {
        }

        public DbRepository(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        public DbRepository(IFtmDatabase db, object[] data)
            : base(db, data)
        { }

        string IDbRepository.Name
        {
            // Literal indexes 1 to 5 match ColumnName through ColumnEmail. Setters turn null into
            // an empty string, the opposite of DbSource, which stores empty as null, so these
            // setters never write null.
            get { return (string)_data[1] ?? string.Empty; }
            set { _data[1] = value ?? string.Empty; Modified = true; }
        }
        string IDbRepository.Contact
        {
            get { return (string)_data[2] ?? string.Empty; }
            set { _data[2] = value ?? string.Empty; Modified = true; }
        }
        string IDbRepository.Address
        {
            get { return (string)_data[3] ?? string.Empty; }
            set { _data[3] = value ?? string.Empty; Modified = true; }
        }
        string IDbRepository.Phone
        {
            get { return (string)_data[4] ?? string.Empty; }
            set { _data[4] = value ?? string.Empty; Modified = true; }
        }
        string IDbRepository.Email
        {
            get { return (string)_data[5] ?? string.Empty; }
            set { _data[5] = value ?? string.Empty; Modified = true; }
        }
        IList<IDbMasterSource> IDbRepository.AssociatedMasterSources
        {
            // Asked of Db on every read; nothing is cached on the record.
            get { return Db.AssociatedMasterSources(this); }
        }

        #region IComparable Members

        /// <summary>
        /// Repositories sort by culture-sensitive comparison of their ToString text; a null or
        /// non-repository argument throws ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbRepository rhs = obj as IDbRepository;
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

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable() { return Table; }
        protected override DbLink[] GetLink() { return Link; }

        /// <summary>
        /// Stored as given and returned converted to UTC with ToUniversalTime, so the constructor's
        /// local DateTime.Now comes back shifted to UTC.
        /// </summary>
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
        /// <summary>
        /// Factories for the three construction paths: stored row, XML node or fresh ID.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbRepository(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbRepository(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbRepository(db, id);
        }
    }
}
