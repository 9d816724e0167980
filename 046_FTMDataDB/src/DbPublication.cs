/*
 * Defines two record types on the shared DbRecord base: one for publications and one for links
 * between a person and a relationship. Each maps a fixed column layout onto the base's _data array
 * by position. Each exposes its schema and an empty link list through static properties, which the
 * GetTable and GetLink overrides return. Three constructors and matching NewInstance factories
 * build records from defaults, XML nodes or raw row arrays. Most setters write a _data slot and
 * then raise Modified. The child-relationship type also supplies triggers that stamp the current
 * time onto related person and relationship records when its rows are inserted, updated or
 * deleted.
 */
using System;
using System.Text;
using System.Xml;

namespace FTM.Data.DB
{
    /// <summary>
    /// A publication record whose columns are read and written by position in _data. The interface
    /// members are implemented explicitly, so callers reach Category, Type, Name and the rest only
    /// through an IDbPublication reference. Ordering between publications is by their string form.
    /// </summary>
    public sealed class DbPublication : DbRecord, IDbPublication
    {
        #region Constants
        #region ColumnIds
        /// <summary>
        /// Each constant is the position of its column in the TableData column array and in _data,
        /// so the two lists must stay in the same order.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnCategory = 1;
        public const int ColumnPubType = 2;
        public const int ColumnName = 3;
        public const int ColumnAttributes = 4;
        public const int ColumnContext = 5;
        public const int ColumnSize = 6;
        public const int ColumnXml = 7;
        public const int ColumnCreateDate = 8;
        public const int ColumnUpdateDate = 9;
        public const int ColumnUID = 10;
        #endregion
        #region Column Definitions
        /// <summary>
        /// The schema declares eleven columns in the order of the Column constants. Type allows 100
        /// characters and Name allows 1001. Xml is the only column declared with delayed loading,
        /// and ID and UID are the only columns that reject DB nulls.
        /// </summary>
        static DbTable TableData = new DbTable("Publication", "Publications", new DbColumn[] {
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("Category", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Type", ColumnType.String, 100, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("Name", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Attributes", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Context", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Size", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Xml", ColumnType.BlobString, 0, IndexType.NoIndex, LoadType.DoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("ModifyDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
        });
        /// <summary>
        /// No links are declared for publications, so GetLink hands back this shared empty array.
        /// </summary>
        static DbLink[] LinkData = new DbLink[0];
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// New local object instance constructor
        /// </summary>
        public DbPublication(IFtmDatabase db, int id, DateTime createDate, DateTime modifyDate)
            : base(db, new object[] { id, 0, string.Empty, string.Empty, 0, 0, 0, string.Empty, createDate, modifyDate })
        { }

        /// <summary>
        /// New XML Based instance constructor
        /// </summary>
        public DbPublication(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        /// <summary>
        /// New table-based instance constructor
        /// </summary>
        public DbPublication(IFtmDatabase db, object[] data)
            : base(db, data)
        { }
        #endregion
        #region IDbDataObject Members
        public static DbTable Table
        {
            get { return TableData; }
        }

        protected override DbTable GetTable()
        {
            return Table;
        }
        public static DbLink[] Link
        {
            get { return LinkData; }
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        #endregion

        #region IDbRecord Members
        public override DateTime CreateDate
        {
            // Converts the stored value to UTC on every read. Values stored with an unspecified or
            // local kind are treated as local time, while the setter stores whatever it receives
            // unconverted.
            get { return ((DateTime)_data[8]).ToUniversalTime(); }
            set
            {
                _data[8] = value;
                Modified = true;
            }
        }

        public override DateTime UpdateDate
        {
            // Same conversion as CreateDate, applied to the ModifyDate column at position 9.
            get { return ((DateTime)_data[9]).ToUniversalTime(); }
            set
            {
                _data[9] = value;
                Modified = true;
            }
        }
        #endregion
        #region Instance Methods
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbPublication(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbPublication(db, node);
        }
        /// <summary>
        /// Fresh records are stamped with local DateTime.Now for both dates, which the date getters
        /// later turn into UTC.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbPublication(db, id, DateTime.Now, DateTime.Now);
        }
        #endregion
        #region Method Implementations

        #region IDbPublication Members

        int IDbPublication.Category
        {
            get
            {
                // The unboxing cast requires the slot to hold a boxed int; the default constructor
                // seeds it with 0.
                return (int)_data[ColumnCategory];
            }
            set
            {
                _data[ColumnCategory] = value;
                Modified = true;
            }
        }

        string IDbPublication.Type
        {
            get
            {
                // A null slot reads back as an empty string, and the setter below stores empty for
                // null, so callers never see null here.
                return (string)_data[ColumnPubType] ?? string.Empty;
            }
            set
            {
                _data[ColumnPubType] = value ?? string.Empty;
                Modified = true;
            }
        }

        string IDbPublication.Name
        {
            get
            {
                return (string)_data[ColumnName] ?? string.Empty;
            }
            set
            {
                _data[ColumnName] = value ?? string.Empty;
                Modified = true;
            }
        }

        int IDbPublication.Attributes
        {
            get
            {
                return (int)_data[ColumnAttributes];
            }
            set
            {
                _data[ColumnAttributes] = value;
                Modified = true;
            }
        }

        int IDbPublication.Context
        {
            get
            {
                return (int)_data[ColumnContext];
            }
            set
            {
                _data[ColumnContext] = value;
                Modified = true;
            }
        }


        /// <summary>
        /// Read-only through the interface. The value changes only when the Xml setter recomputes
        /// it, so it tracks the string length of the Xml column.
        /// </summary>
        int IDbPublication.Size
        {
            get
            {
                return (int)_data[ColumnSize];
            }
        }

        /// <summary>
        /// Unlike the other columns, Xml and Size go through the base GetData and SetData helpers
        /// rather than touching _data directly. Xml is the delay-loaded column.
        /// </summary>
        string IDbPublication.Xml
        {
            get
            {
                return GetData<string>(DbPublication.ColumnXml) ?? string.Empty;
            }
            set
            {
                SetData(DbPublication.ColumnXml, value ?? string.Empty);
                // Size is the character count of the new text, with null giving 0. For example,
                // setting "<pub/>" stores that string and a Size of 6.
                SetData(DbPublication.ColumnSize, value == null ? 0 : value.Length);
            }
        }

        /// <summary>
        /// These two interface dates forward to the overridden properties, so they also come back
        /// in UTC.
        /// </summary>
        DateTime IDbPublication.CreateDate
        {
            get { return CreateDate; }
        }

        DateTime IDbPublication.ModifyDate
        {
            get { return UpdateDate; }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Publications order by comparing their ToString results as strings. Anything that is not
        /// an IDbPublication, including null, makes the comparison throw an ArgumentException
        /// naming this type.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbPublication pub;
            if ((pub = obj as IDbPublication) != null)
            {
                return this.ToString().CompareTo(pub.ToString());
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
            throw new ArgumentException(sb.ToString());
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// A record tying a person to a relationship, with two nature values, a child order, and
    /// private and preferred flags. Writes to it can fire triggers that update the linked person
    /// and relationship records.
    /// </summary>
    public sealed class DbChildRelationship : DbRecord, IDbChildRelationship
    {
        #region Constants
        #region ColumnIds
        /// <summary>
        /// Positions in _data, which must match the order of the DbColumn entries in TableData
        /// below.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnPersonId = 1;
        public const int ColumnRelationshipId = 2;
        public const int ColumnNature1 = 3;
        public const int ColumnNature2 = 4;
        public const int ColumnChildOrder = 5;
        public const int ColumnPrivate = 6;
        public const int ColumnPreferred = 7;
        public const int ColumnCreateDate = 8;
        public const int ColumnUpdateDate = 9;
        public const int ColumnUID = 10;
        #endregion
        #region Column Definitions
        /// <summary>
        /// The PersonID and RelationshipID columns are indexed so rows can be found by either side
        /// of the link.
        /// </summary>
        static DbTable TableData = new DbTable("ChildRelationship", "ChildRelationships", new DbColumn[] {
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("PersonID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("RelationshipID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("Nature1", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Nature2", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("ChildOrder", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Private", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Preferred", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
        });
        static DbLink[] LinkData = new DbLink[0];
        #endregion
        #endregion
        #region Triggers
        /// <summary>
        /// Filled on the first read of Triggers and reused afterwards.
        /// </summary>
        private static DbTrigger[] _triggers = null;
        private static DbTrigger[] Triggers
        {
            get
            {
                // Builds eight triggers, one pair for each operation that targets the person and
                // then the relationship. Update has two pairs, matching on the old keys and then
                // the new ones, so an update that moves the row to another person or relationship
                // touches both the previous and the current record. Each trigger's filter pairs
                // the target's ID column with this row's PersonID or RelationshipID. Its behavior
                // writes DateTime.Now into destination column 24 of the person or column 10 of the
                // relationship.
                if (_triggers == null) _triggers = new DbTrigger[]
                                                    {
                                                        new DbTrigger()
                                                        {
                                                            // The update condition is true only when Nature1,
                                                            // Nature2 or Preferred differ between the old and
                                                            // new rows. Changing only ChildOrder or Private
                                                            // fires no update trigger.
                                                            DataObject = DbUtil.Person,
                                                            Operation = TriggerOperation.Update,
                                                            Condition = (c) => (int)c.Old[DbChildRelationship.ColumnNature1] != (int)c.New[DbChildRelationship.ColumnNature1] || (int)c.Old[DbChildRelationship.ColumnNature2] != (int)c.New[DbChildRelationship.ColumnNature2] || (bool)c.Old[DbChildRelationship.ColumnPreferred] != (bool)c.New[DbChildRelationship.ColumnPreferred],
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbPerson.ColumnId, DbChildRelationship.ColumnPersonId, TriggerDataOption.Old)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnPersonId, DestinationColumn = 24, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Relationship,
                                                            Operation = TriggerOperation.Update,
                                                            Condition = (c) => (int)c.Old[DbChildRelationship.ColumnNature1] != (int)c.New[DbChildRelationship.ColumnNature1] || (int)c.Old[DbChildRelationship.ColumnNature2] != (int)c.New[DbChildRelationship.ColumnNature2] || (bool)c.Old[DbChildRelationship.ColumnPreferred] != (bool)c.New[DbChildRelationship.ColumnPreferred],
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbRelationship.ColumnId, DbChildRelationship.ColumnRelationshipId, TriggerDataOption.Old)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnRelationshipId, DestinationColumn = 10, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Person,
                                                            Operation = TriggerOperation.Update,
                                                            Condition = (c) => (int)c.Old[DbChildRelationship.ColumnNature1] != (int)c.New[DbChildRelationship.ColumnNature1] || (int)c.Old[DbChildRelationship.ColumnNature2] != (int)c.New[DbChildRelationship.ColumnNature2] || (bool)c.Old[DbChildRelationship.ColumnPreferred] != (bool)c.New[DbChildRelationship.ColumnPreferred],
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbPerson.ColumnId, DbChildRelationship.ColumnPersonId, TriggerDataOption.New)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnPersonId, DestinationColumn = 24, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Relationship,
                                                            Operation = TriggerOperation.Update,
                                                            Condition = (c) => (int)c.Old[DbChildRelationship.ColumnNature1] != (int)c.New[DbChildRelationship.ColumnNature1] || (int)c.Old[DbChildRelationship.ColumnNature2] != (int)c.New[DbChildRelationship.ColumnNature2] || (bool)c.Old[DbChildRelationship.ColumnPreferred] != (bool)c.New[DbChildRelationship.ColumnPreferred],
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbRelationship.ColumnId, DbChildRelationship.ColumnRelationshipId, TriggerDataOption.New)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnRelationshipId, DestinationColumn = 10, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Person,
                                                            Operation = TriggerOperation.Delete,
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbPerson.ColumnId, DbChildRelationship.ColumnPersonId, TriggerDataOption.Old)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnPersonId, DestinationColumn = 24, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Relationship,
                                                            Operation = TriggerOperation.Delete,
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbRelationship.ColumnId, DbChildRelationship.ColumnRelationshipId, TriggerDataOption.Old)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnRelationshipId, DestinationColumn = 10, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Person,
                                                            Operation = TriggerOperation.Insert,
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbPerson.ColumnId, DbChildRelationship.ColumnPersonId, TriggerDataOption.New)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnPersonId, DestinationColumn = 24, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                        new DbTrigger()
                                                        {
                                                            DataObject = DbUtil.Relationship,
                                                            Operation = TriggerOperation.Insert,
                                                            Filter = new TriggerFilter(){ Criteria = new Tuple<int,int,TriggerDataOption>[] {Tuple.Create(DbRelationship.ColumnId, DbChildRelationship.ColumnRelationshipId, TriggerDataOption.New)}},
                                                            Behaviors = new TriggerBehavior[] { new TriggerBehavior(){ SourceColumn = DbChildRelationship.ColumnRelationshipId, DestinationColumn = 10, Transform = (c,d) => DateTime.Now} }
                                                        },
                                                    };
                return _triggers;
            }
        }
        /// <summary>
        /// The base class obtains this type's triggers through this override, which builds the
        /// array on first use.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// New local object instance constructor
        /// </summary>
        public DbChildRelationship(IFtmDatabase db, int id)
            : base(db, new object[] { id, 0, 0, 0, 0, 0, false, false, DateTime.Now, DateTime.Now })
        { }

        /// <summary>
        /// New XML Based instance constructor
        /// </summary>
        public DbChildRelationship(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        /// <summary>
        /// New table-based instance constructor
        /// </summary>
        public DbChildRelationship(IFtmDatabase db, object[] data)
            : base(db, data)
        { }
        #endregion
        #region IDbDataObject Members
        public static DbTable Table
        {
            get { return TableData; }
        }

        protected override DbTable GetTable()
        {
            return Table;
        }
        public static DbLink[] Link
        {
            get { return LinkData; }
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        #endregion

        #region IDbRecord Members
        public override DateTime CreateDate
        {
            // Reads position 8, which matches ColumnCreateDate, and converts it to UTC.
            get { return ((DateTime)_data[8]).ToUniversalTime(); }
            set
            {
                _data[8] = value;
                Modified = true;
            }
        }

        public override DateTime UpdateDate
        {
            // Reads position 9, which matches ColumnUpdateDate, and converts it to UTC.
            get { return ((DateTime)_data[9]).ToUniversalTime(); }
            set
            {
                _data[9] = value;
                Modified = true;
            }
        }
        #endregion
        #region Instance Methods
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbChildRelationship(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbChildRelationship(db, node);
        }
        /// <summary>
        /// Goes through the defaulting constructor, so the person and relationship ids start at 0
        /// until set.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbChildRelationship(db, id);
        }
        #endregion
        #region Method Implementations

        #region IDbChildRelationship Members
        int IDbChildRelationship.PersonId
        {
            get
            {
                // Positions 1 and 2 here are ColumnPersonId and ColumnRelationshipId, which the
                // trigger filters match against the person and relationship ID columns.
                return (int)_data[1];
            }
            set
            {
                _data[1] = value;
                Modified = true;
            }
        }

        int IDbChildRelationship.RelationshipId
        {
            get
            {
                return (int)_data[2];
            }
            set
            {
                _data[2] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Each read looks the relationship up again through Db by the stored id. Setting null
        /// stores id 0, and setting a relationship stores only its ID.
        /// </summary>
        IDbRelationship IDbChildRelationship.Relationship
        {
            get
            {
                return Db.GetRelationship((int)_data[2]);
            }
            set
            {
                _data[2] = value == null ? 0 : value.ID;
                Modified = true;
            }
        }

        int IDbChildRelationship.Nature1
        {
            get
            {
                return (int)_data[3];
            }
            set
            {
                _data[3] = value;
                Modified = true;
            }
        }

        int IDbChildRelationship.Nature2
        {
            get
            {
                return (int)_data[4];
            }
            set
            {
                _data[4] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Order is the ChildOrder column at position 5, which CompareTo uses to sort siblings.
        /// </summary>
        int IDbChildRelationship.Order
        {
            get
            {
                return (int)_data[5];
            }
            set
            {
                _data[5] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Private and Preferred are stored as booleans, and a change to Preferred alone is enough
        /// to satisfy the update triggers.
        /// </summary>
        bool IDbChildRelationship.Private
        {
            get
            {
                return (bool)_data[6];
            }
            set
            {
                _data[6] = value;
                Modified = true;
            }
        }

        bool IDbChildRelationship.Preferred
        {
            get
            {
                return (bool)_data[7];
            }
            set
            {
                _data[7] = value;
                Modified = true;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Sorts by ChildOrder ascending: a row with order 2 compared with one of order 5 returns a
        /// negative value. Non-IDbChildRelationship arguments, including null, throw an
        /// ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbChildRelationship cr;
            if ((cr = obj as IDbChildRelationship) != null)
            {
                return ((int)_data[DbChildRelationship.ColumnChildOrder]).CompareTo(cr.Order);
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
            throw new ArgumentException(sb.ToString());
        }

        #endregion
        #endregion
    }

}
