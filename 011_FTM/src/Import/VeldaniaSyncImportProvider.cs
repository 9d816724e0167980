/*
 * Applies a downloaded online tree project to the local tree database, either as a first full
 * download or as an incremental sync. Import pins the clock, opens a transaction and calls
 * ImportSyncData, which writes repositories and sources, then makes a first pass over people for
 * persons and their own facts. It then joins relationships, and makes a second pass over people
 * for couple facts, citations and media references, before places, hints, citation images and
 * composite ids. Each stage fills online-id-to-local-id dictionaries that later stages read, so
 * the order of the stages matters. Local ids are written back into the downloaded objects' Id and
 * ClientId so the sync manager can store mappings afterward.
 */
using System;
using System.Collections.Generic;
using FTM.Data;
using FTM.Services;
using FTM.Shared;
using FTM.Sync;
using FTM.Sync.Composite;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using TaldaTor.Shared;
using FTM.Data.DB;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using TaldaTor.Shared.Interfaces;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.ServiceProvider;
using SyncManager = FTM.Sync.Manager.SyncManager;

namespace FTM.Import
{
    public partial class VeldaniaSyncImportProvider : ImportProvider
    {
        /// <summary>
        /// Optional service; the first constructor leaves it null when the caller omits it.
        /// </summary>
        private Services.ILocatorService _locatorService;

        #region Fields
        /// <summary>
        /// Set from the tree file's name without its extension (first constructor) or from the sync
        /// state's tree name (second constructor); the log header falls back to the sync state's
        /// name when this is empty.
        /// </summary>
        private string _treeName;
        /// <summary>
        /// The downloaded project being applied; its people, facts, citations and notes have Id and
        /// ClientId overwritten with local ids as each stage writes them.
        /// </summary>
        private FTM.Sync.Data.Project _project;
        private FTM.Sync.Data.ExtraData _extraData;
        /// <summary>
        /// In an incremental sync, people whose preferred photo this download set are appended here
        /// so they go back up with the next upload.
        /// </summary>
        private FTM.Sync.Data.Project _projectToUpload;
        /// <summary>
        /// Local person ids, as strings, queued by SendUpPreferredPhoto; ImportSyncData drains the
        /// list and sets it to null, after which SendUpPreferredPhoto queues nothing.
        /// </summary>
        private List<string> _peopleReferencedForUpload = new List<string>();

        private SyncManager _syncManager;
        private FtmSyncState _syncState;
        /// <summary>
        /// Set only in incremental mode: the sync state's LastSync marked as UTC, or 1970-01-01 UTC
        /// when there is no state.
        /// </summary>
        private DateTime _lastSyncTime;
        /// <summary>
        /// UtcNow at the start of a full import; in an incremental sync, the pinned update date
        /// that Import computed.
        /// </summary>
        private DateTime _currentSyncStart;
        internal DateTime _timeStarted = DateTime.UtcNow;
        /// <summary>
        /// Chooses sync over full download; it gates the locally-deleted checks, skipping of
        /// unchanged (None) facts, relationship deletion and the bulk mapping import.
        /// </summary>
        private bool _isIncrementalSync;
        /// <summary>
        /// Set only by the second constructor (default true); the first constructor leaves it
        /// false.
        /// </summary>
        private bool _reverseMappingNeeded;
        private string _ftmFile;
        /// <summary>
        /// Counts persons that ProcessPersonAndIndFacts created or updated.
        /// </summary>
        private int _recordsProcesed;
        private NameAuthority _nameAuth;
        private DateAuthority _dateAuth;
        /// <summary>
        /// Filled by dateAuth_ParseFailure; FillFact clears it before each ParseDate call and reads
        /// it straight after, so it only ever describes the latest parse.
        /// </summary>
        private DateParseError _dateError;
        /// <summary>
        /// Online person id to local PersonID, filled by ProcessPersonAndIndFacts; FindFtmPerson,
        /// ProcessHints and the home-person step read it first before falling back to stored
        /// mappings.
        /// </summary>
        internal Dictionary<string, PersonID> _indAmtToFtmLookup;
        /// <summary>
        /// Same keys mapped to the person's Guid, so ProcessHints can build a hint without
        /// reloading the person.
        /// </summary>
        internal Dictionary<string, Guid> _indAmtToFtmGuid;
        internal Dictionary<string, int> _objAmtToFtmLookup;
        /// <summary>
        /// Online source id to local master source id, filled by ProcessRepoAndSources and read by
        /// ProcessCitations to attach a new citation to its source.
        /// </summary>
        internal Dictionary<string, int> _masterSourceLookup;
        internal Dictionary<string, int> _mrgLookup;
        /// <summary>
        /// Rebuilt for each person in the second pass: online fact id to local fact id, used by
        /// ProcessCitations to resolve which facts a citation reference names.
        /// </summary>
        internal Dictionary<string, int> _currentPersonFactLookup;
        internal List<string> _currentPersonUnionFactClientId;
        /// <summary>
        /// ImportSyncData points this at the same dictionary instance as _sharedCitationLookup, so
        /// both names see the same entries.
        /// </summary>
        internal Dictionary<string, int> _currentPersonCiteLookup;
        /*To keep track of the current person citation replicated references
         * As this citations replicates to the persons pointed list, 
         * Then at the end we have to delete OrphanCitations
         * Key is current citation ID and value is target person ID
         */
        private List<KeyValuePair<int, int>> _currentPersonReplicatedCitations;
        /// <summary>
        /// Online citation id to local citation id; when a second person's citation has an online
        /// id already written, ProcessCitations reuses that citation instead of creating a copy.
        /// </summary>
        internal Dictionary<string, int> _sharedCitationLookup;
        /// <summary>
        /// Media files queued for download, keyed by a string; created in ImportSyncData with
        /// capacity for every artifact.
        /// </summary>
        private Dictionary<string, MediaDownloadInfo> _mediaToDownload;
        /// <summary>
        /// Hint persons keyed by online person id; ProcessHints adds each id once.
        /// </summary>
        private Dictionary<string, TaldaTor.Shared.Data.Person> _hints;
        /// <summary>
        /// Hashes of items deleted in the tree file, made by the export provider's GetDeleted*Hash
        /// methods; WasDeletedOnFtm only consults it in an incremental sync.
        /// </summary>
        private List<string> _deletedFtmList;
        /// <summary>
        /// Record citations whose image is looked up later, keyed by the local citation; created
        /// just before the second pass, and ProcessCitations adds to it only once it exists.
        /// </summary>
        private Dictionary<IDbSource, Sync.Data.Citation> _mediaFileDownloadList;
        private Dictionary<int, string> _currentPersonHasFactTypeFact;
        /// <summary>
        /// Once true, every named fact type of the tree has been loaded into _CustomFactTypeLookup,
        /// so GetFactType queries the database for the list only once per provider.
        /// </summary>
        private bool _CustomFactTypeQueried;
        private string _lastXmlRelationshipHash;
        /// <summary>
        /// Ids of places that a changed or removed fact stopped using; duplicates are allowed, and
        /// DeleteUnreferencedPlaces removes only the ones left with no references.
        /// </summary>
        private List<int> _placesToDelete = new List<int>();
        /// <summary>
        /// Local ids of every person ProcessPersonAndIndFacts created during this run.
        /// </summary>
        private List<long> _createdPersons = new List<long>();
        /// <summary>
        /// Child memberships in one-parent couples, queued by ProcessRelationships and removed by
        /// RemoveChildrenFromNullRelationships in an incremental sync.
        /// </summary>
        private List<IDbChildRelationship> _childrenToRemoveFromNullRelationships = new List<IDbChildRelationship>();
        /// <summary>
        /// A couple fact's delete comes down on both spouses; recording the local fact id here
        /// makes the second copy do nothing.
        /// </summary>
        private List<long> _deletedUnionFacts = new List<long>();
        /// <summary>
        /// The key is built from the two spouse ids (smaller first) plus type, date, place and
        /// value, so the other spouse's copy of a couple fact maps onto the fact already written.
        /// </summary>
        private Dictionary<string, int> _RelationshipFactByHash = new Dictionary<string, int>(); // (AmtRelationshipHash, Fact.ID)

        /// <summary>
        /// Caches the built-in fact types by token so each is read from the database once; 250 is
        /// only the initial capacity.
        /// </summary>
        private Dictionary<Sync.Data.FactTokenName, IDbFactType> _FactTypeLookup = new Dictionary<FactTokenName, IDbFactType>(250);
        /// <summary>
        /// Fact types by name; when two types share a name, the first one listed by GetAll is kept.
        /// </summary>
        private Dictionary<string, IDbFactType> _CustomFactTypeLookup = new Dictionary<string, IDbFactType>();
        private int _lastDbRelationshipId = -1;
        private Dictionary<string, IDbTag> _mediaTags;
        private Dictionary<string, long> _mediaAmtFtmLookup;
        private int _defaultNameMediaCounter = 1;
        #endregion // Fields

        #region Properties
        public SyncManager SyncManager
        {
            get { return _syncManager; }
        }

        public List<long> CreatedPersons
        {
            get { return _createdPersons; }
        }

