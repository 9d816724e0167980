/*
 * Maps one row of the Source table onto a DbRecord whose _data array is indexed by the Column
 * constants, and exposes it through IDbSource, IComparable and IDbMediaCounter. The static schema,
 * link list and trigger list are shared by every instance and handed to the base class through the
 * GetTable, GetLink and GetTriggers overrides. Most scalar setters write a _data slot and set
 * Modified without saving, while CreateMasterSource also calls Save. Notes, tasks, media, web
 * links, source links, facts and people are not stored in the row but fetched or created through
 * Db. Two media counts share one integer column as separate bit ranges.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FTM.Data.DF;
using System.Linq;

namespace FTM.Data.DB
{
    /// <summary>
    /// Represents source
    /// </summary>
    public sealed class DbSource : DbRecord, IDbSource, IComparable, IDbMediaCounter
    {
        /// <summary>
        /// Positions in _data; each constant must match the position of its column in TableData, so
        /// inserting a column means renumbering every later constant and the constructor's default
        /// array.
        /// </summary>
        public const int ColumnId = 0;
        public const int ColumnMasterSourceID = 1;
        public const int ColumnPageNumber = 2;
        public const int ColumnComment = 3;
        public const int ColumnIncludeComment = 4;
        public const int ColumnFootnote = 5;
        public const int ColumnAbbreviated = 6;
        public const int ColumnMediaLinkedCounts = 7;
        public const int ColumnExternalID = 8;
        public const int ColumnCreateDate = 9;
        public const int ColumnUpdateDate = 10;
        public const int ColumnUID = 11;

        /// <summary>
        /// Schema shared by all instances: the table names and twelve columns in _data order. ID
        /// and UID reject nulls, and ID, MasterSourceID and UpdateDate are indexed.
        /// ColumnExternalID points at the column named PID.
        /// </summary>
        private static DbTable TableData = new DbTable(
            "Source", "Sources",
            new DbColumn[]
            {
                new DbColumn("ID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay) { AllowDBNull = false },
                new DbColumn("MasterSourceID", ColumnType.Integer, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("PageNumber", ColumnType.String, 10001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Comment", ColumnType.BlobString, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("IncludeComment", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Footnote", ColumnType.String, 10001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("Abbreviated", ColumnType.String, 1001, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("MediaLinkedCounts", ColumnType.Integer, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("PID", ColumnType.String, 250, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("CreateDate", ColumnType.DateTime, 0, IndexType.NoIndex, LoadType.NoDelay),
                new DbColumn("UpdateDate", ColumnType.DateTime, 0, IndexType.DoIndex, LoadType.NoDelay),
                new DbColumn("UID", ColumnType.String, 0, IndexType.NoIndex, LoadType.NoDelay) { AllowDBNull = false },
            });

        /// <summary>
        /// Cached link array, null until Link is first read.
        /// </summary>
        private static DbLink[] LinkData;
        /// <summary>
        /// Built on first read and reused afterwards; lists the five related kinds (notes, tasks,
        /// media links, source links, web links) declared as linking to a source, each with
        /// LinkRemove.Row, and is returned to the base class by GetLink.
        /// </summary>
        public static DbLink[] Link
        {
            get
            {
                if (LinkData == null)
                {
                    LinkData = new DbLink[]
                    {
                        new DbLink(DbUtil.Note, 1, LinkRemove.Row),
                        new DbLink(DbUtil.Task, 1, LinkRemove.Row),
                        new DbLink(DbUtil.MediaLink, 1, LinkRemove.Row),
                        new DbLink(DbUtil.SourceLink, 3, LinkRemove.Row),
                        new DbLink(DbUtil.WebLink, 1, LinkRemove.Row),
                    };
                }
                return LinkData;
            }
        }

        /// <summary>
        /// Cached trigger array, null until Triggers is first read.
        /// </summary>
        private static DbTrigger[] _triggers;

        /// <summary>
        /// One trigger, built on first read: it reacts to Update operations on SourceLink records,
        /// filtered on DbSourceLink.ColumnSourceID with TriggerDataOption.Current, and its single
        /// behavior maps this record's ID column to its UID column through a transform that yields
        /// the current local time.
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
                            DataObject = DbUtil.SourceLink,
                            Operation = TriggerOperation.Update,
                            Filter = new TriggerFilter()
                            {
                                Criteria = new Tuple<int, int, TriggerDataOption>[]
                                {
                                    new Tuple<int, int, TriggerDataOption>(DbSourceLink.ColumnSourceID, 0, TriggerDataOption.Current)
                                },
                            },
                            Behaviors = new TriggerBehavior[]
                            {
                                new TriggerBehavior()
                                {
                                    SourceColumn = ColumnId, DestinationColumn = ColumnUID,
                                    Transform = (c, d) => DateTime.Now,
                                }
                            },
                        },
                    };
                }
                return _triggers;
            }
        }

        /// <summary>
        /// Hands the shared static trigger array to DbRecord; every source gets the same array
        /// instance.
        /// </summary>
        protected override DbTrigger[] GetTriggers()
        {
            return Triggers;
        }

        /// <summary>
        /// New source: master source, text columns and ExternalID start null, the IncludeComment
        /// flags and MediaLinkedCounts start at 0, and both dates take the local DateTime.Now,
        /// which the date getters later convert to UTC.
        /// </summary>
        public DbSource(IFtmDatabase db, int id)
            : base(db, new object[] { id, null, null, null, 0, null, null, 0, null, DateTime.Now, DateTime.Now })
        { }

        /// <summary>
        /// Builds the record from an XML node; the reading is left to DbRecord.
        /// </summary>
        public DbSource(IFtmDatabase db, XmlNode node)
            : base(db, node)
        { }

        /// <summary>
        /// Used for creating objects from storage
        /// </summary>
        public DbSource(IFtmDatabase db, object[] data)
            : base(db, data)
        { }

        /// <summary>
        /// PageNumber
        /// </summary>
        string IDbSource.PageNumber
        {
            // Index 2 is ColumnPageNumber. A stored null reads as an empty string and the setter
            // stores empty as null, so callers see no difference between the two.
            get { return (string)_data[2] ?? string.Empty; }
            set { _data[ColumnPageNumber] = (string.IsNullOrEmpty(value)? null : value); Modified = true; }
        }
        string IDbSource.Comment
        {
            // Comment sits in a BlobString column and goes through GetData and SetData instead of
            // touching _data directly; empty input is again stored as null.
            get { return this.GetData<string>(ColumnComment) ?? string.Empty; }
            set { SetData(ColumnComment, string.IsNullOrEmpty(value) ? null : value); }
        }
        bool IDbSource.IncludeComment
        {
            // Column 4 is a bit-flag word: bit 0x01 is IncludeComment and bit 0x08 is
            // IncludeWebLink, so each setter must change only its own bit.
            get { return ((int)_data[4] & 0x01) > 0; }
            set
            {
                int val = (int)_data[ColumnIncludeComment];
                // Clears bit 0x01 and ORs in the new value, since & binds tighter than |. Example:
                // stored 0x09 with value false gives (~0x01 & 0x09) | 0 = 0x08, leaving the
                // web-link bit set.
                _data[ColumnIncludeComment] = ~0x01 & val | (value ? 0x01 : 0x00);
                Modified = true;
            }
        }
        bool IDbSource.IncludeWebLink
        {
            // Reads bit 0x08 of the same flags column that IncludeComment uses.
            get { return ((int)_data[4] & 0x08) > 0; }
            set
            {
                int val = (int)_data[ColumnIncludeComment];
                // Same clear-then-set pattern on bit 0x08: stored 0x01 with value true becomes
                // 0x09.
                _data[ColumnIncludeComment] = ~0x08 & val | (value ? 0x08 : 0x00);
                Modified = true;
            }
        }
        string IDbSource.Footnote
        {
            // Footnote and Abbreviated follow the PageNumber convention: empty is stored as null
            // and null reads back as empty.
            get { return (string)_data[ColumnFootnote] ?? string.Empty; }
            set { _data[ColumnFootnote] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
        }
        string IDbSource.Abbreviated
        {
            get { return (string)_data[ColumnAbbreviated] ?? string.Empty; }
            set { _data[ColumnAbbreviated] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
        }
        /// <summary>
        /// Notes are not held on the record; each read asks Db for the current list.
        /// </summary>
        IList<IDbNote> IDbSource.Notes
        {
            get { return Db.GetNotes(this); }
        }

        /// <summary>
        /// Creating and removing notes and tasks is delegated to Db with this source as the owner.
        /// </summary>
        IDbNote IDbSource.CreateNote()
        {
            return Db.CreateNote(this);
        }

        bool IDbSource.Remove(IDbNote note)
        {
            return Db.Remove((IDbDataObject)note);
        }

        IList<IDbTask> IDbSource.Tasks
        {
            get { return Db.GetTasks(this); }
        }

        IDbTask IDbSource.CreateTask()
        {
            return Db.CreateTask((IDbDataObject)this);
        }

        bool IDbSource.Remove(IDbTask task)
        {
            return Db.Remove((IDbDataObject)task);
        }

        /// <summary>
        /// The interface and the schema column both say PID, but the value is held at
        /// ColumnExternalID; empty is stored as null.
        /// </summary>
        string IDbSource.PID
        {
            get { return (string)_data[ColumnExternalID] ?? string.Empty; }
            set { _data[ColumnExternalID] = string.IsNullOrEmpty(value) ? null : value; Modified = true; }
        }

        /// <summary>
        /// Creates a master source through Db, points this record at its ID and saves straight
        /// away, so the link is written without the caller calling Save; the MasterSource and
        /// MasterSourceID setters only set Modified.
        /// </summary>
        IDbMasterSource IDbSource.CreateMasterSource()
        {
            IDbMasterSource newSource = Db.CreateMasterSource();
            _data[ColumnMasterSourceID] = newSource.ID;
            Modified = true;
            Save();
            return newSource;
        }

        IDbMasterSource IDbSource.MasterSource
        {
            // A null MasterSourceID is passed to Db as 0; what comes back for 0 is decided by
            // GetMasterSource.
            get { return Db.GetMasterSource((int?)_data[ColumnMasterSourceID] ?? 0); }
            set { _data[ColumnMasterSourceID] = value == null ? null : (int?)value.ID; Modified = true; }
        }

        int IDbSource.MasterSourceID
        {
            get { return (int?)_data[ColumnMasterSourceID] ?? 0; }
            // 0 and null mean the same here: 0 is stored as null and null reads back as 0.
            set { _data[ColumnMasterSourceID] = value == 0 ? null : (int?)value; Modified = true; }
        }
        IList<IDbFact> IDbSource.AssociatedFacts
        {
            get
            {
                return Db.GetAssociatedFacts((IDbSource)this);
            }
        }
        IList<IDbPerson> IDbSource.AssociatedPeople
        {
            get
            {
                return Db.GetAssociatedPeople((IDbSource)this);
            }
        }
        IList<IDbPerson> IDbSource.AllAssociatedPeople
        {
            get { return Db.GetAllAssociatedPeople((IDbSource)this); }
        }

        /// <summary>
        /// Clears whichever master source is linked, whether or not it is the one passed in,
        /// returns true every time and does not call Save.
        /// </summary>
        bool IDbSource.Remove(IDbMasterSource masterSource)
        {
            _data[ColumnMasterSourceID] = null;
            Modified = true;
            return true;
        }
        #region MediaFiles

        IDbMediaFile IDbSource.CreateMediaFile()
        {
            // Passes -1 as the event id, the same value AddMediaFile passes for a source.
            const int eventId = -1;
            return Db.CreateMediaFile((IDbDataObject)this, eventId);
        }

        bool IDbSource.AddMediaFile(IDbMediaFile mediaFile)
        {
            return Db.AddMediaFile(this, mediaFile, -1);
        }

        void IDbSource.Remove(IDbMediaFile mediaFile)
        {
            Db.Remove((IDbDataObject)this, mediaFile);
        }

        /// <summary>
        /// Returns a new empty list on every call, whatever includePrivate is.
        /// </summary>
        public IList<long> MediaFilesIds(bool includePrivate)
        {
            return new List<long>();
        }

        IList<IDbMediaFile> IDbSource.MediaFiles
        {
            get
            {
                return Db.GetMediaFiles(this);
            }
        }

        IDbMediaLink IDbSource.GetMediaLink(int mediaId)
        {
            return Db.GetMediaLink(mediaId, this);
        }

        /// <summary>
        /// Adds amount to SourceCount on each associated fact and on each person from
        /// AllAssociatedPeople, so a negative amount lowers the counts. Each element must implement
        /// IDbSourceCounter or the cast throws InvalidCastException.
        /// </summary>
        public void UpdateCounts(int amount, int mediaAmount)
        {
            foreach (IDbFact fact in ((IDbSource)this).AssociatedFacts)
                UpdateCount((IDbSourceCounter)fact, amount);
            foreach (IDbPerson person in ((IDbSource)this).AllAssociatedPeople)
                UpdateCount((IDbSourceCounter)person, amount);
        }
        /// <summary>
        /// Changes one counter and saves it at once, so an exception partway through UpdateCounts
        /// leaves the earlier counters already saved.
        /// </summary>
        private void UpdateCount(IDbSourceCounter counter, int amount)
        {
            counter.SourceCount += amount;
            ((IDbDataObject)counter).Save();
        }
        #endregion

        IList<IDbSourceLink> IDbSource.SourceLinks
        {
            get { return Db.GetSourceLinks(this); }
        }
        IList<IDbWebLink> IDbSource.WebLinks
        {
            get { return Db.GetWebLinks(this); }
        }

        IDbWebLink IDbSource.CreateWebLink()
        {
            return Db.CreateWebLink(this);
        }

        bool IDbSource.Remove(IDbWebLink webLink)
        {
            return Db.Remove((IDbDataObject)webLink);
        }
        #region IComparable Members

        /// <summary>
        /// Sources sort by their ToString text using string.CompareTo, which compares under the
        /// current culture. Any argument that is not an IDbSource, null included, throws
        /// ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            IDbSource rhs = obj as IDbSource;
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

        public static DbTable Table { get { return TableData; } }

        protected override DbTable GetTable() { return Table; }
        protected override DbLink[] GetLink() { return Link; }

        /// <summary>
        /// Dates are stored as given; the getter returns ToUniversalTime, so a Local value such as
        /// the constructor's DateTime.Now is shifted to UTC, a Utc value is unchanged and an
        /// Unspecified one is treated as local.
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
        /// Factories that let the database layer build a DbSource by each of the three paths:
        /// stored row, XML node or fresh ID.
        /// </summary>
        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data)
        {
            return new DbSource(db, data);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node)
        {
            return new DbSource(db, node);
        }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id)
        {
            return new DbSource(db, id);
        }

        #region IMediaCounter
        /// <summary>
        /// Builds a new list of the associated facts cast to IDbMediaCounter; people are not
        /// included, and a fact without that interface makes the cast throw.
        /// </summary>
        IList<IDbMediaCounter> IDbMediaCounter.UpLinkedMediaCounterObjects
        {
            get
            {
                IList<IDbMediaCounter> ret = new List<IDbMediaCounter>();
                foreach (IDbFact fact in ((IDbSource)this).AssociatedFacts)
                    ret.Add((IDbMediaCounter)fact);
                return ret;
            }
        }
        int IDbMediaCounter.MediaDirectlyLinkedCount
        {
            // MediaLinkedCounts packs two counts: bits 0–15 hold the direct count and bits 16–30
            // the indirect one. Example: a stored 0x00030005 gives direct 5 and indirect 3.
            get { return ((int)_data[ColumnMediaLinkedCounts]) & 0xffff; }
            set {
                // Keeps the indirect bits and replaces the low 16 bits with value & 0xffff, so
                // values above 65535 wrap: 70000 (0x11170) is stored as 4464 (0x1170).
                _data[ColumnMediaLinkedCounts] = (0x7fff0000 & (int)_data[ColumnMediaLinkedCounts]) | (value & 0xffff);
                Modified = true;
            }
        }
        int IDbMediaCounter.MediaIndirectlyLinkedCount
        {
            get { return (((int)_data[ColumnMediaLinkedCounts]) & 0x7fff0000) >> 16; }
            set
            {
                // Keeps the low 16 bits and stores value & 0x7fff shifted left 16, so at most
                // 32767 fits and bit 31 stays clear, keeping the column non-negative; value 3 on a
                // stored 0x5 gives 0x30005.
                _data[ColumnMediaLinkedCounts] = (0xffff & (int)_data[ColumnMediaLinkedCounts]) | ((value & 0x7fff) << 16);
                Modified = true;
            }
        }

        int IDbMediaCounter.MediaLinkedCount
        {
            // Sum of the two halves; for 0x00030005 this is 8, and HasLinkedMedia is true whenever
            // it is above 0.
            get { return ((IDbMediaCounter)this).MediaDirectlyLinkedCount + ((IDbMediaCounter)this).MediaIndirectlyLinkedCount; }
        }
        bool IDbMediaCounter.HasLinkedMedia { get { return ((IDbMediaCounter)this).MediaLinkedCount > 0; } }

        #endregion
    }
}
