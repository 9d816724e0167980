/*
 * Represents one row of the HistoryList table as a DbRecord. The static TableData describes its
 * seven columns. The constructors fill the _data array that DbRecord keeps, and the typed
 * accessors read and write slots of that array by fixed index. HistoryDate doubles as the record's
 * CreateDate. The lazily built Link list ties the type to DbUtil.Note with LinkRemove.Row. The
 * interface setters only mark the record Modified, so changes reach the database after a DbRecord
 * Save, which also stamps UpdateDate.
 */
using System;
using System.Text;
using System.Xml;
//=============================================================================
namespace FTM.Data.DB
{
    public class DbHistoryList : DbRecord, IDbHistoryList, IComparable
    {
       #region Columns

        /// <summary>
        /// Indexes into _data. They follow the order of the columns declared in TableData, so
        /// reordering either one breaks every accessor below.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnObjectID = 1;
        public const int ColumnActionDescription = 2;
        public const int ColumnHistoryDate = 3;
        public const int ColumnObjectType = 4;
        public const int ColumnUpdateDate = 5;
        public const int ColumnUID = 6;
       #endregion
       #region Private Members

        /// <summary>
        /// Shared by every instance through Table and GetTable. DbRecord reads it for XML
        /// conversion, where the node name must match TableName, and for each column's DelayLoad
        /// flag. All columns here are NoDelay, so GetData never goes back to the database for them.
        /// </summary>
        private static DbTable  TableData = new DbTable("HistoryList", "HistoryLists",
                                        new DbColumn("ID",                   ColumnType.Integer,    0, IndexType.DoIndex,    LoadType.NoDelay) { AllowDBNull = false},
                                        new DbColumn("ObjectID",             ColumnType.Integer,    0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("ActionDescription",    ColumnType.String, 1001,  IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("HistoryDate",          ColumnType.DateTime,   0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("ObjectType",           ColumnType.Integer,    0, IndexType.NoIndex,    LoadType.NoDelay),
                                        new DbColumn("UpdateDate",           ColumnType.DateTime,   0, IndexType.DoIndex,    LoadType.NoDelay),
                                        new DbColumn("UID",                  ColumnType.String,     0, IndexType.NoIndex,    LoadType.NoDelay) { AllowDBNull = false});
       #endregion
       #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DbHistoryList(IFtmDatabase db, int id, int objectId, string actionDescription, DateTime date, int objectType)
            : base(db, new object [] { id, objectId, actionDescription, date, objectType, DateTime.Now})
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbHistoryList(IFtmDatabase db, int id)
            : base(db, new object [] { id, 0, string.Empty, DateTime.Now, 0, DateTime.Now})
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbHistoryList(IFtmDatabase db, XmlNode node) : base(db, node)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public DbHistoryList(IFtmDatabase db, object[] data) : base(db, data)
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
                // Built on the first read and reused after that.
                if (LinkData == null)
                { LinkData = new DbLink[]
                              {
                                  new DbLink(DbUtil.Note, 1, LinkRemove.Row)
                              }; }
                return LinkData;
            }
        }

        protected override DbLink[] GetLink()
        {
            return Link;
        }
        #endregion
        #region Public Methods

        public override DateTime CreateDate
        {
            // HistoryDate (slot 3) serves as the creation date. The getter converts to UTC while
            // the setter stores the value as given, so a local time set here reads back as its UTC
            // equivalent.
            get { return ((DateTime) _data[3]).ToUniversalTime(); }
            set { _data[3] = value; Modified = true; }
        }
        public override DateTime UpdateDate
        {
            // Slot 5. DbRecord.Save assigns DateTime.Now here just before writing, so a saved
            // record reports its save time in UTC.
            get { return ((DateTime)_data[5]).ToUniversalTime(); }
            set { _data[5] = value; Modified = true; }
        }
        //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
	    {
	        // Lets code holding only a prototype create rows of this type; each overload forwards
	        // to the matching constructor.
	        return new DbHistoryList(db, data);
	    }
	    //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
	    {
	        return new DbHistoryList(db, node);
	    }
	    //---------------------------------------------------------------------------------
	    public override IDbDataObject NewInstance(IFtmDatabase db, int id)
	    {
	        // Builds a blank row: ObjectID and ObjectType 0, an empty description, and both dates
	        // set to the current local time.
	        return new DbHistoryList(db, id);
	    }
	    #endregion
	    #region Private Methods

	    DateTime IDbHistoryList.HistoryDate
	    {
		    // Goes through CreateDate, so the value comes back in UTC.
		    get { return this.CreateDate; }
	    }
	    //---------------
	    string IDbHistoryList.ActionDescription
	    {
		    // Null becomes an empty string in both directions, so readers never see null.
		    get { return (string)_data[2] ?? string.Empty; }
		    // These setters write _data directly instead of SetData and mark the record
		    // Modified themselves, so a later Save picks up the change.
		    set { _data[2] = value ?? string.Empty; Modified = true; }
	    }

	    int IDbHistoryList.ChangedObjectID
	    {
		    // Unboxes the slot, so it must hold a boxed int; a null there throws.
		    get { return (int)_data[1]; }
		    set { _data[1] = value; Modified = true; }
	    }

        int IDbHistoryList.ChangedObjectType
        {
            get { return (int)_data[4]; }
            set { _data[4] = value; Modified = true; }
        }
        //---------------
		int IComparable.CompareTo(object obj)
		{
			var x = obj as IDbHistoryList;

			// Orders by the string that DbRecord.ToString builds from the row's XML, using the
			// culture-sensitive string.CompareTo. Two rows compare equal only when their
			// serialized text matches.
			if (x != null) { return this.ToString().CompareTo(x.ToString()); }
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Object is not a(n) {0}", this.GetType().Name);
				// Any argument that is not an IDbHistoryList, null included, ends here.
				throw new ArgumentException(sb.ToString());
			}
        }
#endregion
    }
}
