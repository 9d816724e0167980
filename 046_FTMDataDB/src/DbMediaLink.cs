/*
 * Maps one MediaLink table row, which ties a media file to a person, fact or source record, onto a
 * positional object array and exposes its columns through explicit interface properties. Each
 * column constant is an index into that array and must follow the column order of TableData. A
 * static trigger list, built lazily, tells the base record which person, fact or source row to
 * touch when a link is inserted, deleted or updated. Setters write straight into the array and
 * raise Modified, except LinkedDataObject, which saves at once.
 */
using System;
using System.Text;
using FTM.Shared;
using System.Xml;

namespace FTM.Data.DB
{
    /// <summary>
    /// Most members are explicit interface implementations, so MediaFileID, FileOrder, LinkId,
    /// TableId and LinkedDataObject are reachable only through an IDbMediaLink or IDbLinkObject
    /// reference, not through a DbMediaLink variable.
    /// </summary>
    public sealed class DbMediaLink
         : DbRecord, IDbMediaLink, IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {
        /// <summary>
        /// These hide the base class constants with new. Each value is the _data slot for the
        /// column at the same position in TableData, so ID is 0 and UID is 8. Reordering either
        /// list without the other makes every accessor read the wrong slot.
        /// </summary>
        public new const int ColumnId = 0;
        public new const int ColumnLinkID = ColumnId + 1;
        public new const int ColumnLinkTableID = ColumnLinkID + 1;
        public new const int ColumnMediaFileID = ColumnLinkTableID + 1;
        public new const int ColumnPrivate = ColumnMediaFileID + 1;
        public new const int ColumnFileOrder = ColumnPrivate + 1;
        public new const int ColumnCreateDate = ColumnFileOrder + 1;
        public new const int ColumnUpdateDate = ColumnCreateDate + 1;
        public new const int ColumnUID = ColumnUpdateDate + 1;

        /// <summary>
        /// Holds the trigger list once it is built; one array is shared by all instances.
        /// </summary>
        private static DbTrigger[] _triggers;
        private static DbTrigger[] Triggers
        {
            get
            {
                // The list is built on the first read and reused afterwards. It holds 13 triggers:
                // insert, delete and update entries for person, fact and source owners, a second
                // update set keyed on old values, and a second person delete entry.
                if (_triggers == null)
                    _triggers = new[] 
                    {
                        new DbTrigger()
                        {
                            // Each trigger targets one owner table. Condition picks it only when
                            // the link row's LinkTableID equals that table's LinkTableID, so a row
                            // linked to a fact fires only the fact triggers. The filter pairs
                            // column 0 of the owner with this row's LinkID, read from the New
                            // values on insert.
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Insert,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbPerson.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    // The behavior writes DateTime.Now into column 24 of the
                                    // matched person row; the fact and source entries below write
                                    // it into columns 12 and 10 of their own rows.
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 24, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Fact,
                            Operation = TriggerOperation.Insert,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbFact.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 12, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Source,
                            Operation = TriggerOperation.Insert,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbSource.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 10, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Delete,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbPerson.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    // Delete triggers read Old values, since a deleted row has no
                                    // new ones; the same owner column as on insert receives the
                                    // current time.
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 24, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Delete,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbPerson.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old),
                                    new Tuple<int, int, TriggerDataOption>(19, DbMediaLink.ColumnMediaFileID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    // Extra person delete rule: the filter also requires the
                                    // person's column 19 to equal the deleted link's MediaFileID,
                                    // and the transform returns null. So column 19 is cleared only
                                    // on a person whose column 19 held this link's media file; a
                                    // person whose column 19 holds another file keeps its value.
                                    SourceColumn = DbMediaLink.ColumnId, DestinationColumn = 19, 
                                    Transform = (c, d) => null
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Fact,
                            Operation = TriggerOperation.Delete,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbFact.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 12, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Source,
                            Operation = TriggerOperation.Delete,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbSource.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 10, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbPerson.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    // Update triggers come in two sets, this one matching the
                                    // owner through the New values and the set below through the
                                    // Old values. When a link moves from person 5 to person 7,
                                    // person 7 is stamped here and person 5 by the Old set; if the
                                    // owner is unchanged, the same row is stamped by both.
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 24, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Fact,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbFact.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 12, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Source,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.New[DbMediaLink.ColumnLinkTableID] == DbSource.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.New)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 10, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Person,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbPerson.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    // Old-value counterpart for persons; Condition also reads Old,
                                    // so a link that moved from a person to a fact still stamps
                                    // the former person.
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 24, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Fact,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbFact.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 12, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        },
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Source,
                            Operation = TriggerOperation.Update,
                            Condition = (c) => ((int)c.Old[DbMediaLink.ColumnLinkTableID] == DbSource.Table.LinkTableID),
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[] 
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, DbMediaLink.ColumnLinkID, TriggerDataOption.Old)
                                }
                            },
                            Behaviors = new[] 
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = DbMediaLink.ColumnLinkID, DestinationColumn = 10, 
                                    Transform = (c, d) => DateTime.Now
                                }
                            }
                        }
                    };
                return _triggers;
            }
        }

        /// <summary>
        /// The base record asks for its triggers through this override; every instance returns the
        /// same shared array.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }
        
        /// <summary>
        /// Builds a link knowing only its id; LinkID, LinkTableID and MediaFileID all start at 0
        /// through the full constructor.
        /// </summary>
        public DbMediaLink(IFtmDatabase db, Int32 id) : this(db, id, 0, 0, 0)
        {
        }

        public DbMediaLink(IFtmDatabase db, XmlNode node)
          : base(db, node)
        {
        }

        /// <summary>
        /// The array is read through the column constants, so its element order must match
        /// TableData.
        /// </summary>
        public DbMediaLink(IFtmDatabase db, object[] data)
          : base(db, data)
        {
        }
        
        /// <summary>
        /// Fills the leading slots in column order: the ids, Private as false, FileOrder as 0, and
        /// both CreateDate and UpdateDate as the local DateTime.Now.
        /// </summary>
        public DbMediaLink(IFtmDatabase db, Int32 id, Int32 linkId, Int32 tableId, Int32 fileId)
          : base(db, new object[] { id, linkId, tableId, fileId, false, 0, DateTime.Now, DateTime.Now })
        {
        }

        /// <summary>
        /// This setter and the others below change only the array and set Modified; writing the row
        /// out is left to a later save.
        /// </summary>
        Int32 IDbMediaLink.MediaFileID
        {
            get
            {
                return (Int32)_data[ColumnMediaFileID];
            }
            set
            {
                _data[ColumnMediaFileID] = value;
                this.Modified = true;
            }
        }

        Int32 IDbMediaLink.FileOrder
        {
            get
            {
                return (Int32)_data[ColumnFileOrder];
            }
            set
            {
                _data[ColumnFileOrder] = value;
                this.Modified = true;
            }
        }

        /// <summary>
        /// Orders links by their ToString text using the culture-sensitive string comparison, so
        /// the order follows whatever ToString yields rather than ID or FileOrder.
        /// </summary>
        Int32 IComparable.CompareTo(Object obj)
        {
            IDbMediaLink rhs = obj as IDbMediaLink;
            // The as cast yields null both for a null argument and for any type that is not an
            // IDbMediaLink, so both take the exception path below.
            if (rhs != null)
                return this.ToString().CompareTo(rhs.ToString());
            else
            {
                StringBuilder sb = new StringBuilder();
                // The message names the runtime type of this instance, not the type of the
                // argument that was rejected.
                sb.AppendFormat("Object is not a(n) {0}", GetType().Name);
                throw new ArgumentException(sb.ToString());
            }
        }

        /// <summary>
        /// Column order here fixes the index each constant uses. ID and UpdateDate are indexed, and
        /// ID and UID disallow database nulls.
        /// </summary>
        static DbTable TableData = new DbTable("MediaLink", "MediaLink", 
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("MediaFileID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Private", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("FileOrder", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false });

        /// <summary>
        /// GetTable and the static Table property return the same shared definition, so all
        /// instances describe one schema.
        /// </summary>
        protected override DbTable GetTable()
        {
            return Table;
        }

        public static DbTable Table { get { return TableData; } }

        /// <summary>
        /// Empty link list: this record declares no DbLink entries of its own; its owner is reached
        /// through LinkID and LinkTableID instead.
        /// </summary>
        static DbLink[] LinkData = new DbLink[0];
        protected override DbLink[] GetLink()
        {
            return Link;
        }

        public static DbLink[] Link { get { return LinkData; } }

        public override DateTime CreateDate
        {
            get
            {
                // ToUniversalTime treats Local and Unspecified kinds as local time, so a stored
                // 10:00 in a UTC+2 zone reads back as 08:00 UTC, while a value already of Utc kind
                // comes back unchanged.
                return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime();
            }
            set
            {
                // The setter stores the value as given with no conversion, so the UTC conversion
                // happens on each read rather than on write.
                _data[ColumnCreateDate] = value;
                this.Modified = true;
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
                this.Modified = true;
            }
        }

        /// <summary>
        /// Factory overloads that build a new DbMediaLink from a row array, an XML node or an id,
        /// matching the three shorter constructors.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbMediaLink(db, data);
        }

        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbMediaLink(db, node);
        }

        public override IDbDataObject NewInstance(IFtmDatabase db, Int32 id)
        {
            return new DbMediaLink(db, id);
        }

        /// <summary>
        /// LinkId and TableId together name the owning row: the owner's ID and its table's
        /// LinkTableID, the same pair the trigger conditions and filters compare.
        /// </summary>
        Int32 IDbLinkObject.LinkId
        {
            get
            {
                return (Int32)_data[ColumnLinkID];
            }
            set
            {
                _data[ColumnLinkID] = value;
                this.Modified = true;
            }
        }

        Int32 IDbLinkObject.TableId
        {
            get
            {
                return (Int32)_data[ColumnLinkTableID];
            }
            set
            {
                _data[ColumnLinkTableID] = value;
                this.Modified = true;
            }
        }

        IDbDataObject IDbLinkObject.LinkedDataObject
        {
            get
            {
                // Finding the owner from LinkId and TableId is left to the database object.
                return this.Db.GetLinkedObject(this);
            }
            set
            {
                // Null sets both columns to 0, detaching the link; otherwise the object's ID and
                // its table's LinkTableID are copied in.
                _data[ColumnLinkID] = (value == null) ? 0 : value.ID;
                _data[ColumnLinkTableID] = (value == null) ? 0 : value.Table.LinkTableID;
                // Unlike every other setter here, this one calls Save at once instead of only
                // setting Modified.
                this.Save();
            }
        }
    }
}
