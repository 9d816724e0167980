/*
 * Represents one WebLink row: a title and URL attached to another data object, identified by
 * LinkID and LinkTableID. The typed accessors read and write _data through DbRecord's GetData and
 * SetData, which marks the record Modified. Attach fills both link columns from a target object
 * and saves at once. The static triggers tie this table to people. When a web link attached to a
 * person is inserted, updated or deleted, the person rows matched by its LinkID get column 24 set
 * to the current time and are saved.
 */
using System;
using System.Text;
using System.Xml;
//=============================================================================
namespace FTM.Data.DB
{
    public sealed class DbWebLink : DbRecord, IDbWebLink, IComparable
    {
       #region Columns

        /// <summary>
        /// Indexes into _data in TableData column order. The triggers below use slots 1 and 2 by
        /// number, so they must change together with these.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnLinkID = 1;
        public const int ColumnLinkTableID = 2;
        public const int ColumnTitle = 3;
        public const int ColumnUrl = 4;
        public const int ColumnCreateDate = 5;
        public const int ColumnUpdateDate = 6;
        public const int ColumnUID = 7;
       #endregion
       #region Private Members

        /// <summary>
        /// All columns are NoDelay, so GetData returns the stored slot without a database read. The
        /// XML node name must match "WebLink" for FromXmlNode to accept it.
        /// </summary>
        private static DbTable  TableData = new DbTable("WebLink", "WebLinks",
                                        new DbColumn("ID",                   ColumnType.Integer,    0, IndexType.DoIndex,    LoadType.NoDelay) { AllowDBNull = false},
                                        new DbColumn("LinkID",               ColumnType.Integer,    0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("LinkTableID",          ColumnType.Integer,    0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("Title",                ColumnType.String, 255,   IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("Url",                  ColumnType.String, 1001,  IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("CreateDate",           ColumnType.DateTime,   0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("UpdateDate",           ColumnType.DateTime,   0, IndexType.DoIndex,    LoadType.NoDelay),
                                        new DbColumn("UID",                  ColumnType.String,     0, IndexType.NoIndex,    LoadType.NoDelay) { AllowDBNull = false});
       #endregion
       #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DbWebLink(IFtmDatabase db, int id, int linkId, int linkTableId,
                                       DateTime created, DateTime updated)
            : base(db, new object [] { id, linkId, linkTableId, null as string, null as string, created, updated})
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbWebLink(IFtmDatabase db, int id)
            : base(db, new object [] { id, 0, 0, null as string, null as string,  DateTime.Now, DateTime.Now})
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbWebLink(IFtmDatabase db, XmlNode node) : base(db, node)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbWebLink(IFtmDatabase db, object[] data) : base(db, data)
        {}
       #endregion
       #region Properties
       
        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable()
        {
            return Table;
        }
        
        /// <summary>
        /// Returns a structured list of links to other data objects on which data
        /// objects of this type may be dependent for them to be meaningful.
        //
        /// In effect responsible for deciding what happens to this data object if 
        /// any of those objects are deleted.
        /// </summary>
        private static DbLink[] LinkData;
        public static DbLink[] Link
        {
            get
            {
                // An empty dependency list, built once and reused.
                if (LinkData == null)
                { LinkData = new DbLink[]{}; }
                return LinkData;
            }
        }

        protected override DbLink[] GetLink()
        {
            return Link;
        }
        //---------
        private static DbTrigger[] _triggers;

        /// <summary>
        /// Overrides DbRecord's empty default so PerformTriggers has triggers to run for this type.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }

        private static DbTrigger[] Triggers
        {
            get
            {
                // Built once on the first read. Each trigger answers one operation, and
                // PerformTriggers runs only those whose Operation matches the context.
                if (_triggers == null)
                {
                    // Three triggers, one per operation, share the same target and behavior. Each
                    // matched person's column 24 receives DateTime.Now, because Transform ignores
                    // the column-1 source value, and the person is then saved. The Update trigger
                    // fires for any change, title or URL included, because Condition does not
                    // check which columns changed.
                    _triggers = new[]
                              {
                                  new DbTrigger {
                                                   // Condition unboxes slot 2 (LinkTableID) and
                                                   // compares it with the person table's LinkTableID,
                                                   // so only links attached to a person fire. The
                                                   // filter matches person column 0 against slot 1: the
                                                   // current value for Update, the old one for Delete
                                                   // (New is null then), and the new one for Insert.
                                                   // For example, deleting a link whose LinkID is 12
                                                   // selects person rows whose column 0 is 12.
                                                   DataObject = DbUtil.Person,
                                                   Operation = TriggerOperation.Update, 
                                                   Condition = c => (int) c.New[2] == DbPerson.Table.LinkTableID, 
                                                   Filter = new TriggerFilter {
                                                                                 Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.Current) } },
                                                   Behaviors = new[] {
                                                                     new TriggerBehavior { SourceColumn = 1, DestinationColumn = 24, Transform = (c,d) => DateTime.Now } },
                                               },
                                  new DbTrigger {
                                                   DataObject = DbUtil.Person,
                                                   Operation = TriggerOperation.Delete, 
                                                   Condition = c => (int) c.Old[2] == DbPerson.Table.LinkTableID, 
                                                   Filter = new TriggerFilter {
                                                                                 Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.Old) } },
                                                   Behaviors = new[] {
                                                                     new TriggerBehavior { SourceColumn = 1, DestinationColumn = 24, Transform = (c,d) => DateTime.Now } },
                                               },
                                  new DbTrigger {
                                                   DataObject = DbUtil.Person,
                                                   Operation = TriggerOperation.Insert, 
                                                   Condition = c => (int) c.New[2] == DbPerson.Table.LinkTableID, 
                                                   Filter = new TriggerFilter {
                                                                                 Criteria = new[] { new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.New) } },
                                                   Behaviors = new[] {
                                                                     new TriggerBehavior { SourceColumn = 1, DestinationColumn = 24, Transform = (c,d) => DateTime.Now } },
                                               }
                              };
                }

                return _triggers;
            }
        }
        #endregion
        #region Public Methods