        /// <summary>
        /// Returns null instead of an empty dictionary, so callers test for null only.
        /// </summary>
        public Dictionary<string, MediaDownloadInfo> MediaToDownload
        {
            get
            {
                if (_mediaToDownload != null && _mediaToDownload.Count > 0)
                {
                    return _mediaToDownload;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns a new list of the hint persons; it is null when ProcessHints never created the
        /// dictionary because the project had no hints.
        /// </summary>
        public List<TaldaTor.Shared.Data.Person> Hints
        {
            get
            {
                if (_hints != null)
                {
                    return new List<TaldaTor.Shared.Data.Person>(_hints.Values);
                }
                return null;
            }
        }

        public List<string> DeletedFtmList
        {
            get { return _deletedFtmList; }
            set { _deletedFtmList = value; }
        }
        #endregion // Properties

        #region .ctor
        /// <summary>
        /// First download: builds the project from the API response, checks its data version,
        /// stores the local project id on the matching sync project record, and initializes in full
        /// (non-incremental) mode. A version other than ATM3Settings.CurrentVersion is recorded on
        /// syncManager.Error and thrown as InvalidDataException before anything is written.
        /// </summary>
        public VeldaniaSyncImportProvider(SyncManager syncManager, Guid projectId, global::Sync.BRATAVO.JSON.API3DownloadTreeResponse downloadTreeRespons, string ftmFile, ITreesDataReader dataReader, Services.ILocatorService locatorService = null) 
        {
            _locatorService = locatorService;
            _ftmFile = ftmFile;
            _treeName = System.IO.Path.GetFileNameWithoutExtension(ftmFile);

            IProvideData provider = Sync.Shared.API3.ProvideDataCreator.Create(downloadTreeRespons);
            var project = dataReader.ReadProject(provider);
            project.Name = _treeName;

            //If data version is different from what we know how to process, don't process it
            if (project.Version != ATM3Settings.CurrentVersion)
            {
                Exception ex = new InvalidDataException(string.Format("Invalid REST BRATAVO version. Expected {0}; Received {1}.", ATM3Settings.CurrentVersion, project.Version));
                syncManager.Error = ex;
                throw ex;
            }

            //This is a new project so we need to copy the FTM Project ID to the _FTM_SyncState table (aka Project)
            using (var syncProject = new SyncProjects(false, false))
            {
                // The project's online id must parse as a long and a sync project must exist for
                // it; otherwise the local id is not stored and construction continues.
                long amtProjectId = 0;
                if (long.TryParse(project.AmtId, out amtProjectId))
                {
                    var prjForVeldania = syncProject.FindProject(amtProjectId);
                    if (prjForVeldania != null)
                    {
                        prjForVeldania.FtmId = projectId;
                        syncProject.SaveChanges();
                    }
                }
            }

            // Passed false, so Init takes the full-download branch and _lastSyncTime stays at its
            // default.
            Init(project, syncManager, false);


        }


        /// <summary>
        /// Sync constructor: the caller supplies an already-read project, the project that collects
        /// uploads, and whether this run is incremental.
        /// </summary>
        public VeldaniaSyncImportProvider(Sync.Data.Project project, Sync.Data.Project projectToUpload, SyncManager syncManager, bool isIncremental, Services.ILocatorService locatorService, bool reverseMappingIsNeeded = true)
        {
            _locatorService = locatorService;
            _treeName = syncManager.GetCurrentState().TreeName;
            _reverseMappingNeeded = reverseMappingIsNeeded;
            _projectToUpload = projectToUpload;
            Init(project, syncManager, isIncremental);
        }

        /// <summary>
        /// Setup shared by both constructors. An incremental run reads the last sync time from the
        /// current sync state, while a full run calls DoInstrumentDetails instead. Both then create
        /// the name and date authorities with their parse-failure handlers. It sets
        /// _performsPreProcess to true.
        /// </summary>
        private void Init(FTM.Sync.Data.Project project, SyncManager syncManager, bool isIncremental)
        {
            _performsPreProcess = true;
            _project = project;
            _syncManager = syncManager;
            _extraData = FtmDataZip.Instance?.ExtraData;
            _isIncrementalSync = isIncremental;
            if (_isIncrementalSync)
            {
                _syncState = _syncManager.GetCurrentState();
                // SpecifyKind relabels LastSync as UTC without converting it; with no sync state,
                // the 1970 epoch makes every dated object count as newer than the last sync.
                _lastSyncTime = (_syncState != null) ? DateTime.SpecifyKind(_syncState.LastSync, DateTimeKind.Utc) : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            }
            else
            {
                DoInstrumentDetails();
            }

            // The date handler is the one that matters: FillFact relies on it to learn whether the
            // last ParseDate reported an error, while the name handler does nothing.
            _nameAuth = new NameAuthority();
            _nameAuth.ParseFailure += new EventHandler<NameParseEventArgs>(nameAuth_ParseFailure);
            _dateAuth = new DateAuthority();
            _dateAuth.ParseFailure += new EventHandler<DateParseEventArgs>(dateAuth_ParseFailure);
        }
        #endregion // .ctor


        #region Methods
        #region import methods

        protected override void Close()
        {
            //nop
        }

        #region log error methods

        #region public
        public override void Cleanup(bool importComplete)
        {
        }

        /// <summary>
        /// intent: stop processing when a critical error is detected
        /// </summary>
        public void CriticalError()
        {
            // Throws a plain Exception; if raised during Import, its catch records it on the sync
            // manager and the import returns false.
            throw new Exception();
        }

        public void LogError(int lineNum, GedcomErrCode errCode, params Object[] args)
        {
            // Prefix formatted from the line number and the error code as a number, followed by
            // the message text that GedcomStrings formats for that code and its arguments.
            string errStr = String.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString()) + GedcomStrings.FormatErrorString(errCode, args);

            WriteLogError(errStr);
        }
        #endregion


        private void WriteLogError(string errStr)
        {
            // The header is written only while NumErrors is still zero, so it appears once, before
            // the first logged error.
            if (IsLogOpen)
            {
                if (NumErrors == 0)
                {
                    WriteLog();
                    WriteLog(ImportStrings.ImportContainsErrors);
                    WriteLog();
                }

                base.WriteLogError(errStr);
            }
            else
            {
                base.WriteLogError(null);
            }
        }


        public void LogError(int lineNum, GedcomErrCode errCode)
        {
            // Passes null as the argument array to the overload above.
            LogError(lineNum, errCode, null);
        }
        #endregion


        private bool IsObjectNewSinceLastSync(DateTime objectDate)
        {
            if (objectDate.Ticks > _lastSyncTime.Ticks)
                return true;
            return false;
        }

        /// <summary>
        /// In a full import, anything stamped at or after the run's start counts as new; in an
        /// incremental sync, only a timestamp equal to the pinned start tick does.
        /// </summary>
        private bool IsObjectNewSinceThisSyncStarted(DateTime objectDate)
        {
            if (!_isIncrementalSync)
            {
                if (objectDate.Ticks >= _currentSyncStart.Ticks)
                    return true;
                return false;
            }
            else
            {
                if (objectDate.Ticks == _currentSyncStart.Ticks)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Sends the preview info to listeners and always returns true, so initialization never
        /// stops the import here.
        /// </summary>
        protected override bool InitializeImport()
        {
            NotifyImportInitialized(GetImportPreviewInfo());

            return true;
        }

        public override ImportPreviewInfo GetImportPreviewInfo()
        {
            // Each label is "key||caption|count"; both counts start at 0 here.
            return (new ImportPreviewInfo()
            {
                Title = (ImportMode == ImportMode.Merge ? ImportStrings.MergeTitle : ImportStrings.ImportTitle),
                Labels = (new List<String>(5)
                {
                    "inds||" + ImportStrings.LabelIndividuals + "|" + 0, 
                    "fams||" + ImportStrings.LabelFamilies + "|" + 0
                }).ToArray()
            });
        }


        public override ImportSummaryInfo GetImportSummaryInfo()
        {
            return (new ImportSummaryInfo(_fileToImport, _databaseFilename, LogFilename, _numInds, _numFamilies, _numMedia, _numSources, _numRecords, NumErrors, ImportTime, ImportTimeSpan));
        }

        #region Import methods

        private bool WasDeletedOnFtm(string amtId)
        {
            // False outside incremental sync, for an empty hash or when no list was set; callers
            // pass the hash the export provider makes for the object's online id.
            if (_isIncrementalSync && _deletedFtmList != null && !string.IsNullOrEmpty(amtId) && _deletedFtmList.Contains(amtId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intent: wrap the import process in a try/catch block
        /// </summary>
        protected override bool Import()
        {
            // Starts false and stays false unless ImportSyncData returns true inside the
            // transaction.
            bool ret = false;
            try
            {
                //drop the index
                try
                {
                    // Dropping these indexes is only an optimization; a failure is logged and the
                    // import goes on.
                    _syncManager?.DisablePerformanceOfGetFacts();
                    _syncManager?.DisablePerformanceOfGetRelationships();
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "Can't Drop Sync Index (VeldaniaSyncImport)");
                }

                //programmatically set the current time to avoid day transition problems
                DateTime dtTDDate = new DateTime(1970, 1, 1);
                // The clock is pinned to one second before the last sync. For example, a LastSync
                // of 12:00:00 gives 11:59:59. With no sync state, the 1970 value is used
                // unchanged.
                DateTime dtUpdateDate = _syncManager?.GetCurrentState()?.LastSync ?? dtTDDate;
                if (dtUpdateDate != dtTDDate)
                {
                    dtUpdateDate = dtUpdateDate.AddSeconds(-1);
                }
                // Objects written and delete dates recorded during the run get the pinned time;
                // the finally block resets both even after an exception.
                DateTimeProvider.Instance.SetCustomCurrentDateTime(dtUpdateDate);
                FtmDatabase.DbDeletedManager.SetCustomDefaultDateTimeForDeleteDate(dtUpdateDate);

                // Commit happens only on success; leaving the using block without Commit discards
                // every write of the run.
                using (var syncTrans = FtmDatabase.BeginTransaction())
                {


                    // Exactly one flag is set: Syncing for an incremental run, Importing for a
                    // full download.
                    _ftmDatabase.Syncing = _isIncrementalSync;
                    _ftmDatabase.Importing = !_isIncrementalSync;
                    //Import Veldania data
                    ret = ImportSyncData(dtUpdateDate);
                    if (ret)
                        syncTrans.Commit();
                }
            }
            catch (Exception ex)
            {
                // A failure is stored on the sync manager. When not cancelling, the critical-error
                // text is set and the method returns before NotifyImportCompleted. When
                // cancelling, it falls through and still notifies completion, with ret false.
                ret = false;
                _syncManager.Error = ex;
                if (!_isCancelling)
                {
                    _critcalError = ImportStrings.ImportUnknownErrorRestart;
                    return false;
                }
            }
            finally
            {

                // need to get back to normal time after this run   
                FtmDatabase.DbDeletedManager.ResetCustomDefaultDateTimeForDeleteDate();
                DateTimeProvider.Instance.ResetCustomCurrentDateTime();

                _ftmDatabase.Syncing = false;
                Cleanup(ret);
            }
            NotifyImportCompleted(GetImportSummaryInfo());

            return ret;
        }

        /// <summary>
        /// Picks how often to report progress on citation media: every NotificationLimitSmallTrees
        /// items up to AverageAmountOfCitationMedia items, else every NotificationLimitBigTrees.
        /// </summary>
        private int GetNotificationLimitForCitationMediaCount(int entitiesCount)
        {
            if (entitiesCount <= AverageAmountOfCitationMedia)
            {
                return NotificationLimitSmallTrees;
            }
            else
            {
                return NotificationLimitBigTrees;
            }
        }

        /// <summary>
        /// Same choice as above, but against AverageAmountOfPeople for the people passes.
        /// </summary>
        private int GetNotificationLimitForTreeSize(int entitiesCount)
        {
            if (entitiesCount <= AverageAmountOfPeople)
            {
                return NotificationLimitSmallTrees;
            }
            else
            {
                return NotificationLimitBigTrees;
            }
        }

        /// <summary>
        /// Runs the whole download in order: repositories and sources, persons and their own facts,
        /// relationships, then couple facts, citations and media per person, and finally places,
        /// hints, citation images and ids. Every lookup a stage reads has been filled by an earlier
        /// one.
        /// </summary>
        private bool ImportSyncData(DateTime updateDate)
        {
            bool ret = true;

            // In a sync, the start is the pinned update date that Import also gave the clock.
            _currentSyncStart = DateTime.UtcNow;
            if (_isIncrementalSync)
            {
                _currentSyncStart = updateDate;
            }

            if (IsLogOpen)
            {
                WriteLog(ImportStrings.ImportTitle);
                WriteLog();
                WriteLog(string.Format(ImportStrings.ImportSummaryFile, (!string.IsNullOrEmpty(_treeName) ? _treeName : _syncManager.GetCurrentState().TreeName)));
            }
            // Capacities come from the project's counts; the Guid map also has room for hints,
            // though only persons are added to it.
            _indAmtToFtmLookup = new Dictionary<string, PersonID>(_project.People.Count);
            _indAmtToFtmGuid = new Dictionary<string, Guid>(_project.People.Count + _project.Hints.Count);
            _mrgLookup = new Dictionary<string, int>(_project.People.Count);
            _objAmtToFtmLookup = new Dictionary<string, int>(_project.Artifacts.Count);
            _masterSourceLookup = new Dictionary<string, int>(_project.Sources.Count);
            _sharedCitationLookup = new Dictionary<string, int>();
            // The media links of a person's citations find them by online id here.
            _currentPersonCiteLookup = _sharedCitationLookup;

            // Runs only in an incremental sync when the second constructor was told reverse
            // mapping is needed; a full download never calls it.
            if (_isIncrementalSync && _reverseMappingNeeded)
            {
                _syncManager.ReverseMappings(_project);
            }



            int id = -1;
            int numRecordsToProcess = _project.People.Count;
            int updateCountLimit = GetNotificationLimitForTreeSize(numRecordsToProcess);
            FTM.Sync.Data.Person amtPerson = null;

            //Download media
            _mediaToDownload = new Dictionary<string, MediaDownloadInfo>(_project.Artifacts.Count);
            // Repositories and sources come before people, because ProcessCitations attaches
            // citations to master sources through _masterSourceLookup.
            ProcessMedia();
            ProcessRepoAndSources();

            {
                NotifyProcessingStepChanged(string.Format(GlobalStrings.ProcessPeopleNoFormatting), numRecordsToProcess);

                for (int recordId = 0; recordId < numRecordsToProcess; recordId++)
                {
                    amtPerson = _project.People[recordId];
                    id = -1;

                    // A person deleted in the tree file since the last sync is marked Delete and
                    // not written, so the second pass and SetTreeFileIds skip it too.
                    if (WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedPersonHash(amtPerson.AmtId)))
                    {
                        amtPerson.Operation = OperationType.Delete;
                    }
                    else
                    {
                        // In a sync, Id carries the local person id, so the existing person is
                        // updated. In a full download, id stays -1 and a new person is always
                        // created.
                        if (_isIncrementalSync)
                            int.TryParse(amtPerson.Id, out id);

                        IDbPerson person = ProcessPersonAndIndFacts(amtPerson, id);
                        if (person != null)
                        {
                            DeletePersonLevelItems(amtPerson, person);
                        }
                    }

                    NotifyIncrementedIndividuals();
                    NotifyRecordsProcessed(recordId + 1);

                    // Progress text every updateCountLimit people and at the last one. For
                    // example, a limit of 100 over 250 people reports at 100, 200 and 250.
                    if ((recordId + 1) % updateCountLimit == 0 || (recordId + 1) == numRecordsToProcess)
                    {
                        NotifyProcessingTextChanged(string.Format(GlobalStrings.ProcessPeopleFormatting, (recordId + 1), numRecordsToProcess));
                    }
                }

                NotifyProcessingTextChanged(GlobalStrings.ProcessingDataFromFenbera);

                // The home person is set on a full download, or on a sync that has nothing to
                // upload.
                if (!_isIncrementalSync || _projectToUpload == null || _projectToUpload.People == null || _projectToUpload.People.Count == 0)
                {
                    if (!string.IsNullOrEmpty(_project.RootPerson))
                    {
                        PersonID fromFtmPID;
                        // The root person's online id is looked up in this run's map first, then
                        // in the stored mappings; the home person is set only when that gives a
                        // positive id.
                        if (_indAmtToFtmLookup.TryGetValue(_project.RootPerson, out fromFtmPID))
                        {
                            HomePersonId = (int)fromFtmPID;
                        }
                        else
                        {
                            int pid;
                            if (int.TryParse(_syncManager.GetPersonFtmIdString(_project.RootPerson), out pid) && pid > 0)
                                HomePersonId = pid;
                        }
                    }
                }


                // Relationships are joined only after every person exists, so both ends of each
                // link can be found.
                ProcessRelationships();

                // Children leave their one-parent couples before deleted relationships are
                // removed.
                if (_isIncrementalSync)
                {
                    RemoveChildrenFromNullRelationships();
                    DeleteRelationships();
                }

                // People queued for a photo upload are added once each, skipping any the upload
                // project already holds with the same Id; the list is then discarded.
                if (_isIncrementalSync && _peopleReferencedForUpload != null && _peopleReferencedForUpload.Count > 0)
                {
                    foreach (var key in _peopleReferencedForUpload)
                    {
                        if (_projectToUpload.People.Where(p => p.Id == key).FirstOrDefault() == null)
                        {
                            AddPersonToUpload(key);
                        }
                    }
                    _peopleReferencedForUpload.Clear();
                    _peopleReferencedForUpload = null;
                }
                NotifyProcessingTextChanged(GlobalStrings.ProcessingDataFromFenbera);


                // Created before the second pass so ProcessCitations can queue record citations
                // for ProcessCitationImageUrls.
                _mediaFileDownloadList = new Dictionary<IDbSource, FTM.Sync.Data.Citation>();
                {
                    NotifyProcessingStepChanged(string.Format(GlobalStrings.ProcessRelatedInfoNoFormatting), numRecordsToProcess);
                    for (int recordId = 0; recordId < numRecordsToProcess; recordId++)
                    {
                        amtPerson = _project.People[recordId];
                        // Skips people deleted by the download or locally, as the first pass did.
                        if (amtPerson.Operation != OperationType.Delete && !WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedPersonHash(amtPerson.AmtId)))
                        {
                            IDbPerson person = GetFtmPerson(amtPerson);
                            if (person != null)
                            {
                                ProcessUnionFacts(amtPerson);

                                // The first pass wrote each fact's local id into fact.Id, which
                                // this map now pairs with the fact's online id; facts whose Id is
                                // not a number are logged and left out.
                                _currentPersonFactLookup = new Dictionary<string, int>(amtPerson.Facts.Count);
                                foreach (var fact in amtPerson.Facts)
                                {
                                    if (!string.IsNullOrEmpty(fact.AmtId))
                                    {
                                        int factId;
                                        if (fact.Operation != OperationType.Delete && int.TryParse(fact.Id, out factId))
                                        {
                                            _currentPersonFactLookup.Add(fact.AmtId, factId);
                                        }
                                        else if (fact.Operation != OperationType.Delete)
                                        {
                                            //This should not happen, but in case some fact still has Id in AmtId - don't crash
                                            FTM.Sync.Shared.SyncLog.AddLogEntry(string.Format("Bad fact id. amtId: {0}; id: {1}", fact.AmtId, fact.Id));
                                        }
                                    }
                                }

                                // Citations are processed before media references and replicated
                                // citations, which find them through the shared citation lookup.
                                ProcessWeblinks(person, amtPerson);
                                ProcessCitations(person, amtPerson);
                                ProcessMediaReferences(person, amtPerson);
                                ProcessReplicatedCitations(person, amtPerson);
                                // Same progress rule as the first pass; the final report uses
                                // recordId == numRecordsToProcess - 1, which is the same test.
                                if ((recordId + 1) % updateCountLimit == 0 || recordId == numRecordsToProcess - 1)
                                {
                                    NotifyProcessingTextChanged(string.Format(GlobalStrings.ProcessRelatedInfoFormatting, (recordId + 1), numRecordsToProcess));
                                }

                                NotifyRecordsProcessed(recordId + 1);
                            }
                        }
                    }
                }
                NotifyProcessingTextChanged(GlobalStrings.ProcessingDataFromFenbera);

                // Places run after every fact has been written or removed, so reference counts are
                // final.
                DeleteUnreferencedPlaces();

                // Hints need the person maps filled by the first pass.
                ProcessHints();

                // Citation images are looked up only when both settings allow it.
                if (FTM.Shared.Settings.Default.SyncCanDownloadVeldaniaCitationMedia && FTM.Shared.Settings.Default.SyncDownloadVeldaniaCitationMedia)
                {
                    ProcessCitationImageUrls();
                }

                // NOTE: we don't want to push any updates until all processing is complete, otherwise we might get contention issues with queued messages
                if (!_isCancelling)
                    SetTreeFileIds();
                // A full download replaces all stored mappings with this project's.
                if (!_isIncrementalSync && !_isCancelling)
                {
                    _syncManager.ClearMappings();
                    _syncManager.ImportMappingsBulk(_project);
                }

                // The media directory is created only when there is something to download into it.
                if (_mediaToDownload != null && _mediaToDownload.Count > 0 &&
                    !System.IO.Directory.Exists(FtmDatabase.MediaDirectory))
                {
                    System.IO.Directory.CreateDirectory(FtmDatabase.MediaDirectory);
                }

                // Never 0: an empty project reports 1 individual.
                _numInds = numRecordsToProcess > 0 ? numRecordsToProcess : 1;
            }

            return ret;
        }

        /// <summary>
        /// The facts, the parent and spouse links, the citations' links to facts and the note that
        /// came down with an online id take the local ids the export gives them, so their mappings
        /// can be written after the import (a download's at once).
        /// </summary>
        private void SetTreeFileIds()
        {
            // Deleted people are skipped, and so is any person that cannot be found locally.
            foreach (var amtPerson in _project.People.Where(p => p.Operation != OperationType.Delete))
            {
                var person = GetFtmPerson(amtPerson);
                if (person == null)
                    continue;
                int factId;
                // Only facts that came down with an online id and no ClientId get one. The
                // composite id is made from the local fact id, whether it is a couple fact, and
                // the person's id.
                foreach (var fact in amtPerson.Facts.Where(f => string.IsNullOrEmpty(f.ClientId) && !string.IsNullOrEmpty(f.AmtId) && f.Operation != OperationType.Delete))
                    if (int.TryParse(fact.Id, out factId))
                        fact.ClientId = SyncTransforms.Default.GetFactCompositeId(factId, fact.IsUnion, person.ID);
                // Child-role links are skipped: a child's tie is named from the parent side.
                foreach (var rel in amtPerson.Relationships.Where(r => string.IsNullOrEmpty(r.ClientId) && !string.IsNullOrEmpty(r.AmtId) && r.Operation != OperationType.Delete && r.Role != Role.Child))
                {
                    var target = FindFtmPerson(rel.Target);
                    if (target == null)
                        continue;
                    // For a parent role, the id used is the person's membership in the parents'
                    // couple that includes the target. For a spouse role, it is the couple of the
                    // two. When neither exists, owner is 0 and no id is set.
                    bool parent = rel.Role == Role.HusbandFather || rel.Role == Role.WifeMother || rel.Role == Role.Parent;
                    int owner = parent ? person.ChildRelationships.FirstOrDefault(c => c.Relationship != null && (c.Relationship.Person1ID == target.ID || c.Relationship.Person2ID == target.ID))?.ID ?? 0
                        : FtmDatabase.DbRelationshipManager.GetPeopleRelationship(person.ID, target.ID)?.ID ?? 0;
                    if (owner > 0)
                        rel.ClientId = SyncTransforms.Default.GetCompositeIdFromSyncRelationship(new FTM.Sync.Data.Relationship { Source = person.ID.ToString(), Target = target.ID.ToString() }, owner);
                }
                // A citation's links to the facts it cites (to the preferred name, where it cites the
                // person), as ProcessCitations made them.
                int citationId;
                foreach (var citation in amtPerson.Citations.Where(c => c.Operation != OperationType.Delete))
                    foreach (var reference in citation.References.Where(r => string.IsNullOrEmpty(r.ClientId) && !string.IsNullOrEmpty(r.AmtId) && r.Operation != OperationType.Delete))
                    {
                        // A reference without a FactId, or whose fact is gone, is tied to the
                        // person's preferred name fact instead. The citation id must parse too,
                        // and a missing name fact (id 0) leaves the reference without an id.
                        var cited = string.IsNullOrEmpty(reference.FactId) ? null : amtPerson.Facts.FirstOrDefault(f => f.AmtId == reference.FactId && f.Operation != OperationType.Delete);
                        if (int.TryParse(citation.Id, out citationId)
                            && (cited != null ? int.TryParse(cited.Id, out factId) : (factId = person.PreferredFacts.FirstOrDefault(f => f.FactTypeId == (int)FactTypeID.Name)?.ID ?? 0) > 0))
                            reference.ClientId = SyncTransforms.Default.GetCitationReferenceCompositeId(citationId, person.ID, factId);
                    }
                // The person's note, which came down with no online id of its own, by the id the
                // export gives a note.
                int noteId;
                // Only a note that came down without its own online id is given one here.
                if (amtPerson.Note != null && string.IsNullOrEmpty(amtPerson.Note.AmtId) && amtPerson.Note.Operation != OperationType.Delete && int.TryParse(amtPerson.Note.Id, out noteId))
                {
                    amtPerson.Note.OwnerType = NoteOwnerType.PersonNote;
                    amtPerson.Note.OwnerId = person.ID;
                    amtPerson.Note.AmtId = SyncTransforms.Default.GetNoteCompositeId(NoteOwnerType.PersonNote, person.ID, noteId);
                }
            }
        }

        /// <summary>
        /// Builds a hint person for each distinct online id that maps to a local person, with the
        /// person's local id and Guid and the online id as ExternalID. Hints that map to no person
        /// are dropped.
        /// </summary>
        private void ProcessHints()
        {
            if (_project.Hints == null || _project.Hints.Count == 0)
                return;

            _hints = new Dictionary<string, TaldaTor.Shared.Data.Person>(_project.Hints.Count);
            foreach (var hint in _project.Hints)
            {
                if (!string.IsNullOrEmpty(hint.AmtId) && !_hints.ContainsKey(hint.AmtId))
                {
                    PersonID pid;
                    // Falls back to the stored mapping; when neither source has the id, pid keeps
                    // its default of 0 and the hint is skipped.
                    if (!_indAmtToFtmLookup.TryGetValue(hint.AmtId, out pid))
                    {
                        var pidString = _syncManager.GetPersonFtmIdString(hint.AmtId);
                        int ipid;
                        if (!string.IsNullOrEmpty(pidString) && int.TryParse(pidString, out ipid))
                            pid = (PersonID)ipid;
                    }
                    if ((int)pid > 0)
                    {
                        var pd = new PersonData();
                        pd.ID = pid;
                        Guid g;
                        // The Guid comes from this run's map, else from the loaded person; a
                        // person missing from the database drops the hint.
                        if (!_indAmtToFtmGuid.TryGetValue(hint.AmtId, out g))
                        {
                            var p = _ftmDatabase.DbPersonManager.Get((int)pid);
                            if (p == null)
                                continue;
                            else
                                g = p.Guid;
                        }
                        pd.PID = (PersonID)g;
                        var person = new TaldaTor.Shared.Data.Person(pd);
                        person.ExternalID = (PersonID)hint.AmtId;
                        _hints.Add(hint.AmtId, person);
                    }
                }
            }
        }

        /// <summary>
        /// For each queued record citation, up to 10 at a time, asks the image id service for the
        /// record's image. It builds the media stream URL from the citation's DatabaseId and that
        /// image id. One media file is made per distinct URL, and every citation with that URL is
        /// attached to it.
        /// </summary>
        private void ProcessCitationImageUrls()
        {
            var urlLookup = new Dictionary<string, IDbMediaFile>(); //key = absolute url to media item
            // Progress text is shown only when there are more than
            // CitationMediaCountToShowProgress citations.
            bool showProgress = _mediaFileDownloadList.Count > VeldaniaSyncImportProvider.CitationMediaCountToShowProgress;
            int updateCountLimit = GetNotificationLimitForCitationMediaCount(_mediaFileDownloadList.Count);
            if (0 < _mediaFileDownloadList.Count)
            {
                NotifyProcessingStepChanged(GlobalStrings.AnalyzingCitationMedia, _mediaFileDownloadList.Count);
                var sources = _mediaFileDownloadList.Keys.ToArray();

                var po = new ParallelOptions();
                po.MaxDegreeOfParallelism = 10;
                var cancTokenSrc = new CancellationTokenSource();
                po.CancellationToken = cancTokenSrc.Token;

                int currentIndex = 0;
                int analyzedCitationMedia = 0;
                // Once cancelling, each worker cancels the token source, so Parallel.ForEach stops
                // starting new items.
                Parallel.ForEach(_mediaFileDownloadList, po, (dbSourceKVP) =>
                {
                    if (_isCancelling)
                    {
                        cancTokenSrc.Cancel();
                        return;
                    }
                    Interlocked.Increment(ref currentIndex);
                    var dbSource = dbSourceKVP.Key;
                    var cit = dbSourceKVP.Value;
                    List<string> imageIds = null;
                    string imgUrlDomain = null;
                    // The request id is "RecordId:DatabaseId"; for example, record 12 in database
                    // 34 gives "12:34".
                    var requestId = $"{cit.RecordId}:{cit.DatabaseId}";
                    try
                    {
                        var catReq = new GetImageIdProvider();
                        catReq.AddGid(requestId);
                        var requestBody = catReq.SendRequest();
                        GetImageIdResponse resObj = null;
                        // A null response body, an empty ImageId or any exception leaves imageIds
                        // null, so that citation gets no media file.
                        if (requestBody != null)
                        {
                            resObj = JsonConvert.DeserializeObject<GetImageIdResponse>(requestBody);
                        }

                        if (resObj != null && !string.IsNullOrEmpty(resObj.ImageId))
                        {
                            imageIds = new List<string>() { resObj.ImageId };
                        }
                    }
                    catch (Exception)
                    {

                    }

                    if (imageIds != null)
                    {
                        foreach (var imageId in imageIds)
                        {
                            if (_isCancelling)
                            {
                                cancTokenSrc.Cancel();
                                break;
                            }
                            try
                            {
                                var url = Utils.Fenbera_API_URL + "/mediaservice/stream/namespaces/" + cit.DatabaseId + "/media/" + imageId;
                                // The lock serializes the URL dictionary and every database write
                                // across the parallel workers; a URL already seen only adds the
                                // existing media file to this citation.
                                lock (urlLookup)
                                {
                                    if (!urlLookup.Keys.Contains(url))
                                    {
                                        var masterSource = FtmDatabase.DbMasterSourceManager.Get(dbSource.MasterSourceID);
                                        var mediaName = masterSource == null ? string.IsNullOrEmpty(imgUrlDomain) ? string.IsNullOrEmpty(imageId) ? "Unknown" : imageId : imgUrlDomain : masterSource.Title;
                                        var ep = new Services.Endpoint(url, "GET", string.Empty, null, null);
                                        var dbMedia = FtmDatabase.DbMediaFileManager.CreateMediaFile();
                                        dbMedia.PID = dbSource.PID;
                                        dbMedia.Caption = masterSource == null ? "" : masterSource.Title;
                                        dbMedia.Description = cit.Page;
                                        // The downloaded file gets a new Guid and a .jpg
                                        // extension; the endpoint is a plain GET of the stream
                                        // URL.
                                        dbMedia.FileName = AddMediaFileToDownload(mediaName, true, ".jpg", null, Guid.NewGuid(), dbMedia.ID, ep, false);
                                        dbMedia.Save();

                                        dbSource.AddMediaFile(dbMedia);
                                        urlLookup.Add(url, dbMedia);
                                    }
                                    else
                                    {
                                        IDbMediaFile med;
                                        if (urlLookup.TryGetValue(url, out med))
                                        {
                                            dbSource.AddMediaFile(med);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (_isCancelling)
                        {
                            cancTokenSrc.Cancel();
                        }
                    }
                    // Interlocked keeps the count correct across workers; it drives both the
                    // progress text and NotifyRecordsProcessed.
                    Interlocked.Increment(ref analyzedCitationMedia);
                    if (showProgress)
                    {
                        if (analyzedCitationMedia % updateCountLimit == 0 || analyzedCitationMedia == _mediaFileDownloadList.Count - 1)
                        {
                            NotifyProcessingTextChanged(string.Format(GlobalStrings.AnalyzeCitationMediaFormatting, analyzedCitationMedia, _mediaFileDownloadList.Count));
                        }
                    }
                    NotifyRecordsProcessed(analyzedCitationMedia);
                });





            }
        }

        #region Mapping methods

        /// <summary>
        /// Online repository id to local repository id, read when a source names its repository.
        /// </summary>
        private readonly Dictionary<string, int> _repositoryLookup = new Dictionary<string, int>();
        /// <summary>
        /// Pairs of local person ids (person, target) for relationships the download marks deleted;
        /// DeleteRelationships consumes and clears them.
        /// </summary>
        private readonly List<Tuple<int, int>> _relationshipsToDelete = new List<Tuple<int, int>>();
        /// <summary>
        /// Local person id to the image id that SendUpPreferredPhoto recorded; AddPersonToUpload
        /// reads it.
        /// </summary>
        private readonly Dictionary<string, string> _preferredPhotosToSend = new Dictionary<string, string>();

        /// <summary>
        /// Name parse failures are ignored.
        /// </summary>
        private void nameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
        }

        /// <summary>
        /// Stores the error so FillFact can tell a failed parse from a warning.
        /// </summary>
        private void dateAuth_ParseFailure(object sender, DateParseEventArgs e)
        {
            _dateError = e.Error;
        }

        /// <summary>
        /// The local person a download id names: a person of this run by its cloud id, else a local id.
        /// </summary>
        private IDbPerson FindFtmPerson(string amtOrLocalId)
        {
            // A null or empty id finds nobody.
            if (string.IsNullOrEmpty(amtOrLocalId))
                return null;
            PersonID pid;
            int id;
            // Tries this run's online-id map, then the text as a local id, then the stored
            // mapping. For example, "42" that is not in the map is read as local id 42.
            if (_indAmtToFtmLookup.TryGetValue(amtOrLocalId, out pid))
                id = (int)pid;
            else if (!int.TryParse(amtOrLocalId, out id) && !int.TryParse(_syncManager.GetPersonFtmIdString(amtOrLocalId), out id))
                return null;
            // The id must be positive and exist in the database, so a stale mapping returns null
            // rather than failing.
            return id > 0 && FtmDatabase.DbPersonManager.ContainsObject(id) ? FtmDatabase.DbPersonManager.Get(id) : null;
        }

        /// <summary>
        /// Tries the online id first, then Id, which in a sync or after the first pass holds the
        /// local id.
        /// </summary>
        private IDbPerson GetFtmPerson(FTM.Sync.Data.Person amtPerson)
        {
            return FindFtmPerson(amtPerson.AmtId) ?? FindFtmPerson(amtPerson.Id);
        }

        /// <summary>
        /// Finds the note by local id, else the owner's first note whose Research category matches
        /// the note's kind. A delete removes that note; otherwise it is updated or created and its
        /// local id written back.
        /// </summary>
        private void ProcessNote(FTM.Sync.Data.Note note, NoteOwnerType ownerType, IList<IDbNote> notes, IDbDataObject owner)
        {
            int id;
            // A non-numeric Id or one with no match among the owner's notes falls through to
            // matching by category.
            IDbNote dbNote = int.TryParse(note.Id, out id) ? notes.FirstOrDefault(n => n.ID == id) : null;
            if (dbNote == null)
                dbNote = notes.FirstOrDefault(n => (n.Category == "Research") == note.IsResearchNote);
            if (note.Operation == OperationType.Delete)
            {
                if (dbNote != null)
                    FtmDatabase.DbNoteManager.RemoveObject(dbNote);
                return;
            }
            // A research note is created in the "Research" category so the next sync matches it by
            // kind.
            if (dbNote == null)
                dbNote = note.IsResearchNote ? FtmDatabase.DbNoteManager.CreateNote(owner, "Research") : FtmDatabase.DbNoteManager.CreateNote(owner);
            dbNote.Text = note.Value;
            dbNote.Private = note.IsPrivate;
            dbNote.Save();
            note.Id = dbNote.ID.ToString();
        }

        /// <summary>
        /// Repositories are written first, so that sources can resolve their repository through
        /// _repositoryLookup.
        /// </summary>
        private void ProcessRepoAndSources()
        {
            foreach (var repo in _project.Repositories)
            {
                int id;
                IDbRepository dbRepo = int.TryParse(repo.Id, out id) && FtmDatabase.DbRepositoryManager.ContainsObject(id) ? FtmDatabase.DbRepositoryManager.Get(id) : null;
                // Only an explicit Delete removes the local object; one deleted locally since the
                // last sync is skipped and not recreated.
                if (repo.Operation == OperationType.Delete || WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedRepositoryHash(repo.AmtId)))
                {
                    if (dbRepo != null && repo.Operation == OperationType.Delete)
                        FtmDatabase.DbRepositoryManager.RemoveObject(dbRepo);
                    continue;
                }
                if (dbRepo == null)
                    dbRepo = FtmDatabase.DbRepositoryManager.CreateRepository();
                dbRepo.Name = repo.Name;
                dbRepo.Address = repo.Address;
                dbRepo.Email = repo.Email;
                dbRepo.Phone = repo.Phone;
                FtmDatabase.DbRepositoryManager.SaveObject(dbRepo);
                // Id and ClientId both become the local id.
                repo.Id = repo.ClientId = dbRepo.ID.ToString();
                if (!string.IsNullOrEmpty(repo.AmtId))
                    _repositoryLookup[repo.AmtId] = dbRepo.ID;
            }

            // Sources follow, updated or created the same way as repositories.
            foreach (var source in _project.Sources)
            {
                int id;
                IDbMasterSource dbSource = int.TryParse(source.Id, out id) && FtmDatabase.DbMasterSourceManager.ContainsObject(id) ? FtmDatabase.DbMasterSourceManager.Get(id) : null;
                // Same delete rule as for repositories.
                if (source.Operation == OperationType.Delete || WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedSourceHash(source.AmtId)))
                {
                    if (dbSource != null && source.Operation == OperationType.Delete)
                        FtmDatabase.DbMasterSourceManager.RemoveObject(dbSource);
                    continue;
                }
                if (dbSource == null)
                    dbSource = FtmDatabase.DbMasterSourceManager.CreateMasterSource();
                dbSource.Title = source.Title;
                dbSource.Author = source.Author;
                dbSource.PublisherName = source.Publisher;
                dbSource.PublisherLocation = source.PublishLocation;
                dbSource.PublishDate = source.PublishDate;
                dbSource.CallNumber = source.CallNumber;
                dbSource.Comments = source.Comments;
                int repoId;
                // The repository is found by its online id, else by parsing the value as a local
                // id; an empty value leaves RepositoryID unchanged.
                if (!string.IsNullOrEmpty(source.RepositoryId) && (_repositoryLookup.TryGetValue(source.RepositoryId, out repoId) || int.TryParse(source.RepositoryId, out repoId)))
                    dbSource.RepositoryID = repoId;
                FtmDatabase.DbMasterSourceManager.SaveObject(dbSource);
                // Each source written, new or updated, adds one to _numSources.
                source.Id = source.ClientId = dbSource.ID.ToString();
                if (!string.IsNullOrEmpty(source.AmtId))
                    _masterSourceLookup[source.AmtId] = dbSource.ID;
                _numSources++;
            }
        }

        /// <summary>
        /// The tree's fact type a download fact is of: names, sex, birth and death by their token, any
        /// other by its type's name (made when the tree has no type of that name).
        /// </summary>
        private IDbFactType GetFactType(FTM.Sync.Data.Fact fact)
        {
            IDbFactType factType;
            // Name, Sex and Birth map to their built-in types; any other token except EventOrFact
            // maps to the Death type. Each is read once and cached.
            if (fact.Token != FactTokenName.EventOrFact)
            {
                if (!_FactTypeLookup.TryGetValue(fact.Token, out factType))
                {
                    int typeId = fact.Token == FactTokenName.Name ? (int)FactTypeID.Name : fact.Token == FactTokenName.Sex ? (int)FactTypeID.Sex
                        : fact.Token == FactTokenName.Birth ? (int)FactTypeID.Birth : (int)FactTypeID.Death;
                    factType = FtmDatabase.DbFactTypeManager.Get(typeId);
                    _FactTypeLookup[fact.Token] = factType;
                }
                return factType;
            }
            // A fact without a type name is filed under "Unknown".
            string name = string.IsNullOrEmpty(fact.Type) ? "Unknown" : fact.Type;
            // The first custom lookup loads every named type, so later facts match existing types
            // by name.
            if (!_CustomFactTypeQueried)
            {
                foreach (var type in FtmDatabase.DbFactTypeManager.GetAll())
                {
                    if (!string.IsNullOrEmpty(type.Name) && !_CustomFactTypeLookup.ContainsKey(type.Name))
                        _CustomFactTypeLookup[type.Name] = type;
                }
                _CustomFactTypeQueried = true;
            }
            // A name the tree lacks becomes a new type using the name for its short name and
            // abbreviation.
            if (!_CustomFactTypeLookup.TryGetValue(name, out factType))
            {
                factType = FtmDatabase.DbFactTypeManager.CreateFactType();
                factType.Name = name;
                factType.ShortName = name;
                factType.Abbreviation = name;
                // The new type allows date, place and text, and is a couple type or a person type
                // according to the fact.
                factType.FactClass = (int)(FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasText | (fact.IsUnion ? FactTypeInfo.Union : FactTypeInfo.Person));
                FtmDatabase.DbFactTypeManager.SaveObject(factType);
                _CustomFactTypeLookup[name] = factType;
            }
            return factType;
        }

        /// <summary>
        /// A download fact's values written into a tree fact: a name from its parts, sex from its
        /// letter, an event's date, place and description.
        /// </summary>
        private void FillFact(IDbFact dbFact, FTM.Sync.Data.Fact fact)
        {
            // Name facts store "Given /Family/ Suffix", trimmed; for example, Given "Ann", Family
            // "Lee" and no suffix give "Ann /Lee/".
            if (fact.Token == FactTokenName.Name)
            {
                dbFact.Text = ((fact.Given ?? string.Empty) + " /" + (fact.Family ?? string.Empty) + "/ " + (fact.Suffix ?? string.Empty)).Trim();
            }
            else if (fact.Token == FactTokenName.Sex)
            {
                // "M" and "F" become Male and Female, anything else Unknown, stored as the enum's
                // number in text.
                var sex = fact.Value == "M" ? TaldaTor.Shared.Interfaces.Sex.Male : fact.Value == "F" ? TaldaTor.Shared.Interfaces.Sex.Female : TaldaTor.Shared.Interfaces.Sex.Unknown;
                dbFact.Text = ((int)sex).ToString();
            }
            else
            {
                dbFact.Text = fact.Value;
                string dateText = fact.Date?.Value;
                if (string.IsNullOrWhiteSpace(dateText))
                {
                    dbFact.Date = null;
                }
                else
                {
                    // Cleared so that only an error from this parse is seen.
                    _dateError = null;
                    var date = _dateAuth.ParseDate(dateText) as TaldaTor.Shared.Date;
                    // A date that parses with no error, or only a warning, is stored encoded;
                    // otherwise the raw text is kept so nothing is lost.
                    dbFact.Date = (_dateError == null || _dateError.Severity == DateParseError.SeverityLevel.Warning) && date != null ? date.EncodeDate() : dateText;
                }
                // When the place changes or is cleared, the old place is queued so
                // DeleteUnreferencedPlaces can drop it if nothing else names it.
                var oldPlace = dbFact.Place;
                dbFact.Place = string.IsNullOrWhiteSpace(fact.Place?.Value) ? null : FindOrCreatePlace(fact.Place.Value);
                if (oldPlace != null && (dbFact.Place == null || dbFact.Place.ID != oldPlace.ID))
                    _placesToDelete.Add(oldPlace.ID);
            }
            dbFact.Private = fact.IsPrivate;
        }

        /// <summary>
        /// Looks the place up by its encoded name; when ObjectNotFoundException is thrown or
        /// nothing is found, a new place is created and saved.
        /// </summary>
        private IDbPlace FindOrCreatePlace(string placeText)
        {
            var name = new PlaceName(placeText.Trim());
            IDbPlace place = null;
            try
            {
                place = FtmDatabase.DbPlaceManager.Get((int)FtmDatabase.DbPlaceManager.PlaceProvider.GetIdByPlaceName(name.EncodePlaceName()));
            }
            catch (FTM.Data.DF.DataObjectProvider.ObjectNotFoundException)
            {
            }
            if (place == null)
            {
                place = FtmDatabase.DbPlaceManager.CreatePlace(name);
                place.Save();
            }
            return place;
        }

        /// <summary>
        /// Gets or creates the local person and writes its own facts and notes. It records the
        /// mapping from the person's online id and returns the person, or null after a delete.
        /// </summary>
        private IDbPerson ProcessPersonAndIndFacts(FTM.Sync.Data.Person amtPerson, int id)
        {
            // Only a positive id naming an existing person is updated; otherwise a new person is
            // created.
            IDbPerson person = id > 0 && FtmDatabase.DbPersonManager.ContainsObject(id) ? FtmDatabase.DbPersonManager.Get(id) : null;
            if (amtPerson.Operation == OperationType.Delete)
            {
                if (person != null)
                    FtmDatabase.DbPersonManager.RemoveObject(person);
                return null;
            }
            // The new person is saved at once so it has an ID before facts are attached.
            if (person == null)
            {
                person = FtmDatabase.DbPersonManager.CreatePerson();
                FtmDatabase.DbPersonManager.SaveObject(person);
                _createdPersons.Add(person.ID);
            }

            // In a sync, a fact left unchanged (None: the conflicts step kept the tree file's version) is not written.
            foreach (var fact in amtPerson.Facts.Where(f => !f.IsUnion && f.Operation != OperationType.Delete && !(_isIncrementalSync && f.Operation == OperationType.None)))
            {
                // Facts deleted in the tree file since the last sync are left as they are.
                if (WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedFactHash(fact.AmtId)))
                    continue;
                int factId;
                // A fact is matched by local id among this person's facts; otherwise a new fact of
                // its type is created, and a type that cannot be found skips the fact.
                IDbFact dbFact = int.TryParse(fact.Id, out factId) ? person.Facts.FirstOrDefault(f => f.ID == factId) : null;
                if (dbFact == null)
                {
                    var factType = GetFactType(fact);
                    if (factType == null)
                        continue;
                    dbFact = person.CreateFact(0, factType.ID);
                }
                FillFact(dbFact, fact);
                dbFact.Save();
                // The fact becomes preferred when flagged so, or when the person has no preferred
                // fact of that type yet; so the first name written becomes preferred by default.
                if (fact.Preferred || !person.PreferredFacts.Any(f => f.FactTypeId == dbFact.FactTypeId))
                    person.SetFactPreferred(dbFact);
                fact.Id = dbFact.ID.ToString();
            }

            // Both notes are matched against the person's notes by id, then by research category.
            if (amtPerson.Note != null)
                ProcessNote(amtPerson.Note, NoteOwnerType.Person, person.Notes, person);
            if (amtPerson.ResearchNote != null)
                ProcessNote(amtPerson.ResearchNote, NoteOwnerType.Person, person.Notes, person);

            FtmDatabase.DbPersonManager.SaveObject(person);
            amtPerson.Id = person.ID.ToString();
            // Only people with an online id enter the lookup maps; others are found later by their
            // local id.
            if (!string.IsNullOrEmpty(amtPerson.AmtId))
            {
                _indAmtToFtmLookup[amtPerson.AmtId] = (PersonID)person.ID;
                _indAmtToFtmGuid[amtPerson.AmtId] = person.Guid;
            }
            // Counts each person written or updated.
            _recordsProcesed++;
            return person;
        }

        /// <summary>
        /// Removes the person's facts the download marks deleted.
        /// </summary>
        private void DeletePersonLevelItems(FTM.Sync.Data.Person amtPerson, IDbPerson person)
        {
            // Only the person's own facts; couple facts are deleted in ProcessUnionFacts.
            foreach (var fact in amtPerson.Facts.Where(f => !f.IsUnion && f.Operation == OperationType.Delete))
            {
                int factId;
                var dbFact = int.TryParse(fact.Id, out factId) ? person.Facts.FirstOrDefault(f => f.ID == factId) : null;
                if (dbFact != null)
                {
                    // The removed fact's place is queued, since it may now be unused.
                    if (dbFact.Place != null)
                        _placesToDelete.Add(dbFact.Place.ID);
                    person.Remove(dbFact);
                }
            }
        }

        /// <summary>
        /// With two people, finds their couple; with one, that person's first couple with an empty
        /// side. If none is found, a new spouse couple is made.
        /// </summary>
        private IDbRelationship FindOrCreateCouple(IDbPerson husband, IDbPerson wife)
        {
            IDbRelationship couple = null;
            if (husband != null && wife != null)
                couple = FtmDatabase.DbRelationshipManager.GetPeopleRelationship(husband.ID, wife.ID);
            else
            {
                var one = husband ?? wife;
                couple = one.Relationships.FirstOrDefault(r => r.Person1ID == 0 || r.Person2ID == 0);
            }
            if (couple != null)
                return couple;
            couple = FtmDatabase.DbRelationshipManager.CreateRelationship(husband, wife);
            // An online couple reads as Couple, which the tree file holds as spouses.
            couple.Nature = (int)TaldaTor.Shared.Interfaces.RelationshipNature.Spouse;
            FtmDatabase.DbRelationshipManager.SaveObject(couple);
            // A new couple becomes the preferred one of each spouse that has none.
            foreach (var spouse in new[] { husband, wife }.Where(p => p != null && p.PreferredRelationshipId == 0))
            {
                spouse.SetPreferredRelationship(couple, null);
                FtmDatabase.DbPersonManager.SaveObject(spouse);
            }
            // Counts only couples created here.
            _numFamilies++;
            return couple;
        }

        /// <summary>
        /// Sex is read through the shared translation, so any value other than female counts as not
        /// female.
        /// </summary>
        private static bool IsFemale(IDbPerson person)
        {
            return FTM.Shared.Utils.TranslateSex(person.Sex) == TaldaTor.Shared.Interfaces.Sex.Female;
        }

        /// <summary>
        /// Each person's relationships joined in the tree: a relationship's role is the role its
        /// target plays for the person (a parent or a child), or for a spouse the person's own (a
        /// husband's link is to a wife); children get the couple of their father and mother.
        /// Deleted ones are kept for DeleteRelationships.
        /// </summary>
        private void ProcessRelationships()
        {
            // Child id mapped to [father, mother], gathered from both parent-side and child-side
            // links before any couple is made.
            var parents = new Dictionary<int, IDbPerson[]>();
            foreach (var amtPerson in _project.People.Where(p => p.Operation != OperationType.Delete))
            {
                var person = GetFtmPerson(amtPerson);
                if (person == null)
                    continue;
                foreach (var rel in amtPerson.Relationships)
                {
                    var target = FindFtmPerson(rel.Target);
                    // Links to unknown people or to the person itself are ignored.
                    if (target == null || target.ID == person.ID)
                        continue;
                    // Only an explicit Delete is queued; a link deleted locally is simply not
                    // rejoined.
                    if (rel.Operation == OperationType.Delete || WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedRelationshipHash(rel.AmtId)))
                    {
                        if (rel.Operation == OperationType.Delete)
                            _relationshipsToDelete.Add(Tuple.Create(person.ID, target.ID));
                        continue;
                    }
                    switch (rel.Role)
                    {
                        case Role.HusbandFather:
                        case Role.WifeMother:
                        case Role.Parent:
                            AddParent(parents, person, target, rel.Role);
                            break;
                        case Role.Child:
                            // A parent's link to a child the tree file already has in a family
                            // of that parent adds nothing: the other parent's may not come down.
                            if (!target.ChildRelationships.Any(c => c.Relationship != null && (c.Relationship.Person1ID == person.ID || c.Relationship.Person2ID == person.ID)))
                                AddParent(parents, target, person, Role.Parent);
                            break;
                        case Role.Husband:
                        case Role.Wife:
                        case Role.Spouse:
                        case Role.Partner:
                            // For Husband, the target is the wife; for Wife, the target is the
                            // husband. For Spouse or Partner, the target is the wife when she is
                            // female or the person is not. For example, a female person with a
                            // male target makes the target the husband.
                            bool targetIsWife = rel.Role == Role.Husband || (rel.Role != Role.Wife && (IsFemale(target) || !IsFemale(person)));
                            FindOrCreateCouple(targetIsWife ? person : target, targetIsWife ? target : person);
                            break;
                    }
                }
            }

            // Each child joins the couple of its gathered parents, which is a one-parent couple
            // when one slot is empty.
            foreach (var entry in parents)
            {
                var child = FtmDatabase.DbPersonManager.Get(entry.Key);
                var couple = FindOrCreateCouple(entry.Value[0], entry.Value[1]);
                // A child already in that couple is left alone.
                if (child.ChildRelationships.Any(c => c.RelationshipId == couple.ID))
                    continue;
                // Every one-parent membership the child holds is queued for removal now that it
                // has joined this couple.
                foreach (var single in child.ChildRelationships.Where(c => c.Relationship != null && (c.Relationship.Person1ID == 0 || c.Relationship.Person2ID == 0)))
                    _childrenToRemoveFromNullRelationships.Add(single);
                var childRel = couple.CreateChildRelationship(child);
                // The new tie becomes preferred only when the child has none.
                if (child.PreferredChildRelationshipId == 0)
                    child.PreferredChildRelationship = childRel;
                FtmDatabase.DbPersonManager.SaveObject(child);
            }
        }

        /// <summary>
        /// Puts a parent in the child's father or mother slot, creating the pair on first use.
        /// </summary>
        private static void AddParent(Dictionary<int, IDbPerson[]> parents, IDbPerson child, IDbPerson parent, Role role)
        {
            IDbPerson[] pair;
            if (!parents.TryGetValue(child.ID, out pair))
                parents[child.ID] = pair = new IDbPerson[2];
            // A parent already in the pair is not added twice.
            if (pair.Any(p => p?.ID == parent.ID))
                return;
            // WifeMother goes in the mother slot, HusbandFather in the father slot, and a plain
            // Parent by sex; a second parent for the same slot replaces the first.
            bool mother = role == Role.WifeMother || (role != Role.HusbandFather && IsFemale(parent));
            pair[mother ? 1 : 0] = parent;
        }

        /// <summary>
        /// A child given both parents by this download leaves the one-parent couple it stood in.
        /// </summary>
        private void RemoveChildrenFromNullRelationships()
        {
            // Removing and saving each membership detaches the child from the one-parent couple.
            foreach (var childRel in _childrenToRemoveFromNullRelationships)
            {
                var single = childRel.Relationship;
                single.Remove(childRel);
                FtmDatabase.DbRelationshipManager.SaveObject(single);
            }
            // Cleared so a later call does not act on them again.
            _childrenToRemoveFromNullRelationships.Clear();
        }

        /// <summary>
        /// The relationships the download marks deleted: the couple of the two, or the child's tie
        /// to the parent's couples.
        /// </summary>
        private void DeleteRelationships()
        {
            // Each queued pair is tried first as a couple; removing it ends the work for that
            // pair.
            foreach (var pair in _relationshipsToDelete)
            {
                // When the two form a couple, the couple is removed and any child ties are left
                // alone.
                var couple = FtmDatabase.DbRelationshipManager.GetPeopleRelationship(pair.Item1, pair.Item2);
                if (couple != null)
                {
                    FtmDatabase.DbRelationshipManager.RemoveObject(couple);
                    continue;
                }
                // Otherwise each person is tried as the child of the other, in both directions.
                foreach (var ids in new[] { pair, Tuple.Create(pair.Item2, pair.Item1) })
                {
                    var child = FtmDatabase.DbPersonManager.Get(ids.Item1);
                    // The memberships are copied with ToList before removal, so the collection is
                    // not changed while it is enumerated.
                    foreach (var childRel in child.ChildRelationships.Where(c => c.Relationship != null && (c.Relationship.Person1ID == ids.Item2 || c.Relationship.Person2ID == ids.Item2)).ToList())
                        child.Remove(childRel);
                }
            }
            _relationshipsToDelete.Clear();
        }

        /// <summary>
        /// A person whose preferred photo this download set is sent back up with it.
        /// </summary>
        private void SendUpPreferredPhoto(IDbPerson dbPerson, string imageId, int mediaFileId)
        {
            // Only in an incremental sync, and only until ImportSyncData has drained the queue.
            if (!_isIncrementalSync || _peopleReferencedForUpload == null)
                return;
            string key = dbPerson.ID.ToString();
            // A later photo for the same person replaces the earlier image id.
            _preferredPhotosToSend[key] = imageId;
            if (!_peopleReferencedForUpload.Contains(key))
                _peopleReferencedForUpload.Add(key);
        }

        /// <summary>
        /// Adds a Modify entry with the local id, its stored online id and the recorded image id,
        /// which is null when none was recorded.
        /// </summary>
        private void AddPersonToUpload(string key)
        {
            string imageId;
            _preferredPhotosToSend.TryGetValue(key, out imageId);
            _projectToUpload.People.Add(new FTM.Sync.Data.Person
            {
                Id = key,
                AmtId = _syncManager.GetPersonAmtId(key),
                ImageId = imageId,
                Operation = OperationType.Modify
            });
        }

        /// <summary>
        /// The person's couple facts (marriage ...), on the couple with the fact's spouse, once for both spouses;
        /// in a sync, one left unchanged (None) is not written.
        /// </summary>
        private void ProcessUnionFacts(FTM.Sync.Data.Person amtPerson)
        {
            // The person is looked up once; each fact still needs its spouse to be found before
            // anything is written.
            var person = GetFtmPerson(amtPerson);
            // Deletes are always handled; in a sync, facts left unchanged (None) are skipped.
            foreach (var fact in amtPerson.Facts.Where(f => f.IsUnion && !(_isIncrementalSync && f.Operation == OperationType.None)))
            {
                var spouse = FindFtmPerson(fact.Spouse);
                if (person == null || spouse == null)
                    continue;
                var couple = FtmDatabase.DbRelationshipManager.GetPeopleRelationship(person.ID, spouse.ID);
                int factId;
                // A couple's event comes down on each spouse, each copy with an online id of its own:
                // both copies are the one fact of the couple.
                string key = string.Join("|", Math.Min(person.ID, spouse.ID), Math.Max(person.ID, spouse.ID), fact.Type, fact.Date?.Value, fact.Place?.Value, fact.Value);
                // A delete removes the couple's fact once by its local id; the other spouse's copy
                // finds the id in _deletedUnionFacts and does nothing.
                if (fact.Operation == OperationType.Delete)
                {
                    // A non-numeric Id or a missing couple skips the delete.
                    if (couple != null && int.TryParse(fact.Id, out factId) && !_deletedUnionFacts.Contains(factId))
                    {
                        var dbFact = couple.Facts.FirstOrDefault(f => f.ID == factId);
                        if (dbFact != null)
                            FtmDatabase.DbFactManager.RemoveObject(dbFact);
                        _deletedUnionFacts.Add(factId);
                    }
                    continue;
                }
                // For example, spouses 7 and 3 with type Marriage, date 1900, place Town and no
                // value give "3|7|Marriage|1900|Town|"; the second spouse's copy takes the first
                // copy's fact id.
                if (key != null && _RelationshipFactByHash.TryGetValue(key, out factId))
                {
                    fact.Id = factId.ToString();
                    continue;
                }
                // The couple is made when needed, with a female person as the wife.
                if (couple == null)
                    couple = IsFemale(person) ? FindOrCreateCouple(spouse, person) : FindOrCreateCouple(person, spouse);
                // A fact is matched by local id among the couple's facts; otherwise a new fact of
                // its type is created.
                IDbFact unionFact = int.TryParse(fact.Id, out factId) ? couple.Facts.FirstOrDefault(f => f.ID == factId) : null;
                if (unionFact == null)
                    unionFact = couple.CreateFact(0, GetFactType(fact).ID);
                FillFact(unionFact, fact);
                unionFact.Save();
                fact.Id = unionFact.ID.ToString();
                if (key != null)
                    _RelationshipFactByHash[key] = unionFact.ID;
            }
        }

        /// <summary>
        /// The person's web links the download marks deleted are removed (a download link names no address).
        /// </summary>
        private void ProcessWeblinks(IDbPerson person, FTM.Sync.Data.Person amtPerson)
        {
            // Only deletes are applied, matched by local id among the person's links.
            foreach (var link in amtPerson.Weblinks.Where(w => w.Operation == OperationType.Delete))
            {
                int linkId;
                var dbLink = int.TryParse(link.Id, out linkId) ? person.WebLinks.FirstOrDefault(w => w.ID == linkId) : null;
                if (dbLink != null)
                    person.Remove(dbLink);
            }
        }

        /// <summary>
        /// The person's citations: each of its source, page and text, linked to the facts its
        /// references name (to the preferred name when it names none); a record citation is kept
        /// for its image.
        /// </summary>
        private void ProcessCitations(IDbPerson person, FTM.Sync.Data.Person amtPerson)
        {
            // Each citation is updated, created, reused from another person, or removed; it is
            // then linked to the facts it cites.
            foreach (var cit in amtPerson.Citations)
            {
                int citId;
                // The citation is found by local id when that id exists in the database.
                IDbSource dbSource = int.TryParse(cit.Id, out citId) && FtmDatabase.DbCitationManager.ContainsObject(citId) ? FtmDatabase.DbCitationManager.Get(citId) : null;
                // Only an explicit Delete removes the citation; one deleted locally is skipped.
                if (cit.Operation == OperationType.Delete || WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedPersonCitationHash(cit.AmtId)))
                {
                    if (dbSource != null && cit.Operation == OperationType.Delete)
                        FtmDatabase.DbCitationManager.RemoveObject(dbSource);
                    continue;
                }
                // Another person's copy with the same online id is reused, so a shared citation
                // exists once.
                if (dbSource == null && !string.IsNullOrEmpty(cit.AmtId) && _sharedCitationLookup.TryGetValue(cit.AmtId, out citId))
                    dbSource = FtmDatabase.DbCitationManager.Get(citId);
                if (dbSource == null)
                {
                    dbSource = FtmDatabase.DbCitationManager.CreateSource();
                    int masterId;
                    // The master source is found by its online id, else by parsing SourceId as a
                    // local id; with neither, the citation has no source.
                    string sourceKey = cit.SourceAmtId ?? cit.SourceId;
                    if (sourceKey != null && (_masterSourceLookup.TryGetValue(sourceKey, out masterId) || int.TryParse(cit.SourceId, out masterId)))
                        dbSource.MasterSourceID = masterId;
                    // Only a read-only citation naming both a database and a record is queued for
                    // an image lookup.
                    if (cit.ReadOnly && !string.IsNullOrEmpty(cit.DatabaseId) && !string.IsNullOrEmpty(cit.RecordId) && _mediaFileDownloadList != null)
                        _mediaFileDownloadList[dbSource] = cit;
                }
                dbSource.PageNumber = cit.Page;
                dbSource.Comment = cit.Text;
                FtmDatabase.DbCitationManager.SaveObject(dbSource);
                cit.Id = dbSource.ID.ToString();
                // The ClientId pairs the citation with this person, so a shared citation gets a
                // different ClientId per person.
                cit.ClientId = FTM.Sync.Shared.SyncTransforms.Default.GetCitationCompositeId(dbSource.ID, person.ID);
                // Recorded here so later people with the same online citation reuse it.
                if (!string.IsNullOrEmpty(cit.AmtId))
                    _sharedCitationLookup[cit.AmtId] = dbSource.ID;
                if (cit.RtfNote != null)
                    ProcessNote(cit.RtfNote, NoteOwnerType.Citation, dbSource.Notes, dbSource);

                // References resolve through this person's fact map, else by parsing the reference
                // as a local id; facts not on this person are ignored.
                var facts = new List<IDbFact>();
                foreach (var reference in cit.References.Where(r => r.Operation != OperationType.Delete && r.FactId != null))
                {
                    int factId;
                    if (_currentPersonFactLookup.TryGetValue(reference.FactId, out factId) || int.TryParse(reference.FactId, out factId))
                    {
                        var fact = person.Facts.FirstOrDefault(f => f.ID == factId);
                        if (fact != null)
                            facts.Add(fact);
                    }
                }
                // A citation citing no fact of this person is attached to the preferred name.
                if (facts.Count == 0)
                {
                    var name = person.PreferredFacts.FirstOrDefault(f => f.FactTypeId == (int)FactTypeID.Name);
                    if (name != null)
                        facts.Add(name);
                }
                // Every fact found gets the citation as a source.
                foreach (var fact in facts)
                    fact.AddSource(dbSource);
            }
        }

        /// <summary>
        /// Places a changed or deleted fact left are deleted when no fact names them any more.
        /// </summary>
        private void DeleteUnreferencedPlaces()
        {
            // Each queued id is checked once; ids no longer in the database are skipped.
            foreach (var placeId in _placesToDelete.Distinct())
            {
                if (!FtmDatabase.DbPlaceManager.ContainsObject(placeId))
                    continue;
                var place = FtmDatabase.DbPlaceManager.Get(placeId);
                // A place is removed only when no fact refers to it any more.
                if (place.ReferenceCount == 0)
                    FtmDatabase.DbPlaceManager.RemoveObject(place);
            }
            _placesToDelete.Clear();
        }

        #endregion // Mapping methods

        #region Helper Functions

        /// <summary>
        /// True only when the child's first relationship whose Target equals the parent's local id
        /// has the given role; false for a null child or one with no relationships.
        /// </summary>
        private bool IsPersonARelationshipRole(IDbPerson dbParent, FTM.Sync.Data.Person child, Sync.Data.Role role)
        {
            bool isPersonARelationshipRole = false;
            if (child != null && child.Relationships != null && child.Relationships.Count > 0)
            {
                // Compares Target with the parent's local id as text, so a target given as an
                // online id does not match.
                var rel = child.Relationships.FirstOrDefault(r => r.Target == dbParent.ID.ToString());
                if (rel != null && rel.Role == role)
                {
                    isPersonARelationshipRole = true;
                }
            }
            return isPersonARelationshipRole;
        }


        #endregion // Helper Functions 
        #endregion // Import methods
        #endregion
        #endregion // Methods
    }
}
