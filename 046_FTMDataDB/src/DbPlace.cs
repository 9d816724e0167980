/*
 * Maps rows of the Place and Relationship tables onto two record classes built on DbRecord, with
 * values held in the inherited _data array in the column order given by each class's constants.
 * Each class exposes a static DbTable schema, a Link table and a trigger list, each built once per
 * class and handed to the base through GetTable, GetLink and GetTriggers. The place triggers copy
 * or stamp data into Person and Fact rows when a place's Name changes. The relationship triggers
 * stamp spouse Person rows when the spouse IDs, Nature or Private change. Most accessors forward
 * to the Db database object with this record as owner. DbRelationship also moves spouse media and
 * source tallies when a spouse ID changes, and hides facts when the database is privatized and
 * either spouse is living.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FTM.Data.DF;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DB
{
    /// <summary>
    /// DbPlace represents a record in the Place table of the FTM database.
    /// It implements <see cref="FTM.Data.DB.IDbPlace"/> and can be more easily
    /// handled by using a defined interface, <see cref="FTM.Data.DB.DbPlace"/>.
    /// </summary>
    public sealed class DbPlace : DbRecord, IDbPlace
    {
        /// <summary>
        /// ID column index.
        /// </summary>
        public const int ColumnId = 0;

        /// <summary>
        /// Name column index.
        /// </summary>
        public const int ColumnName = 1;

        /// <summary>
        /// DisplayName column index; the schema below makes this column a 512-character unindexed
        /// string, wider than Name's 475.
        /// </summary>
        public const int ColumnDisplayName = 2;

        /// <summary>
        /// CreateDate column index.
        /// </summary>
        public const int ColumnCreateDate = 3;

        /// <summary>
        /// UpdateDate column index.
        /// </summary>
        public const int ColumnUpdateDate = 4;

        /// <summary>
        /// UID column index.
        /// </summary>
        public const int ColumnUID = 5;

        /// <summary>
        /// Shared by every DbPlace and null until the first read of Link fills it; later reads
        /// return the same array.
        /// </summary>
        private static DbLink[] LinkData = null;
        /// <summary>
        /// Backing field for Triggers; it is shared and lazily filled in the same way as LinkData.
        /// </summary>
        private static DbTrigger[] _triggers = null;

        /// <summary>
        /// Static property to access the Link table which defines
        /// how this dataobject is linked in the db to other records
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    // Each entry names a table and a column index in it tied to places: Fact
                    // column 7 and Person columns 8, 12 and 16. The trigger filters below key on
                    // these same columns, and every entry uses LinkRemove.Cell rather than the Row
                    // used by DbRelationship.
                    LinkData = new DbLink[]
                    {
                        new DbLink(DbUtil.Fact, 7, LinkRemove.Cell),
                        new DbLink(DbUtil.Person, 8, LinkRemove.Cell),
                        new DbLink(DbUtil.Person, 12, LinkRemove.Cell),
                        new DbLink(DbUtil.Person, 16, LinkRemove.Cell)
                    };
                }

                return LinkData;
            }
        }

        private static DbTrigger[] Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    // There are four triggers. The first three cover the three Person place
                    // columns and the fourth covers the Fact place column, and all four share the
                    // same rename condition on this place's Name.
                    _triggers = new DbTrigger[]
                    {
                         new DbTrigger
                        {
                            // Runs on Person updates. The filter pairs Person column 8, the first
                            // place column listed in Link, with this place's column 0 ID, and the
                            // behavior copies the place Name into Person column 7.
                            Operation = TriggerOperation.Update,
                            DataObject = DbUtil.Person,
                            Condition = (c) =>
                            {
                                // The comparison is ordinal and case-sensitive through string
                                // equality. For example, "paris" to "Paris" fires, while saving
                                // "Paris" unchanged leaves the condition false and no dependent
                                // row is touched.
                                return !c.Old[1].Equals((string)c.New[1]); // Name
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(8, 0, TriggerDataOption.Current)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // Name goes into the Person column just before the place
                                    // reference. The next two triggers repeat the pattern with the
                                    // pairs 11/12 and 15/16.
                                    SourceColumn = 1, // Name
                                    DestinationColumn = 7
                                }
                            }
                        },
                        new DbTrigger
                        {
                            Operation = TriggerOperation.Update,
                            DataObject = DbUtil.Person,
                            Condition = (c) =>
                            {
                                return !c.Old[1].Equals((string)c.New[1]); // Name
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(12, 0, TriggerDataOption.Current)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // This is the second Person reference slot: column 12 holds
                                    // the place ID and column 11 receives the name.
                                    SourceColumn = 1, // Name
                                    DestinationColumn = 11
                                }
                            }
                        },
                        new DbTrigger
                        {
                            Operation = TriggerOperation.Update,
                            DataObject = DbUtil.Person,
                            Condition = (c) =>
                            {
                                return !c.Old[1].Equals((string)c.New[1]); // Name
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(16, 0, TriggerDataOption.Current)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // This is the third Person reference slot: column 16 holds the
                                    // place ID and column 15 receives the name.
                                    SourceColumn = 1, // Name
                                    DestinationColumn = 15
                                }
                            }
                        },
                        new DbTrigger
                        {
                            Operation = TriggerOperation.Update,
                            DataObject = DbUtil.Fact,
                            Condition = (c) =>
                            {
                                // Same rename test, here filtering Fact rows by Fact column 7, the
                                // Fact entry in Link.
                                return !c.Old[1].Equals((string)c.New[1]); // Name
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(7, 0, TriggerDataOption.Current)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // Column 0 is named as the source, but the Transform discards
                                    // the value it is handed and returns the current local time. A
                                    // rename therefore stamps Fact column 12 of each matching fact
                                    // instead of copying place data into it.
                                    SourceColumn = 0, // ID
                                    DestinationColumn = 12,
                                    Transform = delegate(DbTriggerContext c, object d) {
                                        return DateTime.Now; // ignore source data
                                    }
                                }
                            }
                        }

                    };
                }

                return _triggers;
            }
        }

        /// <summary>
        /// This is the base class's route to the trigger list; the override adds nothing beyond
        /// returning the shared static array.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }

        /// <summary>
        /// New DbPlace Constructor.
        /// </summary>
        /// <param name="db">DbPlace database that contains this object</param>
        /// <param name="id">DbPlace id to be assigned when writing in database</param>
        public DbPlace(IFtmDatabase db, int id)
                //                                ID, NAME, DISPLAYNAME, CreateDate, UpdateDate 
            : base(db, new object[] {id,   String.Empty, string.Empty, DateTime.Now, DateTime.Now})
        {
        }

        /// <summary>
        /// DbPlace constructor from an xml child of _Places node.
        /// </summary>
        /// <param name="db">DbPlace database that contains this object</param>
        /// <param name="node">.xml node of ftm file Place child of _Places node</param>
        public DbPlace(IFtmDatabase db, XmlNode node) : base(db, node) {}

        /// <summary>
        /// DbPlace constructor from an array of data read by select from Places Data Source.
        /// </summary>
        /// <param name="db">DbPlace database that contains this object</param>
        /// <param name="data">an object array with all the data requested from the DbPlace data source</param> 
        public DbPlace(IFtmDatabase db, object[] data) : base(db, data) {}

        /// <summary>
        /// Static table attribute that has all the info of the columns of the DataSource.
        /// </summary>
        public static DbTable Table
        {
            get { return TableData; }
        }

        /// <summary>
        /// GetTable and GetLink give the base class the same static schema and Link table as the
        /// public static properties.
        /// </summary>
        protected override DbTable GetTable()
        {
            return Table;
        }

        protected override FTM.Data.DB.DbLink[] GetLink()
        {
            return Link;
        }

        /// <summary>
        /// Table "Place" with data source "Places". The column order must match the Column
        /// constants because the accessors index _data by them. ID and UID refuse DB nulls, and ID,
        /// Name and UpdateDate are indexed.
        /// </summary>
        private static DbTable TableData = new DbTable("Place", "Places",
            new DbColumn[]
            {
                //                               NAME           TYPE            SIZE   INDEXTYPE       LOADTYPE
                new DbColumn("ID",             ColumnType.Integer,  0, IndexType.DoIndex,   LoadType.NoDelay){AllowDBNull = false},
                new DbColumn("Name",           ColumnType.String,  475, IndexType.DoIndex,   LoadType.NoDelay),
                new DbColumn("DisplayName",    ColumnType.String,  512, IndexType.NoIndex,   LoadType.NoDelay),
                new DbColumn("CreateDate",     ColumnType.DateTime, 0, IndexType.NoIndex,    LoadType.NoDelay),
                new DbColumn("UpdateDate",     ColumnType.DateTime, 0, IndexType.DoIndex,    LoadType.NoDelay),
                new DbColumn("UID",            ColumnType.String,   0, IndexType.NoIndex,    LoadType.NoDelay) { AllowDBNull = false }
            });

        public override DateTime CreateDate
        {
            get
            {
                // Unboxes the stored cell and converts it to UTC on every read. The setter stores
                // values unconverted, so the local DateTime.Now written by the new-record
                // constructor reads back shifted to UTC, while a value that already has Utc kind
                // is returned unchanged. A null cell makes the unboxing cast throw.
                return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime();
            }
            set
            {
                _data[ColumnCreateDate] = value;
                // Every property setter in this file ends by raising Modified on the record.
                Modified = true;
            }
        }

        public override DateTime UpdateDate
        {
            get
            {
                // Follows the same read-time UTC conversion and null rule as CreateDate.
                return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime();
            }
            set
            {
                _data[ColumnUpdateDate] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// IDbDataObject method that instantiates new objects of DbPlace
        /// </summary>
        /// <param name="db">DbPlace database that contains this object</param>
        /// <param name="data">an object array with all the data requested from the DbPlace data source</param> 
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbPlace(db, data);
        }

        /// <summary>
        /// IDbDataObject method that instantiates new objects of DbPlace
        /// </summary>
        /// <param name="db">DbPlace database that contains this object</param>
        /// <param name="node">.xml node of ftm file Place child of _Places node</param>
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbPlace(db, node);
        }

        /// <summary>
        /// This overload takes the new-record path: a fresh row carrying the given id, empty Name
        /// and DisplayName, and both dates set to the local time now.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbPlace(db, id);
        }

        /// <summary>
        /// The Place Name
        /// </summary>
        string IDbPlace.Name
        {
            get
            {
                // A null cell reads as an empty string, so callers of Name never receive null.
                return (string)_data[ColumnName] ?? string.Empty;
            }
            set
            {
                // Null is stored as an empty string and other values are trimmed on the way in.
                // For example, "  Boston " is stored as "Boston".
                _data[ColumnName] = value == null ? string.Empty : value.Trim();
                Modified = true;
            }
        }

        string IDbPlace.DisplayName
        {
            get
            {
                return (string)_data[ColumnDisplayName] ?? string.Empty;
            }
            set
            {
                // Follows the same null and trimming rules as Name.
                _data[ColumnDisplayName] = value == null ? string.Empty : value.Trim();
                Modified = true;
            }
        }

        public IList<IDbTask> Tasks
        {
            get
            {
                // Each read calls Db.GetTasks afresh; nothing is cached on the record, and Notes,
                // Facts and MediaFiles below behave the same way.
                return Db.GetTasks(this);
            }
        }

        public IList<IDbNote> Notes
        {
            get { return Db.GetNotes(this); }
        }

        IList<IDbFact> IDbPlace.Facts
        {
            get
            {
                return Db.GetFacts(this);
            }
        }

        /// <summary>
        /// The methods from here down to GetMediaLink are thin forwarders that pass this place to
        /// Db as the owning record and return Db's result unchanged.
        /// </summary>
        public bool SetFactPreferred(IDbFact fact)
        {
            return Db.SetFactPreferred(this, fact);
        }

        public IDbFact GetFactPreferred(int factTypeId)
        {
            return Db.GetFactPreferred(this, factTypeId);
        }

        public IList<IDbFact> GetFacts(int factTypeId)
        {
            return Db.GetFacts(this, factTypeId);
        }

        public IDbTask CreateTask()
        {
            return Db.CreateTask(this);
        }

        public IDbNote CreateNote()
        {
            return Db.CreateNote(this);
        }

        public bool Remove(IDbTask task)
        {
            return Db.Remove(task);
        }

        public bool Remove(IDbNote note)
        {
            return Db.Remove(note);
        }

        public IDbMediaFile CreateMediaFile()
        {
            // Passes -1 as the media order argument, as AddMediaFile does below.
            // DbRelationship.AddMediaFile instead passes through an order chosen by the caller.
            return Db.CreateMediaFile(this, -1);
        }

        public bool AddMediaFile(IDbMediaFile mediaFile)
        {
            return Db.AddMediaFile(this, mediaFile, -1);
        }

        public void Remove(IDbMediaFile mediaFile)
        {
            Db.Remove(this, mediaFile);
        }

        public IList<IDbMediaFile> MediaFiles
        {
            get { return Db.GetMediaFiles(this); }
        }

        public IDbMediaLink GetMediaLink(int mediaId)
        {
            return Db.GetMediaLink(mediaId, this);
        }

        /// <summary>
        /// Number of times this place is referenced
        /// in the database.
        /// </summary>
        int IDbPlace.ReferenceCount
        {
            get
            {
                // The count is computed by Db on every read, not stored in any column of this
                // record.
                return Db.PlaceReferenceCount(this);
            }
        }
        /// <summary>
        /// The purpose of ReferencingFacts compared to ReferenceCount
        /// is to simply provide access to the records without
        /// having to go through an expensive separate SQl query. With
        /// 2.5 gig places, this causes auto-compose records to not appear
        /// within a reasonable time.
        /// </summary>
        IList<IDbFact> IDbPlace.ReferencingFacts
        {
            get
            {
                return Db.GetAssociatedFacts(this);
            }
        }

        int IComparable.CompareTo(object obj)
        {
            // Ordering compares the ToString text of both records with string.CompareTo, which is
            // culture-sensitive. A null argument fails the type test and throws, like any
            // non-place object.
            if (obj is IDbPlace)
                return ToString().CompareTo(obj.ToString());
            else
            {
                StringBuilder sb = new StringBuilder();
                // Builds a message naming the runtime type, for example "Object is not a(n)
                // DbPlace".
                sb.AppendFormat("Object is not a(n) {0}", GetType().Name);
                throw new ArgumentException(sb.ToString());
            }
        }
    }

    /// <summary>
    /// DbRelationship represents a record in the Relationship table of the FTM database.
    /// It implements <see cref="FTM.Data.DB.IDbRelationship"/> and can be more easily
    /// handled by using a defined interface, <see cref="FTM.Data.DB.DbRelationship"/>.
    /// </summary>
    public class DbRelationship : DbRecord, IDbRelationship
    {
        /// <summary>
        /// ID column index.
        /// </summary>
        public const int ColumnId = 0;

        /// <summary>
        /// PersonID1 column index.
        /// </summary>
        public const int ColumnPerson1ID = 1;

        /// <summary>
        /// PersonID2 column index.
        /// </summary>
        public const int ColumnPerson2ID = 2;
        // The next order isn't an error: column 3 (RelType) has no
        //   index constant of its own.

        /// <summary>
        /// Status column index.
        /// </summary>
        public const int ColumnStatus = 4;

        /// <summary>
        /// Nature column index.
        /// </summary>
        public const int ColumnNature = 5;

        /// <summary>
        /// Order column index.
        /// </summary>
        public const int ColumnOrder1 = 6;

        /// <summary>
        /// Order2 column index.
        /// </summary>
        public const int ColumnOrder2 = 7;

        /// <summary>
        /// Private column index.
        /// </summary>
        public const int ColumnPrivate = 8;

        /// <summary>
        /// CreateDate column index.
        /// </summary>
        public const int ColumnCreateDate = 9;

        /// <summary>
        /// UpdateDate column index.
        /// </summary>
        public const int ColumnUpdateDate = 10;

        /// <summary>
        /// UID column index.
        /// </summary>
        public const int ColumnUID = 11;

        /// <summary>
        /// This is DbRelationship's own static Link cache, separate from DbPlace's, and it is
        /// filled on the first read of Link.
        /// </summary>
        private static DbLink[] LinkData = null;
        private static DbTrigger[] _triggers = null;

        /// <summary>
        /// Static property to access the Link table which defines
        /// how this dataobject is linked in the db to other records
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    // Each entry names a table and the column in it tied to relationships:
                    // ChildRelationship column 2, and column 1 of Fact, MediaLink and Note.
                    LinkData = new DbLink[]
                    {
                        // rows can be removed, but not the whole table
                        new DbLink(DbUtil.ChildRelationship, 2, LinkRemove.Row),
                        new DbLink(DbUtil.Fact,              1, LinkRemove.Row),
                        new DbLink(DbUtil.MediaLink,         1, LinkRemove.Row),
                        new DbLink(DbUtil.Note, 1, LinkRemove.Row),
                    };
                }

                return LinkData;
            }
        }

        private static DbTrigger[] Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    // There are four Person triggers with one shared condition. They cover the old
                    // and new value of each spouse column, so a change reaches both the person who
                    // was a spouse and the person who now is one.
                    _triggers = new DbTrigger[]
                    {
						 new DbTrigger
                        {
                            // Filters Person rows whose column 0 ID equals this relationship's
                            // Person1ID taken from the old values.
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) =>
                            {
                                // Spouse IDs are null when unset, so they are coalesced to 0
                                // before unboxing. Nature and Private are unboxed directly. For
                                // example, Person1ID going from 5 to null compares 5 with 0 and
                                // fires. A change only to RelType, Status, Order1 or Order2 leaves
                                // the condition false.
                                return (int)(c.Old[ColumnPerson1ID] ?? 0)
                                    != (int)(c.New[ColumnPerson1ID] ?? 0)
                                    || (int)(c.Old[ColumnPerson2ID] ?? 0)
                                    != (int)(c.New[ColumnPerson2ID] ?? 0)
                                    || (int)c.Old[ColumnNature] != (int)c.New[ColumnNature]
                                    || (bool)c.Old[ColumnPrivate] != (bool)c.New[ColumnPrivate];
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(ColumnId, ColumnPerson1ID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // Source column Person1ID is named, but the Transform ignores
                                    // it and writes the current local time into Person column 24.
                                    SourceColumn = ColumnPerson1ID,
                                    DestinationColumn = 24,
                                    Transform = delegate(DbTriggerContext c, object d) {
                                        return DateTime.Now;
                                    }
                                }
                            }
                        },
                        new DbTrigger
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) =>
                            {
                                // Same condition as the first trigger; this copy filters on the
                                // old Person2ID.
                                return (int)(c.Old[ColumnPerson1ID] ?? 0)
                                    != (int)(c.New[ColumnPerson1ID] ?? 0)
                                    || (int)(c.Old[ColumnPerson2ID] ?? 0)
                                    != (int)(c.New[ColumnPerson2ID] ?? 0)
                                    || (int)c.Old[ColumnNature] != (int)c.New[ColumnNature]
                                    || (bool)c.Old[ColumnPrivate] != (bool)c.New[ColumnPrivate];
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(ColumnId, ColumnPerson2ID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    SourceColumn = ColumnPerson2ID,
                                    DestinationColumn = 24,
                                    Transform = delegate(DbTriggerContext c, object d) {
                                        return DateTime.Now;
                                    }
                                }
                            }
                        },
                        new DbTrigger
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) =>
                            {
                                // Same condition, keyed on the new Person1ID. For example, when
                                // Person1ID moves from 5 to 9 with Person2ID 7, the first trigger
                                // keys on person 5 and this one on person 9, while the second and
                                // fourth both key on person 7.
                                return (int)(c.Old[ColumnPerson1ID] ?? 0)
                                    != (int)(c.New[ColumnPerson1ID] ?? 0)
                                    || (int)(c.Old[ColumnPerson2ID] ?? 0)
                                    != (int)(c.New[ColumnPerson2ID] ?? 0)
                                    || (int)c.Old[ColumnNature] != (int)c.New[ColumnNature]
                                    || (bool)c.Old[ColumnPrivate] != (bool)c.New[ColumnPrivate];
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(ColumnId, ColumnPerson1ID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    SourceColumn = ColumnPerson1ID,
                                    DestinationColumn = 24,
                                    Transform = delegate(DbTriggerContext c, object d) {
                                        return DateTime.Now;
                                    }
                                }
                            }
                        },
                        new DbTrigger
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) =>
                            {
                                // Same condition, keyed on the new Person2ID.
                                return (int)(c.Old[ColumnPerson1ID] ?? 0)
                                    != (int)(c.New[ColumnPerson1ID] ?? 0)
                                    || (int)(c.Old[ColumnPerson2ID] ?? 0)
                                    != (int)(c.New[ColumnPerson2ID] ?? 0)
                                    || (int)c.Old[ColumnNature] != (int)c.New[ColumnNature]
                                    || (bool)c.Old[ColumnPrivate] != (bool)c.New[ColumnPrivate];
                            },
                            Filter = new TriggerFilter
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] {
                                    new Tuple<int, int, TriggerDataOption>(ColumnId, ColumnPerson2ID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new TriggerBehavior[] {
                                new TriggerBehavior
                                {
                                    // Every behavior in this list targets Person column 24 with a
                                    // timestamp Transform; none copies relationship data.
                                    SourceColumn = ColumnPerson2ID,
                                    DestinationColumn = 24,
                                    Transform = delegate(DbTriggerContext c, object d) {
                                        return DateTime.Now;
                                    }
                                }
                            }
                        },
                    };
                }

                return _triggers;
            }
        }

        /// <summary>
        /// The base reaches the shared relationship trigger list through this override.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }

        /// <summary>
        /// New DbRelationship Constructor.
        /// </summary>
        /// <param name="db">DbRelationship database that contains this object</param>
        /// <param name="id">DbRelationship id to be assigned when writing in database</param>
        public DbRelationship(IFtmDatabase db, int id)
                //                                ID 1                 2                  3   
            : base(db, new object[] {id, null,              null,              /*RelType*/0,
                //                          4             5                    6                  7 
                                        /*Status*/0, /*Nature*/0,      /*Order1*/0,       /*Order2*/0,
                //                          8              9            10
                                        /*Private*/false, DateTime.Now, DateTime.Now})
        {
        }

        /// <summary>
        /// DbRelationship constructor from an xml child of _Relationships node.
        /// </summary>
        /// <param name="db">DbRelationship database that contains this object</param>
        /// <param name="node">.xml node of ftm file Relationship child of _Relationships node</param>
        public DbRelationship(IFtmDatabase db, XmlNode node) : base(db, node) {}

        /// <summary>
        /// DbRelationship constructor from an array of data read by select from Relationships Data Source.
        /// </summary>
        /// <param name="db">DbRelationship database that contains this object</param>
        /// <param name="data">an object array with all the data requested from the DbRelationship data source</param> 
        public DbRelationship(IFtmDatabase db, object[] data) : base(db, data) {}

        /// <summary>
        /// Static table attribute that has all the info of the columns of the DataSource.
        /// </summary>
        public static DbTable Table
        {
            get { return TableData; }
        }

        protected override DbTable GetTable()
        {
            return Table;
        }

        protected override DbLink[] GetLink()
        {
            return Link;
        }

        /// <summary>
        /// Table "Relationship" with data source "Relationships" and twelve columns. RelType at
        /// index 3 has no constant, but it still occupies a slot, so the later constants start at
        /// 4. The spouse ID columns are indexed and allow DB nulls, which the accessors rely on to
        /// mean no spouse.
        /// </summary>
        private static DbTable TableData = new DbTable("Relationship", "Relationships",
            new DbColumn[]
            {
                //                              NAME          TYPE            SIZE   INDEXTYPE    LOADTYPE
                new DbColumn("ID",            ColumnType.Integer,  0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("Person1ID",     ColumnType.Integer,  0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("Person2ID",     ColumnType.Integer,  0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("RelType",       ColumnType.Integer,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Status",        ColumnType.Integer,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Nature",        ColumnType.Integer,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Order1",        ColumnType.Integer,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Order2",        ColumnType.Integer,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Private",       ColumnType.Boolean,  0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate",    ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate",    ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID",           ColumnType.String,   0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false }
            });

        public override DateTime CreateDate
        {
            get
            {
                // Converts to UTC on read and stores unconverted on write, as DbPlace does.
                return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime();
            }
            set
            {
                _data[ColumnCreateDate] = value;
                Modified = true;
            }
        }

        public override DateTime UpdateDate
        {
            get
            {
                return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime();
            }
            set
            {
                _data[ColumnUpdateDate] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// IDbDataObject method that instantiates new objects of DbRelationship
        /// </summary>
        /// <param name="db">DbRelationship database that contains this object</param>
        /// <param name="data">an object array with all the data requested from the DbRelationship data source</param> 
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbRelationship(db, data);
        }

        /// <summary>
        /// IDbDataObject method that instantiates new objects of DbRelationship
        /// </summary>
        /// <param name="db">DbRelationship database that contains this object</param>
        /// <param name="node">.xml node of ftm file Relationship child of _Relationships node</param>
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbRelationship(db, node);
        }

        /// <summary>
        /// Creates a new row with null spouse IDs, zero integer fields, Private false and both
        /// dates set to now.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbRelationship(db, id);
        }

        /// <summary>
        /// Sums MediaLinkedCount over the given facts; an empty list gives 0. For example, facts
        /// with 2 and 1 linked media give 3.
        /// </summary>
        private int GetMediaCount(IList<IDbFact> facts)
        {
            int mediaCount = 0;

            foreach (var fact in facts)
            {
                mediaCount += fact.MediaLinkedCount;
            }

            return mediaCount;
        }

        /// <summary>
        /// Sums SourceCount over the given facts in the same way, with an empty list giving 0.
        /// </summary>
        private int GetSourceCount(IList<IDbFact> facts)
        {
            int sourceCount = 0;

            foreach (var fact in facts)
            {
                sourceCount += fact.SourceCount;
            }

            return sourceCount;
        }

        /// <summary>
        /// Applies signed deltas to one person's MediaIndirectlyLinkedCount and SourceCount. The
        /// spouse setters call it with negated totals to take counts away from a former spouse.
        /// </summary>
        private void UpdatePersonCounts(int personID, int mediaCount, int sourceCount)
        {
            // IDs of 0 or below are skipped. This covers an empty spouse slot, which reads as 0
            // through the ?? 0 pattern.
            if (personID > 0)
            {
                var person = Db.GetPerson(personID);

                // An ID with no person record behind it is skipped silently, so no counts move.
                if (person == null)
                    return;

                if (mediaCount != 0)
                {
                    person.MediaIndirectlyLinkedCount += mediaCount;
                }

                if (sourceCount != 0)
                {
                    person.SourceCount += sourceCount;
                }

                // The person is saved only when at least one delta is nonzero, so a relationship
                // without facts causes no writes.
                if (mediaCount != 0 || sourceCount != 0)
                {
                    person.Save();
                }
            }
        }

        int IDbRelationship.Person1ID
        {
            get
            {
                // The column stores null for no spouse, and this getter reports that as 0.
                return GetData<int?>(ColumnPerson1ID) ?? 0;
            }
            set
            {
                // Facts goes through the interface property, so a privatized database with a
                // living spouse yields an empty list and both totals are 0, meaning no counts
                // move.
                var facts = ((IDbRelationship)this).Facts;
                var mediaCount = GetMediaCount(facts);
                var sourceCount = GetSourceCount(facts);

                // Old counts must be removed before SetData, because the old ID is read from the
                // column that the next step overwrites.
                UpdatePersonCounts(GetData<int?>(ColumnPerson1ID) ?? 0, -mediaCount, -sourceCount);

                // A value of 0 is stored as null, keeping the convention that a missing spouse is
                // null in the column.
                SetData(ColumnPerson1ID, value == 0 ? (int?)null : value);

                // Credits the new spouse. Example: with totals of 3 media and 2 sources, moving
                // from person 5 to person 9 gives 5 -3/-2 and 9 +3/+2. Setting the same ID
                // subtracts and re-adds, a net of zero with two saves, and setting 0 only
                // subtracts.
                UpdatePersonCounts(value, mediaCount, sourceCount);

                Modified = true;
            }
        }

        int IDbRelationship.Person2ID
        {
            get
            {
                return GetData<int?>(ColumnPerson2ID) ?? 0;
            }
            set
            {
                // Same transfer sequence as Person1ID, applied to the second spouse column.
                var facts = ((IDbRelationship)this).Facts;
                var mediaCount = GetMediaCount(facts);
                var sourceCount = GetSourceCount(facts);

                UpdatePersonCounts(GetData<int?>(ColumnPerson2ID) ?? 0, -mediaCount, -sourceCount);

                SetData(ColumnPerson2ID, value == 0 ? (int?)null : value);

                UpdatePersonCounts(value, mediaCount, sourceCount);

                Modified = true;
            }
        }

        /// <summary>
        /// Status, Nature, Order1, Order2 and Private are plain cells. Setting one stores the value
        /// and flags Modified, and no spouse record or count changes.
        /// </summary>
        int IDbRelationship.Status
        {
            get
            {
                return GetData<int>(ColumnStatus);
            }
            set
            {
                SetData(ColumnStatus, value);
                Modified = true;
            }
        }

        int IDbRelationship.Nature
        {
            get
            {
                return GetData<int>(ColumnNature);
            }
            set
            {
                SetData(ColumnNature, value);
                Modified = true;
            }
        }

        int IDbRelationship.Order1
        {
            get
            {
                return GetData<int>(ColumnOrder1);
            }
            set
            {
                SetData(ColumnOrder1, value);
                Modified = true;
            }
        }

        int IDbRelationship.Order2
        {
            get
            {
                return GetData<int>(ColumnOrder2);
            }
            set
            {
                SetData(ColumnOrder2, value);
                Modified = true;
            }
        }

        bool IDbRelationship.Private
        {
            get
            {
                return GetData<bool>(ColumnPrivate);
            }
            set
            {
                SetData(ColumnPrivate, value);
                Modified = true;
            }
        }

        bool IDbRelationship.SetFactPreferred(IDbFact fact)
        {
            // Only marriage facts are mirrored onto the spouses; any other fact type goes straight
            // to Db.
            if (fact.FactTypeId == (int)PredefinedFactType.Marriage)
            {
                int leftPersonId = GetData<int?>(ColumnPerson1ID) ?? 0;
                int rightPersonId = GetData<int?>(ColumnPerson2ID) ?? 0;

                if (leftPersonId > 0)
                {
                    var leftPerson = Db.GetPerson(leftPersonId);

                    // A spouse takes this marriage as preferred only when their preferred
                    // relationship is this one. A spouse whose preferred relationship is another
                    // keeps their own marriage preference.
                    if (leftPerson.PreferredRelationshipId == ID)
                    {
                        leftPerson.SetFactPreferred(fact);
                    }
                }

                if (rightPersonId > 0)
                {
                    var rightPerson = Db.GetPerson(rightPersonId);

                    if (rightPerson.PreferredRelationshipId == ID)
                    {
                        rightPerson.SetFactPreferred(fact);
                    }
                }
            }

            // The relationship's own preference is always set, and only Db's result is returned;
            // the spouse calls do not affect the return value.
            return Db.SetFactPreferred(this, fact);
        }

        bool IDbRelationship.ClearFactPreferred(int factTypeId)
        {
            // Mirrors SetFactPreferred: for marriage facts, the preference is cleared on each
            // spouse whose preferred relationship is this one, and then on the relationship
            // itself.
            if (factTypeId == (int)PredefinedFactType.Marriage)
            {
                int leftPersonId = GetData<int?>(ColumnPerson1ID) ?? 0;
                int rightPersonId = GetData<int?>(ColumnPerson2ID) ?? 0;

                if (leftPersonId > 0)
                {
                    var leftPerson = Db.GetPerson(leftPersonId);

                    if (leftPerson.PreferredRelationshipId == ID)
                    {
                        leftPerson.ClearFactPreferred(factTypeId);
                    }
                }

                if (rightPersonId > 0)
                {
                    var rightPerson = Db.GetPerson(rightPersonId);

                    if (rightPerson.PreferredRelationshipId == ID)
                    {
                        rightPerson.ClearFactPreferred(factTypeId);
                    }
                }
            }

            return Db.ClearFactPreferred(this, factTypeId);
        }

        IDbFact IDbRelationship.GetFactPreferred(int factTypeId)
        {
            // When the database is privatized and either spouse is living, no preferred fact is
            // returned.
            if (Db.IsPrivitized && ((IDbRelationship)this).IsLivingPersonInRelationship)
            {
                return null;
            }

            return Db.GetFactPreferred(this, factTypeId);
        }

        IList<IDbFact> IDbRelationship.GetFacts(int factTypeId)
        {
            // Under the same privatization rule, a new empty list is returned rather than null.
            if (Db.IsPrivitized && ((IDbRelationship)this).IsLivingPersonInRelationship)
            {
                return new List<IDbFact>();
            }

            return Db.GetFacts(this, factTypeId);
        }

        bool IDbRelationship.IsLivingPersonInRelationship
        {
            get
            {
                // A null or missing spouse ID reads as 0 and is never looked up.
                int p1Id = GetData<int?>(ColumnPerson1ID) ?? 0;
                int p2Id = GetData<int?>(ColumnPerson2ID) ?? 0;

                var p1 = p1Id > 0 ? Db.GetPerson(p1Id) : null;
                var p2 = p2Id > 0 ? Db.GetPerson(p2Id) : null;

                // Returns true if at least one spouse record exists and reports living. A
                // relationship with no spouses, or with spouse IDs that have no record, returns
                // false.
                return (p1 != null && p1.IsLiving(true))
                    || (p2 != null && p2.IsLiving(true));
            }
        }

        /// <summary>
        /// The forwarders below pass this relationship to Db as the owner and return Db's result
        /// unchanged.
        /// </summary>
        IDbFact IDbRelationship.CreateFact(int id, int factType)
        {
            return Db.CreateFact(this, id, factType);
        }

        bool IDbRelationship.AddFact(IDbFact fact)
        {
            return Db.AddFact(this, fact);
        }

        IDbNote IDbRelationship.CreateNote()
        {
            return Db.CreateNote(this);
        }

        IList<IDbFact> IDbRelationship.Facts
        {
            get
            {
                // This privatization check also feeds the spouse ID setters, which total media and
                // sources from this list.
                if (Db.IsPrivitized && ((IDbRelationship)this).IsLivingPersonInRelationship)
                {
                    return new List<IDbFact>();
                }

                return Db.GetFacts(this);
            }
        }

        IList<IDbFact> IDbRelationship.PreferredFacts
        {
            get
            {
                // Preferred facts follow the same privatization rule as Facts.
                if (Db.IsPrivitized && ((IDbRelationship)this).IsLivingPersonInRelationship)
                {
                    return new List<IDbFact>();
                }

                return Db.GetPreferredFacts(this);
            }
        }

        IList<IDbNote> IDbRelationship.Notes
        {
            get { return Db.GetNotes(this); }
        }

        bool IDbRelationship.Remove(IDbFact fact)
        {
            IDbPerson person1 = null;
            IDbPerson person2 = null;

            // Fix us up
            if (((IDbRelationship)this).Person1ID > 0)
            {
                // The person is loaded whatever the fact type, because the source count adjustment
                // below needs it even for non-marriage facts.
                person1 = Db.GetPerson(((IDbRelationship)this).Person1ID);
                if (person1 != null && fact.FactTypeId == (int)PredefinedFactType.Marriage)
                {
                    IDbFact dbMarriage = person1.GetFactPreferred((int)PredefinedFactType.Marriage);
                    // Matching on ID clears the spouse's preferred marriage only when it is this
                    // very fact; another preferred marriage stays.
                    if (dbMarriage != null && dbMarriage.ID == fact.ID)
                    {
                        person1.ClearFactPreferred((int)PredefinedFactType.Marriage);
                    }
                }

            } // Fix partner as well
            if (((IDbRelationship)this).Person2ID > 0)
            {
                person2 = Db.GetPerson(((IDbRelationship)this).Person2ID);

                if (person2 != null && fact.FactTypeId == (int)PredefinedFactType.Marriage)
                {
                    IDbFact dbMarriage = person2.GetFactPreferred((int)PredefinedFactType.Marriage);
                    if (dbMarriage != null && dbMarriage.ID == fact.ID)
                    {
                        person2.ClearFactPreferred((int)PredefinedFactType.Marriage);
                    }
                }
            }

            // Each loaded spouse loses this fact's SourceCount, whatever the fact type. A spouse
            // ID with no record leaves the variable null and is skipped.
            if (person1 != null)
                person1.SourceCount -= fact.SourceCount;

            if (person2 != null)
                person2.SourceCount -= fact.SourceCount;

            // remove fact from relationship_fact table - candidate or preferred)
            fact.LinkId = 0;
            // The fact is detached by zeroing both link fields and saving it, rather than being
            // deleted through Db.
            fact.TableId = 0;
            fact.Save();

            // Returns true on every path through this method.
            return true;
        }

        bool IDbRelationship.Remove(IDbNote note)
        {
            return Db.Remove(note);
        }

        IList<IDbChildRelationship> IDbRelationship.ChildRelationships
        {
            get { return Db.GetChildRelationships(this); }
        }

        IDbChildRelationship IDbRelationship.CreateChildRelationship(IDbPerson person)
        {
            // Db receives the person first and this relationship second.
            return Db.CreateChildRelationship(person, this);
        }

        IDbChildRelationship IDbRelationship.CreateChildRelationship(IDbPerson person, bool isPrivate,
                    int order, int? nature1, int? nature2)
        {
            throw new NotImplementedException("This code mustn't be executed at all");
        }

        bool IDbRelationship.Remove(IDbChildRelationship child)
        {
            return Db.Remove(child);
        }

        IDbMediaFile IDbRelationship.CreateMediaFile()
        {
            return Db.CreateMediaFile(this, -1);
        }

        bool IDbRelationship.AddMediaFile(IDbMediaFile mediaFile, int order)
        {
            // Unlike CreateMediaFile's -1, the caller's order passes through unchanged.
            return Db.AddMediaFile(this, mediaFile, order);
        }

        /// <summary>
        /// Adds a signed amount, negative to decrease, to each present spouse's
        /// MediaIndirectlyLinkedCount and saves each spouse. For example, an amount of -1 with both
        /// spouses set lowers both tallies by one.
        /// </summary>
        public void UpdateMediaCounts(int amount)
        {
            // Update Spouse #1 if needed
            int personID = GetData<int?>(ColumnPerson1ID) ?? 0;
            if (personID > 0)
            {
                // The non-nullable read is reached only after the nullable read above has shown
                // the column holds a positive ID.
                IDbPerson dbPerson = Db.GetPerson(GetData<int>(ColumnPerson1ID));
                dbPerson.MediaIndirectlyLinkedCount += amount;
                dbPerson.Save();
            }

            // Update Spouse #2 if needed
            personID = GetData<int?>(ColumnPerson2ID) ?? 0;
            if (personID > 0)
            {
                IDbPerson dbPerson = Db.GetPerson(GetData<int>(ColumnPerson2ID));
                dbPerson.MediaIndirectlyLinkedCount += amount;
                dbPerson.Save();
            }
        }

        void IDbRelationship.Remove(IDbMediaFile mediaFile)
        {
            Db.Remove(this, mediaFile);
        }

        public IList<long> MediaFilesIds(bool includePrivate)
        {
            return new List<long>();
        }

        IList<IDbMediaFile> IDbRelationship.MediaFiles
        {
            get { return Db.GetMediaFiles(this); }
        }

        IDbMediaLink IDbRelationship.GetMediaLink(int mediaId)
        {
            return Db.GetMediaLink(mediaId, this);
        }

        IList<IDbSourceLink> IDbRelationship.AssociatedSourceLinks
        {
            get
            {
                // Source links are gathered by Db on every read.
                return Db.GetAssociatedSourceLinks(this);
            }
        }

        int IDbRelationship.FactCount
        {
            get { throw new NotImplementedException("It mustn't be called by new implementation"); }
        }

        int IComparable.CompareTo(object obj)
        {
            // Ordering uses ToString text as DbPlace does. A non-relationship argument, null
            // included, throws ArgumentException with the runtime type's name in the message.
            if (obj is IDbRelationship)
                return ToString().CompareTo(obj.ToString());
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Object is not a(n) {0}", GetType().Name);
                throw new ArgumentException(sb.ToString());
            }
        }
    }
}