        public override DateTime CreateDate
        {
            // Slot 5. The getter converts to UTC; the setter stores the value as given and marks
            // the record Modified.
            get { return ((DateTime) _data[5]).ToUniversalTime(); }
            set { _data[5] = value; Modified = true; }
        }
        public override DateTime UpdateDate
        {
            // Slot 6. DbRecord.Save assigns DateTime.Now here before writing, so a saved link
            // reports its save time in UTC.
            get { return ((DateTime)_data[6]).ToUniversalTime(); }
            set { _data[6] = value; Modified = true; }
        }
        //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
	    {
	        return new DbWebLink(db, data);
	    }
	    //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
	    {
	        return new DbWebLink(db, node);
	    }
	    //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, int id)
	    {
	        // A blank row: both link columns 0, a null title and URL, and both dates set to the
	        // current local time.
	        return new DbWebLink(db, id);
	    }
	    #endregion
	    #region Private Methods

	    string IDbWebLink.Title
	    {
		    // The constructors that build the array leave Title and Url null, so readers must
		    // allow null.
		    get { return this.GetData<string>(DbWebLink.ColumnTitle); }
		    set { this.SetData(DbWebLink.ColumnTitle, value); }
	    }
	    //---------------
	    string IDbWebLink.Url
	    {
		    get { return this.GetData<string>(DbWebLink.ColumnUrl); }
		    // SetData marks the record Modified; nothing is written until Save.
		    set { this.SetData(DbWebLink.ColumnUrl, value); }
	    }
        //---------------
        int IDbLinkObject.LinkId 
        { 
            // GetData<int> unboxes the slot, so it must hold an int.
            get { return this.GetData<int>(DbWebLink.ColumnLinkID); } 
            set { this.SetData(DbWebLink.ColumnLinkID, value); }
        }
        //---------------
        int IDbLinkObject.TableId 
        { 
            get { return this.GetData<int>(DbWebLink.ColumnLinkTableID); } 
            set { this.SetData(DbWebLink.ColumnLinkTableID, value); }
        }
        //---------------
        IDbDataObject IDbLinkObject.LinkedDataObject 
        { 
            // Reading delegates to the database with this record. Setting goes through Attach and
            // so saves immediately.
            get { return Db.GetLinkedObject(this); } 
            set { ((IDbWebLink)this).Attach(value); }
        }
        //---------------
        void IDbWebLink.Attach(IDbDataObject dataObject)
        {
            // SetData marks the record Modified, so the Save below writes both link columns and
            // stamps UpdateDate, unless the record is no longer valid.
            this.SetData(DbWebLink.ColumnLinkID, dataObject.ID);
            // The target's table supplies LinkTableID, which the person triggers compare against
            // DbPerson.Table.LinkTableID.
            this.SetData(DbWebLink.ColumnLinkTableID, dataObject.Table.LinkTableID);
            this.Save();
        }
        //---------------
		int IComparable.CompareTo(object obj)
		{
			var x = obj as IDbWebLink;

			// Orders by the culture-sensitive comparison of the XML strings from
			// DbRecord.ToString. Two links compare equal only when their serialized text matches.
			if (x != null) { return this.ToString().CompareTo(x.ToString()); }
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
				// Any argument that is not an IDbWebLink, null included, ends here.
				throw new ArgumentException(sb.ToString());
			}
        }
#endregion
    }
}
