/*
 * Ties a person to an id held by an external provider, with a status text and create and update
 * timestamps, kept in the "PersonExternal" table. The static TableData lists the columns in the
 * order of the ColumnXxx constants that index _data. Three triggers on the Person data object, one
 * each for update, insert and delete, are returned through the GetTriggers override.
 */
using System;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    public class DbPersonExternal : DbRecord
    {
        /// <summary>
        /// Indexes into _data, matching the column order of TableData.
        /// </summary>
        public const int ColumnID = 0;
        public const int ColumnPersonID = 1;
        public const int ColumnProviderID = 2;
        public const int ColumnExternalID = 3;
        public const int ColumnStatus = 4;
        public const int ColumnCreateDate = 5;
        public const int ColumnUpdateDate = 6;
        public const int ColumnUID = 7;

        /// <summary>
        /// ID and UID are the only columns that disallow null. ID and UpdateDate are indexed.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "PersonExternal", "ExternalPeople",
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("PersonID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("ProviderID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("ExternalID", ColumnType.String, 100, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Status", ColumnType.String, 50, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
        );

        private static DbLink[] LinkData = new DbLink[]
        {
        };

        public static DbLink[] Link
        {
            get { return LinkData; }
        }

        /// <summary>
        /// Status starts as null and both timestamps start at the current local time. The getters
        /// convert the timestamps to UTC.
        /// </summary>
        public DbPersonExternal(IFtmDatabase db, int id, int personId, int providerId, string externalId)
            : base(db, new object[] { id, personId, providerId, externalId, null, DateTime.Now, DateTime.Now })
        {
        }
        public DbPersonExternal(IFtmDatabase db, XmlNode node)
            : base(db, node)
        {
        }
        public DbPersonExternal(IFtmDatabase db, object[] data)
            : base(db, data)
        {
        }

        /// <summary>
        /// Built on first access to Triggers and then kept in this static field.
        /// </summary>
        private static DbTrigger[] _triggers;
        /// <summary>
        /// The three triggers share one behavior, which writes DateTime.Now from source column 0
        /// into destination column 24. They differ only in the operation and in the
        /// TriggerDataOption of their filter tuple (0, 1): Current for update, New for insert and
        /// Old for delete.
        /// </summary>
        private static DbTrigger[] Triggers { get { if (_triggers == null) _triggers = new[] { new DbTrigger { DataObject = DbUtil.Person, Operation = TriggerOperation.Update, Filter = new TriggerFilter { Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.Current) } }, Behaviors = new TriggerBehavior[] { new TriggerBehavior { SourceColumn = 0, DestinationColumn = 24, Transform = (c, d) => DateTime.Now } } }
                                                                , new DbTrigger { DataObject = DbUtil.Person, Operation = TriggerOperation.Insert, Filter = new TriggerFilter { Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.New) } }, Behaviors = new TriggerBehavior[] { new TriggerBehavior { SourceColumn = 0, DestinationColumn = 24, Transform = (c, d) => DateTime.Now } } }
                                                                , new DbTrigger { DataObject = DbUtil.Person, Operation = TriggerOperation.Delete, Filter = new TriggerFilter { Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.Old) } }, Behaviors = new TriggerBehavior[] { new TriggerBehavior { SourceColumn = 0, DestinationColumn = 24, Transform = (c, d) => DateTime.Now } } }
                                                                };
                return _triggers; }
        }
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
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
        public override DateTime CreateDate
        {
            // The value is stored as the local time from DateTime.Now and returned as UTC. The
            // setter stores the value as given and marks the record modified.
            get { return ((DateTime) _data[ColumnCreateDate]).ToUniversalTime(); }
            set
            {
                _data[ColumnCreateDate] = value;
                Modified = true;
            }
        }
        public override DateTime UpdateDate
        {
            get { return ((DateTime) _data[ColumnUpdateDate]).ToUniversalTime(); }
            set
            {
                _data[ColumnUpdateDate] = value;
                Modified = true;
            }
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbPersonExternal(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbPersonExternal(db, node);
        }
        /// <summary>
        /// Builds an empty record with person 0, provider 0 and an empty external id.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbPersonExternal(db, id, 0, 0, string.Empty);
        }
        /// <summary>
        /// PersonId, ProviderId and ExternalId are read-only here. They are set only through the
        /// constructor or through loaded row data.
        /// </summary>
        public int PersonId
        {
            get
            {
                return (int)_data[ColumnPersonID];
            }
        }
        public int ProviderId
        {
            get
            {
                return (int)_data[ColumnProviderID];
            }
        }
        public string ExternalId
        {
            get
            {
                return (string)_data[ColumnExternalID];
            }
        }
        /// <summary>
        /// The only mutable field apart from the dates. Its column allows up to 50 characters.
        /// </summary>
        public string Status
        {
            get
            {
                return (string)_data[ColumnStatus];
            }
            set
            {
                _data[ColumnStatus] = value;
                Modified = true;
            }
        }
    }
}
