/*
 * Downloads one online tree through the API3 service into an API3DownloadTreeResponse: every
 * listed person with its note, the citations their evidence pointers name, the sources and
 * repositories behind those, the root person Gid and the tree's media records. SendRequest runs
 * these stages in that order and skips each remaining one once HasErrors or the cancel flag is
 * set, then returns whatever it gathered. The person, citation and media stages hand batches from
 * a ConcurrentQueue to several Tasks. A worker that hits a 429 puts its batch back and rethrows,
 * and the stage lowers the shared task cap with DecreaseTaskCounts and launches again. Links to
 * citations, sources and repositories that were named but never arrived stay in the concurrent
 * link dictionaries and are copied into the dictionaries behind the Failed*Links properties. While
 * the throttle manager reports throttling, stages ask WasOnlineTreeModificationDateChanged and
 * abort when it or Cancel says so.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using WebServiceProxies.SyncService;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.API3.Authorization;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using FTM.Shared;
using FTM.Shared.Helpers;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Each instance is bound to one tree id and keeps the flags, link dictionaries, task cap and
    /// response pool that SendRequest and the Fetch methods share while a download runs.
    /// </summary>
    public class DownloadFullTreeServiceProvider
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="treeID"></param>
        public DownloadFullTreeServiceProvider(long treeID)
        {
            // The numeric id feeds TreeIODownloadCountServiceProvider. The Gid form is the base
            // for the member-tree Gid, for the media set key of the tree itself and for the
            // illegal-id values set in SendRequest.
            _treeIDLong = treeID;
            _treeID = GidHelper.GenerateTreeGID(treeID);
            // Both flags start false here and SendRequest does not reset them at its start, so a
            // caller reads them after SendRequest returns to judge the returned tree.
            HasErrors = false;
            HasPartialErrors = false;
        }

        /// <summary>
        /// A fatal error had been occurred
        /// </summary>
        public Boolean HasErrors { get; private set; }

        /// <summary>
        /// HasPartialErrors - Some non fatal data were lost
        /// </summary>
        public Boolean HasPartialErrors { get; private set; }

        /// <summary>
        /// The exception that has been caught during the download
        /// </summary>
        public System.Exception DownloadException { get; private set; }

        /// <summary>
        /// Gets the failed citations links from the tree.
        /// </summary>
        /// <value>The failed citations links.</value>
        public Dictionary<Gid, List<Gid>> FailedCitationsLinks { get { return _citationToPersonDictionaryFinal; } }

        /// <summary>
        /// Gets the failed sources links from the tree.
        /// </summary>
        /// <value>The failed sources links.</value>
        public Dictionary<Gid, List<Tuple<Gid, Gid>>> FailedSourcesLinks { get { return _sourceToCitationDictionaryFinal; } }

        /// <summary>
        /// Gets the failed repository links from the tree.
        /// </summary>
        /// <value>The failed repository links.</value>
        public Dictionary<Gid, List<Gid>> FailedRepositoryLinks { get { return _repoToSourceDictionaryFinal; } }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            // Only raises the flag. Worker loops and stages test _cancelHandled between requests,
            // so a request already in flight finishes before the download stops. Once set,
            // WasOnlineTreeModificationDateChanged also reports true, which aborts the next
            // throttled check.
            _cancelHandled = true;
        }

        /// <summary>
        /// Event OnWaitingFenberaResponse
        /// </summary>
        public event Action OnWaitingFenberaResponse = () => { };

        /// <summary>
        /// Event OnPersonListDownload
        /// </summary>
        public event Action<(int, int)> OnPersonListDownload = (c) => { };

        /// <summary>
        /// Event OnPersonsDonwload
        /// </summary>
        public event Action<int> OnPersonsDonwload = (c) => { };

        /// <summary>
        /// Event OnCitationsDownload
        /// </summary>
        public event Action<int> OnCitationsDownload = (c) => { };

        /// <summary>
        /// Event OnSourcesDownload
        /// </summary>
        public event Action<int> OnSourcesDownload = (c) => { };

        /// <summary>
        /// Event OnRepositoriesDownload
        /// </summary>
        public event Action<int> OnRepositoriesDownload = (c) => { };

        /// <summary>
        /// Event OnMediaDownload
        /// </summary>
        public event Action<int> OnMediaDownload = (c) => { };
        /// <summary>
        /// Event OnRootPersonDownload
        /// </summary>
        public event Action OnRootPersonDownload = () => { };

        /// <summary>
        /// Event OnChangeMaxStepsCount
        /// </summary>
        public event Action<int> OnChangeMaxStepsCount = (c) => { };


        /// <summary>
        /// Set by Cancel, which the stages also call themselves on fatal failures, and read by
        /// every worker loop and stage gate.
        /// </summary>
        private bool _cancelHandled;
        /// <summary>
        /// The full tree identifier
        /// </summary>
        private Gid _treeID;
        /// <summary>
        /// Page size for the person id listing. SendRequest sets it to MaxCount (50), and a page
        /// shorter than it marks the end of the listing.
        /// </summary>
        private int _rowCount;
        private long _treeIDLong;
        /// <summary>
        /// Worker caps that DecreaseTaskCounts steps through: 10, then 5, then 2 as the floor.
        /// MAX_TASK_COUNT is also the divisor that sizes the person listing stage.
        /// </summary>
        private const int MAX_TASK_COUNT = 10;
        private const int MEDIUM_TASKS_COUNT = 5;
        private const int MIN_TASKS_COUNT = 2;
        /// <summary>
        /// Current cap on parallel workers for every multi-task stage. SendRequest resets it to
        /// MAX_TASK_COUNT, and each 429 lowers it for the rest of that download.
        /// </summary>
        private int _max_tasks_count;
        /// <summary>
        /// Rows per listing page and size of every id batch sent in one request for citations,
        /// media, sources and repositories.
        /// </summary>
        private const int MaxCount = 50;
        private const int MaxRetryCount = 1;
        /// <summary>
        /// The citation to person dictionary
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Gid>> _citationToPersonDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Gid>>();

        /// <summary>
        /// The citation to person dictionary final
        /// </summary>
        private readonly Dictionary<Gid, List<Gid>> _citationToPersonDictionaryFinal = new Dictionary<Gid, List<Gid>>();

        /// <summary>
        /// The source to notes dictionary
        /// </summary>
        private readonly Dictionary<Gid, string> _sourceNotesDictionary = new Dictionary<Gid, string>();
        /// <summary>
        /// The source to citation dictionary
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Tuple<Gid, Gid>>> _sourceToCitationDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Tuple<Gid, Gid>>>();

        /// <summary>
        /// The source to citation dictionary final
        /// </summary>
        private readonly Dictionary<Gid, List<Tuple<Gid, Gid>>> _sourceToCitationDictionaryFinal = new Dictionary<Gid, List<Tuple<Gid, Gid>>>();

        /// <summary>
        /// The repo to source dictionary
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Gid>> _repoToSourceDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Gid>>();

        /// <summary>
        /// The repo to source dictionary final
        /// </summary>
        private readonly Dictionary<Gid, List<Gid>> _repoToSourceDictionaryFinal = new Dictionary<Gid, List<Gid>>();

        /// <summary>
        /// Illegal PersonId
        /// </summary>
        private string IllegalPersonID { get; set; }

        /// <summary>
        /// Illegal CitationId
        /// </summary>
        private string IllegalCitationID { get; set; }

        /// <summary>
        /// Illegal SourceId
        /// </summary>
        private string IllegalSourceID { get; set; }

        /// <summary>
        /// Illegal RepositoryId
        /// </summary>
        private string IllegalRepositoryID { get; set; }

        /// <summary>
        /// Handed to every BaseServiceProvider this class creates. InitializeResponseObjectsPool
        /// and ReleaseResponseObjectsPool replace and release it.
        /// </summary>
        private API3ResponseObjectPool _responseObjectsPool;

        /// <summary>
        /// Set from SendRequest's argument and consulted only through
        /// WasOnlineTreeModificationDateChanged.
        /// </summary>
        private Func<bool> _wasOnlineTreeModificationDateChanged;

        /// <summary>
        /// The actual download method based on the API3
        /// </summary>
        /// <returns>API3DownloadTreeResponse.</returns>
        public API3DownloadTreeResponse SendRequest(Func<bool> wasOnlineTreeModificationDateChanged)
        {
            // The functor is required because the stages call WasOnlineTreeModificationDateChanged
            // whenever the throttle manager reports throttling, and that would invoke a null
            // delegate otherwise.
            if (wasOnlineTreeModificationDateChanged == null)
            {
                throw new ArgumentNullException("This functor should be not null");
            }
            _wasOnlineTreeModificationDateChanged = wasOnlineTreeModificationDateChanged;

            // Cap and page size are reset per call, so a cap lowered by 429 responses in an
            // earlier download does not carry over into this one.
            _max_tasks_count = MAX_TASK_COUNT;
            _rowCount = MaxCount;
            // downloadTree collects every result. Worker tasks append to it, to evidenceGidList
            // and to mediaSetList at the same time, so each of these plain collections is only
            // touched inside its own lock object. mediaSetList maps a tree Gid value to the media
            // ids seen for that tree.
            API3DownloadTreeResponse downloadTree = new API3DownloadTreeResponse();
            object downloadTreeLock = new object();
            HashSet<Gid> evidenceGidList = new HashSet<Gid>();
            object evidenceGidListLock = new object();
            Dictionary<string, HashSet<string>> mediaSetList = new Dictionary<string, HashSet<string>>();
            object mediaSetListLock = new object();

            MemberTreeGid treeGid;

            // Member-tree form of the same id, used by the person listing and the root person
            // lookup.
            treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            downloadTree.Version = ATM3Settings.CurrentVersion;
            downloadTree.TotalPersonsCount = 0;
            Int32 totalMediaObjectCount;
            var totalPersonsCount = 0;
            // The totals are best effort. When the count call fails, both counts come back 0,
            // TotalPersonsCount stays 0, the person listing runs with a single task and the media
            // listing sizes its tasks from 0.
            if (GetTotalTreeInfoByPersons(ref totalPersonsCount, out totalMediaObjectCount))
                downloadTree.TotalPersonsCount = totalPersonsCount;

            // Load person info
            ConcurrentDictionary<Gid, Note> personNotes = new ConcurrentDictionary<Gid, Note>();

            #region Initialize illegal tree/person Gid
            // A listed person whose Gid value equals the tree Gid value is skipped by
            // GetPersonsToDownload through this value.
            IllegalPersonID = _treeID.V;
            // The other three illegal ids join a fixed prefix with the tree's group from
            // GidHelper.GetGroup. Evidence, citation-source and source-repository pointers equal
            // to them are cleared instead of followed.
            IllegalCitationID = String.Format(":9000:{0}", GidHelper.GetGroup(_treeID));
            IllegalSourceID = String.Format(":9001:{0}", GidHelper.GetGroup(_treeID));
            IllegalRepositoryID = String.Format(":9002:{0}", GidHelper.GetGroup(_treeID));

            #endregion

            #region DownloadPersonsNoteInfoOneByOne
            // Fallback used when a batched notes request is rejected: each person's note is asked
            // for on its own and the results are gathered into one response. A person whose
            // request is rejected is logged and skipped, so notes can be missing without any flag
            // being set. Any other failure except 429 discards the whole result and sets
            // HasErrors. A 429 propagates so the worker can requeue the batch.
            Func<IList<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsNoteInfoOneByOne = (downList) =>
            {
                // A null list yields null, which the caller turns into HasErrors.
                if (downList == null) return null;
                GetPersonsResponse apiResponse = new GetPersonsResponse();
                apiResponse.Container = new Container();
                apiResponse.Container.Persons = new List<Person>();
                foreach (var person in downList)
                {
                    API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                    getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                    getPersonsRequest.PersonGids.Add(person);
                    // true asks for the Note field alone, in plain format, as set up by
                    // InitializeOptions.
                    InitializeOptions(getPersonsRequest, true);

                    BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                        getPersonsRequest,
                        getPersonsRequest, _responseObjectsPool);
                    GetPersonsResponse partialResponse = null;
                    try
                    {
                        partialResponse = getPersonsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                        Guid errId = Guid.NewGuid();
                        // The same errId prefixes the request and response dumps, so the two log
                        // lines can be matched.
                        if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                        continue;
                    }
                    catch (System.Exception ex)
                    {
                        // A 429 is rethrown untouched so the person worker in SendRequest can put
                        // the batch back on the queue and the stage can relaunch with fewer tasks.
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                        break;
                    }

                    if (partialResponse?.Container?.Persons != null)
                        apiResponse.Container.Persons.AddRange(partialResponse?.Container?.Persons);
                }
                return apiResponse;
            };
            #endregion

            #region DownloadPersonsNoteInfo
            Action<List<MemberTreePersonGid>> downloadPersonsNoteInfo = (downList) =>
            {
                API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                getPersonsRequest.PersonGids.AddRange(downList);

                InitializeOptions(getPersonsRequest, true);

                BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                    getPersonsRequest,
                    getPersonsRequest, _responseObjectsPool);
                GetPersonsResponse apiResponse;
                try
                {
                    apiResponse = getPersonsProvider.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                {
                    SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                    SyncLog.AddLogEntry(errId.ToString() + " Try oneByone...");
                    apiResponse = downloadPersonsNoteInfoOneByOne(downList);
                    HasErrors = apiResponse?.Container?.Persons == null;
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        throw;
                    }
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    apiResponse = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                if (apiResponse?.Container?.Persons != null && !HasErrors)
                {
                    foreach (Person person in apiResponse.Container.Persons)
                    {
                        if (person?.Gid != null)
                        {
                            if (!string.IsNullOrWhiteSpace(person?.Note?.Txt))
                            {
                                personNotes.TryAdd(person.Gid, person.Note);
                            }
                        }
                    }
                }
            };
            #endregion


            #region DownloadPersonsInfoOneByOneWithoutEvidences

            // Downloads one person with every field except Evidence and Note.
            // downloadPersonsInfoOneByOne falls back to it when the full request for that person
            // is refused with one of the listed ServiceException messages. Any failure other than
            // 429 sets HasErrors and DownloadException and returns null.
            Func<MemberTreePersonGid, GetPersonsResponse> downloadPersonsInfoOneByOneWithoutEvidences = (personGid) =>
            {
                API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                getPersonsRequest.PersonGids.Add(personGid);
                // (false, false) sends the full field list without the Evidence field.
                InitializeOptions(getPersonsRequest, false, false);

                BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                    getPersonsRequest,
                    getPersonsRequest, _responseObjectsPool);
                GetPersonsResponse apiResponse = null;
                try
                {
                    apiResponse = getPersonsProvider.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                {
                    SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                    Guid errId = Guid.NewGuid();
                    if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                    SyncLog.AddLogEntry(errId.ToString() + " Fatal failure - stop sync. Can't download person " + personGid.V);
                    apiResponse = null;
                    HasErrors = true;
                    DownloadException = exc;
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        throw;
                    }
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                    apiResponse = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                return apiResponse;
            };

            #endregion

            #region DownloadPersonsInfoOneByOne
            // Fallback used when a batch of full person requests is rejected: each person is
            // requested alone and the successes are concatenated. A rejection with exactly one
            // ServiceException error carrying one of four fixed messages is retried once without
            // evidence; every other rejection marks the download as failed. After that, later
            // persons are still requested but nothing more is added, and the method returns null.
            Func<IList<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsInfoOneByOne = (downList) =>
            {
                if (downList == null) return null;
                GetPersonsResponse apiResponse = new GetPersonsResponse();
                apiResponse.Container = new Container();
                apiResponse.Container.Persons = new List<Person>();
                foreach (var p in downList)
                {
                    API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                    getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                    getPersonsRequest.PersonGids.Add(p);

                    // (false, true) asks for the same full field list, Evidence included, as the
                    // batch request did.
                    InitializeOptions(getPersonsRequest, false, true);
                    BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                        getPersonsRequest,
                        getPersonsRequest, _responseObjectsPool);
                    GetPersonsResponse partialResponse = null;
                    try
                    {
                        partialResponse = getPersonsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                        Guid errId = Guid.NewGuid();
                        if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        // Only a ServiceException-coded rejection is examined further; any other
                        // code is fatal for this person.
                        if (exc?.Response?.ErrorCode == (int)ErrorCodes.ServiceException)
                        {
                            // The test needs a single error entry keyed ServiceException whose
                            // message equals one of the four strings exactly. An extra error or
                            // any other wording falls to the fatal branch.
                            if (exc.Response.Errors?.Count == 1 &&
                                    exc.Response.Errors.ContainsKey("ServiceException") &&
                                    ((exc.Response.Errors["ServiceException"]?.Message?.Equals("Reserved CollectionId (1006) not valid for RecordGID") ?? false)
                                    || (exc.Response.Errors["ServiceException"]?.Message?.Equals("Reserved CollectionId (1093) not valid for RecordGID") ?? false)
                                    || (exc.Response.Errors["ServiceException"]?.Message?.Equals("Reserved CollectionId (1094) not valid for RecordGID") ?? false)
                                    || (exc.Response.Errors["ServiceException"]?.Message?.Equals("Reserved CollectionId (1095) not valid for RecordGID") ?? false)))
                            {
                                SyncLog.AddLogEntry(errId.ToString() + " Start One Person downloading without evidences (API-181 fix)...");
                                // The result of the retry goes through the same merge below; if it
                                // failed, HasErrors is already set and nothing from it is added.
                                partialResponse = downloadPersonsInfoOneByOneWithoutEvidences(p);
                            }
                            else
                            {
                                SyncLog.AddLogEntry(errId.ToString() + " Fatal failure - stop sync. Can't download person " + p.V);
                                // apiResponse is nulled so the method returns null. The loop keeps
                                // going, but the !HasErrors test below keeps anything more from
                                // being added.
                                apiResponse = null;
                                HasErrors = true;
                                DownloadException = exc;
                            }
                        }
                        else
                        {
                            SyncLog.AddLogEntry(errId.ToString() + " Fatal failure - stop sync. Can't download person " + p.V);
                            apiResponse = null;
                            HasErrors = true;
                            DownloadException = exc;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                        // Unlike a rejected response, an unexpected exception ends the loop at
                        // once.
                        break;
                    }

                    if (partialResponse?.Container?.Persons != null && !HasErrors)
                        apiResponse.Container.Persons.AddRange(partialResponse?.Container?.Persons);
                }
                return apiResponse;
            };
            #endregion

            #region DownloadPersonsInfo
            Action<List<MemberTreePersonGid>> downloadPersonsInfo = (downList) =>
            {
                API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                getPersonsRequest.PersonGids.AddRange(downList);

                InitializeOptions(getPersonsRequest, false);
                BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                    getPersonsRequest, getPersonsRequest, _responseObjectsPool);
                GetPersonsResponse apiResponse;
                try
                {
                    apiResponse = getPersonsProvider.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                {
                    SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                    SyncLog.AddLogEntry(errId.ToString() + " Start One By One downloading...");
                    apiResponse = downloadPersonsInfoOneByOne(downList);
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        throw;
                    }
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    apiResponse = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                if (apiResponse?.Container?.Persons != null && !HasErrors)
                {
                    lock (downloadTreeLock)
                    {
                        downloadTree.PersonsCollection.AddRange(apiResponse.Container.Persons);
                    }

                    foreach (Person person in apiResponse.Container.Persons)
                    {
                        if (person.Ep != null)
                        {
                            foreach (EvidencePointer evidence in person.Ep)
                            {
                                Gid evidenceGid = null;
                                if (evidence.Cgid != null)
                                    evidenceGid = evidence.Cgid;
                                else
                                    evidenceGid = evidence.Gid;

                                if (evidenceGid.Equals(IllegalCitationID))
                                {
                                    evidence.Gid = null;
                                    evidence.Cgid = null;
                                    continue;
                                }

                                lock (evidenceGidListLock)
                                    evidenceGidList.Add(evidenceGid);

                                if (!_citationToPersonDictionary.ContainsKey(evidenceGid))
                                    _citationToPersonDictionary.TryAdd(evidenceGid, new ConcurrentBag<Gid>());

                                _citationToPersonDictionary[evidenceGid].Add(person.Gid);
                            }
                        }

                        Dictionary<string, HashSet<string>> personMediaSetList = new Dictionary<string, HashSet<string>>();
                        GatherPersonMedia(person, personMediaSetList);
                        foreach (KeyValuePair<string, HashSet<string>> kv in personMediaSetList)
                        {
                            lock (mediaSetListLock)
                            {
                                if (!mediaSetList.ContainsKey(kv.Key))
                                    mediaSetList.Add(kv.Key, kv.Value);
                                else
                                {
                                    HashSet<string> listHash = mediaSetList[kv.Key];
                                    foreach (string item in kv.Value)
                                    {
                                        listHash.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    lock (downloadTreeLock)
                    {
                        OnPersonsDonwload.Invoke(downloadTree.PersonsCollection.Count);
                    }
                }
            };

            #endregion

            #region DownloadPersonsInfoWithNoteInfo
            // Handles one batch of person ids for the download workers: a full-field request, then
            // a notes-only request for the same ids, then the notes are attached to the persons by
            // Gid before the persons are recorded. Each request falls back to its one-by-one
            // variant when the service rejects the batch. Nothing from the batch is added unless
            // both requests succeed and the download is not cancelled. A 429 from either request
            // escapes to the worker.
            Action<IList<MemberTreePersonGid>> downloadPersonsInfoWithNoteInfo =
                (downList) =>
                {
                    API3GetPersonsRequest getPersonsRequest = new API3GetPersonsRequest();
                    getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                    getPersonsRequest.PersonGids.AddRange(downList);

                    // false keeps the default useEvidences of true, so this request carries every
                    // field except Note; notes come from the second request.
                    InitializeOptions(getPersonsRequest, false);
                    BaseServiceProvider<GetPersonsRequest, GetPersonsResponse> getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                        getPersonsRequest,
                        getPersonsRequest, _responseObjectsPool);
                    GetPersonsResponse apiPersonResponse;
                    try
                    {
                        apiPersonResponse = getPersonsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                        Guid errId = Guid.NewGuid();
                        if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                        SyncLog.AddLogEntry(errId.ToString() + " Start One By One downloading...");
                        // The one-by-one fallback sets HasErrors itself on a fatal person failure,
                        // and the check below turns that into an early return.
                        apiPersonResponse = downloadPersonsInfoOneByOne(downList);
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                        apiPersonResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }

                    // HasErrors is shared by all workers, so a failure in any batch also stops
                    // this one before its second request is sent.
                    if (HasErrors || _cancelHandled)
                        return;

                    // The second request repeats the same ids with the notes-only options.
                    getPersonsRequest = new API3GetPersonsRequest();
                    getPersonsRequest.PersonGids = new List<MemberTreePersonGid>();
                    getPersonsRequest.PersonGids.AddRange(downList);

                    InitializeOptions(getPersonsRequest, true);
                    getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(
                        getPersonsRequest,
                        getPersonsRequest, _responseObjectsPool);


                    GetPersonsResponse apiPersonWithNoteResponse = null;
                    try
                    {
                        apiPersonWithNoteResponse = getPersonsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                        Guid errId = Guid.NewGuid();
                        if (getPersonsRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getPersonsRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        SyncLog.AddLogEntry(errId.ToString() + " Try oneByone...");
                        apiPersonWithNoteResponse = downloadPersonsNoteInfoOneByOne(downList);
                        // A null container means the fallback failed outright. Persons whose
                        // single note request was rejected are just missing from it and do not set
                        // the flag.
                        if (apiPersonWithNoteResponse?.Container?.Persons == null)
                            HasErrors = true;
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                        apiPersonWithNoteResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }

                    if (HasErrors || _cancelHandled)
                        return;

                    // Only notes with non-blank text are kept, keyed by person Gid, and a later
                    // entry for the same Gid replaces an earlier one. Example: if the notes
                    // response holds person A with text and person B with a blank note, only A
                    // gets a note below and B is left as the first response returned it.
                    Dictionary<Gid, Note> notes = new Dictionary<Gid, Note>();
                    if (apiPersonWithNoteResponse != null)
                    {
                        if ((apiPersonWithNoteResponse?.Container?.Persons?.Any()).GetValueOrDefault())
                        {
                            foreach (Person person in apiPersonWithNoteResponse.Container.Persons)
                            {
                                if (person?.Gid != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(person?.Note?.Txt))
                                    {
                                        notes[person.Gid] = person.Note;
                                    }
                                }
                            }
                        }
                    }

                    // The persons come from the first response, so the batch's person list is set
                    // by the full-field request; a person present only in the notes response is
                    // dropped.
                    if (apiPersonResponse?.Container?.Persons != null && !HasErrors)
                    {
                        foreach (Person person in apiPersonResponse.Container.Persons)
                        {
                            Note note;
                            if (notes.TryGetValue(person.Gid, out note))
                            {
                                person.Note = note;
                            }

                            // Each evidence pointer names a citation, and Cgid wins over Gid when
                            // both are set. Example: a pointer with Cgid C1 and Gid C9 records C1.
                            if (person.Ep != null)
                            {
                                foreach (EvidencePointer evidence in person.Ep)
                                {
                                    Gid evidenceGid = null;
                                    if (evidence.Cgid != null)
                                        evidenceGid = evidence.Cgid;
                                    else
                                        evidenceGid = evidence.Gid;

                                    // A pointer matching IllegalCitationID is blanked in place, so
                                    // the stored person carries no reference to it and no citation
                                    // is requested for it.
                                    if (evidenceGid.Equals(IllegalCitationID))
                                    {
                                        evidence.Gid = null;
                                        evidence.Cgid = null;
                                        continue;
                                    }
                                    // evidenceGidList is a HashSet, so a citation named by several
                                    // persons is fetched once, while _citationToPersonDictionary
                                    // still records every citing person.
                                    lock (evidenceGidListLock)
                                        evidenceGidList.Add(evidenceGid);

                                    // If two workers both try to add the key, TryAdd keeps the
                                    // first bag and both then add to that bag through the indexer.
                                    if (!_citationToPersonDictionary.ContainsKey(evidenceGid))
                                        _citationToPersonDictionary.TryAdd(evidenceGid, new ConcurrentBag<Gid>());

                                    // After the citation stage, entries for citations that came
                                    // back are removed and the rest become FailedCitationsLinks.
                                    _citationToPersonDictionary[evidenceGid].Add(person.Gid);
                                }
                            }

                            // Media ids are gathered into a per-person dictionary first because
                            // MediaSetByTreeId writes to a plain Dictionary; only the merge into
                            // the shared mediaSetList happens under mediaSetListLock.
                            Dictionary<string, HashSet<string>> personMediaSetList = new Dictionary<string, HashSet<string>>();
                            GatherPersonMedia(person, personMediaSetList);
                            foreach (KeyValuePair<string, HashSet<string>> kv in personMediaSetList)
                            {
                                lock (mediaSetListLock)
                                {
                                    // A tree key seen for the first time takes the person's
                                    // HashSet itself; later ones are merged item by item, so ids
                                    // repeated across persons collapse.
                                    if (!mediaSetList.ContainsKey(kv.Key))
                                        mediaSetList.Add(kv.Key, kv.Value);
                                    else
                                    {
                                        HashSet<string> listHash = mediaSetList[kv.Key];
                                        foreach (string item in kv.Value)
                                        {
                                            listHash.Add(item);
                                        }
                                    }
                                }
                            }

                        }
                        // Appending and raising OnPersonsDonwload under one lock means each
                        // progress value is the collection's size right after this batch, never a
                        // count read mid-append.
                        lock (downloadTreeLock)
                        {
                            downloadTree.PersonsCollection.AddRange(apiPersonResponse.Container.Persons);
                            OnPersonsDonwload.Invoke(downloadTree.PersonsCollection.Count);
                        }
                    }

                };
            #endregion

            var currentPage = 0;
            object currentPageLock = new object();
            bool haveItems = true;
            object haveItemsLock = new object();
            ConcurrentQueue<IList<MemberTreePersonGid>> processingQueue = null;
            #region GetPersonsToDonwload
            try
            {
                // GetPersonsToDownload pages through the person list and returns one batch of ids
                // per non-empty page. A 429 there is retried inside it, so only other failures
                // reach these handlers.
                processingQueue = GetPersonsToDownload(totalPersonsCount, treeGid);
                // The step total is the count from GetTotalTreeInfoByPersons, so listeners receive
                // 0 when that count was not available.
                OnChangeMaxStepsCount?.Invoke(totalPersonsCount);
            }

            #region error handling
            catch (RestServiceProviderException)
            {
                HasErrors = true;
                Cancel();

                throw;

            }
            catch (AggregateException aggEx)
            {
                if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any()
                        || API3ExceptionUtils.IsAuthorizationCancelled(aggEx))
                {
                    HasErrors = true;
                    Cancel();

                    throw;

                }

            }
            catch (System.Exception ex)
            {
                if (API3ExceptionUtils.IsAuthorizationCancelled(ex))
                {
                    HasErrors = true;
                    Cancel();

                    throw;

                }
            }

            #endregion

            // Null and empty both fail: a tree whose listing produced no person batches is
            // reported through HasErrors, and every later stage is skipped.
            if (processingQueue?.Any() != true)
            {
                HasErrors = true;
                Cancel();

            }
            #endregion

            #region downloadTasks
            if (!_cancelHandled && !HasErrors)
            {
                // Shared by all workers of one launch: the first worker to find the queue empty
                // clears it and the others stop at their next check. It is set back to true before
                // each relaunch.
                bool haveQItems = true;
                object currentQLock = new object();
                // Each worker takes one batch at a time and runs it through
                // downloadPersonsInfoWithNoteInfo until the queue is empty or the download is
                // cancelled.
                Action donwloadPersonsActions = () =>
                {
                    do
                    {
                        if (!haveQItems)
                            break;

                        TimeSpan secondsWait = TimeSpan.Zero;
                        // While the service is throttling, a worker waits out the reported time
                        // instead of sending, and any batches still queued stay there.
                        if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                        {
                            System.Threading.Thread.Sleep(secondsWait);
                            continue;
                        }

                        IList<MemberTreePersonGid> downList = null;
                        if (!processingQueue.TryDequeue(out downList))
                            haveQItems = false;

                        if (!haveQItems)
                            break;

                        try
                        {
                            // Failures other than 429 are recorded by the lambda in HasErrors and
                            // DownloadException; the catch below only acts on a 429 that escaped
                            // it and drops anything else.
                            downloadPersonsInfoWithNoteInfo(downList);
                        }
                        catch (System.Exception e)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(e))
                            {
                                // The batch goes back on the queue before the rethrow, so the
                                // relaunched workers download it again. The rethrow ends this task
                                // and surfaces in Task.WaitAll as an AggregateException.
                                lock(currentQLock)
                                {
                                    processingQueue.Enqueue(downList);
                                    throw;
                                }
                            }
                        }

                        // A 1 ms pause between batches yields the thread to the other workers.
                        System.Threading.Thread.Sleep(1);

                    } while (!_cancelHandled);
                }; // donwloadPersonsActions

                // Each pass launches workers over what is left of the queue. A 429 from any worker
                // lowers the cap and starts another pass; any other outcome ends the loop.
                bool retry429 = false;
                do
                {
                    retry429 = false;
                    haveQItems = true;
                    // About one worker per two batches, capped. Example: 3 batches give 3 / 2 + 1
                    // = 2 workers; 30 batches give 16, cut to 10 on the first pass or to 5 after
                    // one 429.
                    var tasksCount = processingQueue.Count / 2 + 1;
                    if (tasksCount > _max_tasks_count)
                        tasksCount = _max_tasks_count;

                    TimeSpan secondsWait = TimeSpan.Zero;
                    // Throttling is only reported here, not waited out, since the workers sleep
                    // through it themselves. If the caller's functor says the online tree changed,
                    // or Cancel was called, the download aborts with a
                    // RestServiceProviderException.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        OnWaitingFenberaResponse.Invoke();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    Task[] downloadTasks = new Task[tasksCount];
                    try
                    {
                        for (int i = 0; i < tasksCount; i++)
                        {
                            downloadTasks[i] = new Task(donwloadPersonsActions);
                            downloadTasks[i].Start();
                        }
                        // WaitAll wraps worker exceptions in an AggregateException, which is why
                        // the 429 test is made on the aggregate.
                        Task.WaitAll(downloadTasks);

                    }
                    catch (AggregateException aggEx)
                    {
                        // The cap shrinks (10 to 5 to 2) and continue goes to the while (retry429)
                        // test, which is now true, so a new pass starts with the requeued batch.
                        if (API3ExceptionUtils.Is429TooManyRequestsError(aggEx))
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                            continue;
                        }

                        // Only a RestServiceProviderException among the inner exceptions is fatal
                        // here; any other aggregate leaves retry429 false and ends the stage
                        // without setting the flags here.
                        if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any())
                        {
                            HasErrors = true;
                            Cancel();

                            throw;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                            continue;
                        }

                        HasErrors = true;
                        Cancel();

                        throw;
                    }
                } while (retry429);

            }
            #endregion

            #region checkTotalDownloadCount
            if (!_cancelHandled && !HasErrors)
            {
                if (downloadTree?.PersonsCollection?.Count > 0)
                {
                    // A total of 0 means the count was unavailable, so no comparison is made. A
                    // mismatch is only logged. Example: a total of 120 with 118 persons downloaded
                    // logs a warning and the download carries on.
                    if (downloadTree.TotalPersonsCount != 0 && downloadTree.TotalPersonsCount != downloadTree.PersonsCollection.Count)
                    {
                        SyncLog.AddLogEntry(String.Format("WARNING! WARNING! WARNING! {0} PersonTotal Count {1} != RealDownload Person Count{2}", "DownloadChangesTreeServiceProvider", downloadTree.TotalPersonsCount, downloadTree.PersonsCollection.Count));
                    }
                }
            }
            #endregion

            #region getCitations

            if (!_cancelHandled && !HasErrors)
            {
                // FetchCitationListByGid drives the citation, source and repository stages in turn
                // and fills the failed-link dictionaries; the evidence set is copied into a list
                // here.
                FetchCitationListByGid(evidenceGidList.ToList(), mediaSetList, downloadTree);
            }
            #endregion

            #region API-179 fix. Get root person forcedly
            if (!_cancelHandled && !HasErrors)
            {
                // Sets downloadTree.RootPersonGid from the tree's membership list.
                FetchRootPerson(treeGid, downloadTree);
            }
            #endregion

            #region Download all tree media objects (including unused and hidden)
            if (!_cancelHandled && !HasErrors)
            {
                // maxTryCount of 1 with the test currentTry <= maxTryCount gives two attempts: try
                // 0 fails, currentTry becomes 1 and the loop runs again; a second failure leaves
                // HasErrors true and the media fetch below is skipped.
                var maxTryCount = 1;
                var currentTry = 0;
                do
                {
                    // Clearing HasErrors before each attempt lets a failed first attempt be
                    // retried. It can only be true here from the previous attempt, because the
                    // block is entered only when it was false.
                    HasErrors = false;

                    FetchAllTreeMediaByIOMultiThread(mediaSetList, totalMediaObjectCount);
                    if (!HasErrors)
                        break;

                    currentTry++;
                } while (currentTry <= maxTryCount);
            }

            #endregion

            #region API-183 fix. Get media objects
            if (!_cancelHandled && !HasErrors)
            {
                // Runs last because it needs every media id: those gathered from persons and
                // citations and those listed for the tree in the previous step.
                FetchMedia(mediaSetList, downloadTree);
            }
            #endregion


            // The tree is returned even when the download failed or was cancelled, so callers
            // check HasErrors, HasPartialErrors and DownloadException before using it.
            return downloadTree;

        }

        /// <summary>
        /// Lists the tree's person ids page by page with several tasks and returns them as a queue
        /// of batches, one per non-empty page. The tasks share the page counter, the end-of-list
        /// flag and a queue of pages that hit 429. A 429 requeues its page, lowers the task cap and
        /// relaunches the tasks, which resume from that page and the counter. A
        /// RestServiceProviderException, or a failure outside the task aggregate, is rethrown after
        /// HasErrors and Cancel.
        /// </summary>
        ConcurrentQueue<IList<MemberTreePersonGid>> GetPersonsToDownload(int totalPersonCount, MemberTreeGid treeGid)
        {
            object idsDownloadLocker = new object();
            int idsDownload = 0;
            object currentPageLocker = new object();
            int currentPage = 0;
            bool haveItems = true;
            // Listeners first get (total, 0), then (total, ids so far) after each page.
            OnPersonListDownload((totalPersonCount, idsDownload));

            // Pages whose request hit 429; a worker takes these before asking for a new page, so
            // no page is skipped across relaunches.
            ConcurrentQueue<int> errorPageQueue = new ConcurrentQueue<int>();
            ConcurrentQueue<IList<MemberTreePersonGid>> processingQueueConc = new ConcurrentQueue<IList<MemberTreePersonGid>>();
            Action donwloadIdsActions = () =>
            {
                // Per-worker state: retryCount is 1 normally and 0 while the worker repeats a
                // failed page.
                int page = 0;
                int retryCount = 1;
                do
                {
                    // A worker stops on cancel, or once the end of the list is known, no 429 page
                    // is waiting and it is not in the middle of a retry.
                    if (_cancelHandled ||
                        !haveItems && errorPageQueue.IsEmpty && retryCount == 1)
                        break;

                    TimeSpan secondsWait = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        System.Threading.Thread.Sleep(secondsWait);
                        continue;
                    }

                    // During a retry (retryCount 0) page keeps its number and the same page is
                    // asked again. Otherwise a 429 page is taken first, and only when none waits
                    // is a new number drawn from the shared counter. Example: three workers draw
                    // pages 1, 2 and 3; a 429 on page 2 puts 2 in errorPageQueue, and a worker of
                    // the next launch takes 2 before anyone draws 4.
                    if (retryCount == 1 && !errorPageQueue.TryDequeue(out page))
                    {
                        if (!haveItems)
                            break;

                        lock (currentPageLocker)
                        {
                            // The increment is locked so two workers never draw the same page;
                            // numbering starts at 1.
                            page = ++currentPage;
                        }
                    }

                    if (_cancelHandled)
                        break;


                    API3IOListTreePersons request = new API3IOListTreePersons();
                    request.TreeGid = treeGid;
                    request.Options = new IOOptions(null);
                    request.Options.CutoffDateTime = new DateTime(1, 1, 1);
                    request.Rows = _rowCount.ToString();
                    request.Page = page.ToString();

                    BaseServiceProvider<IOBaseRequest, IOContainerResponse> provider = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(
                        request,
                        request, _responseObjectsPool);

                    IOContainerResponse apiResponse;
                    try
                    {
                        apiResponse = provider.SendRequest();

                        // A response with no ServerDateTime, or with year 1, is treated as an
                        // error response and goes through the retry below.
                        if (apiResponse == null
                            || apiResponse.ServerDateTime == null
                            || apiResponse.ServerDateTime.GetValueOrDefault().Year == 1)
                        {
                            throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(request, apiResponse);
                        }
                    }
                    catch (API3ResponseException<IOBaseRequest, IOContainerResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc, "DownloadChangesTreeServiceProvider listPersonsProvider.SendRequest(): result response contains error(s)");

                        Guid errId = Guid.NewGuid();
                        SyncLog.AddLogEntry(errId.ToString() + " " + request.ToJson());
                        if (exc.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        apiResponse = exc.Response;
                        // Each page gets one retry. retryCount goes from 1 to 0 and the same
                        // worker asks for the page again. A second failure takes it to -1 and sets
                        // HasErrors. A successful page restores the allowance to 1.
                        if (--retryCount >= 0)
                        {
                            SyncLog.AddLogEntry(errId.ToString() + " Retry ");
                            apiResponse = null;
                            continue;
                        }

                        // The page failed twice; the shared flag stops this worker at the check
                        // below and the others at their next one.
                        HasErrors = true;
                    }
                    catch (System.Exception ex)
                    {
                        // The page goes to errorPageQueue before the rethrow so the relaunched
                        // workers fetch it first; this task ends here.
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            errorPageQueue.Enqueue(page);
                            throw;
                        }
                        //Regardless of anything else, let's finish if we get a hard core error that we don't expect
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider listPersonsProvider.SendRequest(): result error(s)");

                        apiResponse = null;
                        HasErrors = true;

                        DownloadException = ex;
                        // An authorization cancellation is rethrown and ends this task; other
                        // errors end the worker through the check below.
                        if (API3ExceptionUtils.IsAuthorizationCancelled(ex))
                            throw;
                    }

                    if (_cancelHandled || HasErrors)
                        break;

                    // An empty or missing page ends the list. A page shorter than _rowCount is the
                    // last one, but its ids are still used. Example with 50 rows: 120 persons give
                    // pages of 50, 50 and 20, and the 20 clears haveItems.
                    if ((apiResponse?.Container?.Persons?.Count).GetValueOrDefault() == 0)
                    {
                        haveItems = false;

                        break;
                    }
                    else if (apiResponse.Container.Persons.Count < _rowCount)
                    {
                        haveItems = false;
                    }
                    retryCount = 1;

                    List<MemberTreePersonGid> idsOnPage = new List<MemberTreePersonGid>();
                    foreach (Person person in apiResponse.Container.Persons)
                    {
                        // The test is true only for a Gid value that differs from IllegalPersonID;
                        // a person with a null Gid gives null and is skipped too.
                        if (person?.Gid?.V?.Equals(IllegalPersonID) == false)
                        {
                            idsOnPage.Add(new MemberTreePersonGid(person.Gid.V));
                        }

                        if (_cancelHandled)
                            break;
                    }

                    if (_cancelHandled)
                        break;

                    if (idsOnPage.Any())
                    {
                        // Locked so each progress report carries a running total of ids across all
                        // workers.
                        lock (idsDownloadLocker)
                        {
                            idsDownload += idsOnPage.Count;
                            OnPersonListDownload((totalPersonCount, idsDownload));
                        }

                        // Pages can finish in any order, so the batches are not in page order.
                        processingQueueConc.Enqueue(idsOnPage);
                    }
                } while (haveItems || !errorPageQueue.IsEmpty || retryCount == 0);
            };
            bool retry429 = false;
            do
            {
                retry429 = false;
                // One task per ten persons plus one, capped. Example: 35 persons give 35 / 10 + 1
                // = 4 tasks; a total of 0 gives a single task.
                var tasksCount = totalPersonCount / MAX_TASK_COUNT + 1;
                if (tasksCount > _max_tasks_count)
                    tasksCount = _max_tasks_count;
                Task[] downloadTasks = new Task[tasksCount];
                try
                {
                    TimeSpan secondsWait = TimeSpan.Zero;
                    // As in the other stages, throttling here only raises OnWaitingFenberaResponse
                    // and runs the tree-changed check; the waiting happens in the workers.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        OnWaitingFenberaResponse.Invoke();

                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    for (int i = 0; i < tasksCount; i++)
                    {
                        downloadTasks[i] = new Task(donwloadIdsActions);
                        downloadTasks[i].Start();
                    }
                    Task.WaitAll(downloadTasks);
                }
                catch (AggregateException aggEx)
                {
                    // The page counter, end flag and errorPageQueue are captured locals that
                    // survive the relaunch, so the new tasks continue where the old ones stopped
                    // and the batches already listed are kept.
                    if (API3ExceptionUtils.Is429TooManyRequestsError(aggEx))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }

                    if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any())
                    {
                        processingQueueConc = null;
                        HasErrors = true;
                        Cancel();

                        throw;
                    }
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }
                    processingQueueConc = null;
                    HasErrors = true;
                    Cancel();

                    throw;
                }
            } while (retry429);

            // After an aggregate that is neither a 429 nor a RestServiceProviderException, the
            // batches listed so far are returned as they stand.
            return processingQueueConc;
        }

        /// <summary>
        /// Asks the tree-count service for the numbers of persons and media objects. It returns
        /// false with both counts 0 when the call fails, and true otherwise, which includes a
        /// cancelled call (counts 0) and a response without counts (null becomes 0). A 429 lowers
        /// the task cap and repeats the call.
        /// </summary>
        private bool GetTotalTreeInfoByPersons(ref int totalPersonsCount, out int totalMediaObjectCount)
        {
            totalPersonsCount = 0;
            totalMediaObjectCount = 0;
            var retry429 = false;
            IOTreeDownloadCountsResponse apiResponse = null;
            do
            {
                try
                {
                    if (_cancelHandled)
                        break;

                    TimeSpan secondsWait = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        // Here the reported wait is slept through before the request is sent, as
                        // the stage workers do. The stage loops also run the cancellation check.
                        System.Threading.Thread.Sleep(secondsWait);
                    }

                    if (_cancelHandled)
                        break;

                    retry429 = false;
                    // The count request is built from the numeric tree id, not the Gid.
                    TreeIODownloadCountServiceProvider getTotalProvider = new TreeIODownloadCountServiceProvider(_treeIDLong);
                    apiResponse = getTotalProvider.SendRequest();

                    totalPersonsCount = apiResponse?.PersonasCount ?? 0;
                    totalMediaObjectCount = apiResponse?.ObjectsCount ?? 0;
                }
                catch (API3ResponseException<IOBaseRequest, ContainerResponse> exc)
                {
                    SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider : get Tree Detail Info result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (exc.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                    totalPersonsCount = 0;
                    totalMediaObjectCount = 0;
                    return false;
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "Can't get tree detail info");
                    totalPersonsCount = 0;
                    totalMediaObjectCount = 0;
                    // A 429 is the only failure that repeats. It also lowers the cap before the
                    // person stage starts, because SendRequest has already set the cap to 10.
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }
                    return false;
                }
            } while (retry429);
            return true;
        }

        /// <summary>
        /// Lists every media id the tree holds, page by page with parallel tasks, and adds them to
        /// the set keyed by the tree's own Gid value, so FetchMedia also fetches media that no
        /// person or citation points to. Ids collect in a ConcurrentBag that is merged into the set
        /// once the tasks finish. A RestServiceProviderException or an unexpected exception instead
        /// sets HasErrors, cancels and returns before the merge.
        /// </summary>
        private void FetchAllTreeMediaByIOMultiThread(Dictionary<string, HashSet<string>> mediaSetList, int totalMediaObjectCount)
        {
            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            HashSet<string> listHash;
            // The tree's own set is created here when no person or citation media pointed at this
            // tree.
            if (!mediaSetList.TryGetValue(treeGid.V, out listHash))
            {
                listHash = new HashSet<string>();
                mediaSetList.Add(treeGid.V, listHash);
            }
            else
            {
                listHash = mediaSetList[treeGid.V];
            }

            ConcurrentBag<string> mediaBag = new ConcurrentBag<string>();
            ConcurrentQueue<int> errorPageQueue = new ConcurrentQueue<int>();
            var rowCount = MaxCount;
            int currentPage = 0;
            object currentPageLock = new object();
            bool haveItems = true;
            object haveItemsLock = new object();

            Action donwloadIdsActions = () =>
            {
                int retryCount = 1;
                int page = 0;
                do
                {
                    if (!haveItems)
                        break;

                    // ListTreeMedia is asked for MaxCount rows per page; the page number is set
                    // per iteration below.
                    API3PostRequest request = new API3PostRequest("/btas/io/ListTreeMedia");

                    IOOptions options = new IOOptions(null);

                    IOBaseRequest apiRequest = new IOBaseRequest(treeGid, options, null, null);
                    apiRequest.TreeGid = treeGid;
                    apiRequest.Options = new IOOptions(null);
                    apiRequest.Rows = rowCount.ToString();

                    TimeSpan secondsWait = TimeSpan.Zero;
                    // A worker waits while throttled, and stops once the end is known and no
                    // failed page is waiting.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        System.Threading.Thread.Sleep(secondsWait);
                        continue;
                    }
                    if (!haveItems && errorPageQueue.IsEmpty)
                        break;

                    // Same page choice as the person listing: repeat during a retry, then a 429
                    // page, then a new number from the shared counter.
                    if (retryCount == 1 && !errorPageQueue.TryDequeue(out page))
                    {
                        if (!haveItems)
                            break;

                        lock (currentPageLock)
                        {
                            if (haveItems)
                            {
                                ++currentPage;
                                page = currentPage;
                            }
                        }
                    }

                    if (_cancelHandled)
                    {
                        break;
                    }

                    apiRequest.Page = page.ToString();

                    BaseServiceProvider<IOBaseRequest, ContainerResponse> provider = new BaseServiceProvider<IOBaseRequest, ContainerResponse>(
                        request,
                        apiRequest, _responseObjectsPool);

                    ContainerResponse apiResponse;
                    try
                    {
                        apiResponse = provider.SendRequest();
                    }
                    catch (API3ResponseException<IOBaseRequest, ContainerResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc,
                            "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result response contains error(s)");
                        Guid errId = Guid.NewGuid();
                        if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        apiResponse = exc?.Response;
                        // Each page gets one retry; it repeats the same page because retryCount is
                        // now 0, and a second failure sets HasErrors.
                        if (--retryCount >= 0)
                        {
                            SyncLog.AddLogEntry(errId.ToString() + " Retry ");
                            continue;
                        }

                        HasErrors = true;
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            errorPageQueue.Enqueue(page);
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result error(s)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }

                    if (_cancelHandled || HasErrors)
                    {
                        break;
                    }
                    // A short page clears haveItems for every worker under haveItemsLock. An empty
                    // page also ends this worker, while a short non-empty page is still recorded.
                    // Example: 130 media give pages of 50, 50 and 30.
                    if ((apiResponse?.Container?.Media?.Count).GetValueOrDefault() < rowCount)
                    {
                        lock (haveItemsLock)
                            haveItems = false;

                        if ((apiResponse?.Container?.Media?.Count).GetValueOrDefault() == 0)
                        {
                            break;
                        }
                    }

                    if (_cancelHandled || HasErrors)
                    {
                        break;
                    }

                    retryCount = 1;

                    if (apiResponse?.Container?.Media != null && apiResponse.Container.Media.Count > 0)
                    {
                        foreach (Media item in apiResponse.Container.Media)
                        {
                            mediaBag.Add(item.Mid);
                        }
                    }

                    if (_cancelHandled)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(1);
                    // Progress reports the bag size; the HashSet union at the end collapses any
                    // repeated ids.
                    OnMediaDownload.Invoke(mediaBag.Count);
                } while (!_cancelHandled);
            };

            var retry429 = false;
            do
            {
                retry429 = false;
                TimeSpan secondsWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                {
                    OnWaitingFenberaResponse.Invoke();

                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                // One task per 100 media plus one, capped. Example: 430 media give 430 / 100 + 1 =
                // 5 tasks, or 2 after two 429s.
                var tasksCount = totalMediaObjectCount / 100 + 1;
                if (tasksCount > _max_tasks_count)
                    tasksCount = _max_tasks_count;
                // The bag is kept across passes, so on a relaunch after a 429 OnMediaDownload
                // restarts from the ids already collected.
                OnChangeMaxStepsCount?.Invoke(totalMediaObjectCount);
                OnMediaDownload.Invoke(mediaBag.Count);
                Task[] downloadTasks = new Task[tasksCount];

                try
                {
                    for (int i = 0; i < tasksCount; i++)
                    {
                        downloadTasks[i] = new Task(donwloadIdsActions);
                        downloadTasks[i].Start();
                    }
                    Task.WaitAll(downloadTasks);
                }
                catch (AggregateException aggEx)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(aggEx))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }

                    if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any())
                    {
                        HasErrors = true;
                        Cancel();

                        // Returns without merging the bag; SendRequest sees HasErrors and may run
                        // this method once more.
                        return;

                    }
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }
                    HasErrors = true;
                    Cancel();

                    return;
                }
            } while (retry429);

            // Only ids from this call are merged; the set already holds media gathered from
            // persons and citations of this tree.
            listHash.UnionWith(mediaBag);

        }

        private void FetchAllTreeMediaByIO(Dictionary<string, HashSet<string>> mediaSetList)
        {
            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            HashSet<string> listHash;
            if (!mediaSetList.TryGetValue(treeGid.V, out listHash))
            {
                listHash = new HashSet<string>();
                mediaSetList.Add(treeGid.V, listHash);
            }
            else
            {
                listHash = mediaSetList[treeGid.V];
            }

            API3PostRequest request = new API3PostRequest("/btas/io/ListTreeMedia");
            int currentPage = 0;
            int rowCount = MaxCount;
            int rowsCount = 0;
            do
            {

                if (_cancelHandled)
                    break;

                currentPage++;

                IOOptions options = new IOOptions(null);

                IOBaseRequest request2 = new IOBaseRequest(treeGid, options, currentPage.ToString(), rowCount.ToString());

                BaseServiceProvider<IOBaseRequest, ContainerResponse> getMediaProvider = new BaseServiceProvider<IOBaseRequest, ContainerResponse>(
                    request,
                    request2, _responseObjectsPool);

                ContainerResponse apiResponse;
                try
                {
                    apiResponse = getMediaProvider.SendRequest();
                }
                catch (API3ResponseException<IOBaseRequest, ContainerResponse> exc)
                {
                    SyncLog.AddLogEntry(exc, "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (request2 != null) { SyncLog.AddLogEntry(errId.ToString() + " " + request2.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                    apiResponse = exc?.Response;
                    HasErrors = true;
                }
                catch (System.Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result error(s)");
                    apiResponse = null;
                    HasErrors = true;
                    DownloadException = ex;

                }

                if (_cancelHandled || HasErrors)
                {
                    break;
                }

                if (apiResponse?.Container?.Media == null || apiResponse.Container.Media.Count == 0)
                {
                    rowsCount = 0;
                }
                else
                {
                    rowsCount = apiResponse.Container.Media.Count;
                    foreach (Media item in apiResponse.Container.Media)
                    {
                        listHash.Add(item.Mid);
                    }
                }

            } while (rowsCount == rowCount);
        }

        /// <summary>
        /// Returns the media id set for the tree a pointer names, creating it on first use; a null
        /// tree Gid means the downloaded tree itself. Sets are keyed by the Gid's V string, so
        /// pointers with equal values share a set. It writes to a plain Dictionary, so callers run
        /// it on a dictionary no other thread touches at that moment.
        /// </summary>
        private HashSet<string> MediaSetByTreeId(Dictionary<string, HashSet<string>> mediaSetList, Gid sourceTreeId)
        {
            HashSet<string> listHash = null;
            if (sourceTreeId == null)
            {
                sourceTreeId = _treeID;
            }
            if (!mediaSetList.TryGetValue(sourceTreeId.V, out listHash))
            {
                listHash = new HashSet<string>();
                mediaSetList[sourceTreeId.V] = listHash;
            }

            return listHash;
        }

        /// <summary>
        /// Collects the media ids a person points to, from the Ppmp pointer and from the Mp lists
        /// on the person, its family relations, genders, identifiers, events, names and relations,
        /// each into the set of the pointer's Tgid tree. Null lists are skipped, and ids repeated
        /// across places collapse in the HashSets.
        /// </summary>
        void GatherPersonMedia(Person person, Dictionary<string, HashSet<string>> mediaSetList)
        {
            if (person.Ppmp != null)
            {
                MediaSetByTreeId(mediaSetList, person.Ppmp.Tgid).Add(person.Ppmp.Id);
            }
            if (person.Mp != null)
            {
                foreach (MediaPointer media in person.Mp)
                {
                    MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                }
            }
            if (person.Family != null)
            {
                foreach (FamilyRelation familyRelation in person.Family)
                {
                    if (familyRelation.Mp != null)
                    {
                        foreach (MediaPointer media in familyRelation.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
            if (person.Genders != null)
            {
                foreach (Gender gender in person.Genders)
                {
                    if (gender.Mp != null)
                    {
                        foreach (MediaPointer media in gender.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
            if (person.Identifiers != null)
            {
                foreach (Identifier identifier in person.Identifiers)
                {
                    if (identifier.Mp != null)
                    {
                        foreach (MediaPointer media in identifier.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
            if (person.Events != null)
            {
                foreach (ModelEvent modelEvent in person.Events)
                {
                    if (modelEvent.Mp != null)
                    {
                        foreach (MediaPointer media in modelEvent.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
            if (person.Names != null)
            {
                foreach (Name name in person.Names)
                {
                    if (name.Mp != null)
                    {
                        foreach (MediaPointer media in name.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
            if (person.Relations != null)
            {
                foreach (Relation relation in person.Relations)
                {
                    if (relation.Mp != null)
                    {
                        foreach (MediaPointer media in relation.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, media.Tgid).Add(media.Id);
                        }
                    }
                }
            }
        }

        private void FetchMedia(Dictionary<string, HashSet<string>> mediaSetList, API3DownloadTreeResponse downloadTree)
        {
            // Sums ids across all trees for OnChangeMaxStepsCount; OnMediaDownload later reports
            // per-tree counts, so progress restarts at each tree.
            int totalMediaCount = 0;
            foreach (KeyValuePair<string, HashSet<string>> kv in mediaSetList)
            {
                totalMediaCount += kv.Value.Count;
            }
            OnChangeMaxStepsCount?.Invoke(totalMediaCount);
            int processedMediaCount = 0;
            API3PostRequest request = new API3PostRequest("/btas/person/getmedia");

            foreach (KeyValuePair<string, HashSet<string>> kv in mediaSetList)
            {
                Dictionary<string, Media> mediaDict;
                // The tree's entry is created even when it has no ids, so every key in
                // mediaSetList appears in MediaCollection.
                if (!downloadTree.MediaCollection.TryGetValue(kv.Key, out mediaDict))
                {
                    mediaDict = new Dictionary<string, Media>();
                    downloadTree.MediaCollection[kv.Key] = mediaDict;
                }
                // For each tree the ids are cut into blocks of MaxCount that workers take from a
                // queue; a 429 requeues the block and relaunches with fewer workers, and any other
                // fatal failure returns, skipping the remaining trees.
                if (kv.Value.ToList().Count > 0)
                {
                    ConcurrentQueue<List<string>> kvItems = new ConcurrentQueue<List<string>>();
                    var rowCount = MaxCount;
                    var tasksCount = 0;
                    // Blocks follow the set's current order. Example: 120 ids give blocks of 50,
                    // 50 and 20, and tasksCount ends as 3, the number of blocks.
                    for (var block = 0; block < kv.Value.Count;)
                    {
                        if (kv.Value.Count - block <= 0)
                            break;
                        List<string> kvItem = kv.Value.ToList().GetRange(block, ((block + rowCount) > kv.Value.Count) ? (kv.Value.Count - block) : rowCount);
                        kvItems.Enqueue(kvItem);
                        tasksCount++;
                        block += rowCount;
                    }

                    ConcurrentDictionary<string, Media> mediaDictConc = new ConcurrentDictionary<string, Media>();
                    Action getMediaTasks = () =>
                    {
                        do
                        {
                            TimeSpan secondsWait = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                            {
                                System.Threading.Thread.Sleep(secondsWait);
                                continue;
                            }

                            List<string> kvItem = null;
                            if (!kvItems.TryDequeue(out kvItem))
                                break;

                            // The request names the tree by the dictionary key, so media listed
                            // under another tree are asked for under that tree's Gid.
                            GetMediaRequest getMediaRequest = new GetMediaRequest(new MemberTreeGid(kv.Key), kvItem);

                            BaseServiceProvider<GetMediaRequest, GetMediaResponse> getMediaProvider = new BaseServiceProvider<GetMediaRequest, GetMediaResponse>(
                                request,
                                getMediaRequest, _responseObjectsPool);
                            GetMediaResponse apiResponse = null;

                            try
                            {
                                apiResponse = getMediaProvider.SendRequest();
                            }
                            catch (API3ResponseException<GetMediaRequest, GetMediaResponse> exc)
                            {
                                SyncLog.AddLogEntry(exc,
                                    "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result response contains error(s)");
                                apiResponse = exc?.Response;
                                // A rejection is fatal when its code is neither Success nor
                                // ObjectNotFound, or when any listed error is not ObjectNotFound.
                                // Example: code ObjectNotFound with two ObjectNotFound errors is
                                // tolerated and the media it carries are kept below; code Success
                                // with one ServiceException error is fatal.
                                if (apiResponse.ErrorCode != (int)ErrorCodes.Success && apiResponse.ErrorCode != (int)ErrorCodes.ObjectNotFound || apiResponse.Errors.Values.Any(er => er?.Code != (int)ErrorCodes.ObjectNotFound))
                                    HasErrors = true;
                                if (HasErrors)
                                {
                                    Guid errId = Guid.NewGuid();
                                    if (getMediaRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + getMediaRequest.ToJson()); }
                                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    // The block is requeued before the rethrow so the next launch
                                    // fetches it.
                                    kvItems.Enqueue(kvItem);
                                    throw;
                                }
                                SyncLog.AddLogEntry(ex,
                                    "DownloadFullTreeServiceProvider getMediaProvider.SendRequest(): result error(s)");
                                apiResponse = null;
                                HasErrors = true;
                                DownloadException = ex;
                            }

                            if (_cancelHandled || HasErrors)
                            {
                                break;
                            }

                            if(apiResponse?.Container?.Media?.Count >0)
                            {
                                processedMediaCount += apiResponse.Container.Media.Count;

                                foreach (Media media in apiResponse.Container.Media)
                                {
                                    // Media whose metadata flags them deleted are dropped; keying
                                    // by Mid makes a repeated id overwrite rather than duplicate.
                                    if (!MediaDeleted(media))
                                        mediaDictConc[media.Mid] = media;
                                }
                                OnMediaDownload.Invoke(mediaDictConc.Count);
                            }

                        } while (!kvItems.IsEmpty);
                    };

                    var retry429 = false;
                    do
                    {
                        retry429 = false;

                        TimeSpan secondsWait = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                        {
                            OnWaitingFenberaResponse.Invoke();

                            if (WasOnlineTreeModificationDateChanged())
                            {
                                throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                            }
                        }
                        // Workers per tree: one per hundred blocks plus one, capped. Example: 3
                        // blocks give 1 worker; 250 blocks give 3.
                        var mcount = tasksCount / 100 + 1;
                        if (mcount > _max_tasks_count)
                            mcount = _max_tasks_count;
                        Task[] downloadTasks = new Task[mcount];
                        try
                        {
                            for (int i = 0; i < mcount; i++)
                            {
                                downloadTasks[i] = new Task(getMediaTasks);
                                downloadTasks[i].Start();
                            }
                            Task.WaitAll(downloadTasks);
                        }
                        catch (AggregateException aggEx)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(aggEx))
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                                continue;
                            }

                            if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any())
                            {
                                HasErrors = true;
                                Cancel();

                                return;

                            }
                        }
                        catch (System.Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                                continue;
                            }
                            HasErrors = true;
                            Cancel();

                            return;
                        }
                    } while (retry429);

                    // Results are copied into the tree's plain dictionary only after all workers
                    // finish; a fatal return above adds nothing to this tree's entry.
                    foreach (KeyValuePair<string, Media> item in mediaDictConc)
                    {
                        mediaDict[item.Key] = item.Value;
                    }


                }
            }
        }

        /// <summary>
        /// Reads a media item's Meta string as XML, with an XML declaration placed before it, and
        /// reports true when the root element is named metadataxml and one of its direct children
        /// carries the deletion element name the code tests for, both compared in lower case. Empty
        /// Meta, malformed XML or any other root gives false, so such media are kept.
        /// </summary>
        private bool MediaDeleted(Media media)
        {
            if (!String.IsNullOrEmpty(media?.Meta))
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(@"<?xml version=""1.0"" encoding=""utf - 8""?>");
                stringBuilder.Append(media.Meta);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // A null XmlResolver keeps LoadXml from resolving external entities or DTDs the
                // metadata might reference.
                doc.XmlResolver = null;
                try
                {
                    doc.LoadXml(stringBuilder.ToString());
                    if(doc != null && doc.DocumentElement != null && !string.IsNullOrEmpty(doc.DocumentElement.Name) && doc.DocumentElement.Name.ToLowerInvariant().Equals("metadataxml"))
                    {
                        foreach(System.Xml.XmlNode metadataElement in doc.DocumentElement.ChildNodes)
                        {
                            if (metadataElement != null && !string.IsNullOrEmpty(metadataElement.Name) && metadataElement.Name.ToLowerInvariant().Equals("deletedbyftm"))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            return false;
        }

        /// <summary>
        /// Downloads the citations persons point to, in batches of MaxCount over parallel workers,
        /// then follows each citation to its source and media and chains on to
        /// FetchSourceListByGid. Citations not returned stay in _citationToPersonDictionary and are
        /// copied behind FailedCitationsLinks. Not-found answers only set HasPartialErrors, while
        /// other rejections and unexpected exceptions set HasErrors and stop the chain.
        /// </summary>
        private void FetchCitationListByGid(List<Gid> evidenceIdList,
            Dictionary<string, HashSet<string>> mediaSetList, API3DownloadTreeResponse downloadTree)
        {
            var rowCount = MaxCount;
            // Holds the citation Gids that were requested; it decides which citations are removed
            // from, and copied out of, the citation-to-person links.
            HashSet<Gid> sourceGidHash = new HashSet<Gid>();

            ConcurrentQueue<List<Gid>> queueOfCitations = new ConcurrentQueue<List<Gid>>();
            object downloadTreeLock = new object();
            // Gathers the source Gids that citations point to; FetchSourceListByGid receives it
            // and adds the tree's listed sources.
            var sourceIdHash = new HashSet<Gid>();

            // Fallback for a rejected batch: fetches each citation alone and concatenates the
            // results. A single rejection is tolerated unless it is a timeout; a timeout or any
            // unexpected non-429 exception makes the whole batch null, which the caller treats as
            // fatal. All log lines of one batch share one errId.
            Func<List<Gid>, GetCitationsResponse> actionGetCitationsOneByOne = (citationsList) =>
            {
                GetCitationsResponse apiResponse = new GetCitationsResponse();
                apiResponse.Container = new Container();
                apiResponse.Container.Citations = new List<Citation>();
                var errId = System.Guid.NewGuid();
                foreach (var citation in citationsList)
                {
                    API3PostRequest request = new API3PostRequest("/btas/person/getcitations");
                    GetCitationsRequest apiRequest = new GetCitationsRequest(new List<Gid>() { citation });

                    BaseServiceProvider<GetCitationsRequest, GetCitationsResponse> getCitationsProvider = new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(
                        request,
                        apiRequest, _responseObjectsPool);
                    GetCitationsResponse apiResponse2 = null;
                    try
                    {
                        apiResponse2 = getCitationsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc,
                            "DownloadFullTreeServiceProvider getCitationsProvider.SendRequest(): result response contains error(s)");
                        if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        apiResponse2 = exc?.Response;
                        if (CheckForTimeOut(apiResponse2))
                        {
                            return null;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            throw;
                        }

                        SyncLog.AddLogEntry(ex,
                            "Fatal pisimisitc mode exception - abort download");
                        return null;
                    };

                    if (apiResponse2?.Container?.Citations?.Count > 0)
                    {
                        apiResponse.Container.Citations.AddRange(apiResponse2.Container.Citations);
                    }
                }
                return apiResponse;
            };

            // Worker loop: takes a batch, requests it, classifies any rejection and appends the
            // returned citations to downloadTree until the queue is empty, the download is
            // cancelled or HasErrors is set.
            Action citationsDonwloadActions = () =>
            {
                do
                {
                    if (_cancelHandled)
                        break;

                    TimeSpan secondsWait = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        System.Threading.Thread.Sleep(secondsWait);
                        continue;
                    }

                    List<Gid> gids = null;
                    if (!queueOfCitations.TryDequeue(out gids) || gids == null)
                        break;
                    API3PostRequest request = new API3PostRequest("/btas/person/getcitations");
                    GetCitationsRequest apiRequest = new GetCitationsRequest(gids);

                    BaseServiceProvider<GetCitationsRequest, GetCitationsResponse> getCitationsProvider = new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(
                        request,
                        apiRequest, _responseObjectsPool);
                    GetCitationsResponse apiResponse;
                    try
                    {
                        apiResponse = getCitationsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc,
                            "DownloadFullTreeServiceProvider getCitationsProvider.SendRequest(): result response contains error(s)");
                        Guid errId = Guid.NewGuid();
                        if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        apiResponse = exc?.Response;
                        var retry429_2 = true;
                        // retry429_2 ends up true when the rejection is to be treated as fatal. It
                        // turns false only when the overall code is Success or ObjectNotFound and
                        // every listed error is ObjectNotFound, which counts as a partial result.
                        if (apiResponse.ErrorCode == (int)ErrorCodes.Success ||
                            apiResponse.ErrorCode == (int)ErrorCodes.ObjectNotFound)
                        {
                            retry429_2 = false;
                            foreach (Error error in apiResponse.Errors.Values)
                            {
                                if (error?.Code != (int)ErrorCodes.ObjectNotFound)
                                {
                                    retry429_2 = true;
                                    break;
                                }
                            }
                        }

                        // A one-Gid batch is fatal only on a timeout, other errors counting as
                        // partial; a larger batch is retried Gid by Gid and is fatal only if that
                        // returns null. Example: a 50-Gid batch rejected with a ServiceException
                        // is refetched one by one; if two Gids are refused without a timeout, the
                        // other 48 are kept and HasPartialErrors is set.
                        if (retry429_2)
                        {
                            if (gids.Count == 1)
                            {
                                retry429_2 = CheckForTimeOut(apiResponse);
                            }
                            else
                            {
                                try
                                {
                                    apiResponse = actionGetCitationsOneByOne(gids);
                                }
                                catch (System.Exception ex)
                                {
                                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                    {
                                        // A 429 during the fallback requeues the whole batch, so
                                        // citations it had already fetched are requested again on
                                        // the next pass.
                                        queueOfCitations.Enqueue(gids);
                                    }
                                    throw;
                                }
                                retry429_2 = apiResponse == null;
                            }
                        }

                        if (!retry429_2)
                        {
                            HasPartialErrors = true;
                        }

                        if (retry429_2)
                            HasErrors = true;
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            queueOfCitations.Enqueue(gids);
                            throw;
                        }

                        SyncLog.AddLogEntry(ex,
                            "DownloadFullTreeServiceProvider getCitationsProvider.SendRequest(): result error(s)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    };

                    // After a tolerated rejection apiResponse is the error response or the
                    // fallback result, so partial citations are kept as well.
                    if (apiResponse != null &&
                        apiResponse.Container != null && apiResponse.Container.Citations != null && apiResponse.Container.Citations.Count > 0)
                    {
                        if (_cancelHandled)
                            break;

                        // A method-local lock: this stage's workers are the only writers of
                        // CitationsCollection while they run.
                        lock (downloadTreeLock)
                        {
                            downloadTree.CitationsCollection.AddRange(apiResponse.Container.Citations);
                            OnCitationsDownload.Invoke(downloadTree.CitationsCollection.Count);
                        }
                    }

                    System.Threading.Thread.Sleep(1);
                } while (!_cancelHandled && !HasErrors);
            };

            List<Gid> listOfCitations = new List<Gid>();
            // Batches of MaxCount, skipping IllegalCitationID. Example: 120 citation Gids make
            // queue entries of 50, 50 and 20.
            for (int i = 0; i < evidenceIdList.Count; i++)
            {
                if (evidenceIdList[i]?.V?.Equals(IllegalCitationID) == false)
                {
                    if (!sourceGidHash.Contains(evidenceIdList[i]))
                        sourceGidHash.Add(evidenceIdList[i]);
                    listOfCitations.Add(evidenceIdList[i]);
                    if (listOfCitations.Count == rowCount)
                    {
                        // ToList copies the batch because listOfCitations is cleared and reused
                        // for the next one.
                        queueOfCitations.Enqueue(listOfCitations.ToList());
                        listOfCitations.Clear();
                    }
                    if (_cancelHandled || HasErrors)
                        return;
                }
            }
            if (_cancelHandled || HasErrors)
                return;

            if (listOfCitations.Count > 0)
            {
                queueOfCitations.Enqueue(listOfCitations.ToList());
            }

            // The step total is the number of citation Gids, not batches.
            OnChangeMaxStepsCount?.Invoke(queueOfCitations.Sum(item => item.Count));

            bool retry429 = false;
            do
            {
                retry429 = false;
                // One worker per five batches plus one, capped. Example: 3 batches give 3 / 5 + 1
                // = 1 worker; 40 batches give 9.
                var tCount = queueOfCitations.Count / MEDIUM_TASKS_COUNT + 1;
                if (tCount > _max_tasks_count)
                    tCount = _max_tasks_count;

                TimeSpan secondsWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                {
                    OnWaitingFenberaResponse.Invoke();

                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                try
                {
                    var downloadTasks = new Task[tCount];
                    for (int i = 0; i < tCount; i++)
                    {
                        downloadTasks[i] = new Task(citationsDonwloadActions);
                        downloadTasks[i].Start();
                    }

                    Task.WaitAll(downloadTasks);

                }
                catch (AggregateException aggEx)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(aggEx))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }

                    if (aggEx.InnerExceptions.OfType<RestServiceProviderException>().Any())
                    {
                        HasErrors = true;
                        Cancel();

                        throw;

                    }
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        continue;
                    }
                    HasErrors = true;
                    Cancel();

                    throw;

                }
            } while (retry429);

            if (_cancelHandled || HasErrors)
                return;

            // Runs on one thread after the workers, so the plain HashSets and mediaSetList are
            // written here without locks.
            if (downloadTree.CitationsCollection.Count != 0)
            {
                foreach (Citation source in downloadTree.CitationsCollection)
                {
                    if (_cancelHandled)
                        return;

                    ConcurrentBag<Gid> unused = null;
                    // Removing the citations that came back leaves in _citationToPersonDictionary
                    // only those that were asked for and not returned.
                    if (sourceGidHash.Contains(source.Gid))
                        _citationToPersonDictionary.TryRemove(source.Gid, out unused);

                    if (source.Sgid != null)
                    {
                        if (_cancelHandled)
                            return;

                        // A citation pointing at IllegalSourceID loses its Sgid and creates no
                        // link.
                        if (source.Sgid.V.Equals(IllegalSourceID))
                        {
                            source.Sgid = null;
                        }
                        else
                        {
                            if (!sourceIdHash.Contains(source.Sgid))
                                sourceIdHash.Add(source.Sgid);

                            if (!_sourceToCitationDictionary.ContainsKey(source.Sgid))
                                _sourceToCitationDictionary.TryAdd(source.Sgid, new ConcurrentBag<Tuple<Gid, Gid>>());

                            // The link keeps the citation Gid with its Pgid; they end up in
                            // FailedSourcesLinks if this source is not downloaded.
                            _sourceToCitationDictionary[source.Sgid].Add(new Tuple<Gid, Gid>(source.Gid, source.Pgid));
                        }
                    }
                    if (source.Mp != null)
                    {
                        foreach (MediaPointer mediaPointer in source.Mp)
                        {
                            // Citation media pointers join the same per-tree sets as person media,
                            // ready for FetchMedia.
                            MediaSetByTreeId(mediaSetList, mediaPointer.Tgid).Add(mediaPointer.Id);

                            if (_cancelHandled)
                                return;
                        }
                    }
                }

                // make a copy of the dictionary to protect it from further changes (some citation may remain without source link)
                _citationToPersonDictionaryFinal.Clear();
                // Only citations that were requested are copied into the final dictionary.
                foreach (KeyValuePair<Gid, ConcurrentBag<Gid>> cit2prs in _citationToPersonDictionary)
                {
                    if (sourceGidHash.Contains(cit2prs.Key))
                    {
                        _citationToPersonDictionaryFinal.Add(cit2prs.Key, new List<Gid>());
                        _citationToPersonDictionaryFinal[cit2prs.Key].AddRange(cit2prs.Value.ToList());
                    }
                }
            }

            if (!_cancelHandled && !HasErrors)
                FetchSourceListByGid(sourceIdHash, downloadTree);
        }

        /// <summary>
        /// Reports whether any error in the response is keyed ServiceException, carries the
        /// ServiceException code and has a message containing operation has timed out in any letter
        /// case. A null response or one with no errors gives false.
        /// </summary>
        private bool CheckForTimeOut(BaseResponse apiResponse)
        {
            bool res = false;
            if (apiResponse?.Errors?.Count > 0)
            {
                foreach (KeyValuePair<string, Error> err in apiResponse.Errors)
                {
                    if (err.Key?.Equals("ServiceException") == true && err.Value?.Code == (int)ErrorCodes.ServiceException &&
                        err.Value?.Message?.ToLowerInvariant()?.Contains("operation has timed out") == true)
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the source set in two passes: a sequential listing of the tree's sources and
        /// repositories, which adds their Gids to the sets and keeps source notes, then requests in
        /// chunks of 50 that fill downloadTree.SourcesCollection and record source-to-repository
        /// links. Sources still missing stay in _sourceToCitationDictionary and are copied behind
        /// FailedSourcesLinks, and the method chains to FetchRepositoryListByGid.
        /// </summary>
        private void FetchSourceListByGid(
            HashSet<Gid> sourceIdHash,
            API3DownloadTreeResponse downloadTree)
        {
            HashSet<Gid> repositoryGidHash = new HashSet<Gid>();

            API3PostRequest request = new API3PostRequest("/btas/io/ListTreeSources");
            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(_treeID);

            int startPage = 0;
            var rowCount = MaxCount;
            IOOptions options = new IOOptions(null);

            var itemsCount = 1;
            bool retry429 = false;
            do
            {
                retry429 = false;
                // Reset per page and counting sources plus repositories: the listing stops after a
                // page where both are empty, not after a short page. Example with 50 rows and no
                // repositories listed: 120 sources are read from pages 1, 2 and 3, and page 4,
                // empty, ends the loop.
                itemsCount = 0;
                // Pages are asked from 1; startPage only advances after a good page, so a 429
                // repeats the same page.
                var apiRequest = new IOBaseRequest(treeGid, options, (startPage + 1).ToString(), rowCount.ToString());

                BaseServiceProvider<IOBaseRequest, ContainerResponse> getSourceAndRepositoriesProvider = new BaseServiceProvider<IOBaseRequest, ContainerResponse>(
                    request,
                    apiRequest, _responseObjectsPool);

                ContainerResponse apiResponse;
                TimeSpan secondsWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                {
                    OnWaitingFenberaResponse.Invoke();

                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                apiResponse = null;
                try
                {
                    apiResponse = getSourceAndRepositoriesProvider.SendRequest();
                }
                catch (API3ResponseException<IOBaseRequest, ContainerResponse> exc)
                {
                    SyncLog.AddLogEntry(exc,
                        "DownloadFullTreeServiceProvider getSourceAndRepositoriesProvider.SendRequest(): result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                    apiResponse = exc?.Response;
                    HasErrors = true;
                }
                catch (System.Exception ex)
                {
                    // A 429 leaves apiResponse null, skips the handling below and repeats the
                    // page.
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex,
                            "DownloadFullTreeServiceProvider getSourceAndRepositoriesProvider.SendRequest(): result response contains error(s)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                if (!retry429)
                {
                    // A missing container ends the listing. If it came from an error, HasErrors
                    // also stops the chunk downloads and the repository stage.
                    if (apiResponse?.Container == null || HasErrors)
                    {
                        break;
                    }

                    if (apiResponse.Container.Sources != null)
                    {
                        foreach (
                                CitationSource source in
                                    apiResponse.Container.Sources.Where(
                                        s => !string.IsNullOrEmpty(s.Note) && s.Gid != null))
                        {
                            // Notes listed here are attached later to the matching sources that
                            // the chunk requests return.
                            _sourceNotesDictionary[source.Gid] = source.Note;
                        }
                        itemsCount += apiResponse.Container.Sources.Count;
                        foreach (CitationSource item in apiResponse.Container.Sources)
                        {
                            // GetValueOrDefault(true) makes a source with a null Gid count as
                            // illegal, so only sources with a Gid other than IllegalSourceID join
                            // sourceIdHash.
                            if ((item?.Gid?.V?.Equals(IllegalSourceID)).GetValueOrDefault(true) == false)
                            {
                                if (!sourceIdHash.Contains(item.Gid))
                                    sourceIdHash.Add(item.Gid);
                            }
                        }
                    }
                    if (apiResponse.Container.Repositories != null)
                    {
                        itemsCount += apiResponse.Container.Repositories.Count;
                        foreach (CitationRepository item in apiResponse.Container.Repositories)
                        {
                            // Listed repositories are fetched later even if no downloaded source
                            // points at them.
                            if (!repositoryGidHash.Contains(item.Gid))
                                repositoryGidHash.Add(item.Gid);
                        }
                    }

                    startPage++;
                }
            } while (itemsCount != 0 || retry429);

            // Fetches one chunk of sources, sending the chunk again after a 429. It attaches the
            // listed notes, appends the sources and records each source's repository for
            // FetchRepositoryListByGid. It writes the same retry429 variable the listing loop
            // used.
            Action<List<Gid>> actionGetCitationSources = (listCitationsGid) =>
            {
                do
                {
                    retry429 = false;
                    TimeSpan secondsWait = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                    {
                        OnWaitingFenberaResponse.Invoke();

                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                        // While throttled it also repeats OnChangeMaxStepsCount with the number of
                        // sources.
                        var cnt = sourceIdHash?.Count ?? 0;
                        if (cnt > 0)
                            OnChangeMaxStepsCount?.Invoke(cnt);
                    }

                    API3PostRequest request2 = new API3PostRequest("/btas/person/getcitationsources");
                    GetCitationSourcesRequest apiRequest2 = new GetCitationSourcesRequest(listCitationsGid);

                    BaseServiceProvider<GetCitationSourcesRequest, GetCitationSourcesResponse> responsProvider = new BaseServiceProvider<GetCitationSourcesRequest, GetCitationSourcesResponse>(
                        request2,
                        apiRequest2, _responseObjectsPool);
                    GetCitationSourcesResponse apiResponse = null;
                    try
                    {
                        apiResponse = responsProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationSourcesRequest, GetCitationSourcesResponse> exc)
                    {
                        SyncLog.AddLogEntry(exc,
                            "DownloadFullTreeServiceProvider responsProvider.SendRequest(): result response contains error(s)");
                        Guid errId = Guid.NewGuid();
                        if (apiRequest2 != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest2.ToJson()); }
                        if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                        apiResponse = exc?.Response;

                        var retry429_2 = true;
                        // Same rule as for citations: only an all-not-found rejection is partial.
                        // HasErrors is then assigned from the result, so a tolerated rejection
                        // leaves it false.
                        if (apiResponse.ErrorCode == (int)ErrorCodes.Success ||
                            apiResponse.ErrorCode == (int)ErrorCodes.ObjectNotFound)
                        {
                            retry429_2 = false;
                            foreach (Error error in apiResponse.Errors.Values)
                            {
                                if (error?.Code != (int)ErrorCodes.ObjectNotFound)
                                {
                                    retry429_2 = true;
                                    break;
                                }
                            }
                        }

                        if (!retry429_2)
                        {
                            HasPartialErrors = true;
                        }
                        HasErrors = retry429_2;
                    }
                    catch (System.Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex,
                            "DownloadFullTreeServiceProvider responsProvider.SendRequest(): result error(s)");
                            apiResponse = null;
                            HasErrors = true;
                            DownloadException = ex;
                        }
                    }

                    // A tolerated rejection's response can still carry sources, which are kept; a
                    // 429 pass adds nothing, since the chunk is sent again.
                    if (apiResponse?.Container?.Sources != null && apiResponse.Container.Sources.Count > 0 && !HasErrors && !retry429)
                    {
                        foreach (CitationSource source in
                                        apiResponse.Container.Sources.Where(
                                            c => c.Gid != null && _sourceNotesDictionary.ContainsKey(c.Gid)))
                        {
                            // Each note is used once and removed, so a source returned twice gets
                            // its note only the first time.
                            source.Note = _sourceNotesDictionary[source.Gid];
                            _sourceNotesDictionary.Remove(source.Gid);
                        }

                        downloadTree.SourcesCollection.AddRange(apiResponse.Container.Sources);
                        OnSourcesDownload.Invoke(downloadTree.SourcesCollection.Count);
                        foreach (CitationSource item in apiResponse.Container.Sources)
                        {
                            if (item.Rgid != null)
                            {
                                // A repository pointer equal to IllegalRepositoryID is cleared on
                                // the source and creates no link.
                                if (item.Rgid.V.Equals(IllegalRepositoryID))
                                {
                                    item.Rgid = null;
                                }
                                else
                                {
                                    if (!repositoryGidHash.Contains(item.Rgid))
                                        repositoryGidHash.Add(item.Rgid);

                                    if (!_repoToSourceDictionary.ContainsKey(item.Rgid))
                                        _repoToSourceDictionary.TryAdd(item.Rgid, new ConcurrentBag<Gid>());
                                    // Each repository Gid maps to the sources that name it;
                                    // entries for repositories later downloaded are removed, and
                                    // the rest become FailedRepositoryLinks.
                                    _repoToSourceDictionary[item.Rgid].Add(item.Gid);
                                }
                            }
                        }
                    }
                } while (retry429);
            }; // action GetCitationSources

            if (sourceIdHash.Count > 0)
            {
                var MaxCount = 50;
                int position = 0;
                List<Gid> sHashList = sourceIdHash.ToList();
                OnChangeMaxStepsCount?.Invoke(sHashList.Count);
                // Full chunks are sent while more than a chunk remains after them, and the tail
                // goes after the loop. Example: 120 sources send 0-49 and 50-99 in the loop, then
                // 100-119; exactly 100 send 0-49 in the loop and 50-99 as the tail.
                while (position < sHashList.Count)
                {
                    if (_cancelHandled || HasErrors || position + MaxCount >= sHashList.Count)
                        break;

                    actionGetCitationSources(sHashList.GetRange(position, MaxCount));
                    position += MaxCount;
                }
                if (!_cancelHandled && position < sHashList.Count && !HasErrors)
                {
                    actionGetCitationSources(sHashList.GetRange(position, sHashList.Count - position));
                };
                // Dropping downloaded sources leaves in _sourceToCitationDictionary only sources
                // some citation named that never arrived.
                foreach (CitationSource source in downloadTree.SourcesCollection)
                {
                    ConcurrentBag<Tuple<Gid, Gid>> unused = null;
                    if (_sourceToCitationDictionary.ContainsKey(source.Gid))
                        _sourceToCitationDictionary.TryRemove(source.Gid, out unused);
                }
                foreach (KeyValuePair<Gid, ConcurrentBag<Tuple<Gid, Gid>>> src2cit in _sourceToCitationDictionary)
                {
                    if (!_sourceToCitationDictionaryFinal.ContainsKey(src2cit.Key))
                        _sourceToCitationDictionaryFinal.Add(src2cit.Key, src2cit.Value.ToList());
                }
            }
            if (!_cancelHandled && !HasErrors)
                FetchRepositoryListByGid(repositoryGidHash, downloadTree);
        }

        /// <summary>
        /// Completes the repository set from the tree's repository list, then downloads every
        /// repository in chunks of MaxCount, one request at a time. Repositories still missing
        /// afterwards keep their source links in the dictionary behind FailedRepositoryLinks.
        /// Not-found rejections are partial; other failures set HasErrors and stop the method.
        /// </summary>
        private void FetchRepositoryListByGid(
            HashSet<Gid> repositoryGidHash,
            API3DownloadTreeResponse downloadTree)
        {
            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(_treeID);

            API3PostRequest request = new API3PostRequest("/btas/person/listcitationrepositories");

            ListCitationRepositoriesResponse apiResponse = null;
            var retry429 = false;
            do
            {
                retry429 = false;

                TimeSpan secondsWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                {
                    OnWaitingFenberaResponse.Invoke();

                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                var apiRequest = new ListCitationRepositoriesRequest(treeGid);
                BaseServiceProvider<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse> responseListRepoProvider = new BaseServiceProvider<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse>(
                    request,
                    apiRequest, _responseObjectsPool);

                apiResponse = null;
                try
                {
                    apiResponse = responseListRepoProvider.SendRequest();
                }
                catch (API3ResponseException<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse> exc)
                {
                    SyncLog.AddLogEntry(exc,
                        "DownloadFullTreeServiceProvider responseListRepoProvider.SendRequest(): result response contains error(s)");

                    Guid errId = Guid.NewGuid();
                    if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                    apiResponse = exc?.Response;
                    HasErrors = true;
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex,
                            "DownloadFullTreeServiceProvider responseListRepoProvider.SendRequest(): result error(s)");
                        apiResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }
            } while (retry429);

            if (_cancelHandled || HasErrors)
            {
                return;
            }

            if (apiResponse?.Container?.Repositories != null)
            {
                foreach (CitationRepository item in apiResponse.Container.Repositories)
                {
                    if ((item.Gid != null && !repositoryGidHash.Contains(item.Gid)))
                        repositoryGidHash.Add(item.Gid);
                }
            }

            try
            {
                // The IllegalRepositoryID value is dropped from the set before any request is
                // built.
                repositoryGidHash.Remove(new Gid(IllegalRepositoryID));
            }
            catch
            {

            }

            if (repositoryGidHash.Count > 0 && !_cancelHandled)
            {
                List<Gid> sourceIDHash1 = repositoryGidHash.ToList();
                OnChangeMaxStepsCount?.Invoke(repositoryGidHash.Count);

                // Each chunk repeats on 429 until it goes through. After a fatal error or cancel
                // the method returns at once and the link dictionaries are not copied to the final
                // one.
                foreach (var chunk in sourceIDHash1.SplitIntoChunks(MaxCount))
                {
                    API3PostRequest request2 = new API3PostRequest("/btas/person/getcitationrepositories");
                    GetCitationRepositoriesResponse apiResponse2 = null;
                    do
                    {
                        if (_cancelHandled || HasErrors)
                        {
                            return;
                        }

                        retry429 = false;

                        TimeSpan secondsWait1 = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait1))
                        {
                            OnWaitingFenberaResponse.Invoke();
                            if (WasOnlineTreeModificationDateChanged())
                            {
                                throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                            }
                        }
                        if (_cancelHandled || HasErrors)
                        {
                            return;
                        }

                        GetCitationRepositoriesRequest apiRequest2 = new GetCitationRepositoriesRequest(chunk.ToList());
                     
                        BaseServiceProvider<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse> responseProvider = new BaseServiceProvider<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse>(
                            request2,
                            apiRequest2, _responseObjectsPool);
                        try
                        {
                            apiResponse2 = responseProvider.SendRequest();
                        }
                        catch (API3ResponseException<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse> exc)
                        {
                            SyncLog.AddLogEntry(exc,
                                "DownloadFullTreeServiceProvider responseProvider.SendRequest(): result response contains error(s)");
                            Guid errId = Guid.NewGuid();
                            if (apiRequest2 != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest2.ToJson()); }
                            if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                            apiResponse2 = exc?.Response;

                            var retry429_2 = true;
                            // Same not-found rule as the other stages, with HasErrors assigned
                            // from it.
                            if (apiResponse2.ErrorCode == (int)ErrorCodes.Success ||
                                apiResponse2.ErrorCode == (int)ErrorCodes.ObjectNotFound)
                            {
                                retry429_2 = false;
                                foreach (Error error in apiResponse2.Errors.Values)
                                {
                                    if (error?.Code != (int)ErrorCodes.ObjectNotFound)
                                    {
                                        retry429_2 = true;
                                        break;
                                    }
                                }
                            }

                            if (!retry429_2)
                            {
                                HasPartialErrors = true;
                            }
                            HasErrors = retry429_2;
                        }
                        catch (System.Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                            }
                            else
                            {
                                SyncLog.AddLogEntry(ex,
                                "DownloadFullTreeServiceProvider responseProvider.SendRequest(): result error(s)");
                                apiResponse2 = null;
                                HasErrors = true;
                                DownloadException = ex;
                            }
                        }
                    } while (retry429);

                    if (_cancelHandled || HasErrors)
                    {
                        return;
                    }

                    if ((apiResponse2?.Container?.Repositories?.Count > 0))
                    {
                        downloadTree.RepositoriesCollection.AddRange(apiResponse2.Container.Repositories);
                        OnRepositoriesDownload.Invoke(downloadTree.RepositoriesCollection.Count);
                    }
                }

                // Removing downloaded repositories leaves only repositories named by sources that
                // never arrived.
                foreach (CitationRepository repository in downloadTree.RepositoriesCollection)
                {
                    ConcurrentBag<Gid> unused = null;
                    if (repositoryGidHash.Contains(repository.Gid))
                        _repoToSourceDictionary.TryRemove(repository.Gid, out unused);
                }

                _repoToSourceDictionaryFinal.Clear();
                foreach (KeyValuePair<Gid, ConcurrentBag<Gid>> repo2src in _repoToSourceDictionary)
                {
                    if (!_repoToSourceDictionaryFinal.ContainsKey(repo2src.Key))
                        _repoToSourceDictionaryFinal.Add(repo2src.Key, repo2src.Value.ToList());
                }
            }
        }

        /// <summary>
        /// Looks up this tree and sets downloadTree.RootPersonGid from its membership list. With a
        /// user id in the stored credentials, the root of that user's membership is used, which may
        /// be null; without one, the first membership that has a root. OnRootPersonDownload fires
        /// before each attempt, and a 429 repeats the request.
        /// </summary>
        private void FetchRootPerson(MemberTreeGid treeGid, API3DownloadTreeResponse downloadTree)
        {
            var retry429 = false;
            GetTreesResponse apiClientDetailTreeResponse = null;
            do
            {
                retry429 = false;
                API3PostRequest request = new API3PostRequest("/btas/person/gettrees");
                GetTreesRequest apiRequest = new GetTreesRequest(new List<MemberTreeGid>() { treeGid }, true);

                BaseServiceProvider<GetTreesRequest, GetTreesResponse> getTreesResponseProvider = new BaseServiceProvider<GetTreesRequest, GetTreesResponse>(
                    request,
                    apiRequest, _responseObjectsPool);

                if (_cancelHandled || HasErrors)
                    return;

                TimeSpan secondsWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref secondsWait))
                {
                    OnWaitingFenberaResponse.Invoke();

                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                if (_cancelHandled || HasErrors)
                    return;

                OnRootPersonDownload.Invoke();

                try
                {
                    apiClientDetailTreeResponse = getTreesResponseProvider.SendRequest();
                }
                catch (API3ResponseException<GetTreesRequest, GetTreesResponse> exc)
                {
                    SyncLog.AddLogEntry(exc,
                        "DownloadFullTreeServiceProvider getTreesResponseProvider.SendRequest(): result response contains error(s)");
                    Guid errId = Guid.NewGuid();
                    if (apiRequest != null) { SyncLog.AddLogEntry(errId.ToString() + " " + apiRequest.ToJson()); }
                    if (exc?.Response != null) { SyncLog.AddLogEntry(errId.ToString() + " " + exc.Response.ToJson()); }

                    apiClientDetailTreeResponse = exc?.Response;
                    HasErrors = true;
                }
                catch (System.Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        retry429 = true;

                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex,
                            "DownloadFullTreeServiceProvider getTreesResponseProvider.SendRequest(): result error(s)");
                        apiClientDetailTreeResponse = null;
                        HasErrors = true;
                        
                        DownloadException = ex;
                    }
                }
            } while (retry429);

            if (_cancelHandled || HasErrors)
                return;

            if (apiClientDetailTreeResponse?.Container?.Trees != null && apiClientDetailTreeResponse.Container.Trees.Count > 0)
            {
                IAPI3Token ioToken = FTMSecurity.GetCredentials()?.AuthToken;
                Tree tree = apiClientDetailTreeResponse.Container.Trees.First();
                // An empty user id falls back to the first membership with a root, in list order.
                if (string.IsNullOrEmpty(ioToken.UserId))
                {
                    foreach (TreeMembership membership in tree.Members)
                    {
                        if (membership.Root != null)
                        {
                            downloadTree.RootPersonGid = membership.Root;
                            break;
                        }
                    }
                }
                else
                {
                    // When the user has no membership in the tree, RootPersonGid is left unset.
                    TreeMembership membership = tree.Members.Where(x => x.Uid == ioToken.UserId)?.FirstOrDefault();
                    if (membership != null)
                    {
                        downloadTree.RootPersonGid = membership.Root;
                    }
                }
            }

        }

        /// <summary>
        /// Initializes the options.
        /// </summary>
        /// <param name="api3GetPersonsRequest">The download request.</param>
        private static void InitializeOptions(API3GetPersonsRequest api3GetPersonsRequest, bool asksNotesOnly = false, bool useEvidences = true)
        {
            // Replaces the request's options entirely, so the two requests made for one batch
            // never mix fields. Notes-only asks for Note in plain text and nothing else; otherwise
            // the full field list is sent without Note.
            api3GetPersonsRequest.Options = new GetPersonsOptions();
            api3GetPersonsRequest.Options.Fields = new List<GetPersonsOptions.FieldsEnum>();
            if (!asksNotesOnly)
            {
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Names);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Family);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Events);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Gender);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Relations);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.CommonAncestorofTwo);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Identifiers);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.__Internal__OBJECTS__);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Media);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Photo);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.LastChanged);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Logs);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Changed);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.ChangedBy);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Created);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Pictures);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.ConfirmedChanges);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Chats);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.RejectedProposals);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.PendingProposals);
                // Evidence is left out only for the single-person retry after the service refused
                // that person with one of the reserved-collection messages.
                if (useEvidences)
                    api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Evidence);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.DataStatus);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.LDSOrdinances);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.PrimaryLDSOrdinance);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Hints);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Records);
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Tags);
            }
            else
            {
                api3GetPersonsRequest.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Note);
                api3GetPersonsRequest.Options.NoteFormat = GetPersonsOptions.NoteFormatEnum.Plain;
            }

        }

        public void InitializeResponseObjectsPool()
        {
            // An existing pool is released before it is replaced, so repeated calls leave one live
            // pool.
            if (_responseObjectsPool != null)
                ReleaseResponseObjectsPool();

            _responseObjectsPool = new API3ResponseObjectPool();
        }

        public void ReleaseResponseObjectsPool()
        {
            // A second release, or one without a pool, does nothing.
            if (_responseObjectsPool == null)
                return;

            _responseObjectsPool.Release();
            _responseObjectsPool = null;
        }

        /// <summary>
        /// Lowers the worker cap after a 429: 10 drops to 5, any other value is halved and floored
        /// at MIN_TASKS_COUNT. Trace: 10 to 5; 5 gives 2.5, which truncates to 2; 2 gives 1, raised
        /// to 2, so the cap settles at 2.
        /// </summary>
        public void DecreaseTaskCounts()
        {
            switch (_max_tasks_count)
            {
                case MAX_TASK_COUNT:
                    {
                        _max_tasks_count = MEDIUM_TASKS_COUNT;
                        break;
                    }
                default:
                    {
                        double countd = _max_tasks_count;
                        countd /= 2;
                        if(countd < MIN_TASKS_COUNT)
                        {
                            _max_tasks_count = MIN_TASKS_COUNT;
                        }
                        else
                        {
                            _max_tasks_count = (int)countd;
                        }
                        break;
                    }
            }
        }

        public bool WasOnlineTreeModificationDateChanged()
        {
            // Cancel counts as a change, so a cancelled download aborts at the next throttled
            // check; otherwise the functor stored by SendRequest decides. Within this class it is
            // only called while throttled.
            return _cancelHandled || _wasOnlineTreeModificationDateChanged.Invoke();
        }

    }
}
