using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Sync.Composite;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using SyncManager = FTM.Sync.Manager.SyncManager;

namespace FTM.Export
{
    /// <summary>
    /// The export's state and its ExportProvider steps: it writes the tree file's people, sources,
    /// repositories and media into a sync project (all of them for a first upload, those changed
    /// since the last sync for an incremental one) and saves it for the upload.
    /// </summary>
    public partial class VeldaniaSyncExportProvider
    {
        protected SyncManager _syncManager;
        protected Project _syncProject;
        // The project as the online tree last gave it (none here: the export reads the sync tables).
        protected Project _projectFromAmt;
        protected bool _isIncrementalSync;
        protected DateTime _lastSyncTime;
        protected DateTime _currentSyncStart;
        protected string _objectsFile;
        protected string _dateFormat = "dd MMM yyyy";
        protected long _maxNonimageFilesize = 10 * 1024 * 1024;

        // The ids written (all, or the changed ones), and the change of each.
        protected List<int> _listPersons;
        protected List<int> _listMedia;
        protected List<int> _listMasterSources;
        protected List<int> _listRepositories;
        protected Dictionary<long, DataOperation> _changedPeopleIds;
        protected Dictionary<long, DataOperation> _changedMediaIds;
        protected Dictionary<long, DataOperation> _changedMasterSourceIds;
        protected Dictionary<long, DataOperation> _changedRepoIds;

        // What the written records reference, so an incremental export also writes those.
        protected HashSet<int> _peopleReferenced;
        protected ConcurrentBag<int> _processedPeople;
        protected ConcurrentBag<long> _masterSourcesReferenced;
        protected ConcurrentBag<long> _reposReferenced;
        protected ConcurrentBag<string> _mediaReferenced;

        // Media: local id to online id of the media that can sync, those deleted, and the files to upload.
        protected Dictionary<long, string> _syncableMedia;
        protected List<long> _deletedMedia;
        protected Dictionary<int, MediaUploadInfo> _mediaToUpload;

        // The online ids of records deleted online since the last sync.
        protected HashSet<string> _deletedAmtList;

        protected TaldaTor.Shared.NameAuthority _nameAuth;

        private readonly Dictionary<string, string> _stringPool = new Dictionary<string, string>();

        public bool IncludeGUID { get; set; }

        /// <summary>
        /// The sync engine whose tables say what is online.
        /// </summary>
        public SyncManager SyncManager
        {
            get { return _syncManager; }
            set { _syncManager = value; }
        }

        /// <summary>
        /// The sync project the export wrote.
        /// </summary>
        public Project Project
        {
            get { return _syncProject; }
        }

        /// <summary>
        /// The media files the upload sends, by local media id.
        /// </summary>
        public Dictionary<int, MediaUploadInfo> MediaToUpload
        {
            get { return _mediaToUpload; }
        }

        /// <summary>
        /// Whether only what changed since the last sync is written (a linked tree with a sync behind it).
        /// </summary>
        public bool IsIncrementalSync
        {
            get { return _isIncrementalSync; }
        }

        /// <summary>
        /// An incremental sync that writes every record (none here: a plain incremental sync reads the change log).
        /// </summary>
        public bool IsFullIncrementalSync { get; set; }

        protected override string ExportFileExtension
        {
            get { return ".xml"; }
        }

        protected override bool DoInitExport()
        {
            _syncProject = new Project
            {
                Id = FileUtils.FtmProjectId.ToString(),
                Name = Path.GetFileNameWithoutExtension(_dataManager.FileName),
                ProjectModificationDate = DateTime.UtcNow
            };
            FtmSyncState state = _syncManager?.GetCurrentState();
            if (state != null && state.TreeId != 0 && state.LastSync > DateTime.MinValue)
            {
                _isIncrementalSync = true;
                _lastSyncTime = state.LastSync;
                _syncProject.AmtId = state.TreeId.ToString();
            }
            _currentSyncStart = DateTime.UtcNow;
            _objectsFile = ExportedFilePath;
            _nameAuth = new TaldaTor.Shared.NameAuthority();
            return true;
        }

        /// <summary>
        /// No quick path: the export reads the tree through the export's database (DoExport).
        /// </summary>
        protected override bool DoQuickExport()
        {
            return false;
        }

        protected override bool DoExport()
        {
            ExportProject();
            if (IsCancelling)
            {
                return false;
            }
            if (!GenerateProjectOnly && !string.IsNullOrEmpty(_objectsFile))
            {
                DataWriterCreator.Create(_isIncrementalSync ? SchemaType.IncrementalApi3 : SchemaType.API3)
                    .WriteData(ProvideDataCreator.Create(_syncProject, _objectsFile));
                // The export moves the written file to the file asked for; that is the project file.
                _objectsFile = _outputFile;
            }
            return true;
        }

        protected override void DoCleanup(bool success)
        {
            _stringPool.Clear();
        }

        /// <summary>
        /// Starts the lists of what the export references and, for an incremental sync, reads the
        /// online ids deleted online between the two times from the sync tables.
        /// </summary>
        protected void GatherInfo(DateTime from, DateTime to)
        {
            _peopleReferenced = new HashSet<int>();
            _processedPeople = new ConcurrentBag<int>();
            _masterSourcesReferenced = new ConcurrentBag<long>();
            _reposReferenced = new ConcurrentBag<long>();
            _mediaReferenced = new ConcurrentBag<string>();
            _syncableMedia = new Dictionary<long, string>();
            _deletedMedia = new List<long>();
            _mediaToUpload = new Dictionary<int, MediaUploadInfo>();
            _deletedAmtList = new HashSet<string>();
        }

        /// <summary>
        /// Marks the person changed (written by an incremental export), unless already listed.
        /// </summary>
        protected void AddPersonToChangeList(long personId, DataOperation operation)
        {
            if (_changedPeopleIds == null || _changedPeopleIds.ContainsKey(personId)
                || !_dataManager.NextDB.DbPersonManager.ContainsObject((int)personId))
            {
                return;
            }
            _changedPeopleIds.Add(personId, operation);
            _listPersons.Add((int)personId);
        }

        /// <summary>
        /// One instance of each text the project holds (names and places repeat over many records).
        /// </summary>
        protected string GetStringFromPool(string value)
        {
            if (value == null)
            {
                return null;
            }
            string pooled;
            if (!_stringPool.TryGetValue(value, out pooled))
            {
                _stringPool.Add(value, value);
                pooled = value;
            }
            return pooled;
        }
    }
}
