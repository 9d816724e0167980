/*
 * Maps one row of the SourceLink table, which ties a source (SourceID) to another record
 * identified by the pair LinkID and LinkTableID. Besides plain fields it packs four tri-state
 * assessments into the CalcFlags integer through Pack and Unpack, two bits each. The schema, an
 * empty link list and one trigger are static and reach DbRecord through GetTable, GetLink and
 * GetTriggers. Most setters only set Modified, while assigning LinkedDataObject calls Save; the
 * associated fact and the linked object are looked up through Db.
 */
using System;
using System.Text;
using System.Xml;
using FTM.Data.DF;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents SourceLink
    /// </summary>
    public sealed class DbSourceLink : DbRecord, IDbSourceLink, IComparable, IDbLinkObject
    {
        /// <summary>
        /// Two-bit fields inside CalcFlags: Source bits 0–1, Clarity 2–3, Information 4–5, Evidence
        /// 6–7. Pack writes 0 for null, 1 for false and 2 for true.
        /// </summary>
        public static readonly int SourceMask = 0x3;
        public static readonly int ClarityMask = 0xc;
        public static readonly int InformationMask = 0x30;
        public static readonly int EvidenceMask = 0xc0;

        /// <summary>
        /// Positions in _data, matching the order of the columns in TableData.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnLinkID = 1;
        public const int ColumnLinkTableID = 2;
        public const int ColumnSourceID = 3;
        public const int ColumnIsSource = 4;
        public const int ColumnStars = 5;
        public const int ColumnCalcFlags = 6;
        public const int ColumnCalculated = 7;
        public const int ColumnJustification = 8;
        public const int ColumnExternalID = 9;
        public const int ColumnCreateDate = 10;
        public const int ColumnUpdateDate = 11;
        public const int ColumnUID = 12;

        /// <summary>
        /// Thirteen columns in _data order; ID and UID reject nulls, and ID, SourceID and
        /// UpdateDate are indexed. DbSource's trigger filters on ColumnSourceID of this table.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "SourceLink", "SourceLinks",
            new DbColumn[]
            {
                new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("LinkID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("LinkTableID", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("SourceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("IsSource", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Stars", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CalcFlags", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Calculated", ColumnType.Boolean, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Justification", ColumnType.BlobString, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("ExternalID", ColumnType.String, 250, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
            }
            );

        /// <summary>
        /// Empty: no other record kind is declared as linking to a source link.
        /// </summary>
        private static DbLink[] LinkData = new DbLink[]
        {
        };

        /// <summary>
        /// Cached trigger array, null until Triggers is first read.
        /// </summary>
        private static DbTrigger[] _triggers;

        /// <summary>
        /// One trigger, built on first read: it reacts to Update operations on Fact records with
        /// criterion (0, 1, Current), and its behavior maps this record's LinkID column to its UID
        /// column through a transform that yields the current local time.
        /// </summary>
        private static DbTrigger[] Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new DbTrigger[]
                    {
                        new DbTrigger()
                        {
                            DataObject = DbUtil.Fact,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[]
                                {
                                    new Tuple<int, int, TriggerDataOption>(0, 1, TriggerDataOption.Current)
                                },
                            },
                            Behaviors = new TriggerBehavior[]
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = ColumnLinkID, DestinationColumn = ColumnUID,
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
        /// New link: link ids and SourceID start at 0, CalcFlags at 0 so every assessment reads
        /// null, both booleans false, Justification and ExternalID empty, and both dates the local
        /// DateTime.Now.
        /// </summary>
        public DbSourceLink(IFtmDatabase db, int id)
            : base(db, new object[] { id, 0, 0, 0, false, 0, 0, false, string.Empty, string.Empty, DateTime.Now, DateTime.Now })
        { }

        public DbSourceLink(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        /// <summary>
        /// Used for creating objects from storage
        /// </summary>
        public DbSourceLink(IFtmDatabase db, object[] data)
            : base(db, data)
        { }

        /// <summary>
        /// SourceID
        /// </summary>
        int IDbSourceLink.SourceID
        {
            // Unboxes the slot directly, so it must hold an int; unlike DbSource's master id, 0 is
            // stored as 0 rather than null.
            get { return (int)_data[ColumnSourceID]; }
            set { _data[ColumnSourceID] = value; Modified = true; }
        }
        string IDbSourceLink.ExternalID
        {
            get { return (string)_data[ColumnExternalID] ?? string.Empty; }
            // Null is stored as an empty string, so the column is never written as null through
            // this setter.
            set { _data[ColumnExternalID] = value ?? string.Empty; Modified = true; }
        }
        bool IDbSourceLink.IsSource
        {
            get { return (bool)_data[ColumnIsSource]; }
            set { _data[ColumnIsSource] = value; Modified = true; }
        }
        int IDbSourceLink.Stars
        {
            get { return (int)_data[ColumnStars]; }
            set { _data[ColumnStars] = value; Modified = true; }
        }

        /// <summary>
        /// Isolates one field with mask, then shifts mask and value right two bits at a time until
        /// mask is 0x3, leaving the field in bits 0–1. A mask that never shifts down to exactly
        /// 0x3, such as 0, keeps the loop running forever. Example: CalcFlags 0x24 with
        /// InformationMask gives 0x20, shifted twice to 2, so true; with ClarityMask it gives 0x4,
        /// shifted once to 1, so false.
        /// </summary>
        private bool? Unpack(int mask)
        {
            int ret = (int)_data[ColumnCalcFlags] & mask;
            while (mask != 0x3)
            {
                mask >>= 2;
                ret >>= 2;
            }
            // 0 reads as null and 1 as false; 2, and 3, which Pack never writes, both read as
            // true.
            switch (ret)
            {
                case 1:
                    return false;
                case 0:
                    return null;
                default:
                    return true;
            }
        }

        private void Pack(int mask, bool? value)
        {
            // Encodes null as 0, false as 1 and true as 2, clears the field's bits, shifts the
            // code up to the field's position and ORs it in, leaving the other three fields
            // untouched. Example: Evidence = true turns 2 into 0x80 after three shifts. The mask
            // rule of Unpack applies here too, and Pack leaves setting Modified to the property
            // setters.
            int packedValue = value == null ? 0 : value.Value != false ? 0x2 : 0x1;
            _data[ColumnCalcFlags] = ((int)_data[ColumnCalcFlags]) & ~mask;
            while (mask != 0x3)
            {
                mask >>= 2;
                packedValue <<= 2;
            }
            _data[ColumnCalcFlags] = ((int)_data[ColumnCalcFlags]) | packedValue;
        }

        bool? IDbSourceLink.Source
        {
            get { return Unpack(SourceMask); }
            set { Pack(SourceMask, value); Modified = true; }
        }
        bool? IDbSourceLink.Clarity
        {
            get { return Unpack(ClarityMask); }
            set { Pack(ClarityMask, value); Modified = true; }
        }
        bool? IDbSourceLink.Information
        {
            get { return Unpack(InformationMask); }
            set { Pack(InformationMask, value); Modified = true; }
        }
        bool? IDbSourceLink.Evidence
        {
            get { return Unpack(EvidenceMask); }
            set { Pack(EvidenceMask, value); Modified = true; }
        }
        bool IDbSourceLink.Calculated
        {
            get { return (bool)_data[ColumnCalculated]; }
            set { _data[ColumnCalculated] = value; Modified = true; }
        }
        string IDbSourceLink.Justification
        {
            // Stored through GetData and SetData like DbSource's Comment; null is written as an
            // empty string.
            get { return this.GetData<string>(ColumnJustification) ?? string.Empty; }
            set { SetData(ColumnJustification, value ?? string.Empty); }
        }
        IDbFact IDbSourceLink.AssociatedFact
        {
            // The fact this link belongs to is resolved by Db on each read rather than cached.
            get { return Db.GetAssociatedFact(this); }
        }
        int IDbSourceLink.AssociatedFactID
        {
            get { return Db.GetAssociatedFactID(this); }
        }

        #region IComparable Members

        /// <summary>
        /// Source links sort by culture-sensitive comparison of their ToString text; a null or
        /// non-link argument throws ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbSourceLink rhs = obj as IDbSourceLink;
            if (rhs != null)
                return ToString().CompareTo(rhs.ToString());
            else
            {
                StringBuilder error = new StringBuilder();
                error.AppendFormat("Object is not a(n) {0}", GetType().Name);
                throw new ArgumentException(error.ToString());
            }
        }
        #endregion

        #region DbSourceLinkObject Members

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable() { return Table; }

        public static DbLink[] Link
        {
            get
            {
                return LinkData;
            }
        }
        protected override DbLink[] GetLink()
        {
            return Link;
        }

        /// <summary>
        /// Stored as given and returned converted to UTC with ToUniversalTime.
        /// </summary>
        public override DateTime CreateDate
        {
            get { return ((DateTime)_data[ColumnCreateDate]).ToUniversalTime(); }
            set { _data[ColumnCreateDate] = value; Modified = true; }
        }
        public override DateTime UpdateDate
        {
            get { return ((DateTime)_data[ColumnUpdateDate]).ToUniversalTime(); }
            set { _data[ColumnUpdateDate] = value; Modified = true; }
        }
        /// <summary>
        /// Factories for the three construction paths: stored row, XML node or fresh ID.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbSourceLink(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbSourceLink(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbSourceLink(db, id);
        }

        #region DbLinkObject
        /// <summary>
        /// LinkID
        /// </summary>
        int IDbLinkObject.LinkId
        {
            // LinkID together with LinkTableID identifies the record this link points to;
            // LinkedDataObject sets both at once.
            get { return (int)_data[ColumnLinkID]; }
            set { _data[ColumnLinkID] = value; Modified = true; }
        }
        /// <summary>
        /// LinkTableID
        /// </summary>
        int IDbLinkObject.TableId
        {
            get { return (int)_data[ColumnLinkTableID]; }
            set { _data[ColumnLinkTableID] = value; Modified = true; }
        }
        IDbDataObject IDbLinkObject.LinkedDataObject
        {
            // Resolved by Db from the stored LinkID and LinkTableID on every read.
            get { return Db.GetLinkedObject(this); }
            set
            {
                // A null object resets both LinkID and LinkTableID to 0; otherwise they take the
                // object's ID and its table's LinkTableID. The record is then saved at once,
                // whereas the plain setters only set Modified.
                _data[ColumnLinkID] = value == null ? 0 : value.ID;
                _data[ColumnLinkTableID] = value == null ? 0 : value.Table.LinkTableID;
                Save();
            }
        }
        #endregion

        #endregion
    }
}
