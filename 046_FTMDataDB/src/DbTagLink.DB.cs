/*
 * Attaches a tag to another record, kept in the "TagLink" table. It holds the tag id plus the id
 * and link table id of the tagged object. Through IDbLinkObject, the database can resolve and
 * replace the tagged object. TagId and the two link ids are read and written through GetData and
 * SetData, and each write marks the record modified.
 */
using System;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    public class DbTagLink : DbRecord, IDbLinkObject, IDbTagLink
    {
        public const int ColumnId = 0;
        public const int ColumnTagID = 1;
        public const int ColumnLinkID = 2;
        public const int ColumnLinkTableID = 3;
        public const int ColumnCreateDate = 4;
        public const int ColumnUpdateDate = 5;
        public const int ColumnUID = 6;

        /// <summary>
        /// ID, TagID, LinkID and UpdateDate are indexed. ID and UID disallow null.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "TagLink", "TagLinks",
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("TagID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
        );

        /// <summary>
        /// Both timestamps start at the current local time, and the getters convert them to UTC.
        /// </summary>
        public DbTagLink(IFtmDatabase db, int id, int tagID, int linkID, int linkTableID)
            : base(db, new object[] { id, tagID, linkID, linkTableID, DateTime.Now, DateTime.Now })
        {
        }

        public DbTagLink(IFtmDatabase db, XmlNode node)
            : base(db, node)
        {
        }

        public DbTagLink(IFtmDatabase db, object[] data)
            : base(db, data)
        {
        }

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable()
        {
            return Table;
        }
        /// <summary>
        /// No links are declared for tag-link rows.
        /// </summary>
        private static DbLink[] LinkData = new DbLink[]
        {
        };
        public static DbLink[] Link { get { return LinkData; } }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        public override DateTime CreateDate { get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); } set { _data[ColumnCreateDate] = value; Modified = true; } }
        public override DateTime UpdateDate { get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); } set { _data[ColumnUpdateDate] = value; Modified = true; } }

        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbTagLink(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbTagLink(db, node);
        }
        /// <summary>
        /// Builds a link whose tag, linked id and table id are all 0.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbTagLink(db, id, 0, 0, 0);
        }

        public int TagId
        {
            get { return GetData<int>(ColumnTagID); }
            set { SetData(ColumnTagID, value);  Modified = true; }
        }
        /// <summary>
        /// Explicit implementations, reachable only through an IDbLinkObject reference.
        /// </summary>
        int IDbLinkObject.LinkId
        {
            get { return GetData<int>(ColumnLinkID); }
            set { SetData(ColumnLinkID, value);  Modified = true; }
        }

        int IDbLinkObject.TableId
        {
            get { return GetData<int>(ColumnLinkTableID); }
            set { SetData(ColumnLinkTableID, value);  Modified = true; }
        }
        IDbDataObject IDbLinkObject.LinkedDataObject
        {
            // Passes this record to Db.GetLinkedObject to find the tagged object.
            get { return Db.GetLinkedObject(this); }
            // Writes the object's ID and its table's LinkTableID, or 0 for both when the value is
            // null. It then calls Save at once, instead of only setting Modified as the other
            // setters do.
            set
            {
                _data[ColumnLinkID] = value == null ? 0 : value.ID;
                _data[ColumnLinkTableID] = value == null ? 0 : value.Table.LinkTableID;
                Save();
            }
        }

    }
}
