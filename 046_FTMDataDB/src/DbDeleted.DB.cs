/*
 * Records a deleted item: its item id, the id of its table and the time of deletion, kept in a
 * three-column "Deleted" table with no links. It exposes the item and table ids through
 * IDbLinkObject as read-only values. It reports the deletion time as both its create date and its
 * update date.
 */
using System;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    internal sealed class DbDeleted : DbRecord, IDbLinkObject
    {
        /// <summary>
        /// Positions in the _data row array, following the order of the columns in TableData.
        /// </summary>
        public const int ColumnItemId = 0;
        public const int ColumnTableId = 1;
        public const int ColumnDeleteDate = 2;

        private static DbTable TableData = new DbTable(
            "Deleted", "Deleted",
            new DbColumn("ItemID",    ColumnType.Integer,  0, IndexType.DoIndex,   LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("TableID",   ColumnType.Integer,  0, IndexType.DoIndex,   LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("DeleteDate",ColumnType.DateTime, 0, IndexType.DoIndex,   LoadType.NoDelay) { AllowDBNull = false }
        );
        public static DbTable Table { get { return TableData; } }

        public DbDeleted(IFtmDatabase db, XmlNode node)
            : base(db, node)
        {
        }
        public DbDeleted(IFtmDatabase db, object[] data)
            : base(db, data)
        {
        }
        public DbDeleted(IFtmDatabase db, int id)
            : base(db, new object[] { 0, 0, DateTime.Now })
        {
        }
        protected override DbTable GetTable()
        {
            return Table;
        }
        /// <summary>
        /// Empty, so no other table is linked to deleted records.
        /// </summary>
        private static DbLink[] LinkData = new DbLink[]
        {
        };
        public static DbLink[] Link { get { return LinkData; } }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        /// <summary>
        /// Reads column 2 (DeleteDate) converted to UTC. Assigning CreateDate has no effect.
        /// </summary>
        public override DateTime CreateDate
        {
            get { return ((DateTime)_data[2]).ToUniversalTime(); }
            set { }
        }
        public override DateTime UpdateDate
        {
            get { return ((DateTime) _data[2]).ToUniversalTime(); }
            // This is the only member that changes DeleteDate. Setting Modified marks the record
            // as changed.
            set
            {
                _data[2] = value;
                Modified = true;
            }
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbDeleted(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbDeleted(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbDeleted(db, id);
        }

        #region IDbLinkObject Members

        /// <summary>
        /// Returns the item id from column 0. It is read-only because its setter throws
        /// NotSupportedException, as do the other IDbLinkObject setters here.
        /// </summary>
        public int LinkId
        {
            get
            {
                return (int)_data[0];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int TableId
        {
            get
            {
                return (int)_data[1];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Always null, so a deleted record resolves to no linked object.
        /// </summary>
        public IDbDataObject LinkedDataObject
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
