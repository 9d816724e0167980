/*
 * Records a tag with a name, system and emphasize flags, an optional colour and an optional table
 * id, kept in the "Tag" table. Its one link ties it to tag-link rows through DbTagLink's TagID
 * column. The IDbTag properties are implemented explicitly: each reads through GetData and writes
 * through SetData, then marks the record modified.
 */
using System;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    public class DbTag : DbRecord, IDbTag
    {
        /// <summary>
        /// Indexes into _data, in the column order of TableData.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnName = 1;
        public const int ColumnIsSystem = 2;
        public const int ColumnColor = 3;
        public const int ColumnEmphasize = 4;
        public const int ColumnTableId = 5;
        public const int ColumnCreateDate = 6;
        public const int ColumnUpdateDate = 7;
        public const int ColumnUID = 8;

        /// <summary>
        /// ID and UID disallow null, and Name holds up to 50 characters. ID, TableID and UpdateDate
        /// are indexed.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "Tag", "Tags",
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("Name", ColumnType.String, 50, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("IsSystem", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Color", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Emphasize", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("TableID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
        );

        /// <summary>
        /// Filled on the first read of Link, so DbUtil.TagLink is read only at that point.
        /// </summary>
        private static DbLink[] LinkData;

        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    LinkData = new[]
                    {
                        new DbLink(DbUtil.TagLink, DbTagLink.ColumnTagID, LinkRemove.Row),
                    };
                }
                return LinkData;
            }
        }

        /// <summary>
        /// A new tag has an empty name, both flags false, a null colour and table id, and both
        /// timestamps at the current local time.
        /// </summary>
        public DbTag(IFtmDatabase db, int id)
            : base(db, new object[] { id, string.Empty, false, null, false, null, DateTime.Now, DateTime.Now })
        {
        }

        public DbTag(IFtmDatabase db, XmlNode node)
            : base(db, node)
        {
        }

        /// <summary>
        /// A null name is stored as string.Empty.
        /// </summary>
        public DbTag(IFtmDatabase db, int id, string name)
            : base(db, new object[] { id, name ?? string.Empty, false, null, false, null, DateTime.Now, DateTime.Now })
        {
        }

        public DbTag(IFtmDatabase db, object[] data)
            : base(db, data)
        {
        }

        #region IDbTag Members

        /// <summary>
        /// Explicit implementation, reachable only through an IDbTag reference and not on DbTag
        /// itself.
        /// </summary>
        string IDbTag.Name
        {
            get { return GetData<string>(ColumnName); }
            set
            {
                SetData(ColumnName, value);
                Modified = true;
            }
        }

        bool IDbTag.IsSystem
        {
            get { return GetData<bool>(ColumnIsSystem); }
            set
            {
                SetData(ColumnIsSystem, value);
                Modified = true;
            }
        }

        /// <summary>
        /// Null when the tag has no colour. Every constructor that builds the row starts it as
        /// null.
        /// </summary>
        int? IDbTag.Color
        {
            get { return GetData<int?>(ColumnColor); }
            set
            {
                SetData(ColumnColor,value);
                Modified = true;
            }
        }

        bool IDbTag.Emphasize
        {
            get { return GetData<bool>(ColumnEmphasize); }
            set
            {
                SetData(ColumnEmphasize, value);
                Modified = true;
            }
        }
        /// <summary>
        /// Optional table id, which is also null on a new tag. The TableID column is indexed.
        /// </summary>
        int? IDbTag.TableId
        {
            get { return GetData<int?>(ColumnTableId); }
            set { SetData(ColumnTableId, value); Modified = true; }
        }

        #endregion

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable()
        {
            return Table;
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        /// <summary>
        /// Both dates are written as given and read back through ToUniversalTime. The constructors
        /// supply local DateTime.Now.
        /// </summary>
        public override DateTime CreateDate { get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); } set { _data[ColumnCreateDate] = value; Modified = true; } }
        public override DateTime UpdateDate { get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); } set { _data[ColumnUpdateDate] = value; Modified = true; } }

        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbTag(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbTag(db, node);
        }
        /// <summary>
        /// Creates an unnamed tag with the given id.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbTag(db, id);
        }
    }
}
