/*
 * Maps one row of the "Person" table onto IDbPerson, IDbMediaCounter, IDbSourceCounter and
 * IComparable. The row is an object array indexed by the Column constants, and most members read
 * or write one slot and then set Modified. Besides the person's own fields, the row keeps copies
 * of the preferred name, sex, birth, death and marriage facts (date, place name, place ID, fact
 * ID), so readers can skip fact lookups; the SetPreferred helpers refresh those copies and save at
 * once. Lists of facts, relationships, notes, tasks, media and web links are fetched through Db.
 * When the database is privatized and IsLiving reports the person alive, fact and vital-data
 * getters hide everything except name and sex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TaldaTor.Shared;

namespace FTM.Data.DB
{
    public class DbPerson : DbRecord, IDbPerson, IComparable
    {
        #region TABLE DEFINITION
        #region COLUMN POSITION CONST
        /// <summary>
        /// Positions in the row's object array. They must match the order of the DbColumn list in
        /// TableData, so adding a column in the middle means renumbering every later constant and
        /// the list together.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnGUID = 1;
        public const int ColumnPrivate = 2;
        public const int ColumnNameFactID = 3;
        public const int ColumnSex = 4;
        public const int ColumnSexFactID = 5;
        public const int ColumnBirthDate = 6;
        public const int ColumnBirthPlace = 7;
        public const int ColumnBirthPlaceID = 8;
        public const int ColumnBirthFactID = 9;
        public const int ColumnDeathDate = 10;
        public const int ColumnDeathPlace = 11;
        public const int ColumnDeathPlaceID = 12;
        public const int ColumnDeathFactID = 13;
        public const int ColumnMarriageDate = 14;
        public const int ColumnMarriagePlace = 15;
        public const int ColumnMarriagePlaceID = 16;
        public const int ColumnMarriageFactID = 17;
        public const int ColumnPreferredRelID = 18;
        public const int ColumnPreferredMediaFileID = 19;
        public const int ColumnMediaLinkedCounts = 20;
        public const int ColumnLinkedCounts = 21;
        public const int ColumnSequence = 22;
        public const int ColumnCreateDate = 23;
        public const int ColumnUpdateDate = 24;
        public const int ColumnTitle = 25;
        public const int ColumnGivenName = 26;
        public const int ColumnFamilyName = 27;
        public const int ColumnNameSuffix = 28;
        public const int ColumnFullName = 29;
        public const int ColumnFullNameReversed = 30;
        public const int ColumnBirthDateSort1 = 31;
        public const int ColumnBirthDateSort2 = 32;
        public const int ColumnBirthDateModifier1 = 33;
        public const int ColumnBirthDateModifier2 = 34;
        public const int ColumnBirthDateYear = 35;
        public const int ColumnDeathDateSort1 = 36;
        public const int ColumnDeathDateSort2 = 37;
        public const int ColumnDeathDateModifier1 = 38;
        public const int ColumnDeathDateModifier2 = 39;
        public const int ColumnDeathDateYear = 40;
        public const int ColumnMarriageDateSort1 = 41;
        public const int ColumnMarriageDateSort2 = 42;
        public const int ColumnMarriageDateModifier1 = 43;
        public const int ColumnMarriageDateModifier2 = 44;
        public const int ColumnMarriageDateYear = 45;
        public const int ColumnUID = 46;
        public const int ColumnPreferredMediaFileCrop = 47;
        #endregion

        /// <summary>
        /// Schema of table "Person" with 48 columns, listed in the same order as the Column
        /// constants. Only ID and UID refuse nulls. Date strings allow 255 characters and place
        /// strings 1001, while the later name strings and UID give a length of 0.
        /// </summary>
        private static DbTable TableData = new DbTable("Person", "People", new DbColumn[] {
                new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("PersonGUID", ColumnType.Guid, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Private", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("NameFactID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("Sex", ColumnType.String, 10, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("SexFactID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDate", ColumnType.String, 255, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("BirthPlace", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("BirthPlaceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthFactID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathDate", ColumnType.String, 255, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("DeathPlace", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("DeathPlaceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathFactID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDate", ColumnType.String, 255, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("MarriagePlace", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("MarriagePlaceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageFactID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("PreferredRelID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("PreferredMediaFileID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MediaLinkedCounts", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("LinkedCounts", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Sequence", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("Title", ColumnType.String, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("GivenName", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("FamilyName", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("NameSuffix", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("FullName", ColumnType.String, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("FullNameReversed", ColumnType.String, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDateSort1", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDateSort2", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDateModifier1", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDateModifier2", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("BirthDateYear", ColumnType.Int64, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("DeathDateSort1", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathDateSort2", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathDateModifier1", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathDateModifier2", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("DeathDateYear", ColumnType.Int64, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDateSort1", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDateSort2", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDateModifier1", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDateModifier2", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("MarriageDateYear", ColumnType.Int64, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("PreferredMediaFileCrop", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) });

        /// <summary>
        /// Cache for Link. It stays null until the first read builds the array.
        /// </summary>
        private static DbLink[] LinkData;
        public static DbLink[] Link
        {
            get
            {
                // The array is built on the first read and the same instance is returned
                // afterwards, so callers share it and must not change its entries.
                if (LinkData == null)
                {
                    // Relationship is listed twice, once for its column 1 and once for its column
                    // 2, and is the only table with LinkRemove.Cell; every other table uses
                    // LinkRemove.Row.
                    LinkData = new DbLink[] {
                        new DbLink(DbUtil.Task, 1, LinkRemove.Row),
                        new DbLink(DbUtil.ChildRelationship, 1, LinkRemove.Row),
                        new DbLink(DbUtil.Fact, 1, LinkRemove.Row),
                        new DbLink(DbUtil.MediaLink, 1, LinkRemove.Row),
                        new DbLink(DbUtil.Note, 1, LinkRemove.Row),
                        new DbLink(DbUtil.Relationship, 1, LinkRemove.Cell),
                        new DbLink(DbUtil.Relationship, 2, LinkRemove.Cell),
                        new DbLink(DbUtil.TagLink, 2, LinkRemove.Row),
                        new DbLink(DbUtil.WebLink, 1, LinkRemove.Row)
                        };
                }
                return LinkData;
            }
        }


        #endregion TABLE DEFINITION

        #region TRIGGER DEFINITION
        /// <summary>
        /// Cache for Triggers, filled on first use in the same way as LinkData.
        /// </summary>
        private static DbTrigger[] _triggers;
        private static DbTrigger[] Triggers
        {
            get
            {
                if(_triggers == null)
                {
                    // Two update triggers on media link rows, both guarded by a change in
                    // PreferredMediaFileID. The first filter matches by the Old preferred ID and
                    // the second by the New one, so both the link that stops being preferred and
                    // the link that becomes preferred are touched. Each writes into column 7 of
                    // the matched rows.
                    _triggers = new DbTrigger[] {
                    new DbTrigger() {
                        DataObject = DbUtil.MediaLink,
                        Operation = TriggerOperation.Update,
                        Condition = (DbTriggerContext c)=>!Equals(c.New[ColumnPreferredMediaFileID], c.Old[ColumnPreferredMediaFileID]),
                        Filter = new TriggerFilter()
                        {
                            Criteria = new Tuple<int,int, TriggerDataOption>[] {
                                new Tuple<int,int, TriggerDataOption>(2,Table.LinkTableID,TriggerDataOption.Literal),
                                new Tuple<int, int, TriggerDataOption>(1,ColumnId,TriggerDataOption.Current),
                                new Tuple<int, int, TriggerDataOption>(3,ColumnPreferredMediaFileID,TriggerDataOption.Old) }},
                        Behaviors = new TriggerBehavior[]{
                            new TriggerBehavior() {SourceColumn=ColumnPreferredMediaFileID,DestinationColumn=7,
                                Transform = (DbTriggerContext c,object d)=>
                                {
                                    // The incoming value d is ignored; the destination always
                                    // receives the local time at which the trigger runs.
                                    return DateTime.Now;
                                }}}
                            },
                        new DbTrigger() {
                                DataObject = DbUtil.MediaLink,
                                Operation = TriggerOperation.Update,
                                Condition = (DbTriggerContext c)=>!Equals(c.New[ColumnPreferredMediaFileID], c.Old[ColumnPreferredMediaFileID]),
                                Filter = new TriggerFilter()
                                {
                                    Criteria = new Tuple<int,int, TriggerDataOption>[] {
                                        new Tuple<int,int, TriggerDataOption>(2,Table.LinkTableID,TriggerDataOption.Literal),
                                        new Tuple<int, int, TriggerDataOption>(1,ColumnId,TriggerDataOption.Current),
                                        new Tuple<int, int, TriggerDataOption>(3,ColumnPreferredMediaFileID,TriggerDataOption.New) }},
                                Behaviors = new TriggerBehavior[]{
                                    new TriggerBehavior() {SourceColumn=ColumnPreferredMediaFileID,DestinationColumn=7,
                                        Transform = (DbTriggerContext c,object d)=>
                                        {
                                            // The same time stamp as the first trigger, applied to
                                            // the row matched by the New preferred media file ID.
                                            return DateTime.Now;
                                        }}}
                            } };
                }
                return _triggers;
            }
        }

        /// <summary>
        /// Hands the shared static trigger array to the base record. Every person instance
        /// therefore reports the same trigger objects.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
 	         return Triggers;
        }
        #endregion TRIGGER DEFINITION

        #region CTORS / NewInstance 
        /// <summary>
        /// Constructor for new record
        /// </summary>
        public DbPerson(IFtmDatabase db, int id) : base(db, new object[] { id, Guid.NewGuid(), false, null, Convert.ToString(2), null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, 0, 0, DateTime.Now, DateTime.Now })
        {
        }
        /// <summary>
        /// The 25 values fill columns 0 to 24, from ID to UpdateDate. Sex is set to "2", and the
        /// media counts, link counts and sequence start at 0.
        /// </summary>
        public DbPerson(IFtmDatabase db, int id, Guid guid) : base(db, new object[] { id, guid, false, null, Convert.ToString(2), null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, 0, 0, DateTime.Now, DateTime.Now })
        {
        }
        /// <summary>
        /// Constructor for import record
        /// </summary>
        public DbPerson(IFtmDatabase db, XmlNode node) : base(db, node) { }

        /// <summary>
        /// Constructor for existing data
        /// </summary>
        public DbPerson(IFtmDatabase db, object[] data) : base(db, data) { }

        /// <summary>
        /// Static access to the schema, so code can read column definitions without creating a
        /// person.
        /// </summary>
        public static DbTable Table => TableData;
        protected override DbTable GetTable()
        {
            return Table;
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }
        /// <summary>
        /// The getter converts the stored value with ToUniversalTime. The constructors store
        /// DateTime.Now, which is local, so reads return UTC. The setter stores its argument
        /// unconverted.
        /// </summary>
        public override DateTime CreateDate
        {
            get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); }
            set { _data[ColumnCreateDate] = value; Modified = true; }
        }

        /// <summary>
        /// Same conversion as CreateDate: local values read back as UTC, and the setter stores its
        /// argument as given.
        /// </summary>
        public override DateTime UpdateDate
        {
            get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
            set { _data[ColumnUpdateDate] = value; Modified = true; }
        }

        /// <summary>
        /// Factory overrides that let base code build rows of this type without naming the class.
        /// The data variant wraps an existing row, and the node variant builds a row from XML.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbPerson(db, data);
        }

        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbPerson(db, node);
        }

        /// <summary>
        /// Goes through the constructor that creates a new GUID and the default 25-value row.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbPerson(db, id);
        }
        #endregion

        #region IDbPerson Members

        /// <summary>
        /// The GUID can be read only through the interface. The public class member below can only
        /// set it.
        /// </summary>
        Guid IDbPerson.Guid
        {
            get { return (Guid)_data[ColumnGUID]; }
        }

        public Guid Guid
        {
            set { _data[ColumnGUID] = value; Modified = true; }
        }
        /// <summary>
        /// Flag kept in the row. It is separate from hidePrivateData, which depends on
        /// privatization and on IsLiving.
        /// </summary>
        bool IDbPerson.Private
        {
            get { return (bool)_data[ColumnPrivate]; }
            set { _data[ColumnPrivate] = value; Modified = true; }
        }

        /// <summary>
        /// keeps only the Name and Sex facts.
        /// </summary>
        private IList<IDbFact> FilterPrivateData(IList<IDbFact> data)
        {
            // FindAll returns a fresh list, so the caller's list is never altered. A null data
            // argument throws from the List constructor.
            var r = new List<IDbFact>(data).FindAll(dbFact => (dbFact.FactTypeId == (int)FactType.Name || dbFact.FactTypeId == (int)FactType.Sex));
            return r;
        }
        /// <summary>
        /// All facts for this person come from Db. Under privatization of a living person, only
        /// Name and Sex facts are returned.
        /// </summary>
        IList<IDbFact> IDbPerson.Facts
        {
            get
            {
                // The cast picks the GetFacts overload that takes a single IDbDataObject.
                var d = this.Db.GetFacts((IDbDataObject)this);
                if (this.hidePrivateData)
                    return FilterPrivateData(d);
                return d;
            }
        }

        /// <summary>
        /// Db decides which facts are preferred. The privacy filter is the same one used by Facts.
        /// </summary>
        IList<IDbFact> IDbPerson.PreferredFacts
        {
            get
            {
                var d = this.Db.GetPreferredFacts(this);
                if (this.hidePrivateData)
                    return FilterPrivateData(d);
                return d;
            }
        }

        IList<IDbRelationship> IDbPerson.Relationships
        {
            get { return this.Db.GetRelationships(this); }
        }

        IList<IDbTask> IDbPerson.Tasks
        {
            get { return this.Db.GetTasks(this); }
        }

        IList<IDbNote> IDbPerson.Notes
        {
            get { return this.Db.GetNotes(this); }
        }

        /// <summary>
        /// A null column is read as 0 and passed to GetRelationship(0), so the result for "no
        /// preferred relationship" depends on how Db treats ID 0.
        /// </summary>
        IDbRelationship IDbPerson.PreferredRelationship
        {
            get
            {
                return Db.GetRelationship((int)(_data[ColumnPreferredRelID] ?? 0));
            }
            set
            {
                // Null clears the slot, so the getter will later read it as 0.
                _data[ColumnPreferredRelID] = value == null ? null : (object)value.ID;

                // Keeps the marriage copy columns in step with the chosen relationship's preferred
                // marriage fact. SetPreferredMarriageFact saves the row, and that save already
                // includes the new relationship ID.
                if (value != null)
                    this.SetPreferredMarriageFact(value.GetFactPreferred((int)FactType.Marriage));
                else
                    this.SetPreferredMarriageFact(null);

                // Marks the row dirty again after the helper's save.
                Modified = true;
            }
        }
        /// <summary>
        /// The integer form of PreferredRelationship, with 0 meaning none in both directions.
        /// </summary>
        int IDbPerson.PreferredRelationshipId
        {
            get
            {
                return (int)(_data[ColumnPreferredRelID] ?? 0);
            }
            set
            {
                // Stores 0 as null, so reading back through the getter gives 0 again.
                _data[ColumnPreferredRelID] = value == 0 ? null : (object)value;

                if (value != 0)
                {
                    // A non-zero ID is looked up before its preferred marriage fact is read. The
                    // code assumes the lookup finds a relationship.
                    var relationship = Db.GetRelationship(value);
                    this.SetPreferredMarriageFact(relationship.GetFactPreferred((int)FactType.Marriage));
                }
                else
                    this.SetPreferredMarriageFact(null);

                Modified = true;
            }
        }

        /// <summary>
        /// Unlike the PreferredRelationship setter, the caller supplies the marriage fact instead
        /// of having it looked up. A null relationship clears the marriage columns whatever
        /// marriageFact holds.
        /// </summary>
        void IDbPerson.SetPreferredRelationship(IDbRelationship relationship, IDbFact marriageFact)
        {
            _data[ColumnPreferredRelID] = relationship == null?null:(object)relationship.ID;

            if (relationship != null)
                this.SetPreferredMarriageFact(marriageFact);
            else
                this.SetPreferredMarriageFact(null);

            Modified = true;
        }
        /// <summary>
        /// Nothing is stored in this row for the preferred child relationship; both get and set go
        /// through Db.
        /// </summary>
        IDbChildRelationship IDbPerson.PreferredChildRelationship
        {
            get
            {
                return this.Db.GetPreferredChildRelationship(this);
            }
            set
            {
                this.Db.SetPreferredChildRelationship(this, value);
            }
        }
        /// <summary>
        /// Returns 0 when Db reports no preferred child relationship.
        /// </summary>
        int IDbPerson.PreferredChildRelationshipId
        {
            get
            {
                var childRelationship = this.Db.GetPreferredChildRelationship(this);
                if (childRelationship != null)
                    return childRelationship.ID;
                return 0;
            }
            set
            {
                // The ID is resolved through Db first, and the result, which may be null for an
                // unknown ID, is passed on unchanged.
                var childRelationship = this.Db.GetChildRelationship(value);
                this.Db.SetPreferredChildRelationship(this, childRelationship);
            }
        }

#region "obsolete"
        /// <summary>
        /// Always throws here. Because it is virtual, a subclass can override it; otherwise
        /// SetFactPreferred and ClearFactPreferred throw for Name facts.
        /// </summary>
        protected virtual void SetPreferredNameFact(IDbFact fact)
        {
            throw new NotSupportedException("Mustn't be called by old implementation");
        }
        /// <summary>
        /// Copies the fact's date, year, place name, place ID and fact ID into the birth columns. A
        /// null fact clears them and then saves immediately.
        /// </summary>
        private void SetPreferredBirthFact(IDbFact fact)
        {
            if (fact != null)
            {
                _data[ColumnBirthDate] = fact.Date;
                // When Year cannot get a year from the date string, SDNDate.MaxYear is stored, the
                // same value a cleared birth gets.
                _data[ColumnBirthDateYear] = (long)(NextDB.Managers.NextDbQueries.Year(fact.Date) ?? SDNDate.MaxYear);
                var p = fact.Place;
                if (p != null)
                {
                    _data[ColumnBirthPlace] = p.Name;
                    _data[ColumnBirthPlaceID] = p.ID;
                }
                else
                {
                    _data[ColumnBirthPlace] = null;
                    _data[ColumnBirthPlaceID] = null;
                }
                _data[ColumnBirthFactID] = fact.ID;
            }
            else
            {
                _data[ColumnBirthDate] = null;
                // A cleared birth keeps MaxYear in the year column rather than null.
                _data[ColumnBirthDateYear] = (long)SDNDate.MaxYear;
                _data[ColumnBirthPlace] = null;
                _data[ColumnBirthPlaceID] = null;
                _data[ColumnBirthFactID] = null;
            }
            Modified = true;
            // Saves right away, so each SetPreferred helper writes the row on its own and does not
            // wait for the caller.
            Save();
        }
        /// <summary>
        /// Same pattern as the birth helper, but no year column is written, so DeathDateYear is
        /// left as it was.
        /// </summary>
        private void SetPreferredDeathFact(IDbFact fact)
        {
            if (fact != null)
            {
                _data[ColumnDeathDate] = fact.Date;
                var p = fact.Place;
                if (p != null)
                {
                    _data[ColumnDeathPlace] = p.Name;
                    _data[ColumnDeathPlaceID] = p.ID;
                }
                else
                {
                    _data[ColumnDeathPlace] = null;
                    _data[ColumnDeathPlaceID] = null;
                }
                _data[ColumnDeathFactID] = fact.ID;
            }
            else
            {
                _data[ColumnDeathDate] = null;
                _data[ColumnDeathPlace] = null;
                _data[ColumnDeathPlaceID] = null;
                _data[ColumnDeathFactID] = null;
            }
            Modified = true;
            Save();
        }
        /// <summary>
        /// Called from the relationship setters as well as from SetFactPreferred. Like the others,
        /// it ends with a save.
        /// </summary>
        private void SetPreferredMarriageFact(IDbFact fact)
        {
            if (fact != null)
            {
                _data[ColumnMarriageDate] = fact.Date;
                var p = fact.Place;
                if (p != null)
                {
                    _data[ColumnMarriagePlace] = p.Name;
                    _data[ColumnMarriagePlaceID] = p.ID;
                }
                else
                {
                    _data[ColumnMarriagePlace] = null;
                    _data[ColumnMarriagePlaceID] = null;
                }
                _data[ColumnMarriageFactID] = fact.ID;
            }
            else
            {
                _data[ColumnMarriageDate] = null;
                _data[ColumnMarriagePlace] = null;
                _data[ColumnMarriagePlaceID] = null;
                _data[ColumnMarriageFactID] = null;
            }
            Modified = true;
            Save();
        }
        /// <summary>
        /// Stores the fact's Text as the sex value. A null fact restores the defaults the
        /// constructors use.
        /// </summary>
        private void SetPreferredSexFact(IDbFact fact)
        {
            if (fact != null)
            {
                _data[ColumnSex] = fact.Text;
                _data[ColumnSexFactID] = fact.ID;
            }
            else
            {
                // Indexes 4 and 5 are ColumnSex and ColumnSexFactID, so clearing writes "2" and
                // null, matching a new row.
                _data[4] = Convert.ToString(2);
                _data[5] = null;
            }
            Modified = true;
            Save();
        }
#endregion
        /// <summary>
        /// Refreshes the copy columns for the five cached fact types, then tells Db to mark the
        /// fact preferred. Other fact types only reach Db. The method always returns true unless a
        /// helper throws.
        /// </summary>
        bool IDbPerson.SetFactPreferred(IDbFact fact)
        {
            // A null fact throws here. A Name fact throws inside SetPreferredNameFact before Db is
            // told anything.
            switch (fact.FactTypeId)
            {
                case (int)FactType.Name:
                    SetPreferredNameFact(fact);
                    break;
                case (int)FactType.Sex:
                    SetPreferredSexFact(fact);
                    break;
                case (int)FactType.Birth:
                    SetPreferredBirthFact(fact);
                    break;
                case (int)FactType.Death:
                    SetPreferredDeathFact(fact);
                    break;
                case (int)FactType.Marriage:
                    SetPreferredMarriageFact(fact);
                    break;
            }
            // Runs after the row has already been saved by the helper.
            Db.SetFactPreferred(fact);
            return true;
        }
        /// <summary>
        /// Only clears the copy columns in this row and does not call Db, so whatever Db records as
        /// preferred stays as it is. Unknown type IDs do nothing and still return true.
        /// </summary>
        bool IDbPerson.ClearFactPreferred(int factTypeId)
        {
            switch (factTypeId)
            {
                case (int)FactType.Name:
                    SetPreferredNameFact(null);
                    break;
                case (int)FactType.Sex:
                    SetPreferredSexFact(null);
                    break;
                case (int)FactType.Birth:
                    SetPreferredBirthFact(null);
                    break;
                case (int)FactType.Death:
                    SetPreferredDeathFact(null);
                    break;
                case (int)FactType.Marriage:
                    SetPreferredMarriageFact(null);
                    break;
            }
            return true;
        }
        /// <summary>
        /// When data is hidden, only Name and Sex can be returned; any other type gives null.
        /// </summary>
        IDbFact IDbPerson.GetFactPreferred(int factTypeId)
        {
            if (this.hidePrivateData)
            {
                if (factTypeId != (int)FactType.Name && factTypeId  != (int)FactType.Sex)
                    return null;
            }
            // A cached fact ID in the row is used first and resolved with a single GetFact call.
            // Only when the matching column is null, or the type is not one of the five cached
            // ones, does Db work out the preferred fact.
            if (factTypeId == (int)FactType.Marriage && _data[ColumnMarriageFactID] != null)
                return Db.GetFact((int)_data[ColumnMarriageFactID]);
            if (factTypeId == (int)FactType.Name && _data[ColumnNameFactID] != null)
                return Db.GetFact((int)_data[ColumnNameFactID]);
            if (factTypeId == (int)FactType.Sex && _data[ColumnSexFactID] != null)
                return Db.GetFact((int)_data[ColumnSexFactID]);
            if (factTypeId == (int)FactType.Birth && _data[ColumnBirthFactID] != null)
                return Db.GetFact((int)_data[ColumnBirthFactID]);
            if (factTypeId == (int)FactType.Death && _data[ColumnDeathFactID] != null)
                return Db.GetFact((int)_data[ColumnDeathFactID]);
            return Db.GetFactPreferred(this, factTypeId);
        }
        /// <summary>
        /// When data is hidden, types other than Name and Sex return a new empty list instead of
        /// querying Db.
        /// </summary>
        IList<IDbFact> IDbPerson.GetFacts(int factTypeId)
        {
            if (this.hidePrivateData)
            {
                if (factTypeId != (int)FactType.Name && factTypeId != (int)FactType.Sex)
                    return new List<IDbFact>();
            }
            return Db.GetFacts((IDbDataObject)this, factTypeId);
        }
        IDbFact IDbPerson.CreateFact(int id, int factTypeId)
        {
            return Db.CreateFact(this, id, factTypeId);
        }
        bool IDbPerson.AddFact(IDbFact fact)
        {
            return Db.AddFact(this, fact);
        }
        IDbMediaFile IDbPerson.CreateMediaFile()
        {
            // Passes -1 to Db together with this person as owner.
            return Db.CreateMediaFile((IDbDataObject)this, -1);
        }
        bool IDbPerson.AddMediaFile(IDbMediaFile mediaFile, int order)
        {
            return Db.AddMediaFile(this, mediaFile, order);
        }

        void IDbPerson.Remove(IDbMediaFile mediaFile)
        {
            Db.Remove((IDbDataObject)this, mediaFile);
        }
        IList<long> IDbPerson.MediaFilesIds(bool includePrivate)
        {
            return new List<long>();
        }
        IList<IDbMediaFile> IDbPerson.MediaFiles
        {
            get
            {
                return Db.GetMediaFiles(this);
            }
        }
        /// <summary>
        /// Null column means no preferred file. The getter otherwise resolves the stored ID through
        /// Db.
        /// </summary>
        IDbMediaFile IDbPerson.PreferredMediaFile
        {
            get
            {
                if (_data[ColumnPreferredMediaFileID] != null)
                    return Db.GetMediaFile((int)_data[ColumnPreferredMediaFileID]);
                return null;
            }
            set
            {
                // Changing this ID and saving is what fires the two update triggers above.
                _data[ColumnPreferredMediaFileID] = (value == null)?(object)null:value.ID;
                Modified = true;
            }
        }
        /// <summary>
        /// ID form of PreferredMediaFile. 0 is stored as null, and null reads back as 0.
        /// </summary>
        int IDbPerson.PreferredMediaFileId
        {
            get
            {
                return (int)(_data[ColumnPreferredMediaFileID] ?? 0);
            }
            set
            {
                _data[ColumnPreferredMediaFileID] = (value == 0) ? (object)null : value;
                Modified = true;
            }
        }

        TaldaTor.Shared.Interfaces.ICropShape IDbPerson.PreferredMediaFileCrop
        {
            get
            {
                // A data array with 47 or fewer entries gives null rather than an index error.
                // Otherwise the stored string goes to CropRect.Parse, possibly as null.
                return _data.Length > ColumnPreferredMediaFileCrop ? CropRect.Parse(_data[ColumnPreferredMediaFileCrop] as string) : null;
            }
            set
            {
                // A crop that is not a CropRect is kept by its rectangle alone.
                var crop = value as CropRect ?? (value == null ? null : new CropRect(value.X, value.Y, value.Width, value.Height, value.OriginalFileHash, null));
                // A null crop stores null, which clears the column.
                _data[ColumnPreferredMediaFileCrop] = crop?.ToString();
                Modified = true;
            }
        }

        IDbMediaLink IDbPerson.GetMediaLink(int mediaId)
        {
            return Db.GetMediaLink(mediaId, this);
        }
        IDbTask IDbPerson.CreateTask()
        {
            return Db.CreateTask((IDbDataObject)this);
        }

        IDbNote IDbPerson.CreateNote()
        {
            return Db.CreateNote(this);
        }

        /// <summary>
        /// Public entry point that calls the explicit IDbPerson.Remove(IDbFact).
        /// </summary>
        public void RemoveFact(IDbFact fact)
        {
            ((IDbPerson)this).Remove(fact);
        }

        /// <summary>
        /// Detaches a fact from this person and always returns true. If the fact is one of the
        /// cached preferred facts, its copy columns are cleared first. Then the person's source
        /// count is lowered by the fact's count.
        /// </summary>
        bool IDbPerson.Remove(IDbFact fact)
        {
            // The else-if chain clears at most one fact type, the first whose cached ID equals
            // fact.ID. A null column is compared as 0.
            if (fact.ID == (int)(_data[ColumnNameFactID]??0))
                ((IDbPerson)this).ClearFactPreferred((int)FactType.Name);
            else if (fact.ID == (int)(_data[ColumnSexFactID]??0))
                ((IDbPerson)this).ClearFactPreferred((int)FactType.Sex);
            else if (fact.ID == (int)(_data[ColumnBirthFactID] ?? 0))
                ((IDbPerson)this).ClearFactPreferred((int)FactType.Birth);
            else if (fact.ID == (int)(_data[ColumnDeathFactID] ?? 0))
                ((IDbPerson)this).ClearFactPreferred((int)FactType.Death);
            else if (fact.ID == (int)(_data[ColumnMarriageFactID] ?? 0))
                ((IDbPerson)this).ClearFactPreferred((int)FactType.Marriage);
            ((IDbSourceCounter)this).SourceCount -= ((IDbSourceCounter)fact).SourceCount;    // note, this is done only here as a fact only can have one owner
            // Zeroing LinkId and TableId unhooks the fact from this person without deleting it;
            // the fact row is then saved with no owner.
            fact.LinkId =0;
            fact.TableId = 0;
            fact.Save();
            return true;
        }

        /// <summary>
        /// These Remove overloads delete the object through Db and return Db's result; nothing in
        /// this row changes.
        /// </summary>
        bool IDbPerson.Remove(IDbRelationship relationship)
        {
            return Db.Remove((IDbDataObject)relationship);
        }
        bool IDbPerson.Remove(IDbTask task)
        {
            return Db.Remove((IDbDataObject)task);
        }

        bool IDbPerson.Remove(IDbNote note)
        {
            return Db.Remove((IDbDataObject)note);
        }

        IList<IDbChildRelationship> IDbPerson.ChildRelationships
        {
            get { return Db.GetChildRelationships(this); }
        }
        IDbChildRelationship IDbPerson.CreateChildRelationship(IDbRelationship relationship)
        {
            return Db.CreateChildRelationship(this, relationship);
        }

        bool IDbPerson.Remove(IDbChildRelationship child)
        {
            return Db.Remove((IDbDataObject)child);
        }

        IList<IDbSourceLink> IDbPerson.AssociatedSourceLinks => Db.GetAssociatedSourceLinks(this);
        #region old implementation
        /// <summary>
        /// Always throws; filtering goes through FilterMatch, which delegates to Db.
        /// </summary>
        bool IDbPerson.FilterMatchVital(TaldaTor.Shared.PersonFilterParameters parameters)
        {
                throw new NotSupportedException("Mustn't be called by old implementation");
        }
        #endregion
        bool IDbPerson.FilterMatch(PersonFilterParameters parameters)
        {
            return Db.PersonFilterMatch(this, parameters);
        }
        /// <summary>
        /// Matches text against parameters. IsEmpty and IsNotEmpty only test whether text has
        /// characters. A null text or null MatchString gives false, and an empty text matches only
        /// an empty MatchString.
        /// </summary>
        private bool CompareText(TaldaTor.Shared.PersonFilterParameters parameters, string text)
        {
            if (parameters.FilterExpression == FilterCriteria.IsEmpty)
                return !(text != null && text.Length > 0);
            if (parameters.FilterExpression == FilterCriteria.IsNotEmpty)
                return (text != null && text.Length > 0);
            if (((text == null) || (parameters.MatchString == null)) || ((text.Length == 0) && (parameters.MatchString.Length > 0)))
                return false;
            else if ((text.Length == 0) && (parameters.MatchString.Length == 0))
                return true;
            else
            {
                // Commas become spaces and runs of spaces shrink to one, so "Smith,  John" becomes
                // "Smith John" and splits into two words.
                string matchString = parameters.MatchString;
                matchString = matchString.Replace(",", " ");
                while (matchString.IndexOf("  ") > -1)
                    matchString = matchString.Replace("  ", " ");
                // A leading or trailing space leaves an empty word, and IndexOf with an empty
                // string returns 0, so such a word counts as found.
                string[] strArray = matchString.Split(new char[] { ' ' });
                int num = 0;
                // Each word is searched case-insensitively in the current culture. With
                // FilterMatch.Any, the first hit returns true.
                foreach (string S in strArray)
                {
                    if (text.IndexOf(S, StringComparison.CurrentCultureIgnoreCase) > -1)
                        num++;
                    if ((parameters.FilterMatch == FilterMatch.Any) && (num > 0))
                        return true;
                }
                // Otherwise every word must be found. For ["Smith","John"] against "John Smith",
                // num reaches 2, which equals the length, so the result is true.
                return num == strArray.Length;
            }
        }
        #region "obsolete"
        /// <summary>
        /// Name, FamilyName, GivenName, NameSuffix, FullName, FullNameReversed and Title always
        /// throw NotSupportedException here, even though their columns exist in the row.
        /// </summary>
        string IDbPerson.Name
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }
        int IDbPerson.NameFactId
        {
            get
            {
                return (int)(_data[ColumnNameFactID] ?? 0);
            }
        }
        /// <summary>
        /// Not affected by privacy. A null column reads as "2", the same default the constructors
        /// write.
        /// </summary>
        string IDbPerson.Sex
        {
            get
            {
                return (string)_data[ColumnSex] ?? Convert.ToString(2);
            }
        }
        int IDbPerson.SexFactId
        {
            get
            {
                return (int)(_data[ColumnSexFactID] ?? 0);
            }
        }

        /// <summary>
        /// Hidden birth and death dates read as null, while hidden places read as an empty string
        /// and hidden IDs as 0.
        /// </summary>
        string IDbPerson.BirthDate
        {
            get
            {
                return this.hidePrivateData ? null : (string)_data[ColumnBirthDate];
            }
        }
        /// <summary>
        /// Reads index 6, which is ColumnBirthDate. These integer date parts feed IsLiving and come
        /// from DateExtensions.GetDate1 and GetDate2.
        /// </summary>
        [Obsolete]
        internal int BirthDate1
        {
            get
            {
                return DateExtensions.GetDate1((string)_data[6]);
            }
        }
        [Obsolete]
        internal int BirthDate2
        {
            get
            {
                return DateExtensions.GetDate2((string)_data[6]);
            }
        }
        /// <summary>
        /// An empty string stands for both a hidden place and a missing place.
        /// </summary>
        string IDbPerson.BirthPlace
        {
            get
            {
                return this.hidePrivateData ? string.Empty : ((string)_data[ColumnBirthPlace] ?? string.Empty);
            }
        }
        int IDbPerson.BirthPlaceID
        {
            get
            {
                return this.hidePrivateData ? 0 : (int)(_data[ColumnBirthPlaceID] ?? 0);
            }
        }
        int IDbPerson.BirthFactId
        {
            get
            {
                return this.hidePrivateData ? 0 : (int)(_data[ColumnBirthFactID] ?? 0);
            }
        }

        string IDbPerson.DeathDate
        {
            get
            {
                return this.hidePrivateData ? null : (string)_data[ColumnDeathDate];
            }
        }
        [Obsolete]
        internal int DeathDate1
        {
            get
            {
                return DateExtensions.GetDate1((string)_data[ColumnDeathDate]);
            }
        }
        [Obsolete]
        internal int DeathDate2
        {
            get
            {
                return DateExtensions.GetDate2((string)_data[ColumnDeathDate]);
            }
        }
        string IDbPerson.DeathPlace
        {
            get
            {
                return this.hidePrivateData ? string.Empty : ((string)_data[ColumnDeathPlace] ?? string.Empty);
            }
        }
        int IDbPerson.DeathPlaceID
        {
            get
            {
                return this.hidePrivateData ? 0 : (int)(_data[ColumnDeathPlaceID] ?? 0);
            }
        }
        int IDbPerson.DeathFactId
        {
            get
            {
                return this.hidePrivateData ? 0 : (int)(_data[ColumnDeathFactID] ?? 0);
            }
        }
        /// <summary>
        /// Marriage getters test hidePrivateRelationshipData, which currently checks the same two
        /// conditions as hidePrivateData.
        /// </summary>
        string IDbPerson.MarriageDate
        {
            get
            {
                return this.hidePrivateRelationshipData ? null : (string)_data[ColumnMarriageDate];
            }
        }
        [Obsolete]
        internal int MarriageDate1
        {
            get
            {
                return DateExtensions.GetDate1((string)_data[ColumnMarriageDate]);
            }
        }
        [Obsolete]
        internal int MarriageDate2
        {
            get
            {
                return DateExtensions.GetDate2((string)_data[ColumnMarriageDate]);
            }
        }
        string IDbPerson.MarriagePlace
        {
            get
            {
                return this.hidePrivateRelationshipData ? string.Empty : ((string)_data[ColumnMarriagePlace] ?? string.Empty);
            }
        }
        int IDbPerson.MarriagePlaceID
        {
            get
            {
                return this.hidePrivateRelationshipData ? 0 : (int)(_data[ColumnMarriagePlaceID] ?? 0);
            }
        }
        int IDbPerson.MarriageFactId
        {
            get
            {
                return this.hidePrivateRelationshipData ? 0 : (int)(_data[ColumnMarriageFactID] ?? 0);
            }
        }

        string IDbPerson.FamilyName
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }

        string IDbPerson.GivenName
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }

        string IDbPerson.NameSuffix
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }

        string IDbPerson.FullName
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }

        }

        string IDbPerson.FullNameReversed
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }

        }

        string IDbPerson.Title
        {
            get
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
            set
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }
        /// <summary>
        /// Calls IsLiving(true) on every access when the database is privatized, so each
        /// privacy-checked getter may trigger relationship and person lookups.
        /// </summary>
        private bool hidePrivateData => this.Db.IsPrivitized && ((IDbPerson)this).IsLiving(true);
        private bool hidePrivateRelationshipData => this.Db.IsPrivitized && isPersonPrivate;
        private bool isPersonPrivate => ((IDbPerson)this).IsLiving(true);
        #endregion
        /// <summary>
        /// Day-number thresholds shared by all persons. They are computed once, on the first
        /// IsLiving call, and stay fixed for the life of the process.
        /// </summary>
        private static int oneHundredYearsAgo = 0;
        private static int oneHundredTwentyYearsAgo = 0;
        
        /// <summary>
        /// Decides whether the person counts as living. Any death date or death place gives false
        /// with no further checks. Otherwise birth and marriage dates must be recent enough and Db
        /// must report no death-related fact. Failing those, and only when checkSpouse is true, the
        /// preferred spouse or a parent can make the result true.
        /// </summary>
        bool IDbPerson.IsLiving(bool checkSpouse)
        {
            var result = true;
            var verified = false;
            // Zero means the thresholds have not been computed yet.
            if (oneHundredYearsAgo == 0)
            {
                var unixDaySecond2000 = 2451545;
                // calculate a julianday
                var now = DateTime.Now;
                var unixTime = new DateTime(2000, 1, 1);
                var ts = new TimeSpan((now.Ticks - unixTime.Ticks));
                var hundredBefore = DateTime.Now;
                hundredBefore = hundredBefore.AddYears(-100);
                var hundredTimespan = new TimeSpan((now.Ticks - hundredBefore.Ticks));
                // The threshold is the base constant plus the days since 2000-01-01 minus the days
                // in the last hundred years. With 8000 days elapsed and a 36524-day span, it is
                // 2451545 + 8000 − 36524 = 2423021.
                oneHundredYearsAgo = unixDaySecond2000 + ts.Days - hundredTimespan.Days;

                // Steps a further 20 years back from the 100-year date, giving the 120-year
                // threshold used for birth dates.
                hundredBefore = hundredBefore.AddYears(-20);
                hundredTimespan = new TimeSpan((now.Ticks - hundredBefore.Ticks));
                oneHundredTwentyYearsAgo = unixDaySecond2000 + ts.Days - hundredTimespan.Days;
            }
            // Both death date parts are 0 and there is no death place ID, so the person is a
            // living candidate.
            if (this.DeathDate1 == 0 && this.DeathDate2 == 0 && ((int?)this._data[ColumnDeathPlaceID] ?? 0) == 0)
            {
                result = true;
            }
            else
                result = false;
            // verified records that no death data was found. It stays true when the later date
            // checks fail, and that is what allows relatives to be consulted.
            verified = result;
            if (result)
            {
                // With no birth date the check passes. Otherwise both parts, shifted right by 9
                // bits, must be strictly greater than the 120-year threshold; a zero second part
                // is allowed.
                result = this.BirthDate1 == 0 || (this.BirthDate1 >> 9 > oneHundredTwentyYearsAgo && (this.BirthDate2 >> 9 > oneHundredTwentyYearsAgo || this.BirthDate2 == 0));
                // Same rule for the marriage date, compared against the 100-year threshold.
                if (result)
                    result = this.MarriageDate1 == 0 || (this.MarriageDate1 >> 9 > oneHundredYearsAgo && (this.MarriageDate2 >> 9 > oneHundredYearsAgo || this.MarriageDate2 == 0));
                // A death-related fact sets verified to false as well, so relatives are not
                // consulted in that case.
                if (result)
                    verified = result = !Db.HasDeathRelatedFact(this);
                // In this branch the death data is already known to be empty, so this reduces to
                // false when both birth parts are 0. A person with no birth date is therefore not
                // living on their own, but relatives may still decide it.
                if (result)
                    result = !(this.DeathDate1 == 0 && this.DeathDate2 == 0 && (((int?)this._data[ColumnDeathPlaceID] ?? 0) == 0 && this.BirthDate1 == 0 && this.BirthDate2 == 0));
            }
            // Only persons with no death evidence who failed an age check, or who lack a birth
            // date, reach the relative lookups.
            if (!result && verified)
            {
                // checkSpouse is true only on the outer call; relatives are asked with false, so
                // lookups go one level deep and cannot recurse back.
                if (((int?)this._data[ColumnPreferredRelID] ?? 0) > 0 && checkSpouse)
                {
                    var relationship = Db.GetRelationship((int)(this._data[ColumnPreferredRelID] ?? 0));
                    if (relationship != null)
                    {
                        var spouseId = 0;
                        // The spouse is whichever side of the preferred relationship is not this
                        // person's ID.
                        if (this.ID.Equals(relationship.Person1ID))
                            spouseId = relationship.Person2ID;
                        else
                            spouseId = relationship.Person1ID;
                        // A spouse ID of 0 leaves result false and moves on to the parents.
                        if (spouseId != 0)
                            result = this.Db.GetPerson(spouseId).IsLiving(false);
                    }
                }
                // The parents come from the relationship named by the preferred child
                // relationship. Parent 1 is checked first, and parent 2 only if parent 1 is not
                // living.
                if (!result && checkSpouse)
                {
                    var childRelationship = Db.GetPreferredChildRelationship(this);
                    if (childRelationship != null)
                    {
                        var relationship = Db.GetRelationship(childRelationship.RelationshipId);
                        if (relationship != null)
                        {
                            var parent1Id = relationship.Person1ID;
                            var parent2Id = relationship.Person2ID;
                            if (parent1Id != 0)
                                result = Db.GetPerson(parent1Id).IsLiving(false);
                            if (parent2Id != 0 && !result)
                                result = Db.GetPerson(parent2Id).IsLiving(false);
                        }
                    }
                }
            }
            return result;
        }

        #endregion



        IList<IDbWebLink> IDbPerson.WebLinks
        {
            get
            {
                return Db.GetWebLinks(this);
            }
        }
        /// <summary>
        /// Public member that always throws; the explicit IDbPerson.BirthDateYear further down
        /// throws as well.
        /// </summary>
        public int? BirthDateYear
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        IDbWebLink IDbPerson.CreateWebLink()
        {
            return Db.CreateWebLink(this);
        }

        bool IDbPerson.Remove(IDbWebLink webLink)
        {
            return Db.Remove((IDbDataObject)webLink);
        }
        bool IDbPerson.HasPlaces()
        {
            throw new NotSupportedException("Mustn't be called by old implementation");
        }
        #region IDbMediaCounter Members

        /// <summary>
        /// No higher objects are linked, so the list is always a new empty one.
        /// </summary>
        IList<IDbMediaCounter> IDbMediaCounter.UpLinkedMediaCounterObjects
        {
            get
            {
                return new List<IDbMediaCounter>();
            }
        }

        /// <summary>
        /// The low 16 bits of MediaLinkedCounts hold the direct count. A stored 196613 gives 196613
        /// &amp; 65535 = 5.
        /// </summary>
        int IDbMediaCounter.MediaDirectlyLinkedCount
        {
            get
            {
                return (int)_data[ColumnMediaLinkedCounts] & 65535;
            }
            set
            {
                // Keeps the indirect bits 16 to 30 and replaces the low 16. Writing 7 into 196613
                // gives 196608 | 7 = 196615. Values above 65535 are cut, so 70000 is stored as
                // 4464.
                _data[ColumnMediaLinkedCounts] = ((int)_data[ColumnMediaLinkedCounts] & 2147418112) | (value & 65535);
                Modified = true;
            }
        }

        /// <summary>
        /// Bits 16 to 30 hold the indirect count. For 196613, (196613 &amp; 2147418112) &gt;&gt; 16
        /// = 3.
        /// </summary>
        int IDbMediaCounter.MediaIndirectlyLinkedCount
        {
            get
            {
                return ((int)_data[ColumnMediaLinkedCounts] & 2147418112) >> 16;
            }
            set
            {
                // Only 15 bits are kept for the indirect count, so 40000 becomes 40000 & 32767 =
                // 7232 before the shift.
                _data[ColumnMediaLinkedCounts] = ((int)_data[ColumnMediaLinkedCounts] & 65535) | ((value & 32767) << 16);
                Modified = true;
            }
        }

        /// <summary>
        /// Sum of the two packed counts, 5 + 3 = 8 for the stored 196613.
        /// </summary>
        int IDbMediaCounter.MediaLinkedCount
        {
            get
            {
                return ((IDbMediaCounter)this).MediaDirectlyLinkedCount + ((IDbMediaCounter)this).MediaIndirectlyLinkedCount;
            }
        }

        bool IDbMediaCounter.HasLinkedMedia
        {
            get
            {
                return ((IDbMediaCounter)this).MediaLinkedCount > 0;
            }
        }

        #endregion

        #region IDbSourceCounter Members

        IList<IDbSourceCounter> IDbSourceCounter.UpLinkedSourceCounterObjects
        {
            get
            {
                return new List<IDbSourceCounter>();
            }
        }

        /// <summary>
        /// The source count uses the low 16 bits of LinkedCounts, with the same masks as the direct
        /// media count.
        /// </summary>
        int IDbSourceCounter.SourceCount
        {
            get
            {
                return (int)_data[ColumnLinkedCounts] & 65535;
            }
            set
            {
                _data[ColumnLinkedCounts] = ((int)_data[ColumnLinkedCounts] & 2147418112) | (value & 65535);
                Modified = true;
                // Unlike the media counters, this setter saves the row immediately, so
                // Remove(IDbFact) persists the lowered count on its own.
                Save();
            }
        }

        int IDbPerson.FactCount
        {
            get
            {
                throw new NotSupportedException("It mustn't be used by new implementation");
            }
        }

        int? IDbPerson.BirthDateYear
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders persons by their ToString text with string.CompareTo, which is culture-sensitive.
        /// Anything that is not an IDbPerson, null included, throws ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            var compValue = obj as IDbPerson;
            if (compValue != null)
                return this.ToString().CompareTo(compValue.ToString());
            StringBuilder msg = new StringBuilder();
            msg.AppendFormat("Object is not a(n) {0}", GetType().Name);
            throw (new ArgumentException(msg.ToString()));
        }

        #endregion
    }
}
