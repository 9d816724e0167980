/*
 * Gives one open tree database handle a set of services: media and task category lists, a kinship
 * graph of people, couples and children, change history, settings-backed properties, ancestor and
 * descendant walks, and predicate searches. The category lists are built lazily from database
 * tags, and event handlers write every later edit of a list back to the tags. A saved tag drops
 * both cached lists. The kinship graph is built on first use or in a background task under one
 * lock, and its builder then subscribes to person, relationship and child saves so later edits
 * keep the graph current. Construction must run Initialize first, which stores the database handle
 * that nearly every member reads through NextDB.
 */
using FTM.Data.DB;
using FTM.Data.Kinship;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Logging;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

namespace FTM.Data
{
    /// <summary>
    /// Main class that controls access to the underlying database.
    /// </summary>
    public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
    {
        /// <summary>
        /// Cached, sorted media tag names; null means the next GetMediaCategories call rebuilds it
        /// from the database. DB_TagSaved and FlushCache with ClearMediaCategories set it back to
        /// null.
        /// </summary>
        private ManagedCollection<string> _mediaCategories;
        /// <summary>
        /// Cached, sorted task tag names, rebuilt by GetTaskCategories when null; DB_TagSaved
        /// resets it.
        /// </summary>
        private ManagedCollection<string> _taskCategories;
        /// <summary>
        /// When true, CheckDisposed throws ObjectDisposedException.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Taken from the isReadOnly constructor argument; the constructors without that argument
        /// leave it false.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// The kinship graph, or null until built. InitializeKinship assigns it only after every
        /// person, relationship and child link has been added, so this field never holds a
        /// half-loaded graph.
        /// </summary>
        private MyKinshipManager _kinship = null;
        /// <summary>
        /// Guards _kinship and _loadingKinshipTask across MyKinship, BeginInitializeKinship and
        /// ResetKinshipManager.
        /// </summary>
        private readonly object _kinshipLock = new object();
        /// <summary>
        /// Database handle passed to the constructor; NextDB returns it, and tag, history, setting
        /// and kinship calls all go through it.
        /// </summary>
        private IFtmDatabaseNext _dbNext;
        private Settings _settings;
        /// <summary>
        /// Background kinship build started by BeginInitializeKinship; MyKinship waits on it and
        /// then clears it.
        /// </summary>
        private Task _loadingKinshipTask;
        /// <summary>
        /// Factory behind GetSingleThreadReadonlyFastNextDB; only the constructor that takes it
        /// sets it.
        /// </summary>
        private Func<IFtmDatabaseNext> _singleThreadReadonlyFastNextDBCreator;
        private FtmChildRelationshipManager _cildRelationshipMgr;
        private FactManager _facts;
        private DictionaryCache<IFact> _factCache;
        private FactTypeManager _factTypes;
        private PublicationManager _publications;
        private SourceManager _sources;
        private MediaManager _media;
        private NoteManager _notes;
        private FtmPersonManager _people;
        private PlaceManager _places;
        private FtmRelationshipManager _relationships;
        private RepositoryManager _repositories;
        private GeneralCitationManager _citations;
        private TaskManager _tasks;

        #region Interface Implementations
        #region ITaskContainer & IMediaContainer Members
        /// <summary>
        /// Returns the media list, the same cached instance that GetCategories(CategoryType.Media)
        /// returns, so edits to it are written to media tags.
        /// </summary>
        public IList<string> GetCategories()
        {
            CheckDisposed();
            return GetMediaCategories();
        }

		/// <summary>
		/// Media and Task map to the two cached lists; any other enum value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public IList<string> GetCategories(CategoryType type)
		{
			CheckDisposed();
			switch (type)
			{
				case CategoryType.Media:
					return GetMediaCategories();
				case CategoryType.Task:
					return GetTaskCategories();
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// A media category counts as used only when its tag exists and at least one object is
		/// linked to it; an unknown name gives false, not an error. Task categories are refused
		/// with NotSupportedException.
		/// </summary>
		public bool IsCategoryUsed(CategoryType type, string category)
		{
			CheckDisposed();
			switch (type)
			{
				case CategoryType.Media:
                    // Only used for media files.
				    IDbTag tag = this.NextDB.DbTagManager.GetTag(category, NextDbUtil.MediaFile);
                    // The null test runs first, so HasAssociatedObject is never given a missing
                    // tag.
                    return tag != null && this.NextDB.DbTagLinkManager.HasAssociatedObject(tag);
                case CategoryType.Task:
					throw new NotSupportedException(GlobalStrings.OnlySupportedForMediaCategories);
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// Looks the name up among the tags of the requested kind and returns its ID, or null when
		/// no such tag exists; the null-conditional keeps a missing tag from throwing.
		/// </summary>
		public int? GetCategoryId(CategoryType type, string category)
		{
			CheckDisposed();
			switch (type)
			{
				case CategoryType.Media:
					return this.NextDB.DbTagManager.GetTag(category, NextDbUtil.MediaFile)?.ID;
				case CategoryType.Task:
					return this.NextDB.DbTagManager.GetTag(category, NextDbUtil.Task)?.ID;
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

        /// <summary>
        /// Builds the task list once: reads every tag of the task link table, keeps their names,
        /// sorts them, then attaches the write-back handlers. Because the handlers are attached
        /// after the list is filled, loading names from the database does not create tags again.
        /// </summary>
        private IList<string> GetTaskCategories()
		{
			CheckDisposed();
            if (_taskCategories == null)
            {
                List<IDbTag> tags = new List<IDbTag>(this.NextDB.DbTagManager.GetAllTags(FTM.Data.NextDB.Objects.NextDbTaskMetaData.Table.LinkTableID));
                _taskCategories = new ManagedCollection<string>(
                    tags.ConvertAll((t) => { return t.Name; }));

                // Case-insensitive order, so "apple" sorts before "Banana".
                _taskCategories.Sort((x, y) => string.Compare(x, y, true));
                // From here on, each add, remove, rename or clear on the list is written to the
                // task tags by the handlers below.
                _taskCategories.ItemAdded += _taskCategories_ItemAdded;
                _taskCategories.ItemRemoved += _taskCategories_ItemRemoved;
                _taskCategories.ItemReplaced += _taskCategories_ItemReplaced;
                _taskCategories.ItemsCleared += _taskCategories_ItemsCleared;
            }

            // The same instance is returned until DB_TagSaved sets the field back to null.
            return _taskCategories;
        }

        /// <summary>
        /// Same lazy build as GetTaskCategories, but over the tags of the media file link table and
        /// with the media handlers.
        /// </summary>
        private IList<string> GetMediaCategories()
        {
            if (_mediaCategories == null)
            {
                List<IDbTag> tags = new List<IDbTag>(this.NextDB.DbTagManager.GetAllTags(NextDbMediaFileMetaData.Table.LinkTableID));
                _mediaCategories = new ManagedCollection<string>(
                    tags.ConvertAll((t) => { return t.Name; }));

                _mediaCategories.Sort((x, y) => string.Compare(x, y, true));
                _mediaCategories.ItemAdded += _mediaCategories_ItemAdded;
                _mediaCategories.ItemRemoved += _mediaCategories_ItemRemoved;
                _mediaCategories.ItemReplaced += _mediaCategories_ItemReplaced;
                _mediaCategories.ItemsCleared += _mediaCategories_ItemsCleared;
            }

            return _mediaCategories;
        }

        /// <summary>
        /// Any saved tag, including one saved by the handlers below, drops both cached lists so the
        /// next read reloads names from the database. It is attached in InitializeKinship.
        /// </summary>
        private void DB_TagSaved(object sender, DataEventArgs e)
        {
            _mediaCategories = null;
            _taskCategories = null;
        }

        /// <summary>
        /// Clearing the list deletes every media tag in the database, whatever names the list held
        /// before.
        /// </summary>
        void _mediaCategories_ItemsCleared(object sender, EventArgs e)
        {
            foreach (IDbTag tag in this.NextDB.DbTagManager.GetAllTags(NextDbMediaFileMetaData.Table.LinkTableID))
            {
                this.NextDB.DbTagManager.RemoveObject(tag);
            }
        }

        /// <summary>
        /// Re-sorts the list to place the new name, then creates one media tag with that name.
        /// Example: adding "Census" to ["Birth", "Wedding"] gives ["Birth", "Census", "Wedding"]
        /// and one new tag.
        /// </summary>
        private void _mediaCategories_ItemAdded(object sender, FTM.Shared.EventArgs<string> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            // Save tag directly
            this.NextDB.DbTagManager.CreateTag(
                0, /* not used */
                e.Data, /* name */
                false, /* not used */
                default(int?), /* not used */
                false, /* not used */
                NextDbMediaFileMetaData.Table.LinkTableID /* objectIdColumnWithTheName */);
        }

        /// <summary>
        /// Re-sorts, then finds the media tag by the removed name and deletes it.
        /// </summary>
        private void _mediaCategories_ItemRemoved(object sender, FTM.Shared.EventArgs<string> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            this.NextDB.DbTagManager.RemoveObject(this.NextDB.DbTagManager.GetTag(e.Data, NextDbUtil.MediaFile));
        }

        /// <summary>
        /// Renames the existing media tag record and saves it, rather than deleting it and creating
        /// another.
        /// </summary>
        private void _mediaCategories_ItemReplaced(object sender, FTM.Shared.EventArgs<Replacement<string>> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            IDbTag tag = this.NextDB.DbTagManager.GetTag(e.Data.Old, NextDbUtil.MediaFile);
            tag.Name = e.Data.New;
            tag.Save();
        }

        /// <summary>
        /// Clearing the task list deletes every task tag in the database.
        /// </summary>
        void _taskCategories_ItemsCleared(object sender, EventArgs e)
        {
            foreach (IDbTag tag in this.NextDB.DbTagManager.GetAllTags(NextDbTaskMetaData.Table.LinkTableID))
            {
                this.NextDB.DbTagManager.RemoveObject(tag);
            }
        }

        /// <summary>
        /// Re-sorts, then creates one task tag with the added name.
        /// </summary>
        private void _taskCategories_ItemAdded(object sender, FTM.Shared.EventArgs<string> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            this.NextDB.DbTagManager.CreateTag(
                0, /* not used */
                e.Data, /* name */
                false, /* not used */
                default(int?), /* not used */
                false, /* not used */
                NextDbTaskMetaData.Table.LinkTableID /* objectIdColumnWithTheName */);
        }

        /// <summary>
        /// Re-sorts, then finds the task tag by the removed name and deletes it.
        /// </summary>
        private void _taskCategories_ItemRemoved(object sender, FTM.Shared.EventArgs<string> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            this.NextDB.DbTagManager.RemoveObject(this.NextDB.DbTagManager.GetTag(e.Data, NextDbUtil.Task));
        }

        /// <summary>
        /// Renames the existing task tag record in place and saves it.
        /// </summary>
        private void _taskCategories_ItemReplaced(object sender, FTM.Shared.EventArgs<Replacement<string>> e)
        {
            (sender as ManagedCollection<string>).Sort((x, y) => string.Compare(x, y, true));
            IDbTag tag = this.NextDB.DbTagManager.GetTag(e.Data.Old, NextDbUtil.Task);
            tag.Name = e.Data.New;
            tag.Save();
        }
        
        #endregion
        #endregion
        #region Events
        /// <summary>
        /// Occurs when read-only access if violated
        /// </summary>
        /// <remarks>If no event handler is added, a security exception is thrown</remarks>
        public event EventHandler<AccessDeniedEventArgs> AccessDenied;
        #endregion
        #region Constructors

        /// <summary>
        /// Class constructor
        /// </summary>
        static DataManager()
        {
            // Runs once, before the first DataManager is created or any static member is used, and
            // sets the Cache of each default format info to null.
            DateFormatInfo.Default.Cache = null;
            PlaceNameFormatInfo.Default.Cache = null;
            PersonNameFormatInfo.Default.Cache = null;
            PersonNameFormatInfo.Default.Cache = null;
            FactFormatInfo.Default.Cache = null;
            SexFormatInfo.Default.Cache = null;
            FactTypeFormatInfo.Default.Cache = null;
        }

        #endregion
        #region Dispose Patern Members
        /// <summary>
        /// Guard used at the start of many members; once disposed, they throw
        /// ObjectDisposedException named after the runtime type.
        /// </summary>
        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }
        /// <summary>
        /// Throws an exception if the database is read-only.
        /// </summary>
        /// <returns>True, if read-only.</returns>
        /// <remarks>If an AccessDenied event is raised and handled, no exception is raised.</remarks>
        internal bool CheckReadOnly()
        {
            // Returns false when writable. When read-only, it raises AccessDenied if anyone
            // subscribes and returns true, so the caller must stop on true, as CompactDatabase
            // does; with no subscriber it throws the SecurityException instead.
            bool readOnly = IsReadOnly;

            if (readOnly)
            {
                Exception ex = new SecurityException(Properties.Resources.MessageReadOnly);

                // Whether any handler is attached decides between reporting the denial and
                // throwing it.
                if (AccessDenied != null)
                {
                    AccessDenied(this, new AccessDeniedEventArgs(ex));
                }
                else
                {
                    throw ex;
                }
            }
            return readOnly;
        }
        #endregion
        #region IManagersProvider implementation
		/// <summary>
		/// Returns the raw handle without a disposed check.
		/// </summary>
		public IFtmDatabaseNext NextDB
		{
			get { return _dbNext; }
		}

        /// <summary>
        /// Backing field for StickyNoteManager, created on first read from the storage's sticky
        /// note provider.
        /// </summary>
        private FtmStickyNoteManager _stickyNoteManager;

        /// <summary>
        /// The sticky notes of the tree file, made on first use.
        /// </summary>
        public TaldaTor.Shared.StickyNoteManager StickyNoteManager =>
            _stickyNoteManager ?? (_stickyNoteManager = new FtmStickyNoteManager(_dbNext.Storage.IDatabaseManager().GetStickyNoteProvider()));

        /// <summary>
        /// Calls the factory on each request, so each call can return a separate handle; returns
        /// null when this manager was built without a factory.
        /// </summary>
        public IFtmDatabaseNext GetSingleThreadReadonlyFastNextDB()
        {
            IFtmDatabaseNext returnValue = null;

            if (_singleThreadReadonlyFastNextDBCreator != null)
            {
                returnValue = _singleThreadReadonlyFastNextDBCreator();
            }
            return returnValue;
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Sets the read-only flag before Initialize, so it is in place before settings and facts
        /// are built.
        /// </summary>
        public DataManager(IFtmDatabaseNext dataProvider, bool isReadOnly)
		{
            _readOnly = isReadOnly;
            Initialize(dataProvider);
		}

        /// <summary>
        /// Chains to the one-argument constructor, then stores the factory; the read-only flag
        /// stays false.
        /// </summary>
        public DataManager(IFtmDatabaseNext dataProvider, Func<IFtmDatabaseNext> singleThreadReadonlyFastNextDBCreator) :
            this(dataProvider)
        {
            _singleThreadReadonlyFastNextDBCreator = singleThreadReadonlyFastNextDBCreator;
        }

		public DataManager(IFtmDatabaseNext dataProvider)
		{
            Initialize(dataProvider);
		}

		/// <summary>
		/// Stores the handle first, so anything Settings or InitializeFacts reads through NextDB is
		/// already available.
		/// </summary>
		private void Initialize(IFtmDatabaseNext dataProvider)
		{
            _dbNext = dataProvider;
            _settings = new Settings(this);
			InitializeFacts();
        }
        #endregion
        #region Kinship and History
        public void ClearHistory()
        {
            this.NextDB.DbHistoryListManager.ClearHistory();
        }
        /// <summary>
        /// The type is passed to the history store as a raw int; GetAllHistory later casts it to
        /// HistoryEntryType.
        /// </summary>
        public void CreateHistory(int objectId, string description, DateTime dt, int type)
        {
            this.NextDB.DbHistoryListManager.CreateHistory(objectId, description, dt, type);
        }

        /// <summary>
        /// Copies each stored history row into a HistoryEntry; an empty history gives an empty
        /// list, not null.
        /// </summary>
        public IList<HistoryEntry> GetAllHistory()
        {
            IList<HistoryEntry> returnValue = new List<HistoryEntry>();
            foreach (IDbHistoryList item in _dbNext.DbHistoryListManager.GetAll())
            {
                HistoryEntry entry = new HistoryEntry(item.ChangedObjectID, item.ActionDescription, (HistoryEntryType)item.ChangedObjectType, item.HistoryDate);
                returnValue.Add(entry);
            }
            return returnValue;
        }

        /// <summary>
        /// Drops the graph and rebuilds it at once on the calling thread. The lock is reentrant, so
        /// the lock inside MyKinship succeeds on this thread; a pending background build is awaited
        /// first.
        /// </summary>
        public void ResetKinshipManager(IPerson p)
        {
            lock (_kinshipLock)
            {
                _kinship = null;
                _kinship = this.MyKinship;
            }
        }

        /// <summary>
        /// Double-checked load: a built graph is returned without locking. Otherwise, inside the
        /// lock, it waits for any background build, ignores that build's failure, and builds
        /// synchronously if the graph is still null. Example: after BeginInitializeKinship, the
        /// first caller blocks until the task ends and then gets the graph it made.
        /// </summary>
        internal MyKinshipManager MyKinship
        {
            get
            {
                if (_kinship != null) return _kinship;
                lock (_kinshipLock)
                {
                    if (_kinship == null)
                    {
                        if (_loadingKinshipTask != null)
                        {
                            try
                            {
                                // Wait rethrows a failed build as AggregateException; catching it
                                // lets the synchronous build below try again.
                                _loadingKinshipTask.Wait();
                            }
                            catch (AggregateException)
                            {
                                // Ensure we don't loop forever, if this failed, then try to reload the kinship
                                // manager again.
                            }
                            // Clearing the task stops later callers from waiting on it and lets
                            // BeginInitializeKinship start a new build.
                            _loadingKinshipTask = null;
                        }
                        // The background task may already have assigned _kinship.
                        if (_kinship == null)
                        {
                            InitializeKinship();
                        }
                    }
                }
                return _kinship;
            }
        }

        /// <summary>
        /// Go ahead and load the kinship manager in the background.
        /// </summary>
        /// <remarks>
        /// This should only be called after the application has started up everything else,
        /// otherwise it might mean the file isn't even fully loaded when this task is attempted.
        /// </remarks>
        public void BeginInitializeKinship()
        {
            // Cheap exit without the lock. Inside the lock, a task starts only when there is no
            // graph and no pending build, so repeated calls start at most one. The task runs
            // InitializeKinship outside the lock, and MyKinship callers block on it meanwhile.
            if (_kinship != null) return;

            lock (_kinshipLock)
            {
                if (_kinship == null && _loadingKinshipTask == null)
                {
                    _loadingKinshipTask = Task.Factory.StartNew(() => this.InitializeKinship());
                }
            }
        }

        /// <summary>
        /// Builds a new graph with Initializing set while bulk-loading every person ID, every
        /// relationship with its two partner IDs, and every child link, converting IDs through int.
        /// It then swaps the save handlers, removing before adding so repeated builds leave one
        /// subscription each, and assigns _kinship last.
        /// </summary>
        private void InitializeKinship()
        {
            var kinship = new MyKinshipManager(this);

            kinship.Initializing = true;

            this.NextDB.DbPersonManager.IteratePersonID((p) => kinship.AddPersonHelper(p));
            this.NextDB.DbRelationshipManager.IterateRelationship((id, person1Id, person2Id) => kinship.AddRelationship((RelationshipID)(int)id, (PersonID)(int)person1Id, (PersonID)(int)person2Id));
            this.NextDB.DbChildRelationshipManager.IterateChildRelationship((relId, childId) => kinship.AddChild((RelationshipID)(int)relId, (PersonID)(int)childId));

            kinship.Initializing = false;

            // Remove all handlers for these in the event this is recreated, then we
            // don't leak the handlers.
            this.NextDB.DbPersonManager.PersonSaved -= DB_PersonSaved;
            this.NextDB.DbRelationshipManager.RelationshipSaved -= DB_RelationshipSaved;
            this.NextDB.DbChildRelationshipManager.ChildRelationshipSaved -= DB_ChildRelationshipSaved;
            this.NextDB.DbTagManager.TagSaved -= DB_TagSaved;

            this.NextDB.DbPersonManager.PersonSaved += DB_PersonSaved;
            this.NextDB.DbRelationshipManager.RelationshipSaved += DB_RelationshipSaved;
            this.NextDB.DbChildRelationshipManager.ChildRelationshipSaved += DB_ChildRelationshipSaved;
            this.NextDB.DbTagManager.TagSaved += this.DB_TagSaved;

            _kinship = kinship;
        }

        /// <summary>
        /// Classifies a save by its value sets: only new values means an insert and adds the
        /// person, only old values means a delete and removes them. Reading MyKinship builds the
        /// graph if it is null.
        /// </summary>
        private void DB_PersonSaved(object sender, DataEventArgs e)
        {
            if (e.OldValues == null && e.NewValues != null)
            {
                // New Value
                this.MyKinship.AddPerson((PersonID)e.Data.ID);
            }
            else if (e.OldValues != null && e.NewValues == null)
            {
                // Destroyed Value
                this.MyKinship.RemovePerson((PersonID)e.Data.ID);
            }
            else
            {
                // Update: Since the ID never changes, no need to do anything.
            }
        }

        /// <summary>
        /// Partner IDs come from NewValues slots 1 and 2, with null read as 0. An insert adds the
        /// couple, a delete removes it, an update re-points it to the new partners, and a save with
        /// neither set does nothing.
        /// </summary>
        private void DB_RelationshipSaved(object sender, DataEventArgs e)
        {
            if (e.OldValues == null && e.NewValues != null)
            {
                // New Value
                this.MyKinship.AddRelationship((RelationshipID)e.Data.ID, (PersonID)(int)(e.NewValues[1] ?? 0), (PersonID)(int)(e.NewValues[2] ?? 0));
            }
            else if (e.OldValues != null && e.NewValues == null)
            {
                // Destroyed Value
                this.MyKinship.RemoveRelationship((RelationshipID)e.Data.ID);
            }
            else if (e.OldValues != null && e.NewValues != null)
            {
                // Update
                this.MyKinship.UpdateRelationship((RelationshipID)e.Data.ID, (PersonID)(int)(e.NewValues[1] ?? 0), (PersonID)(int)(e.NewValues[2] ?? 0));
            }
        }
        
        /// <summary>
        /// Slot 1 holds the child and slot 2 the relationship; a missing side counts as 0. Example:
        /// moving child 7 from relationship 3 to 5 gives old (3, 7) and new (5, 7), so
        /// RemoveChild(3, 7) runs and then AddChild(5, 7). An insert only adds, a delete only
        /// removes, and an unchanged pair does nothing.
        /// </summary>
        private void DB_ChildRelationshipSaved(object sender, DataEventArgs e)
        {
            int oldRelationship = e.OldValues == null ? 0 : (int)(e.OldValues[2] ?? 0);
            int newRelationship = e.NewValues == null ? 0 : (int)(e.NewValues[2] ?? 0);
            int oldChild = e.OldValues == null ? 0 : (int)(e.OldValues[1] ?? 0);
            int newChild = e.NewValues == null ? 0 : (int)(e.NewValues[1] ?? 0);

            if (oldRelationship != newRelationship || oldChild != newChild)
            {
                if (oldRelationship != 0 && oldChild != 0)
                {
                    this.MyKinship.RemoveChild((RelationshipID)oldRelationship, (PersonID)oldChild);
                }
                if (newRelationship != 0 && newChild != 0)
                {
                    this.MyKinship.AddChild((RelationshipID)newRelationship, (PersonID)newChild);
                }
            }
        }
        #endregion

        #region IDataService Members
        /// <summary>
        /// Both path properties read from the database handle after the disposed check.
        /// </summary>
        public string FileName
        {
            get { CheckDisposed(); return _dbNext.FileName; }
        }

        public string MediaDirectory
        {
            get { CheckDisposed(); return _dbNext.MediaDirectory; }
        }

        /// <summary>
        /// Returns the User Settings
        /// </summary>
        public Settings Settings
        {
            get { CheckDisposed(); return _settings; }
        }
        /// <summary>
        /// When read-only with an AccessDenied handler, it returns without compacting; with no
        /// handler, CheckReadOnly has already thrown.
        /// </summary>
        public void CompactDatabase()
        {
            if (CheckReadOnly()) return;
            _dbNext.CompactAndRepairDatabase();
        }

        /// <summary>
        /// Resets cache and related variables
        /// </summary>
        public void FlushCache(FlushOption option)
        {
            // Clear all managers
            if (_people != null && _people is ICaching) ((ICaching)_people).FlushCache(option);
            // Managers not yet created, or not implementing ICaching, are skipped.
            if (_places != null && _places is ICaching) ((ICaching)_places).FlushCache(option);
            if (_relationships != null && _relationships is ICaching) ((ICaching)_relationships).FlushCache(option);

            // Flag test: only the media list is dropped here, and _taskCategories stays cached.
            if ((option & FlushOption.ClearMediaCategories) > 0)
            {
                _mediaCategories = null;
            }
        }

        /// <summary>
        /// Gets/Sets the id of the home person record
        /// </summary>
		public PersonID HomePerson
		{
			// The stored int is cast to PersonID.
			get { CheckDisposed(); return (PersonID) NextDB.DbSettingsManager.HomePerson; }
            // Assignments made while a command executes are silently ignored, and the setter has
            // no read-only check.
            set
            {
                // Don't let the UI set this value when certain commands are executing
                if (CommandManager.Executing) return;

                CheckDisposed();
                NextDB.DbSettingsManager.HomePerson = (int)value;
            }
        }

        /// <summary>
        /// Gets/Sets the workspace shown last with this tree open (a tree setting)
        /// </summary>
        public int LastVisitedWS
        {
            // A missing setting reads as 0; the value is stored as its string form.
            get { CheckDisposed(); return NextDB.DbSettingsManager.Get(FTM.Shared.Constants.KnownSettings.LastVisitedWS)?.IntValue ?? 0; }
            set { CheckDisposed(); NextDB.DbSettingsManager.Set(FTM.Shared.Constants.KnownSettings.LastVisitedWS, value.ToString()); }
        }

        /// <summary>
        /// Gets/Sets the id of the current person record
        /// </summary>
        public PersonID CurrentPerson
		{
            // A missing setting or a value that does not parse as an integer reads as person 0.
            get
            {
                CheckDisposed();

                // Don't wrap this in a "using" statement because we don't want to dispose the 
                //  underlined data manager's reader...
                IDbSetting setting = NextDB.DbSettingsManager.Get("CurrentPerson");

                int currentPerson;
                if (setting != null && Int32.TryParse(setting.Value, out currentPerson))
                {
                    return (PersonID)currentPerson;
                }
                return (PersonID)0;
            }
			set
			{
                // Don't let the UI set this value when certain commands are executing
			    if (CommandManager.Executing) return;

				CheckDisposed();

                // Don't need to check for CheckReadOnly(), we don't save when the stored value doesn't change
                IDbSetting setting = NextDB.DbSettingsManager.Get("CurrentPerson");
                // A tree without the setting gets it made. Otherwise it saves only when the value
                // differs, so assigning the current person again writes nothing.
                if (setting == null)
                    NextDB.DbSettingsManager.Set("CurrentPerson", ((int)value).ToString());
                else if ((PersonID)setting.IntValue != value)
                {
                    setting.IntValue = (int)value;
                    setting.Save();
                }
			}
        }

        /// <summary>
        /// Gets the number of generations of a given individual
        /// </summary>
        /// <param name="id">The PersonID of the individual we're querying about</param>
        /// <returns></returns>
        public int GetGenerationCount(PersonID id)
        {
            // Goes through this class's own IKinshipManager implementation.
            CheckDisposed();
            return ((IKinshipManager)this).CountGenerations(id, true, true);
        }

        /// <summary>
        /// Gets the number of marriages in the database
        /// </summary>
        public int MarriageCount
        {
            // Reports 0 when the database is not open, without querying.
            get 
            { 
                CheckDisposed();
                return _dbNext.IsOpen ? _dbNext.DbRelationshipManager.MarriageCount : 0; 
            }
        }

		/// <summary>
		/// Returns the number of surnames found
		/// </summary>
		public int SurnameCount
		{
            // Blank and whitespace-only surnames are excluded. Example: ["Smith", "", "Jones", "
            // "] counts 2.
            get
            {
                CheckDisposed();
                return (((FtmPersonManager)People).GetSurnames().Where(a => !string.IsNullOrWhiteSpace(a))).ToList().Count;
            }
        }

        /// <summary>
        /// Returns the average lifespan of all people assuming that the person has a birth and death date
        /// in the database.
        /// </summary>
        public double AverageLifespan
        {
            // These statistics cast People to FtmPersonManager, which throws InvalidCastException
            // if People is another type.
            get { CheckDisposed(); return ((FtmPersonManager)People).GetAverageLifespan(); }
        }

        /// <summary>
        /// Returns the Person object with the earliest birt date
        /// </summary>
        public IPerson EarliestBirthDate
        {
            get { CheckDisposed(); return ((FtmPersonManager)People).EarliestBirthdate(); }
        }

        /// <summary>
        /// Returns the Person object with the most recent birt date
        /// </summary>
        public IPerson MostRecentBirthDate
        {
            get { CheckDisposed(); return ((FtmPersonManager)People).MostRecentBirthdate(); }
        }
        #endregion
        #region IDataManager Members

        [Obsolete("Use PersonManager.GetSurnames")]
        public List<string> GetSurnames()
        {
            // The direct cast requires GetSurnames to return a List<string>; any other type throws
            // InvalidCastException.
            return (List<string>) ((FtmPersonManager)People).GetSurnames();
        }

        #endregion
        #region Relationship Lookups

        /// <summary>
        /// Joins the type name, a colon and ToString of the id; for the int 42 it gives "Int32:42".
        /// </summary>
        internal static string GenerateCacheKey<T>(T id)
        {
            return typeof(T).Name + ":" + id.ToString();
        }
        #endregion
        #region Fenbera and Descendants
        /// <summary>
        /// Returns a searchable Collection of a users ancestors
        /// </summary>
        /// <param name="person">An IPerson object</param>
        /// <returns></returns>
        public System.Collections.ObjectModel.Collection<IPerson> GetAncestors(IPerson person)
        {
            // The starting person is not included, because includeSelf is false for the first
            // call.
            CheckDisposed();
            System.Collections.ObjectModel.Collection<IPerson> ancestors = new System.Collections.ObjectModel.Collection<IPerson>();
            AddAncestors(ancestors, person, false);
            return ancestors;
        }

        /// <summary>
        /// Depth-first walk. The Contains check skips anyone already collected, so a person reached
        /// through two lines appears once, and a cycle among collected people stops recursing.
        /// </summary>
        private void AddAncestors(System.Collections.ObjectModel.Collection<IPerson> ancestors, IPerson person, bool includeSelf)
        {
            if (person != null && !ancestors.Contains(person))
            {
                if (includeSelf) ancestors.Add(person);
                foreach (IRelationship r in person.GetParents())
                {
                    // Both partners of each parent relationship are visited; a missing partner is
                    // stopped by the null check.
                    AddAncestors(ancestors, r.Primary, true);
                    AddAncestors(ancestors, r.Secondary, true);
                }
            }
        }


        /// <summary>
        /// Returns a searchable Collection of a users descendants
        /// </summary>
        /// <param name="person">An IPerson object</param>
        /// <returns></returns>
        public System.Collections.ObjectModel.Collection<IPerson> GetDescendants(IPerson person)
        {
            // The starting person is excluded; the result holds children, grandchildren and so on.
            CheckDisposed();
            System.Collections.ObjectModel.Collection<IPerson> descendants = new System.Collections.ObjectModel.Collection<IPerson>();
            AddDescendants(descendants, person, false);
            return descendants;
        }

        /// <summary>
        /// Walks each relationship of the person and each child in it, depth-first, with the same
        /// Contains check against repeats.
        /// </summary>
        private void AddDescendants(System.Collections.ObjectModel.Collection<IPerson> descendants, IPerson person, bool includeSelf)
        {
            if (person != null && !descendants.Contains(person))
            {
                if (includeSelf) descendants.Add(person);
                foreach (IRelationship r in person.GetRelationships(false))
                {
                    foreach (IChild child in r.GetChildren(true))
                    {
                        AddDescendants(descendants, child.Person, true);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a searchable Collection of a users descendants, used for color coding
        /// </summary>
        /// <param name="person">An IPerson object</param>
        /// <returns></returns>
        public System.Collections.ObjectModel.Collection<IPerson> GetDescendantsForColorCoding(IPerson person)
        {
            // Gives the same result as GetDescendants: the helper takes the same steps.
            CheckDisposed();
            System.Collections.ObjectModel.Collection<IPerson> descendants = new System.Collections.ObjectModel.Collection<IPerson>();

            AddDescendantsForColorCoding(descendants, person, false);
            return descendants;
        }

        /// <summary>
        /// Same traversal as AddDescendants: relationships, then their children, then recursion.
        /// </summary>
        private void AddDescendantsForColorCoding(System.Collections.ObjectModel.Collection<IPerson> descendants, IPerson person, bool includeSelf)
        {
            if (person != null && !descendants.Contains(person))
            {
                if (includeSelf) descendants.Add(person);
                foreach (IRelationship r in person.GetRelationships(false))
                {
                    foreach (IChild child in r.GetChildren(true))
                    {
                        AddDescendantsForColorCoding(descendants, child.Person, true);
                    }
                }
            }
        }
        #endregion
        #region IDataService API impl

        /// <summary>
        /// The PersonID is passed to the fact store as an int.
        /// </summary>
        bool IDataService.PersonHasAKA(PersonID id)
        {
            return _dbNext.DbFactManager.PersonHasAKA((int) id);
        }

        IEnumerable<PersonID> IDataService.PeopleWithAKA {
            // Select is deferred, so the IDs are read and cast each time the sequence is
            // enumerated.
            get { return _dbNext.DbFactManager.PeopleWithAKA.Select(i=>(PersonID) i); }
        }

        #endregion
        #region IDataManager Members
        /// <summary>
        /// Returns the first item matched by any of the predicates
        /// </summary>
        /// <typeparam name="T">The item type</typeparam>
        /// <param name="items">A collection of items to be searched</param>
        /// <param name="match">A predicate to use to when searching</param>
        /// <returns>A type T object</returns>
        internal T Find<T>(IList<T> items, Predicate<T> match)
        {
            // The match may combine several predicates. GetInvocationList splits it so each is
            // called separately and an item matches if any returns true; invoking a combined
            // delegate directly yields only the last result. Example: match = isA + isB finds the
            // first item passing either. With no match it returns default(T).
            CheckDisposed();
            Delegate[] list = match.GetInvocationList();

            foreach (T item in items)
            {
                bool result = false;
                foreach (Predicate<T> p in list)
                {
                    result = result || p(item);
                    if (result) break;
                }
                if (result) return item;
            }
            return default(T);
        }

        /// <summary>
        /// Returns an IList of the items matched by any of the predicates
        /// </summary>
        /// <typeparam name="T">The item type</typeparam>
        /// <param name="items">A collection of items to be searched</param>
        /// <param name="match">A predicate to use to when searching</param>
        /// <returns>An IList whose type is T</returns>
        internal IList<T> FindAll<T>(IList<T> items, Predicate<T> match)
        {
            // Same any-predicate rule as Find, but collects every match in list order; with none
            // it returns an empty list.
            CheckDisposed();

            List<T> returnValue = new List<T>();
            Delegate[] list = match.GetInvocationList();

            foreach (T item in items)
            {
                bool result = false;
                foreach (Predicate<T> p in list)
                {
                    result = result || p(item);
                    if (result) break;
                }
                if (result) returnValue.Add(item);
            }
            return returnValue;
        }
        #endregion
        #region IDispose implementation
        /// <summary>
        /// Class Destructor
        /// </summary>
        ~DataManager()
        {
            // Passes false, the standard dispose-pattern signal that the call comes from the
            // finalizer and not from Dispose.
            Dispose(false);
        }
        #endregion
    }
}
