namespace FTM.Data.DB
{
	using System;
	using System.Text;
	using System.Xml;

	/// <summary>Provides DataObject implementation for the Note record object.</summary>
	public sealed class DbNote : DbRecord, IDbNote, IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
	{
		#region Members

		/// <summary>Column location of the ID column.</summary>
		public const int ColumnId = 0;

		/// <summary>Column location of the LinkID column.</summary>
		public const int ColumnLinkID = 1;

		/// <summary>Column location of the LinkTableID column.</summary>
		public const int ColumnLinkTableID = 2;

		/// <summary>Column location of the Category column.</summary>
		public const int ColumnCategory = 3;

		/// <summary>Column location of the CreateDate column.</summary>
		public const int ColumnCreateDate = 4;

		/// <summary>Column location of the ModifyDate column.</summary>
		public const int ColumnUpdateDate = 5;

		/// <summary>Column location of the Private column.</summary>
		public const int ColumnPrivate = 6;

		/// <summary>Column location of the NoteText column.</summary>
		public const int ColumnNoteText = 7;

		/// <summary>Column location of the UID column.</summary>
		public const int ColumnUID = 8;

		#endregion Members

		#region Static

		private static DbTrigger[] _triggers;
		/// <summary>
		/// The column order here must match the Column constants above, since every accessor
		/// indexes _data by those numbers. Moving a column means renumbering its constant and every
		/// trigger that names it. The String length on Category is 1001. ID and UID are the only
		/// columns declared as not allowing DB nulls.
		/// </summary>
		private static DbTable TableData = new DbTable(
			"Note",
			"Notes",
			new DbColumn[]
			{
				new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
				new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("Category", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("ModifyDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
				new DbColumn("Private", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("NoteText", ColumnType.BlobString, 0, IndexType.NoIndex, LoadType.NoDelay),
				new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
			});
		/// <summary>
		/// Notes declare no static links of their own. Their single link is carried in LinkID and
		/// LinkTableID and resolved at run time.
		/// </summary>
		private static DbLink[] LinkData = new DbLink[0];
		private static DbTrigger[] Triggers
		{
			get
			{
				// The trigger array is built on first access and then reused for every note,
				// because the same static property backs GetTriggers for all instances.
				if (_triggers == null)
					_triggers = new DbTrigger[]
                    {
                        // Propagate note changes to the update date of the linked person
                        new DbTrigger // Person Update Old
                        {
                            // Each linked table gets three triggers. Update Old refreshes the
                            // record the note was linked to before the change. Update New
                            // refreshes the record it is linked to afterwards. Delete refreshes
                            // the record that loses the note. With both update triggers, moving a
                            // note from person 5 to person 9 touches both people, not just one.
                            DataObject = DbUtil.Person,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbPerson.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    // The Transform ignores both arguments and returns the local
                                    // current time, so the source column does not affect the value
                                    // written. The destination index 24 is the person table's
                                    // column that receives it. It must follow that table's layout
                                    // if its columns move.
                                    SourceColumn = 1,
                                    DestinationColumn = 24,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Person Update New
                        {
                            DataObject = DbUtil.Person,
                            Condition = c => (int)c.New[ColumnLinkTableID] == DbPerson.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 24,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Person Delete
                        {
                            DataObject = DbUtil.Person,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbPerson.Table.LinkTableID,
                            Operation = TriggerOperation.Delete,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 24,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        // Propagate note changes to the update date of the linked relationship
                        new DbTrigger // Relationship Update Old
                        {
                            DataObject = DbUtil.Relationship,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbRelationship.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    // The relationship, source and media file triggers all write
                                    // to column 10 of their own table. The person triggers use 24
                                    // and the fact triggers use 12. Each index belongs to its own
                                    // table's layout, so they cannot be shared.
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Relationship Update New
                        {
                            DataObject = DbUtil.Relationship,
                            Condition = c => (int)c.New[ColumnLinkTableID] == DbRelationship.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Relationship Delete
                        {
                            DataObject = DbUtil.Relationship,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbRelationship.Table.LinkTableID,
                            Operation = TriggerOperation.Delete,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        // Propagate note changes to the update date of the linked source
                        new DbTrigger // Source Update Old
                        {
                            DataObject = DbUtil.Source,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbSource.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Source Update New
                        {
                            DataObject = DbUtil.Source,
                            Condition = c => (int)c.New[ColumnLinkTableID] == DbSource.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Source Delete
                        {
                            DataObject = DbUtil.Source,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbSource.Table.LinkTableID,
                            Operation = TriggerOperation.Delete,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        // Propagate note changes to the update date of the linked media file
                        new DbTrigger // MediaFile Update Old
                        {
                            DataObject = DbUtil.MediaFile,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbMediaFile.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // MediaFile Update New
                        {
                            DataObject = DbUtil.MediaFile,
                            Condition = c => (int)c.New[ColumnLinkTableID] == DbMediaFile.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // MediaFile Delete
                        {
                            DataObject = DbUtil.MediaFile,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbMediaFile.Table.LinkTableID,
                            Operation = TriggerOperation.Delete,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 10,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        // Propagate note changes to the update date of the linked fact
                        new DbTrigger // Fact Update Old
                        {
                            DataObject = DbUtil.Fact,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbFact.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    // The fact triggers write to column 12 of the fact record.
                                    // Like the other destinations, this index is tied to that
                                    // table's column order.
                                    SourceColumn = 1,
                                    DestinationColumn = 12,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Fact Update New
                        {
                            DataObject = DbUtil.Fact,
                            Condition = c => (int)c.New[ColumnLinkTableID] == DbFact.Table.LinkTableID,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 12,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger // Fact Delete
                        {
                            DataObject = DbUtil.Fact,
                            Condition = c => (int)c.Old[ColumnLinkTableID] == DbFact.Table.LinkTableID,
                            Operation = TriggerOperation.Delete,
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    Tuple.Create(0, ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 1,
                                    DestinationColumn = 12,
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                    };
				// Five linked tables with three triggers each give fifteen entries. Adding a new
				// linkable table needs all three kinds, or some link changes will leave its date
				// stale.
				return _triggers;
			}
		}
		#endregion Static
		#region Construction
		/// <summary>
		/// Returns the shared static trigger array, which is built once on first use.
		/// </summary>
		protected override DbTrigger[] GetTriggers()
		{
			return Triggers;
		}

		/// <summary>Constructor.</summary>
		public DbNote(IFtmDatabase db, int id, int linkID, int linkTableID, DateTime createDate,
			DateTime modifyDate) :
			base(db, new object[] { id, linkID, linkTableID, string.Empty, createDate, modifyDate, false,
				string.Empty })
		{ }

		/// <summary>Retrieve the data object from an XML document node.</summary>
		public DbNote(IFtmDatabase db, XmlNode node) :
			base(db, node)
		{ }

		/// <summary>Retrieve the data object from an array of data elements.</summary>
		public DbNote(IFtmDatabase db, object[] data) :
			base(db, data)
		{ }

		#endregion Construction
		#region IDbDataObject

		/// <summary>Gets database table information.</summary>
		public static DbTable Table
		{
			// The table definition is static and shared by every note instance and by the
			// instance-level GetTable.
			get { return TableData; }
		}

		/// <summary>Gets the table referenced by this instance.</summary>
		protected override DbTable GetTable()
		{
			return Table;
		}

		/// <summary>
		///     ID linkage information. A default value indicates that the object is not linked to  another database object.
		/// </summary>
		public static DbLink[] Link
		{
			// This is always the empty array declared above.
			get { return LinkData; }
		}

		/// <summary>Gets the database link table defintion.</summary>
		protected override DbLink[] GetLink()
		{
			return Link;
		}

		#endregion IDbDataObject

		/// <summary>
		/// Gets the date the object was created. "CreateDate" is a common application defined
		/// built in column. This particular field represents the date and time a newly created
		/// object was first stored to the database.
		/// </summary>
		/// <value>The date and time the object was created.</value>
		public override DateTime CreateDate
		{
			// The stored value is returned as UTC. DateTime.Now has Local kind and is converted by
			// its offset. A value with Unspecified kind is also treated as local by
			// ToUniversalTime.
			get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); }
			// The setter stores the value unchanged, so reading it back can give a different Kind
			// and clock time than was assigned.
			set { _data[ColumnCreateDate] = value; Modified = true; }
		}

		/// <summary>
		/// Gets the date the object was last updated. "UpdateDate" is a common application
		/// defined built in column. This particular field represents the date and time an object
		/// was last modified. NOTE: this field is used for maintaining current data when accessing
		/// data over the internet for synchronizing FTM databases.
		/// </summary>
		/// <value>The date and time the object was last updated.</value>
		public override DateTime UpdateDate
		{
			// The same UTC conversion applies here as in CreateDate. Callers that compare it with
			// DateTime.Now must convert one side first.
			get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
			set { _data[ColumnUpdateDate] = value; Modified = true; }
		}

		/// <summary>Creates a new instance of a data object from an array of data elements.</summary>
		/// <param name="db">Reference to a FamilyTreeMaker database instance.</param>
		/// <param name="data">A data object values to initialize this new instance with.</param>
		/// <returns>Returns a new instance of an IDbDataObject implementing object.</returns>
		public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
		{
			// This wraps the given array without adding defaults, so it must have one element per
			// column in table order.
			return new DbNote(db, data);
		}

		/// <summary>
		/// Creates a new instance of a data object from an xml document node containing object
		/// elements.
		/// </summary>
		/// <param name="db">Reference to a FamilyTreeMaker database instance.</param>
		/// <param name="node">
		/// An xml document node that may be used to intialize the new instance with.
		/// </param>
		/// <returns>Returns a new instance of an IDbDataObject implementing object.</returns>
		public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
		{
			// Column values are read from the XML node by the base class.
			return new DbNote(db, node);
		}

		/// <summary>
		/// Creates a new instance of a data object. API users must call this method to create new
		/// valid database records.
		/// </summary>
		/// <param name="db">Reference to a FamilyTreeMaker database instance.</param>
		/// <param name="id">
		/// A unique FamilyTreeMaker database ID. This value is a cross reference to other objects
		/// and its more than just a list index or other simple numbering scheme.
		/// </param>
		/// <returns>Returns a new instance of an IDbDataObject implementing object.</returns>
		public override IDbDataObject NewInstance(IFtmDatabase db, int id)
		{
			// LinkID and LinkTableID start at 0, so a new note is linked to nothing until Attach
			// or the link properties set real values. Category starts empty and Private starts
			// false.
			return new DbNote(db, id, 0, 0, DateTime.Now, DateTime.Now);
		}

		#region IDbLinkObject implementations

		/// <summary>
		/// Gets or sets the value in this object's LinkID column. This method is part of the
		/// IDbLinkObject interface implementation which links an instance to a record in another
		/// table.
		/// </summary>
		/// <param name="value">A link ID column value to set this object's linked ID.</param>
		/// <returns>Returns this object's linked ID.</returns>
		int IDbLinkObject.LinkId
		{
			// The unboxing cast expects a boxed int in this column, and a null here throws.
			get { return (int)_data[ColumnLinkID]; }
			// Setting only LinkId does not save. It can leave the pair pointing at a mismatched
			// table until TableId is also set and the note is saved.
			set { _data[ColumnLinkID] = value; Modified = true; }
		}

		/// <summary>
		/// Gets or sets the value in thie object's LinkTableID column. This method is part of the
		/// IDbLinkObject interface implementation which links an instance to a record in another
		/// table.
		/// </summary>
		/// <param name="value">A link table ID column value to set this object's linked ID.</param>
		/// <returns>Returns this object's linked ID.</returns>
		int IDbLinkObject.TableId
		{
			// Together with LinkId, this value picks which trigger set fires. A LinkTableID that
			// matches none of the five tables refreshes no other record.
			get { return (int)_data[ColumnLinkTableID]; }
			set { _data[ColumnLinkTableID] = value; Modified = true; }
		}

		/// <summary>
		/// Gets or sets the dbProfile object, which is this object's linked data object. This method
		/// is part of the IDbLinkObject interface implementation which links an instance to a record
		/// in another table.
		/// </summary>
		/// <param name="value">A data object to link with this note object.</param>
		/// <returns>Returns the data object this one is linked with.</returns>
		IDbDataObject IDbLinkObject.LinkedDataObject
		{
			get
			{
				// The linked record is looked up through the database each time it is read, and it
				// is never cached on the note.
				return Db.GetLinkedObject(this);
			}
			// Assigning LinkedDataObject is the same as calling Attach. A plain property set
			// therefore writes the note to the database at once.
			set
			{
				((IDbNote)this).Attach(value);
			}
		}
		#endregion IDbLinkObject implementations

		#region IDbNote implementation

		/// <summary>Gets or sets Note category.</summary>
		string IDbNote.Category
		{
			// A null category reads as an empty string, so callers never see null.
			get { return (string)_data[ColumnCategory] ?? string.Empty; }
			// Null is stored as an empty string, so the column never holds null after a set
			// through this property.
			set { _data[ColumnCategory] = value ?? string.Empty; Modified = true; }
		}

		/// <summary>Gets or sets privacy state of a note.</summary>
		bool IDbNote.Private
		{
			// The unboxing cast expects a stored bool, and a null or DBNull value here throws.
			get { return (bool)_data[ColumnPrivate]; }
			set { _data[ColumnPrivate] = value; Modified = true; }
		}

		/// <summary>Gets or sets text of the note.</summary>
		string IDbNote.Text
		{
			// A missing note text reads as an empty string.
			get { return GetData<string>(ColumnNoteText) ?? string.Empty; }
			// This goes through SetData rather than writing _data directly, unlike the other
			// setters in this class.
			set { SetData(ColumnNoteText, value ?? string.Empty); }
		}

		/// <summary>Attaches the note to another object.</summary>
		/// <param name="dataObject">The target data object to attach this note to.</param>
		void IDbNote.Attach(IDbDataObject dataObject)
		{
			// Both link columns are set before Save, so the new LinkID and LinkTableID reach the
			// database together. The "Update New" triggers can then find the new owner. A null
			// dataObject throws here, before the note is changed.
			_data[ColumnLinkID] = dataObject.ID;
			_data[ColumnLinkTableID] = dataObject.Table.LinkTableID;
			Modified = true;

			// Immediate save is required to preserve linkage.
			Save();
		}

		#endregion IDbNote implementation

		#region IComparable implementation

		/// <summary>Compare this instance with another object.</summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>
		/// Less than zero if this instance sorts before a specified object, zero if this instance
		/// is equal to the specified object, and greater than zero if this instance sorts after
		/// the specified object.
		/// </returns>
		int IComparable.CompareTo(object obj)
		{
			// Anything that is not an IDbNote becomes null here. That includes a null argument,
			// which ends in the ArgumentException below rather than a sort order.
			var target = obj as IDbNote;
			if (target != null)
				return ToString().CompareTo(target.ToString());

			var argMsg = new StringBuilder();
			argMsg.AppendFormat("Object is not a(n) {0}", GetType().Name);

			// The message names this class, so a mixed list fails with the element type that
			// rejected the comparison.
			throw new ArgumentException(argMsg.ToString());
		}
		#endregion IComparable implementation
	}
}
