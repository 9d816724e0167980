/*
 * Records a named person group with a type, a colour, a root person and four subgroup ids, kept in
 * the "PersonGroup" table with no links and no triggers. Unlike the other records here, it holds
 * its create and update dates in private fields rather than in the row data.
 */
using System;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    public sealed class DbPersonGroup : DbRecord, IDbPersonGroup
    {
        public const int ColumnId = 0;
        public const int ColumnName = 1;
        /// <summary>
        /// Maps to the column named "Type".
        /// </summary>
        public const int ColumnWithType = 2;
        public const int ColumnColor = 3;
        public const int ColumnRootPersonID = 4;
        /// <summary>
        /// The four subgroup constants follow the order SubgroupFFID, SubgroupFMID, SubgroupMFID
        /// and SubgroupMMID. Only the first of these columns is indexed.
        /// </summary>
        public const int ColumnSubgroup1ID = 5;
        public const int ColumnSubgroup2ID = 6;
        public const int ColumnSubgroup3ID = 7;
        public const int ColumnSubgroup4ID = 8;

        private static DbTable TableData = new DbTable(
            "PersonGroup", "PersonGroups",
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("Name", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("Type", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Color", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("RootPersonID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("SubgroupFFID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("SubgroupFMID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("SubgroupMFID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("SubgroupMMID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay)
        );

        /// <summary>
        /// These are empty arrays rather than null, so GetLink and GetTriggers always return a
        /// usable array.
        /// </summary>
        private static DbLink[] LinkData = new DbLink[0];
        public static DbLink[] Link { get { return LinkData; } }

        private static DbTrigger[] _triggers = new DbTrigger[0];
        private static DbTrigger[] Triggers { get { return _triggers; } }
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }
        /// <summary>
        /// A new group has an empty name and 0 in all seven integer columns. The Name column
        /// disallows null and starts as string.Empty.
        /// </summary>
        public DbPersonGroup(IFtmDatabase db, int id)
            : base(db, new object[] { id, string.Empty,0,0,0,0,0,0,0 })
        {
        }
        public DbPersonGroup(IFtmDatabase db, XmlNode node)
            : base(db, node)
        {
        }
        public DbPersonGroup(IFtmDatabase db, object[] data)
            : base(db, data)
        {
        }
        /// <summary>
        /// The three NewInstance overloads build a group from row values, from an XML node, or as
        /// an empty group with the given id.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbPersonGroup(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbPersonGroup(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbPersonGroup(db, id);
        }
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
        /// These dates are not among the nine columns, so they are not in _data. They start as
        /// default(DateTime), and setting them does not set Modified.
        /// </summary>
        private DateTime _createDate;
        private DateTime _modificationDate;

        public override DateTime CreateDate
        {
            get
            {
                return _createDate;
            }
            set
            {
                _createDate = value;
            }
        }

        public override DateTime UpdateDate
        {
            get
            {
                return _modificationDate;
            }
            set
            {
                _modificationDate = value;
            }
        }
    }
}
