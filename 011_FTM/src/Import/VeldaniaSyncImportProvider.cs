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
        private Services.ILocatorService _locatorService;

        #region Fields
        private string _treeName;
        private FTM.Sync.Data.Project _project;
        private FTM.Sync.Data.ExtraData _extraData;
        private FTM.Sync.Data.Project _projectToUpload;
        private List<string> _peopleReferencedForUpload = new List<string>();

        private SyncManager _syncManager;
        private FtmSyncState _syncState;
        private DateTime _lastSyncTime;
        private DateTime _currentSyncStart;
        internal DateTime _timeStarted = DateTime.UtcNow;
        private bool _isIncrementalSync;
        private bool _reverseMappingNeeded;
        private string _ftmFile;
        private int _recordsProcesed;
        private NameAuthority _nameAuth;
        private DateAuthority _dateAuth;
        private DateParseError _dateError;
        internal Dictionary<string, PersonID> _indAmtToFtmLookup;
        internal Dictionary<string, Guid> _indAmtToFtmGuid;
        internal Dictionary<string, int> _objAmtToFtmLookup;
        internal Dictionary<string, int> _masterSourceLookup;
        internal Dictionary<string, int> _mrgLookup;
        internal Dictionary<string, int> _currentPersonFactLookup;
        internal List<string> _currentPersonUnionFactClientId;
        internal Dictionary<string, int> _currentPersonCiteLookup;
        /*To keep track of the current person citation replicated references
         * As this citations replicates to the persons pointed list, 
         * Then at the end we have to delete OrphanCitations
         * Key is current citation ID and value is target person ID
         */
        private List<KeyValuePair<int, int>> _currentPersonReplicatedCitations;
        internal Dictionary<string, int> _sharedCitationLookup;
        private Dictionary<string, MediaDownloadInfo> _mediaToDownload;
        private Dictionary<string, TaldaTor.Shared.Data.Person> _hints;
        private List<string> _deletedFtmList;
        private Dictionary<IDbSource, Sync.Data.Citation> _mediaFileDownloadList;
        private Dictionary<int, string> _currentPersonHasFactTypeFact;
        private bool _CustomFactTypeQueried;
        private string _lastXmlRelationshipHash;
        private List<int> _placesToDelete = new List<int>();
        private List<long> _createdPersons = new List<long>();
        private List<IDbChildRelationship> _childrenToRemoveFromNullRelationships = new List<IDbChildRelationship>();
        private List<long> _deletedUnionFacts = new List<long>();
        private Dictionary<string, int> _RelationshipFactByHash = new Dictionary<string, int>(); // (AmtRelationshipHash, Fact.ID)

        private Dictionary<Sync.Data.FactTokenName, IDbFactType> _FactTypeLookup = new Dictionary<FactTokenName, IDbFactType>(250);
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

        public Dictionary<string, MediaDownloadInfo> MediaToDownload
        {
            get
            {
                // An empty queue is reported as null, the same as one that was never created.
                if (_mediaToDownload != null && _mediaToDownload.Count > 0)
                {
                    return _mediaToDownload;
                }
                return null;
            }
        }

        public List<TaldaTor.Shared.Data.Person> Hints
        {
            get
            {
                if (_hints != null)
                {
                    // Returns a copy, so callers cannot change the internal hint set.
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
        public VeldaniaSyncImportProvider(SyncManager syncManager, Guid projectId, global::Sync.BRATAVO.JSON.API3DownloadTreeResponse downloadTreeRespons, string ftmFile, ITreesDataReader dataReader, Services.ILocatorService locatorService = null) 
        {
            _locatorService = locatorService;
            _ftmFile = ftmFile;
            _treeName = System.IO.Path.GetFileNameWithoutExtension(ftmFile);

            IProvideData provider = Sync.Shared.API3.ProvideDataCreator.Create(downloadTreeRespons);
            var project = dataReader.ReadProject(provider, true);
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
                long amtProjectId = 0;
                // A non-numeric AmtId skips the link to the local project ID without raising an
                // error.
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

            Init(project, syncManager, false);


        }


        public VeldaniaSyncImportProvider(Sync.Data.Project project, Sync.Data.Project projectToUpload, SyncManager syncManager, bool isIncremental, Services.ILocatorService locatorService, bool reverseMappingIsNeeded = true)
        {
            _locatorService = locatorService;
            _treeName = syncManager.GetCurrentState().TreeName;
            _reverseMappingNeeded = reverseMappingIsNeeded;
            _projectToUpload = projectToUpload;
            Init(project, syncManager, isIncremental);
        }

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
                // With no saved state, the epoch is used, so every object counts as new since the
                // last sync.
                _lastSyncTime = (_syncState != null) ? DateTime.SpecifyKind(_syncState.LastSync, DateTimeKind.Utc) : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            }
            else
            {
                // A first load records instrumentation details; an incremental sync instead reads
                // the previous sync time.
                DoInstrumentDetails();
            }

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
            throw new Exception();
        }

        public void LogError(int lineNum, GedcomErrCode errCode, params Object[] args)
        {
            string errStr = String.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString()) + GedcomStrings.FormatErrorString(errCode, args);

            WriteLogError(errStr);
        }
        #endregion


        private void WriteLogError(string errStr)
        {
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
            LogError(lineNum, errCode, null);
        }
        #endregion


        private bool IsObjectNewSinceLastSync(DateTime objectDate)
        {
            if (objectDate.Ticks > _lastSyncTime.Ticks)
                return true;
            return false;
        }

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
                // An incremental sync pins the clock to the start time, so objects written in this
                // run carry exactly that value. Only equality identifies them, because an earlier
                // object can never hold it. A first load uses the real clock, so anything at or
                // after the start counts.
                if (objectDate.Ticks == _currentSyncStart.Ticks)
                    return true;
                return false;
            }
        }

        protected override bool InitializeImport()
        {
            NotifyImportInitialized(GetImportPreviewInfo());

            return true;
        }

        public override ImportPreviewInfo GetImportPreviewInfo()
        {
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
            // Only an incremental sync honours the local deletion list; a first load ignores it.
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
            bool ret = false;
            try
            {
                //drop the index
                try
                {
                    _syncManager?.DisablePerformanceOfGetFacts();
                    _syncManager?.DisablePerformanceOfGetRelationships();
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "Can't Drop Sync Index (VeldaniaSyncImport)");
                }

                //programmatically set the current time to avoid day transition problems
                DateTime dtTDDate = new DateTime(1970, 1, 1);
                // When there is no sync state or no previous sync, the epoch value is used
                // unchanged. Otherwise one second is taken off the last sync time, so objects
                // stamped during this run compare as strictly later than the previous sync.
                DateTime dtUpdateDate = _syncManager?.GetCurrentState()?.LastSync ?? dtTDDate;
                if (dtUpdateDate != dtTDDate)
                {
                    dtUpdateDate = dtUpdateDate.AddSeconds(-1);
                }
                // Every timestamp written during this run, including delete dates, is pinned to
                // the adjusted last-sync time. The finally block must reset both overrides, or
                // later work would keep the fixed clock.
                DateTimeProvider.Instance.SetCustomCurrentDateTime(dtUpdateDate);
                FtmDatabase.DbDeletedManager.SetCustomDefaultDateTimeForDeleteDate(dtUpdateDate);

                using (var syncTrans = FtmDatabase.BeginTransaction())
                {


                    _ftmDatabase.Syncing = _isIncrementalSync;
                    _ftmDatabase.Importing = !_isIncrementalSync;
                    //Import Veldania data
                    ret = ImportSyncData(dtUpdateDate);
                    // The commit happens only when ImportSyncData reports success. On false or on
                    // an exception, disposing the transaction without a commit discards every
                    // change made by the import.
                    if (ret)
                        syncTrans.Commit();
                }
            }
            catch (Exception ex)
            {
                ret = false;
                _syncManager.Error = ex;
                // A failure while cancelling still leaves ret false and records the error. It
                // skips the critical-error message and falls through to NotifyImportCompleted. Any
                // other failure returns early, before the completion notice.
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

                // Only Syncing is cleared here; Importing keeps whatever value the run set.
                _ftmDatabase.Syncing = false;
                Cleanup(ret);
            }
            NotifyImportCompleted(GetImportSummaryInfo());

            return ret;
        }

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

        private bool ImportSyncData(DateTime updateDate)
        {
            bool ret = true;

            _currentSyncStart = DateTime.UtcNow;
            if (_isIncrementalSync)
            {
                // An incremental sync uses the pinned update time instead of the wall clock. This
                // keeps it equal to the stamps written in this run, which
                // IsObjectNewSinceThisSyncStarted relies on.
                _currentSyncStart = updateDate;
            }

            if (IsLogOpen)
            {
                WriteLog(ImportStrings.ImportTitle);
                WriteLog();
                WriteLog(string.Format(ImportStrings.ImportSummaryFile, (!string.IsNullOrEmpty(_treeName) ? _treeName : _syncManager.GetCurrentState().TreeName)));
            }
            _indAmtToFtmLookup = new Dictionary<string, PersonID>(_project.People.Count);
            _indAmtToFtmGuid = new Dictionary<string, Guid>(_project.People.Count + _project.Hints.Count);
            _mrgLookup = new Dictionary<string, int>(_project.People.Count);
            _objAmtToFtmLookup = new Dictionary<string, int>(_project.Artifacts.Count);
            _masterSourceLookup = new Dictionary<string, int>(_project.Sources.Count);
            _sharedCitationLookup = new Dictionary<string, int>();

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
            ProcessMedia();
            ProcessRepoAndSources();

            {
                NotifyProcessingStepChanged(string.Format(GlobalStrings.ProcessPeopleNoFormatting), numRecordsToProcess);

                for (int recordId = 0; recordId < numRecordsToProcess; recordId++)
                {
                    amtPerson = _project.People[recordId];
                    id = -1;

                    // A person deleted locally since the last sync is marked DELETE and skipped.
                    // The second pass checks the same mark, so the person gets no facts, citations
                    // or media.
                    if (WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedPersonHash(amtPerson.AmtId)))
                    {
                        amtPerson.Operation = OperationType.Delete;
                    }
                    else
                    {
                        // On a first load id stays -1, so ProcessPersonAndIndFacts creates a new
                        // record. An incremental sync passes the mapped local ID. If that ID does
                        // not parse, id becomes 0.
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

                    // Progress text is sent every updateCountLimit people, and always for the last
                    // one. For example, with a limit of 100 and 250 people, updates appear at 100,
                    // 200 and 250.
                    if ((recordId + 1) % updateCountLimit == 0 || (recordId + 1) == numRecordsToProcess)
                    {
                        NotifyProcessingTextChanged(string.Format(GlobalStrings.ProcessPeopleFormatting, (recordId + 1), numRecordsToProcess));
                    }
                }

                NotifyProcessingTextChanged(GlobalStrings.ProcessingDataFromFenbera);

                // The home person is set only on a first load, or when there are no local people
                // queued for upload. This avoids overriding a local home-person choice that is
                // still pending upload.
                if (!_isIncrementalSync || _projectToUpload == null || _projectToUpload.People == null || _projectToUpload.People.Count == 0)
                {
                    if (!string.IsNullOrEmpty(_project.RootPerson))
                    {
                        PersonID fromFtmPID;
                        if (_indAmtToFtmLookup.TryGetValue(_project.RootPerson, out fromFtmPID))
                        {
                            HomePersonId = (int)fromFtmPID;
                        }
                        else
                        {
                            // When the root is not among the people imported in this run, the
                            // existing mapping is used. Only a positive local ID is accepted.
                            int pid;
                            if (int.TryParse(_syncManager.GetPersonFtmIdString(_project.RootPerson), out pid) && pid > 0)
                                HomePersonId = pid;
                        }
                    }
                }


                // Relationships are processed after the people loop, because both ends must
                // already have local IDs in _indAmtToFtmLookup.
                ProcessRelationships();

                if (_isIncrementalSync)
                {
                    RemoveChildrenFromNullRelationships();
                    DeleteRelationships();
                }

                // People referenced during processing are added to the upload project unless they
                // are already in it. The list is then set to null, so this block can run only once
                // per provider.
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


                _mediaFileDownloadList = new Dictionary<IDbSource, FTM.Sync.Data.Citation>();
                {
                    NotifyProcessingStepChanged(string.Format(GlobalStrings.ProcessRelatedInfoNoFormatting), numRecordsToProcess);
                    for (int recordId = 0; recordId < numRecordsToProcess; recordId++)
                    {
                        amtPerson = _project.People[recordId];
                        if (amtPerson.Operation != OperationType.Delete && !WasDeletedOnFtm(FTM.Export.VeldaniaSyncExportProvider.GetDeletedPersonHash(amtPerson.AmtId)))
                        {
                            IDbPerson person = GetFtmPerson(amtPerson);
                            if (person != null)
                            {
                                ProcessUnionFacts(amtPerson);

                                // This lookup is rebuilt for each person before the fact-dependent
                                // steps below. It holds only non-deleted facts whose local Id
                                // parses as an integer.
                                _currentPersonFactLookup = new Dictionary<string, int>(amtPerson.Facts.Count);
                                foreach (var fact in amtPerson.Facts)
                                {
                                    if (!string.IsNullOrEmpty(fact.AmtId))
                                    {
                                        int factId;
                                        // A duplicate fact AmtId on one person would make Add
                                        // throw and abort the whole import.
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

                                ProcessWeblinks(person, amtPerson);
                                ProcessCitations(person, amtPerson);
                                ProcessMediaReferences(person, amtPerson);
                                ProcessReplicatedCitations(person, amtPerson);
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

                // Unreferenced places are deleted only after every person's facts and citations
                // are processed, so no place still in use is removed.
                DeleteUnreferencedPlaces();

                ProcessHints();

                if (FTM.Shared.Settings.Default.SyncCanDownloadVeldaniaCitationMedia && FTM.Shared.Settings.Default.SyncDownloadVeldaniaCitationMedia)
                {
                    ProcessCitationImageUrls();
                }

                // NOTE: we don't want to push any updates until all processing is complete, otherwise we might get contention issues with queued messages
                if (!_isIncrementalSync && !_isCancelling)
                {
                    _syncManager.ClearMappings();
                    _syncManager.ImportMappingsBulk(_project);
                }

                if (_mediaToDownload != null && _mediaToDownload.Count > 0 &&
                    !System.IO.Directory.Exists(FtmDatabase.MediaDirectory))
                {
                    System.IO.Directory.CreateDirectory(FtmDatabase.MediaDirectory);
                }

                // At least 1 is reported, even for an empty tree.
                _numInds = numRecordsToProcess > 0 ? numRecordsToProcess : 1;
            }

            return ret;
        }

        private void ProcessHints()
        {
            // When there are no hints, _hints stays null and the Hints property returns null.
            if (_project.Hints == null || _project.Hints.Count == 0)
                return;

            _hints = new Dictionary<string, TaldaTor.Shared.Data.Person>(_project.Hints.Count);
            foreach (var hint in _project.Hints)
            {
                if (!string.IsNullOrEmpty(hint.AmtId) && !_hints.ContainsKey(hint.AmtId))
                {
                    PersonID pid;
                    // If the hint's person was not imported in this run, the stored mapping is
                    // used. If neither source gives an ID, pid keeps its default and the hint is
                    // skipped by the positive check below.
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
                        if (!_indAmtToFtmGuid.TryGetValue(hint.AmtId, out g))
                        {
                            var p = _ftmDatabase.DbPersonManager.Get((int)pid);
                            // A hint whose mapped person no longer exists in the database is
                            // skipped.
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

        private void ProcessCitationImageUrls()
        {
            var urlLookup = new Dictionary<string, IDbMediaFile>(); //key = absolute url to media item
            // Progress text is shown only above CitationMediaCountToShowProgress items, but
            // record-count notifications are sent for every item.
            bool showProgress = _mediaFileDownloadList.Count > VeldaniaSyncImportProvider.CitationMediaCountToShowProgress;
            int updateCountLimit = GetNotificationLimitForCitationMediaCount(_mediaFileDownloadList.Count);
            if (0 < _mediaFileDownloadList.Count)
            {
                NotifyProcessingStepChanged(GlobalStrings.AnalyzingCitationMedia, _mediaFileDownloadList.Count);
                var sources = _mediaFileDownloadList.Keys.ToArray();

                var po = new ParallelOptions();
                // At most 10 image-ID requests run at once. The shared state below is touched only
                // through Interlocked or under the urlLookup lock.
                po.MaxDegreeOfParallelism = 10;
                var cancTokenSrc = new CancellationTokenSource();
                po.CancellationToken = cancTokenSrc.Token;

                int currentIndex = 0;
                int analyzedCitationMedia = 0;
                Parallel.ForEach(_mediaFileDownloadList, po, (dbSourceKVP) =>
                {
                    // Cancellation is checked before each item and before each image. Cancelling
                    // the token stops new items from starting; items already running finish their
                    // current step.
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
                    var requestId = $"{cit.RecordId}:{cit.DatabaseId}";
                    // A failed or empty image-ID lookup is swallowed, and the citation simply gets
                    // no media.
                    try
                    {
                        var catReq = new GetImageIdProvider();
                        catReq.AddGid(requestId);
                        var requestBody = catReq.SendRequest();
                        GetImageIdResponse resObj = null;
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
                                // The lock covers database writes as well as the lookup, so each
                                // URL creates exactly one media file. Later citations pointing to
                                // the same image reuse that record.
                                lock (urlLookup)
                                {
                                    if (!urlLookup.Keys.Contains(url))
                                    {
                                        var masterSource = FtmDatabase.DbMasterSourceManager.Get(dbSource.MasterSourceID);
                                        // The name comes from the master source title when one
                                        // exists. Otherwise it falls back to imgUrlDomain, then to
                                        // the image ID, then to "Unknown".
                                        var mediaName = masterSource == null ? string.IsNullOrEmpty(imgUrlDomain) ? string.IsNullOrEmpty(imageId) ? "Unknown" : imageId : imgUrlDomain : masterSource.Title;
                                        var ep = new Services.Endpoint(url, "GET", string.Empty, null, null);
                                        var dbMedia = FtmDatabase.DbMediaFileManager.CreateMediaFile();
                                        dbMedia.PID = dbSource.PID;
                                        dbMedia.Caption = masterSource == null ? "" : masterSource.Title;
                                        dbMedia.Description = cit.Page;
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
                    Interlocked.Increment(ref analyzedCitationMedia);
                    if (showProgress)
                    {
                        // analyzedCitationMedia is read after the increment without
                        // synchronisation. Under parallel execution the reported count can be out
                        // of order.
                        if (analyzedCitationMedia % updateCountLimit == 0 || analyzedCitationMedia == _mediaFileDownloadList.Count - 1)
                        {
                            NotifyProcessingTextChanged(string.Format(GlobalStrings.AnalyzeCitationMediaFormatting, analyzedCitationMedia, _mediaFileDownloadList.Count));
                        }
                    }
                    NotifyRecordsProcessed(analyzedCitationMedia);
                });





            }
        }

        #region Helper Functions

        private bool IsPersonARelationshipRole(IDbPerson dbParent, FTM.Sync.Data.Person child, Sync.Data.Role role)
        {
            bool isPersonARelationshipRole = false;
            if (child != null && child.Relationships != null && child.Relationships.Count > 0)
            {
                // Only the first relationship targeting the parent is compared. A second
                // relationship to the same parent with the requested role is not considered.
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
