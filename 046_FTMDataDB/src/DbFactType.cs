using System;
using System.Text;
using System.Xml;
using FTM.Shared;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents a Fact Type entry.
    /// </summary>
    public sealed class DbFactType : DbRecord, IDbFactType
    {
        /// <summary>
        /// The column index of the Id column.
        /// </summary>
        public const int ColumnId = 0;

        /// <summary>
        /// The column index of the Name column.
        /// </summary>
        public const int ColumnName = 0 + 1;

        /// <summary>
        /// The column index of the ShortName column.
        /// </summary>
        public const int ColumnShortName = 0 + 2;

        /// <summary>
        /// The column index of the Abbreviation column.
        /// </summary>
        public const int ColumnAbbreviation = 0 + 3;

        /// <summary>
        /// The column index of the FactCategory column.
        /// </summary>
        public const int ColumnFactCategory = 0 + 4;

        /// <summary>
        /// The column index of the FactClass column.
        /// </summary>
        public const int ColumnFactClass = 0 + 5;

        /// <summary>
        /// The column index of the Tag column.
        /// </summary>
        public const int ColumnTag = 0 + 6;

        /// <summary>
        /// The column index of the SentenceFormat column.
        /// </summary>
        public const int ColumnSentenceFormat = 0 + 7;

        /// <summary>
        /// The column index of the CreateDate column.
        /// </summary>
        public const int ColumnCreateDate = 0 + 8;

        /// <summary>
        /// The column index of the UpdateDate column.
        /// </summary>
        public const int ColumnUpdateDate = 0 + 9;

        /// <summary>
        /// The column index of the UID column.
        /// </summary>
        public const int ColumnUID = 0 + 10;
        /// <summary>
        /// The FactType table: the column order must match the Column* constants and the
        /// constructor's value array.
        /// </summary>
        private static DbTable TableData = new DbTable("FactType", "FactTypes", new[]
        {
            new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
            new DbColumn("Name", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("ShortName", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Abbreviation", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("FactCategory", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("FactClass", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("Tag", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("SentenceFormat", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
            new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
            new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
        });

        private static DbLink[] LinkData;

        /// <summary>
        /// Gets the links for this object.
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    // Facts refer to a fact type through Fact column 3, FactTypeID. Removing a
                    // type clears that cell in each referring fact and keeps the fact itself.
                    LinkData = new[]
                    {
                        new DbLink(DbUtil.Fact, 3, LinkRemove.Cell), // FactType
                    };
                }

                return LinkData;
            }
        }

        private static DbTrigger[] _triggers;
        private static DbTrigger[] Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new[]
                    {
                        new DbTrigger
                        {
                            // This fires on an update to a fact type whose old Tag, column 6, was
                            // "EVEN". Through the filter on Fact column 3 it matches the facts of
                            // that type and writes the current time into Fact column 12,
                            // UpdateDate. Changes to those column numbers in either table must be
                            // made here as well.
                            DataObject = DbUtil.Fact, 
                            Operation = TriggerOperation.Update, 
                            Condition = c => (string) c.Old[6] == "EVEN",
                            Filter = new TriggerFilter
                            {
                                Criteria = new[]
                                {
                                    new Tuple<int, int, TriggerDataOption>(3, 0, TriggerDataOption.Current),
                                },
                            },
                            Behaviors = new[]
                            {
                                new TriggerBehavior
                                {
                                    SourceColumn = 0,
                                    DestinationColumn = 12,
                                    Transform = (c, d) => DateTime.Now,
                                }
                            },
                        },
                    };
                }

                return _triggers;
            }
        }

        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }
        
        /// <summary>
        /// Creates a new instance of the <see cref="DbFactType"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="id">The row identifier within the database that this <see cref="DbFactType"/> has.</param>
        public DbFactType(IFtmDatabase db, int id) : base(db,
            new object[] {id, string.Empty, string.Empty, string.Empty, 0, 0, string.Empty, null, DateTime.Now, DateTime.Now})
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFactType"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="node">An XML node with the data.</param>
        public DbFactType(IFtmDatabase db, XmlNode node) : base(db, node)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DbFactType"/>.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="data">The initial data items.</param>
        public DbFactType(IFtmDatabase db, object[] data) : base(db, data)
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
            // Indexes 8 and 9 are ColumnCreateDate and ColumnUpdateDate. Both are read back
            // converted to UTC.
            get { return ((DateTime) _data[8]).ToUniversalTime(); }
            set
            {
                _data[8] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Gets or sets the date the record was last updated on.
        /// </summary>
        public override DateTime UpdateDate
        {
            get { return ((DateTime) _data[9]).ToUniversalTime(); }
            set
            {
                // Writing an unchanged value leaves Modified untouched, so a no-op assignment does
                // not cause a save.
                if ((DateTime) _data[9] == value) return;
                _data[9] = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="data">The initial data items.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbFactType(db, data);
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="node">An XML node with the data.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbFactType(db, node);
        }

        /// <summary>
        /// Gets a new empty instance of this record.
        /// </summary>
        /// <param name="db">The database that this <see cref="DbFactType"/> row exists within.</param>
        /// <param name="id">The row identifier within the database that this data object has.</param>
        /// <returns>An instance of <see cref="IDbDataObject"/>.</returns>
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbFactType(db, id);
        }

        #region IDbFactType Members

        string IDbFactType.Name
        {
            get { return (string) _data[1] ?? string.Empty; }
            set
            {
                // The stored null and an empty string compare as equal, so assigning "" over null
                // is a no-op. Assigning null over a non-empty value stores the empty string.
                if (((string)_data[1] ?? string.Empty) == value) return;
                _data[1] = value ?? string.Empty;
                Modified = true;
            }
        }

        string IDbFactType.ShortName
        {
            get { return (string) _data[2] ?? string.Empty; }
            set
            {
                if (((string)_data[2] ?? string.Empty) == value) return;
                _data[2] = value ?? string.Empty;
                Modified = true;
            }
        }

        string IDbFactType.Abbreviation
        {
            get { return (string) _data[3] ?? string.Empty; }
            set
            {
                if (((string) _data[3] ?? string.Empty) == value) return;
                _data[3] = value ?? string.Empty;
                Modified = true;
            }
        }

        int IDbFactType.FactClass
        {
            // The cast throws if the column holds null, so rows must carry a FactClass value.
            get { return (int) _data[5]; }
            set
            {
                if ((int) _data[5] == value) return;
                _data[5] = value;
                Modified = true;
            }
        }

        string IDbFactType.Tag
        {
            get { return (string) _data[6] ?? string.Empty; }
            set
            {
                if (((string) _data[6] ?? string.Empty) == value) return;
                _data[6] = value ?? string.Empty;
                Modified = true;
            }
        }

        string IDbFactType.SentenceFormat
        {
            get { return (string) _data[7]; }
            set
            {
                // SentenceFormat is the one text column kept as given: null stays null and is
                // returned as null.
                if ((string) _data[7] == value) return;
                _data[7] = value;
                Modified = true;
            }
        }

        #endregion

        #region IComparable Members
         
        int IComparable.CompareTo(object obj)
        {
            IDbFactType factType = obj as IDbFactType;
            // Fact types are ordered by ToString text. Anything other than a fact type throws.
            if (factType != null)
                return ToString().CompareTo(factType.ToString());
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Object is not a(n) {0}", GetType().Name);
            throw new ArgumentException(sb.ToString());
        }
        #endregion
    }
}
