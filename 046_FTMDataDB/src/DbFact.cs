using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents a fact that can be linked to a <see cref="DbPerson"/>.
    /// </summary>
    public sealed class DbFact : DbRecord, IDbFact
    {
        /// <summary>
        /// The column index of the Id column.
        /// </summary>
        public const int ColumnId = 0;

        /// <summary>
        /// The column index of the LinkID column.
        /// </summary>
        public const int ColumnLinkID = 0 + 1;

        /// <summary>
        /// The column index of the LinkTableID column.
        /// </summary>
        public const int ColumnLinkTableID = 0 + 2;

        /// <summary>
        /// The column index of the FactTypeID column.
        /// </summary>
        public const int ColumnFactTypeID = 0 + 3;

        /// <summary>
        /// The column index of the Private column.
        /// </summary>
        public const int ColumnPrivate = 0 + 4;

        /// <summary>
        /// The column index of the Preferred column.
        /// </summary>
        public const int ColumnPreferred = 0 + 5;

        /// <summary>
        /// The column index of the Date column.
        /// </summary>
        public const int ColumnDate = 0 + 6;

        /// <summary>
        /// The column index of the PlaceID column.
        /// </summary>
        public const int ColumnPlaceID = 0 + 7;

        /// <summary>
        /// The column index of the Text column.
        /// </summary>
        public const int ColumnText = 0 + 8;

        /// <summary>
        /// The column index of the MediaLinkedCounts column.
        /// </summary>
        public const int ColumnMediaLinkedCounts = 0 + 9;
        
        /// <summary>
        /// The column index of the SourceLinkedCounts column.
        /// </summary>
        public const int ColumnSourceLinkedCounts = 0 + 10;

        /// <summary>
        /// The column index of the CreateDate column.
        /// </summary>
        public const int ColumnCreateDate = 0 + 11;

        /// <summary>
        /// The column index of the UpdateDate column.
        /// </summary>
        public const int ColumnUpdateDate = 0 + 12;

        /// <summary>
        /// The column index of the Status column.
        /// </summary>
        public const int ColumnStatus = 0 + 13;

        /// <summary>
        /// The column index of the DateSort1 column.
        /// </summary>
        public const int ColumnDateSort1 = 0 + 14;

        /// <summary>
        /// The column index of the DateSort2 column.
        /// </summary>
        public const int ColumnDateSort2 = 0 + 15;

        /// <summary>
        /// The column index of the DateModifier1 column.
        /// </summary>
        public const int ColumnDateModifier1 = 0 + 16;

        /// <summary>
        /// The column index of the DateModifier2 column.
        /// </summary>
        public const int ColumnDateModifier2 = 0 + 17;

        /// <summary>
        /// The column index of the UID column.
        /// </summary>
        public const int ColumnUID = 0 + 18;
        /// <summary>
        /// The Fact table: its columns are listed in the same order as the Column* constants,
        /// because each constant is the index into this array and into the row's data array. Adding
        /// or moving a column means renumbering the constants and every literal index that other
        /// records use to point at Fact columns.
        /// </summary>
        private static DbTable TableData = new DbTable("Fact", "Facts", new[]
        {
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("FactTypeID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Private", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Preferred", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Date", ColumnType.String, 255, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("PlaceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("Text", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("MediaLinkedCounts", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("SourceLinkedCounts", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("Status", ColumnType.String, 255, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("DateSort1", ColumnType.Int64, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("DateSort2", ColumnType.Int64, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("DateModifier1", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("DateModifier2", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
        });

        /// <summary>
        /// Both are built lazily on first access. The check-then-assign is not locked, so two
        /// threads racing here may each build an array; the arrays hold the same entries.
        /// </summary>
        private static DbLink[] LinkData;
        private static DbTrigger[] _triggers;
        
        /// <summary>
        /// Gets the links for this object.
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                // The array is built on the first read and the same instance is returned after
                // that.
                if (LinkData == null)
                {
                    // Each entry names a record type that refers to a fact and the column in that
                    // type's row that holds the reference. Row entries delete the referring row
                    // when the fact is removed; Cell entries clear only that column. The Person
                    // entries use column indexes of the Person table, so ColumnStatus and
                    // ColumnDateModifier2 are used here only for their numbers 13 and 17, not for
                    // their meaning in this table.
                    LinkData = new[]
                    {
                        new DbLink(DbUtil.MediaLink, 1, LinkRemove.Row), // Media
                        new DbLink(DbUtil.SourceLink, 1, LinkRemove.Row), // Source
                        new DbLink(DbUtil.Note, 1, LinkRemove.Row), // Note
                        new DbLink(DbUtil.Person, 9, LinkRemove.Cell), // DirectlyLinkedMedia
                        new DbLink(DbUtil.Person, ColumnStatus, LinkRemove.Cell), // Status
                        new DbLink(DbUtil.Person, ColumnDateModifier2, LinkRemove.Cell), // IndirectlyLinkedMedia
                        new DbLink(DbUtil.Person, 3, LinkRemove.Cell), // MainFacts
                        new DbLink(DbUtil.Person, 5, LinkRemove.Cell), // PreferredFact
                    };
                }

                return LinkData;
            }
        }
        
        private static DbTrigger[] Triggers
        {
            get
            {
                // This record always throws here, so GetTriggers below always throws as well. Any
                // code path that asks a fact for its triggers will fail.
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }

        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFact"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="id">The row identifier within the database that this <see cref="DbFact"/> has.</param>
        public DbFact(IFtmDatabase db, int id) : base(db,
            new object[] {id, 0, 0, null, false, false, null, null, null, 0, 0, DateTime.Now, DateTime.Now, null})
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFact"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="id">The row identifier within the database that this <see cref="DbFact"/> has.</param>
        /// <param name="factTypeID">The fact type ID for this fact.</param>
        public DbFact(IFtmDatabase db, int id, int factTypeID)
            : base(db,
                new object[] {id, 0, 0, factTypeID, false, false, null, null, null, 0, 0, DateTime.Now, DateTime.Now, null})
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFact"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="node">An XML node with the data.</param>
        public DbFact(IFtmDatabase db, XmlNode node) : base(db, node)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFact"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="data">The initial data items.</param>
        public DbFact(IFtmDatabase db, object[] data) : base(db, data)
        {
        }

        /// <summary>
        /// Gets the <see cref="DbTable"/> defining this type.
        /// </summary>
        public static DbTable Table
        {
            get { return TableData; }
        }

        /// <summary>
        /// Gets the <see cref="DbTable"/> defining this type.
        /// </summary>
        /// <returns>The <see cref="DbTable"/> defining this type.</returns>
        protected override DbTable GetTable()
        {
            return Table;
        }

        /// <summary>
        /// Gets the links defining this type.
        /// </summary>
        /// <returns>The links defining this type.</returns>
        protected override DbLink[] GetLink()
        {
            return Link;
        }

        /// <summary>
        /// Gets or sets the create date.
        /// </summary>
        public override DateTime CreateDate
        {
            // Both dates are stored as they were assigned and converted to UTC on every read. A
            // value created with DateTime.Now, which is Local, comes back shifted by the machine's
            // offset.
            get { return ((DateTime) _data[ColumnCreateDate]).ToUniversalTime(); }
            set
            {
                // Unlike the DbFactType setter, this always marks the record modified, even when
                // the new value equals the stored one.
                _data[ColumnCreateDate] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Gets or sets the date the record was last updated on.
        /// </summary>
        public override DateTime UpdateDate
        {
            get { return ((DateTime) _data[ColumnUpdateDate]).ToUniversalTime(); }
            set
            {
                _data[ColumnUpdateDate] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="data">The initial data items.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbFact(db, data);
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="node">An XML node with the data.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbFact(db, node);
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFact"/> row exists within.</param>
        /// <param name="id">The row identifier within the database that this data object has.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbFact(db, id);
        }

        #region IDbFact Members

        #region Fact Type

        int IDbFact.FactTypeId
        {
            // An unset fact type reads as 0 through GetData<int>.
            get { return GetData<int>(ColumnFactTypeID); }
            set { SetData(ColumnFactTypeID, value); }
        }

        IDbFactType IDbFact.FactType
        {
            get { return Db.GetFactType(GetData<int>(ColumnFactTypeID)); }
            // This stores the fact type's ID in the FactTypeID column, so the getter above can read
            // the column as an int.
            set { SetData(ColumnFactTypeID, value == null ? default(int?) : value.ID); }
        }

        #endregion

        #region Preference

        bool IDbFact.IsPreferred
        {
            get { return GetData<bool>(ColumnPreferred); }
            // The value passed in is ignored. The database call decides which fact becomes
            // preferred, using this fact. Use the internal Preferred property to write the flag
            // directly.
            set { Db.SetFactPreferred(this); }
        }

        internal bool Preferred
        {
            get { return GetData<bool>(ColumnPreferred); }
            set { SetData(ColumnPreferred, value); }
        }

        #endregion

        #region Date

        string IDbFact.Date
        {
            get { return GetData<string>(ColumnDate); }
            set { SetData(ColumnDate, value); }
        }

        /// <summary>
        /// Gets the first date. 
        /// </summary>
        [Obsolete]
        public int Date1
        {
            // Both dates are parsed from the Date string on every read rather than taken from the
            // DateSort columns.
            get { return GetData<string>(ColumnDate).GetDate1(); }
        }

        /// <summary>
        /// Gets the second date. 
        /// </summary>
        [Obsolete]
        internal int Date2
        {
            get { return GetData<string>(ColumnDate).GetDate2(); }
        }

        #endregion

        #region Place

        IDbPlace IDbFact.Place
        {
            // A null place column is read as 0 and passed on as place 0.
            get { return Db.GetPlace(GetData<int?>(ColumnPlaceID) ?? 0); }
            // An empty place is stored as null rather than 0, so the column has no value when no
            // place is set.
            set { SetData(ColumnPlaceID, value == null ? default(int?) : value.ID); }
        }

        int IDbFact.PlaceID
        {
            get { return GetData<int?>(ColumnPlaceID) ?? 0; }
            // Setting 0 clears the column to null; reading null gives 0 back. 0 therefore means
            // "no place" in both directions.
            set { SetData(ColumnPlaceID, value == 0 ? default(int?) : value); }
        }

        #endregion

        #region Text

        string IDbFact.Text
        {
            get { return GetData<string>(ColumnText) ?? string.Empty; }
            // Null text is stored as an empty string, so the getter's null check only covers rows
            // loaded with a null value.
            set { SetData(ColumnText, value ?? string.Empty); }
        }

        #endregion

        #region Private

        bool IDbFact.Private
        {
            get { return GetData<bool>(ColumnPrivate); }
            set { SetData(ColumnPrivate, value); }
        }

        #endregion

        #region Status

        string IDbFact.Status
        {
            get { return GetData<string>(ColumnStatus) ?? string.Empty; }
            // Status also normalises null to an empty string both on write and on read.
            set { SetData(ColumnStatus, value ?? string.Empty); }
        }

        #endregion

        #region Media

        IDbMediaFile IDbFact.CreateMediaFile()
        {
            // -1 is passed as the position argument, and it is passed the same way in
            // AddMediaFile.
            return Db.CreateMediaFile(this, -1);
        }

        bool IDbFact.AddMediaFile(IDbMediaFile mediaFile)
        {
            return Db.AddMediaFile(this, mediaFile, -1);
        }

        void IDbFact.Remove(IDbMediaFile mediaFile)
        {
            Db.Remove(this, mediaFile);
        }

        void IDbFact.Attach(IDbDataObject dataObject)
        {
            // The owner is identified by its row ID plus its table's link table ID. Both must be
            // set before Save, because the pair is what the up-linked counters below read.
            SetData(ColumnLinkID, dataObject.ID);
            SetData(ColumnLinkTableID, dataObject.Table.LinkTableID);
            Save();
        }

        public IList<long> MediaFilesIds(bool includePrivate)
        {
            // This always returns a new empty list and does not look at includePrivate.
            return new List<long>();
        }

        IList<IDbMediaFile> IDbFact.MediaFiles
        {
            get { return Db.GetMediaFiles(this); }
        }

        IDbMediaLink IDbFact.GetMediaLink(int mediaId)
        {
            return Db.GetMediaLink(mediaId, this);
        }

        #endregion

        #region Notes

        IList<IDbNote> IDbFact.Notes
        {
            get { return Db.GetNotes(this); }
        }

        IDbNote IDbFact.CreateNote()
        {
            return Db.CreateNote(this);
        }

        #endregion

        #region Places

        bool IDbFact.AddPlace(IDbPlace place)
        {
            return Db.AddPlace(place, this);
        }

        #region Notes

        bool IDbFact.Remove(IDbNote note)
        {
            return Db.Remove(note);
        }

        #endregion

        #endregion

        #region Sources

        IList<IDbSource> IDbFact.Sources
        {
            get { return Db.GetSources(this); }
        }

        IDbSourceLink IDbFact.GetSourceLink(IDbSource source)
        {
            return Db.GetSourceLink(source, this);
        }

        bool IDbFact.AddSource(IDbSource source)
        {
            return Db.AddSource(this, source);
        }

        IDbSource IDbFact.CreateSource()
        {
            return Db.CreateSource(this);
        }

        bool IDbFact.Remove(IDbSource source)
        {
            return Db.Remove(this, source);
        }

        #endregion

        IList<IDbRelationship> IDbFact.AssociatedRelationships
        {
            get
            {
                IList<IDbRelationship> associatedRelationships = new List<IDbRelationship>();
                // A fact has a single owner, so each of these three lists holds at most one item.
                // The list is empty when the owner is of another type or there is no owner.
                IDbDataObject associatedObject = Db.GetAssociatedObject(this);
                if (associatedObject is IDbRelationship)
                    associatedRelationships.Add((IDbRelationship) associatedObject);

                return associatedRelationships;
            }
        }

        IList<IDbPerson> IDbFact.AssociatedPeople
        {
            get
            {
                IList<IDbPerson> associatedPeople = new List<IDbPerson>();
                IDbDataObject associatedObject = Db.GetAssociatedObject(this);
                if (associatedObject is IDbPerson)
                    associatedPeople.Add((IDbPerson) associatedObject);

                return associatedPeople;
            }
        }

        IList<IDbPlace> IDbFact.AssociatedPlaces
        {
            get
            {
                IList<IDbPlace> associatedPlaces = new List<IDbPlace>();
                IDbDataObject associatedObject = Db.GetAssociatedObject(this);
                if (associatedObject is IDbPlace)
                    associatedPlaces.Add((IDbPlace) associatedObject);

                return associatedPlaces;
            }
        }

        #endregion

        #region IDbSourceCounter members

        IList<IDbSourceCounter> IDbSourceCounter.UpLinkedSourceCounterObjects
        {
            get
            {
                // A fact owned by a person passes its counts up to that person. A fact owned by a
                // relationship passes them up to each partner whose ID is above 0. Any other
                // owner, or a missing relationship, yields an empty list.
                int linkTableId = ((IDbLinkObject) this).TableId;
                int linkId = ((IDbLinkObject) this).LinkId;
                IList<IDbSourceCounter> upLinkedCounterObjects = new List<IDbSourceCounter>();

                if (linkTableId == DbPerson.Table.LinkTableID)
                {
                    // The result is added without a null check, so a person that cannot be found
                    // adds a null entry.
                    upLinkedCounterObjects.Add(Db.GetPerson(linkId));
                }
                else if (linkTableId == DbRelationship.Table.LinkTableID)
                {
                    IDbRelationship relationship = Db.GetRelationship(linkId);
                    if (relationship != null)
                    {
                        if (relationship.Person1ID > 0)
                            upLinkedCounterObjects.Add(Db.GetPerson(relationship.Person1ID));
                        if (relationship.Person2ID > 0)
                            upLinkedCounterObjects.Add(Db.GetPerson(relationship.Person2ID));
                    }
                }

                return upLinkedCounterObjects;
            }
        }

        /// <summary>
        /// Gets or sets the number of direct source counts.
        /// </summary>
        int IDbSourceCounter.SourceCount
        {
            // The low 16 bits hold this count. The setter keeps bits 16 to 30 and replaces the low
            // 16, so a value of 65536 or more wraps. For example, setting 65537 stores 1. The sign
            // bit is always cleared.
            get { return GetData<int>(ColumnSourceLinkedCounts) & 0x0000FFFF; }
            set
            {
                SetData(ColumnSourceLinkedCounts,
                    (GetData<int>(ColumnSourceLinkedCounts) & 0x7FFF0000) | (value & 0x0000FFFF));
                // Unlike the media counters, the source count is saved as soon as it is set.
                Save();
            }
        }

        #endregion

        #region IDbMediaCounter members

        IList<IDbMediaCounter> IDbMediaCounter.UpLinkedMediaCounterObjects
        {
            get
            {
                IList<IDbMediaCounter> upLinkedCounterObjects = new List<IDbMediaCounter>();

                if (GetData<int>(ColumnLinkTableID) == DbPerson.Table.LinkTableID)
                {
                    upLinkedCounterObjects.Add(Db.GetPerson(GetData<int>(ColumnLinkID)));
                }
                else if (GetData<int>(ColumnLinkTableID) == DbRelationship.Table.LinkTableID)
                {
                    IDbRelationship relationship = Db.GetRelationship(GetData<int>(ColumnLinkID));
                    if (relationship != null)
                    {
                        if (relationship.Person1ID > 0)
                            upLinkedCounterObjects.Add(Db.GetPerson(relationship.Person1ID));
                        if (relationship.Person2ID > 0)
                            upLinkedCounterObjects.Add(Db.GetPerson(relationship.Person2ID));
                    }
                }

                return upLinkedCounterObjects;
            }
        }

        /// <summary>
        /// Gets the number of direct media counts.
        /// </summary>
        int IDbMediaCounter.MediaDirectlyLinkedCount
        {
            // Direct and indirect media counts share one int: direct in bits 0 to 15 and indirect
            // in bits 16 to 30. For example, 0x00030005 means 5 direct and 3 indirect, so
            // MediaLinkedCount is 8.
            get { return GetData<int>(ColumnMediaLinkedCounts) & 0x0000FFFF; }
            set
            {
                SetData(ColumnMediaLinkedCounts,
                    (GetData<int>(ColumnMediaLinkedCounts) & 0x7FFF0000) | (value & 0x0000FFFF));
            }
        }

        /// <summary>
        /// Gets the number of indirect media counts.
        /// </summary>
        int IDbMediaCounter.MediaIndirectlyLinkedCount
        {
            // The indirect count is kept to 15 bits, 0 to 32767, so bit 31 stays clear and the
            // shift never yields a negative value.
            get { return (GetData<int>(ColumnMediaLinkedCounts) & 0x7FFF0000) >> 16; }
            set
            {
                // The direct half is kept with 0xFFFF and the new indirect value is masked to 15
                // bits before shifting. Neither media setter saves.
                SetData(ColumnMediaLinkedCounts,
                    (GetData<int>(ColumnMediaLinkedCounts) & 0xFFFF) | ((value & 0x7FFF) << 16));
            }
        }

        /// <summary>
        /// Gets the number of media file links.
        /// </summary>
        int IDbMediaCounter.MediaLinkedCount
        {
            get
            {
                return ((IDbMediaCounter) this).MediaDirectlyLinkedCount +
                       ((IDbMediaCounter) this).MediaIndirectlyLinkedCount;
            }
        }

        /// <summary>
        /// Gets whether this record has linked media.
        /// </summary>
        /// <returns>True or false.</returns>
        bool IDbMediaCounter.HasLinkedMedia
        {
            get { return ((IDbMediaCounter) this).MediaLinkedCount > 0; }
        }

        #endregion

        #region IDbLinkObject Members

        int IDbLinkObject.LinkId
        {
            get { return GetData<int>(ColumnLinkID); }
            set { SetData(ColumnLinkID, value); }
        }

        int IDbLinkObject.TableId
        {
            // Index 2 is ColumnLinkTableID.
            get { return GetData<int>(2); }
            set { SetData(2, value); }
        }

        IDbDataObject IDbLinkObject.LinkedDataObject
        {
            get { return Db.GetLinkedObject(this); }
            set { ((IDbFact) this).Attach(value); }
        }

        #endregion

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            IDbFact fact = obj as IDbFact;
            // Facts are ordered by their ToString text. Any object that is not a fact throws, null
            // included.
            if (fact != null)
                return ToString().CompareTo(fact.ToString());
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Object is not a(n) {0}", GetType().Name);
            throw new ArgumentException(sb.ToString());
        }

        #endregion
    }
}
