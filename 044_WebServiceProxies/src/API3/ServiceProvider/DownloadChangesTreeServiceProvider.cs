/*
 * Downloads the online changes to one tree since a cutoff date into an API3DownloadTreeResponse.
 * SendRequest runs the stages in order: person count, changed citations, tree media, changed
 * people, then their citations, sources and repositories, then the root person and deleted items.
 * People and citations are fetched by parallel worker tasks that share queues, while the other
 * stages page through list endpoints one request at a time in pages of MaxCount. Most stages check
 * the shared _cancelHandled and HasErrors flags and skip their work once either is set. A 429
 * response lowers _max_tasks_count through DecreaseTaskCounts and reruns the step that failed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using FTM.Shared;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.SyncService;

namespace WebServiceProxies.API3.ServiceProvider
{
    using Exception = System.Exception;

    /// <summary>
    /// Holds the state of one download run for one tree and cutoff. SendRequest does not reset
    /// _cancelHandled, HasErrors or the link dictionaries; only the constructor gives them their
    /// starting values. A second call on the same instance therefore starts with whatever the first
    /// call left behind.
    /// </summary>
    public class DownloadChangesTreeServiceProvider
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check. This
        /// one is raised whenever a throttle check reports a wait, just before the cancel/change
        /// check that may throw.
        /// </summary>
        public event Action OnWaitingFenberaResponse = () => { };
        /// <summary>
        /// Receives the running size of downloadTree.PersonsCollection. It is raised inside
        /// downloadTreeLock after each batch is appended, so the reported count matches the
        /// collection at that moment.
        /// </summary>
        public event Action<int> OnPersonsDonwload = c => { };
        /// <summary>
        /// Receives the running size of CitationsCollection after each citation batch is appended
        /// under the local lock in FetchCitationListByGid.
        /// </summary>
        public event Action<int> OnCitationsDownload = c => { };
        /// <summary>
        /// Receives the running size of SourcesCollection after each successful source batch in
        /// FetchSourceListByGid.
        /// </summary>
        public event Action<int> OnSourcesDownload = c => { };
        /// <summary>
        /// Receives the size of RepositoriesCollection after the single repository download request
        /// succeeds.
        /// </summary>
        public event Action<int> OnRepositoriesDownload = c => { };
        /// <summary>
        /// Receives the cumulative number of media records returned by the list or getmedia
        /// requests. The count includes records that MediaDeleted later filters out.
        /// </summary>
        public event Action<int> OnMediaDownload = c => { };
        /// <summary>
        /// Raised before every gettrees attempt, including attempts repeated after a 429.
        /// </summary>
        public event Action OnRootPersonDownload = () => { };
        /// <summary>
        /// Receives a step total for the next phase: the number of queued citation ids, then the
        /// number of source ids, then the number of repository ids. For citations it is raised only
        /// when a final partial batch exists.
        /// </summary>
        public event Action<int> OnChangeMaxStepsCount = c => { };
        public event Action<int> OnPeopleChangesLoaded = c => { };
        /// <summary>
        /// Raised with GlobalStrings.DownloadingDataFromFenbera at the start of
        /// FetchAllTreeMediaByIO and FetchMedia, where no step total is known.
        /// </summary>
        public event Action<string> OnIndefiniteProcessStarted = c => { };

        /// <summary>
        /// Guards _peopleChangesMax and the check-and-raise in its setter. Callers also take it
        /// around a read followed by a write of PeopleChangesMaxCount, so the addition is atomic;
        /// C# locks are reentrant, so the nested lock in the setter does not deadlock.
        /// </summary>
        private readonly object _changesCountLocker = new object();

        /// <summary>
        /// Set by Cancel, and by the error paths that call Cancel. Worker tasks and loops read it
        /// between requests without locking, so a request already in flight finishes before they
        /// stop.
        /// </summary>
        private bool _cancelHandled;
        /// <summary>
        /// Caller-supplied check stored by SendRequest and consulted through
        /// WasOnlineTreeModificationDateChanged whenever the throttle manager reports a wait.
        /// </summary>
        private Func<bool> _wasOnlineTreeModificationDateChanged;
        /// <summary>
        /// The constructor replaces a null cutoff with this same epoch value. Every list request
        /// sends the cutoff plus one second.
        /// </summary>
        private DateTime _cutOffDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Set once an empty page or a page shorter than _rowCount has been seen. Until then the
        /// PeopleChangesMaxCount setter does not raise OnPeopleChangesLoaded, however many
        /// responses have arrived.
        /// </summary>
        private bool _changesCountLoaded;
        private int _peopleChangesMax;

        /// <summary>
        /// Total number of changed-person ids queued for download so far. Ids equal to
        /// IllegalPersonID are not counted. The setter takes part in response counting, as its
        /// inner comment explains.
        /// </summary>
        public int PeopleChangesMaxCount
        {
            get
            {
                lock (_changesCountLocker)
                {
                    return _peopleChangesMax;
                }
            }
            // Every assignment, even one that writes back the current value, counts as one
            // answered page. It must therefore run exactly once for each changed-person page that
            // does not fail.
            private set
            {
                lock (_changesCountLocker)
                {
                    // Each changed-person page request increments _numberOfChangesResponses before
                    // it is sent, and this setter is where the counter is decremented for each
                    // page answered (a failed request decrements it where it is caught).
                    // OnPeopleChangesLoaded fires only after the end of the change list has been
                    // seen (_changesCountLoaded) and the counter is back at zero. It therefore
                    // reports the final total rather than a running one.
                    Interlocked.Decrement(ref _numberOfChangesResponses);
                    _peopleChangesMax = value;
                    if (_changesCountLoaded && _numberOfChangesResponses == 0)
                    {
                        OnPeopleChangesLoaded(value);
                    }
                }
            }
        }

        /// <summary>
        /// Incremented before each changed-person page request and decremented in the
        /// PeopleChangesMaxCount setter, or where a failed request is caught.
        /// </summary>
        private int _numberOfChangesResponses;
        /// <summary>
        /// Person id strings handed in by the caller. Each id is removed here once the person is
        /// downloaded or listed as deleted online. FetchAllDeletedItems then checks the ids that
        /// remain against the server.
        /// </summary>
        private HashSet<string> _amtOfPersonNeedToCheckForDelete = new HashSet<string>();
        /// <summary>
        /// Maps a citation gid to the persons whose evidence pointers reference it. Person workers
        /// fill it concurrently. After the citation download, the entries of citations that arrived
        /// are removed, so the entries left are links to citations that did not arrive.
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Gid>> _citationToPersonDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Gid>>();
        /// <summary>
        /// Snapshot of the leftover citation links, rebuilt at the end of FetchCitationListByGid
        /// and returned as the live instance by FailedCitationsLinks.
        /// </summary>
        private readonly Dictionary<Gid, List<Gid>> _citationToPersonDictionaryFinal = new Dictionary<Gid, List<Gid>>();

        /// <summary>
        /// Maps a source gid to (citation gid, citation Pgid) pairs. Entries are added while
        /// downloaded citations are processed and removed in FetchSourceListByGid for each source
        /// that arrived.
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Tuple<Gid, Gid>>> _sourceToCitationDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Tuple<Gid, Gid>>>();
        /// <summary>
        /// Leftover source links, copied in FetchSourceListByGid. Unlike the other two snapshots it
        /// is not cleared first; an existing key keeps its first list.
        /// </summary>
        private readonly Dictionary<Gid, List<Tuple<Gid, Gid>>> _sourceToCitationDictionaryFinal = new Dictionary<Gid, List<Tuple<Gid, Gid>>>();

        /// <summary>
        /// Maps a repository gid to the gids of the sources that reference it. Entries are removed
        /// in FetchRepositoryListByGid for each repository that arrived.
        /// </summary>
        private readonly ConcurrentDictionary<Gid, ConcurrentBag<Gid>> _repoToSourceDictionary = new ConcurrentDictionary<Gid, ConcurrentBag<Gid>>();
        private readonly Dictionary<Gid, List<Gid>> _repoToSourceDictionaryFinal = new Dictionary<Gid, List<Gid>>();

        /// <summary>
        /// Notes taken from the IO source listing, keyed by source gid. Each note is copied onto
        /// the full source record with the same gid and then removed, so it is applied at most
        /// once.
        /// </summary>
        private readonly Dictionary<Gid, string> _sourceNotesDictionary = new Dictionary<Gid, string>();

        /// <summary>
        /// Tree gid built from the numeric id. GidHelper.GenerateMemberTreeGID derives the
        /// member-tree form of it, which is used in requests and as the MediaCollection key.
        /// </summary>
        private Gid _treeID;
        private int _rowCount;
        /// <summary>
        /// Raw numeric tree id, used for the person-count request and for building person gids from
        /// the media callback results.
        /// </summary>
        private long _treeIDLong;


        /// <summary>
        /// Worker count for parallel rounds. DecreaseTaskCounts moves it 10 → 5 → 2 → 2 after
        /// successive 429 responses, and SendRequest restores 10 at the start of each call.
        /// </summary>
        private const int MAX_TASK_COUNT = 10;
        private const int MEDIUM_TASKS_COUNT = 5;
        private const int MIN_TASKS_COUNT = 2;
        private int _max_tasks_count;

        /// <summary>
        /// Page size for every list request and batch size for person, citation, source, media and
        /// deleted-person requests.
        /// </summary>
        private const int MaxCount = 50;
        private const int MaxRetryCount = 1;

        /// <summary>
        /// Keeps both forms of the tree id and clears the error flags. A null cutoff means the
        /// epoch, so the list endpoints return everything changed after it.
        /// </summary>
        public DownloadChangesTreeServiceProvider(long treeID, DateTime? cutOffDate)
        {
            _treeIDLong = treeID;
            _treeID = GidHelper.GenerateTreeGID(treeID);
            HasErrors = false;
            HasPartialErrors = false;
            _cutOffDate = cutOffDate ?? new DateTime(1970, 1, 1);
        }

        /// <summary>
        /// Only sets the flag. Loops and workers see it at their next check, and nothing in the
        /// class sets it back to false.
        /// </summary>
        public void Cancel()
        {
            _cancelHandled = true;
        }

        /// <summary>
        /// The last exception recorded by an error path. Several paths set HasErrors without
        /// setting this, so it can be null even when HasErrors is true.
        /// </summary>
        public Exception DownloadException { get; private set; }

        /// <summary>
        /// Shared by all worker tasks without locking. Most paths only set it to true, but
        /// FetchMedia and the source and repository batch handlers assign a computed flag, so a
        /// later non-critical batch can set it back to false.
        /// </summary>
        public bool HasErrors { get; private set; }

        /// <summary>
        /// Media ids that FetchMedia requests in batches after the full tree media listing. It is
        /// skipped when the list is null or empty.
        /// </summary>
        public List<string> AmtOfMediasToDownloadInfo { get; set; }

        /// <summary>
        /// A null value is ignored, so the default empty set stays in place and the deleted-person
        /// probe has nothing to check.
        /// </summary>
        public HashSet<string> AmtOfPersonNeedToCheckForDelete
        {
            set
            {
                if (value != null)
                {
                    _amtOfPersonNeedToCheckForDelete = value;
                }
            }
        }

        /// <summary>
        /// Set when a citation, source, repository or media batch failed only with per-item errors
        /// of code 5; such batches are kept and the run goes on.
        /// </summary>
        public bool HasPartialErrors { get; private set; }

        /// <summary>
        /// Exposes the live dictionary rather than a copy. It is filled only when citations were
        /// downloaded.
        /// </summary>
        public Dictionary<Gid, List<Gid>> FailedCitationsLinks => _citationToPersonDictionaryFinal;

        public Dictionary<Gid, List<Tuple<Gid, Gid>>> FailedSourcesLinks => _sourceToCitationDictionaryFinal;

        public Dictionary<Gid, List<Gid>> FailedRepositoryLinks => _repoToSourceDictionaryFinal;

        /// <summary>
        /// SendRequest sets this to the tree gid value. Changed-person and changed-citation entries
        /// whose person id equals it are not downloaded.
        /// </summary>
        private string IllegalPersonID { get; set; }

        /// <summary>
        /// Built by SendRequest from the tree's group. A citation reference equal to it is cleared
        /// from the evidence pointer and never requested.
        /// </summary>
        private string IllegalCitationID { get; set; }

        /// <summary>
        /// Built from the tree's group. A citation's source reference equal to it is set to null,
        /// and a listed source with this gid is not added to the download set.
        /// </summary>
        private string IllegalSourceID { get; set; }

        /// <summary>
        /// Built from the tree's group. A source's repository reference equal to it is set to null
        /// and is not linked, and this id is removed from the repository download set.
        /// </summary>
        private string IllegalRepositoryID { get; set; }

        /// <summary>
        /// Optional caller lookup from a media id to raw person ids. Its results are turned into
        /// person gids in GetChangedPeopleFromCropRects and queued for download.
        /// </summary>
        public Func<string, HashSet<string>> GetAssosiatedWithMediaPersons { get; set; }

        /// <summary>
        /// Runs the whole download and returns the response even when it stopped early, so callers
        /// must check HasErrors, HasPartialErrors and DownloadException. It throws
        /// ArgumentNullException for a null functor and RestServiceProviderException when a
        /// throttle wait finds the run cancelled or the online tree changed.
        /// </summary>
        public API3DownloadTreeResponse SendRequest(bool hasOnlineChanges, Func<bool> wasOnlineTreeModificationDateChanged)
        {
            if (wasOnlineTreeModificationDateChanged == null) { throw new ArgumentNullException("This functor should be not null"); }
            _wasOnlineTreeModificationDateChanged = wasOnlineTreeModificationDateChanged;

            // Restores the full worker count and the page size for this run, so the reductions
            // made by DecreaseTaskCounts in a previous run do not carry over.
            _max_tasks_count = MAX_TASK_COUNT;
            _rowCount = MaxCount;
            var downloadTree = new API3DownloadTreeResponse();
            var downloadTreeLock = new object();

            // Citation gids referenced by the evidence pointers of downloaded persons. Person
            // workers fill it under evidenceGidListLock, and it becomes the citation download list
            // once the people stage ends.
            var evidenceGidList = new HashSet<Gid>();
            var evidenceGidListLock = new object();

            // this map shows all media associated with a tree: key is TREE_GID, value is the media ID list
            var mediaSetList = new Dictionary<string, HashSet<string>>();
            var mediaSetListLock = new object();

            // The member-tree form of the tree gid. It is used in every tree-scoped request and as
            // the key of this tree's entry in downloadTree.MediaCollection.
            var treeGid = GidHelper.GenerateMemberTreeGID(this._treeID);
            downloadTree.Version = ATM3Settings.CurrentVersion;

            // The person count is only requested when there are online changes. The loop repeats
            // only after a 429 (with fewer workers); any other failure leaves TotalPersonsCount at
            // 0 and the run continues.
            if (hasOnlineChanges)
            {
                var hasErrors = false;
                do
                {
                    hasErrors = false;
                    downloadTree.TotalPersonsCount = 0;

                    var timeout = new TimeSpan();
                    // IsInThrottle reports the wait through timeout, but this loop does not sleep
                    // on it. It only raises the waiting event and checks for cancel or a changed
                    // tree, which ends the run with an exception.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                        }
                    }

                    //request data
                    IOTreeDownloadCountsResponse response = null;
                    try
                    {
                        var getTreeDetailInfo = new TreeIODownloadCountServiceProvider(this._treeIDLong);
                        response = getTreeDetailInfo.SendRequest();
                        downloadTree.TotalPersonsCount = response?.PersonasCount ?? 0;


                    }
                    catch (API3ResponseException<IOBaseRequest, IOTreeDownloadCountsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider : get Tree Detail Info result response contains error(s)");
                        // A fresh guid prefixes the related log lines, so the request and response
                        // entries of one failure can be matched in the log.
                        var guid = System.Guid.NewGuid();
                        if (error.Response!=null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                        downloadTree.TotalPersonsCount = 0;
                    }
                    catch (Exception ex)
                    {
                        // On 429 the worker count is lowered and the count request is sent again;
                        // there is no delay beyond the next throttle check.
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            hasErrors = true;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex, "Can't get tree detail info");
                        }
                        downloadTree.TotalPersonsCount = 0;
                    }
                } while (hasErrors);
            }

            var personNotes = new ConcurrentDictionary<Gid, Note>();

            // Excluded-id values depend on _treeID, so they are set here before any list or
            // download lambda runs.
            IllegalPersonID = _treeID.V;
            IllegalCitationID = $":9000:{GidHelper.GetGroup(_treeID)}";
            IllegalSourceID = $":9001:{GidHelper.GetGroup(_treeID)}";
            IllegalRepositoryID = $":9002:{GidHelper.GetGroup(_treeID)}";


            // Keys are person gid strings that still need downloading; the bool values are never
            // read. Persons from changed citations and media tags are added here. Page workers
            // remove every person they list, and whatever remains is batched into the download
            // queue afterwards.
            var personsAllHash = new ConcurrentDictionary<string, bool>();

            // Per-person fallback with the note-bearing options. An API error on one person is
            // logged and that person is skipped without setting HasErrors. Any other exception
            // sets HasErrors and returns null, abandoning the remaining persons. A null list
            // returns null.
            Func<IList<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsNoteInfoOneByOne = downList =>
            {
                if (downList == null)
                    return null;
                var finalResponse = new GetPersonsResponse();
                // Starts from an empty container with a list, so results of several single-person
                // requests can be appended into one response.
                finalResponse.Container = new Container(null, null, null, null, null, null, null, "3.0");
                finalResponse.Container.Persons = new List<Person>();
                foreach (var itemGid in downList)
                {
                    var request = new API3GetPersonsRequest
                    {
                        PersonGids = new List<MemberTreePersonGid>()
                    };
                    request.PersonGids.Add(itemGid);
                    request.InitializeOptions(true, true);
                    var personProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(request, request);
                    GetPersonsResponse response = null;
                    try
                    {
                        response = personProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                        var guid = System.Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} {request.ToJson()}");
                        if (error.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                        continue;
                    }
                    catch (Exception ex)
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                        finalResponse = null;
                        HasErrors = true;
                        break;
                    }
                    if (response?.Container?.Persons != null)
                    {
                        finalResponse.Container.Persons.AddRange(response.Container.Persons);
                    }
                }
                return finalResponse;
            };

            // Sends one batch request with options (true, true) and keeps each non-blank person
            // note in personNotes. After an API error it falls back to one-by-one requests and
            // assigns HasErrors from whether that fallback returned persons, which can also clear
            // the flag.
            Action<List<MemberTreePersonGid>> downloadPersonsNoteInfo = downList =>
            {
                var personProvider = new API3GetPersonsRequest();
                personProvider.PersonGids = new List<MemberTreePersonGid>();
                personProvider.PersonGids.AddRange(downList);
                personProvider.InitializeOptions(true, true);


                var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                GetPersonsResponse responseResult;
                try
                {
                    responseResult = response.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                    SyncLog.AddLogEntry($"{guid} Try oneByone...");
                    responseResult = downloadPersonsNoteInfoOneByOne(downList);
                    HasErrors = responseResult?.Container?.Persons == null;
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    responseResult = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                if (responseResult?.Container?.Persons != null)
                {
                    // HasErrors is shared by all workers, so a failure in any batch also stops
                    // this batch's notes from being stored.
                    if (HasErrors != true)
                    {
                        foreach (var person in responseResult.Container.Persons)
                        {
                            if (person.Gid != null)
                            {
                                if (!string.IsNullOrWhiteSpace(person.Note?.Txt))
                                {
                                    personNotes.TryAdd(person.Gid, person.Note);
                                }
                            }
                        }
                    }
                }
            };

            // Requests one person with both options false. It is used only after the specific
            // server error matched in downloadPersonsInfoOneByOne. Any failure here is fatal:
            // HasErrors and DownloadException are set and null is returned.
            Func<MemberTreePersonGid, GetPersonsResponse> downloadPersonsInfoOneByOneWithoutEvidences = personGid =>
            {
                var personProvider = new API3GetPersonsRequest();
                personProvider.PersonGids = new List<MemberTreePersonGid>();
                personProvider.PersonGids.Add(personGid);
                personProvider.InitializeOptions(false, false);
                var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                GetPersonsResponse responseResult = null;
                try
                {
                    responseResult = response.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                    var guid = System.Guid.NewGuid();
                    if (personProvider != null)
                        SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                    if (error?.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                    SyncLog.AddLogEntry($"{guid} Fatal failure - stop sync. Can't download person {personGid.V}");
                    responseResult = null;
                    HasErrors = true;
                    DownloadException = error;
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                    responseResult = null;
                    HasErrors = true;
                    DownloadException = ex;
                }
                return responseResult;
            };

            // Per-person fallback with options (false, true). An API error that does not match the
            // retry pattern sets HasErrors and nulls the result but does not break the loop. The
            // remaining persons are still requested, yet their results are dropped by the
            // HasErrors check, and null is returned. A non-API exception stops the loop at once.
            Func<IList<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsInfoOneByOne = downList =>
            {
                if (downList == null)
                    return null;
                var finalResponse = new GetPersonsResponse();
                finalResponse.Container = new Container(null, null, null, null, null, null, null, "3.0");
                finalResponse.Container.Persons = new List<Person>();
                foreach (var itemGid in downList)
                {
                    var personProvider = new API3GetPersonsRequest();
                    personProvider.PersonGids = new List<MemberTreePersonGid>();
                    personProvider.PersonGids.Add(itemGid);
                    personProvider.InitializeOptions(false, true);
                    var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                    GetPersonsResponse responseResult = null;
                    try
                    {
                        responseResult = response.SendRequest();
                    }
                    catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s) (OneByOne)");
                        var guid = System.Guid.NewGuid();
                        if (personProvider != null)
                            SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                        if (error?.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                        // Only this exact error shape triggers the retry without evidences:
                        // ErrorCode 7, exactly one error entry, keyed "ServiceException", whose
                        // Error message equals one of the four listed texts. Any other API error
                        // is fatal for the run.
                        if (error.Response?.ErrorCode == 7 && 
                            (error.Response.Errors?.Count ?? 0) == 1 
                            && error.Response.Errors.ContainsKey("ServiceException") 
                            && error.Response.Errors["ServiceException"] is Error errVal 
                            && (errVal.Message?.Equals("Reserved CollectionId (1006) not valid for RecordGID") == true
                            || errVal.Message?.Equals("Reserved CollectionId (1093) not valid for RecordGID") == true
                            || errVal.Message?.Equals("Reserved CollectionId (1094) not valid for RecordGID") == true
                            || errVal.Message?.Equals("Reserved CollectionId (1095) not valid for RecordGID") == true))
                        {
                            SyncLog.AddLogEntry($"{guid} Start One Person downloading without evidences (API-181 fix)...");
                            responseResult = downloadPersonsInfoOneByOneWithoutEvidences(itemGid);
                        }
                        else
                        {
                            SyncLog.AddLogEntry($"{guid} Fatal failure - stop sync. Can't download person {itemGid.V}");
                            finalResponse = null;
                            HasErrors = true;
                            DownloadException = error;
                        }
                    }
                    catch (Exception ex)
                    {
                        SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s) (OneByOne)");
                        finalResponse = null;
                        HasErrors = true;
                        DownloadException = ex;
                        break;
                    }

                    if (responseResult?.Container?.Persons != null)
                    {
                        if (HasErrors != true)
                        {
                            finalResponse.Container.Persons.AddRange(responseResult?.Container?.Persons);
                        }
                    }
                }
                return finalResponse;
            };

            // Batch person download with options (false, true); it falls back to
            // downloadPersonsInfoOneByOne after an API error. Successful persons go into
            // PersonsCollection, and their evidence pointers and media are recorded the same way
            // as in downloadPersonsInfoWithNoteInfo.
            Action<List<MemberTreePersonGid>> downloadPersonsInfo = downList =>
            {
                var personProvider = new API3GetPersonsRequest();
                personProvider.PersonGids = new List<MemberTreePersonGid>();
                personProvider.PersonGids.AddRange(downList);
                personProvider.InitializeOptions(false, true);

                var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                GetPersonsResponse responseResult;
                try
                {
                    responseResult = response.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                    SyncLog.AddLogEntry($"{guid} Start One By One downloading...");
                    responseResult = downloadPersonsInfoOneByOne(downList);
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    responseResult = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                if (responseResult?.Container?.Persons != null)
                {
                    if (HasErrors != true)
                    {
                        lock (downloadTreeLock)
                        {
                            downloadTree.PersonsCollection.AddRange(responseResult.Container.Persons);
                        }

                        foreach (var person in responseResult.Container.Persons)
                        {
                            if (person.Ep != null)
                            {
                                foreach (var evidencePointer in person.Ep)
                                {
                                    // An evidence pointer names its citation through Cgid when
                                    // that is set, and through Gid otherwise.
                                    var evidenceId = (evidencePointer.Cgid != null) ? evidencePointer.Cgid : evidencePointer.Gid;
                                    // A pointer to IllegalCitationID has both ids cleared on the
                                    // person object itself, so the downloaded person no longer
                                    // carries it. The id is also not queued for download.
                                    if (evidenceId.Equals(IllegalCitationID))
                                    {
                                        evidencePointer.Gid = null;
                                        evidencePointer.Cgid = null;
                                        continue;
                                    }

                                    lock (evidenceGidListLock)
                                    {
                                        evidenceGidList.Add(evidenceId);
                                    }

                                    // ContainsKey, TryAdd and the indexer are separate steps. If
                                    // two workers race, one TryAdd loses, and both then add into
                                    // whichever bag won, so no link is lost.
                                    if (!_citationToPersonDictionary.ContainsKey(evidenceId))
                                    {
                                        _citationToPersonDictionary.TryAdd(evidenceId, new ConcurrentBag<Gid>());
                                    }
                                    _citationToPersonDictionary[evidenceId].Add(person.Gid);
                                }
                            }

                            // Media ids are first gathered into a local dictionary, because
                            // GatherPersonMedia has no locking. They are then merged into the
                            // shared mediaSetList under mediaSetListLock.
                            var mediaSet = new Dictionary<string, HashSet<string>>();
                            GatherPersonMedia(person, mediaSet);
                            foreach (var kvp in mediaSet)
                            {
                                lock (mediaSetListLock)
                                {
                                    if (!mediaSetList.ContainsKey(kvp.Key))
                                    {
                                        // The first set seen for a tree is stored as is; sets for
                                        // the same tree found later are merged into it id by id.
                                        mediaSetList.Add(kvp.Key, kvp.Value);
                                        continue;
                                    }
                                    var existingContainerForAllTrees = mediaSetList[kvp.Key];
                                    foreach (var mediaId in kvp.Value)
                                    {
                                        existingContainerForAllTrees.Add(mediaId);
                                    }
                                }
                            }
                        }

                        //отправка обновленного датасета пакета
                        lock (downloadTreeLock)
                        {
                            OnPersonsDonwload(downloadTree.PersonsCollection.Count);
                        }
                    }
                }
            };

            // The work unit of each person worker. It makes two requests for the same batch:
            // options (false, true) for the person data, then (true, true) for the notes, which
            // are copied onto the first result by gid. It rethrows a 429 so the worker can put the
            // batch back, and any other failure only sets HasErrors.
            Action<IList<MemberTreePersonGid>> downloadPersonsInfoWithNoteInfo = downList =>
            {
                var personProvider = new API3GetPersonsRequest();
                personProvider.PersonGids = new List<MemberTreePersonGid>();
                personProvider.PersonGids.AddRange(downList);
                personProvider.InitializeOptions(false, true);

                var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                GetPersonsResponse responseResult;
                try
                {
                    responseResult = response.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    if (personProvider != null)
                        SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                    SyncLog.AddLogEntry($"{guid} Start One By One downloading...");
                    // downloadPersonsInfoOneByOne sets HasErrors itself when it fails, so no
                    // assignment is needed here.
                    responseResult = downloadPersonsInfoOneByOne(downList);
                }
                catch (Exception ex)
                {
                    // A 429 is rethrown before any logging or flag change, so the batch is not
                    // counted as failed and can be requeued by the worker.
                    if (ex.Is429TooManyRequestsError())
                    {
                        throw;
                    }
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    responseResult = null;
                    HasErrors = true;
                    DownloadException = ex;
                }


                // Because HasErrors is shared, a failure in another batch also stops this one.
                // Nothing from this batch has been stored yet, so it is dropped whole.
                if (HasErrors || _cancelHandled)
                {
                    return;
                }

                personProvider = new API3GetPersonsRequest();
                personProvider.PersonGids = new List<MemberTreePersonGid>();
                personProvider.PersonGids.AddRange(downList);
                personProvider.InitializeOptions(true, true);

                response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);
                GetPersonsResponse responseResultWithNoteInfo = null;
                try
                {
                    responseResultWithNoteInfo = response.SendRequest();
                }
                catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    if (personProvider != null)
                        SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                    SyncLog.AddLogEntry($"{guid} Try oneByone...");
                    // A note fallback that returns persons leaves HasErrors as it is; only a null
                    // or empty fallback marks the run as failed.
                    responseResultWithNoteInfo = downloadPersonsNoteInfoOneByOne(downList);
                    if (responseResultWithNoteInfo?.Container?.Persons == null)
                        HasErrors = true;
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        throw;
                    }

                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result error(s)");
                    responseResultWithNoteInfo = null;
                    HasErrors = true;
                    DownloadException = ex;
                }

                if (HasErrors || _cancelHandled)
                {
                    return;
                }
                // Only non-blank notes are kept. If a gid appears twice, the later note wins.
                var personsNotes = new Dictionary<Gid, Note>();
                if (responseResultWithNoteInfo != null)
                {
                    if (responseResultWithNoteInfo?.Container?.Persons?.Any() == true)
                    {
                        foreach (var person in responseResultWithNoteInfo.Container.Persons)
                        {
                            if (person?.Gid != null)
                            {
                                if (!string.IsNullOrWhiteSpace(person?.Note?.Txt))
                                {
                                    personsNotes[person.Gid] = person.Note;
                                }
                            }

                        }
                    }
                }

                if (responseResult?.Container?.Persons != null)
                {
                    if (HasErrors != true)
                    {
                        foreach (var person in responseResult.Container.Persons)
                        {
                            // The note from the second request replaces the person's own Note; a
                            // person without a matching entry keeps whatever the first request
                            // returned.
                            if (personsNotes.TryGetValue(person.Gid, out var note))
                            {
                                person.Note = note;
                            }

                            if (person.Ep != null)
                            {
                                foreach (var evidencePointer in person.Ep)
                                {
                                    var evidenceId = (evidencePointer.Cgid != null) ? evidencePointer.Cgid : evidencePointer.Gid;
                                    if (((object)evidenceId).Equals(IllegalCitationID))
                                    {
                                        evidencePointer.Gid = null;
                                        evidencePointer.Cgid = null;
                                        continue;
                                    }

                                    lock (evidenceGidListLock)
                                    {
                                        evidenceGidList.Add(evidenceId);
                                    }

                                    if (!_citationToPersonDictionary.ContainsKey(evidenceId))
                                    {
                                        _citationToPersonDictionary.TryAdd(evidenceId, new ConcurrentBag<Gid>());
                                    }
                                    _citationToPersonDictionary[evidenceId].Add(person.Gid);
                                }
                            }
                            var mediaSet = new Dictionary<string, HashSet<string>>();
                            GatherPersonMedia(person, mediaSet);
                            foreach (var kvp in mediaSet)
                            {
                                lock (mediaSetListLock)
                                {
                                    if (!mediaSetList.ContainsKey(kvp.Key))
                                    {
                                        mediaSetList.Add(kvp.Key, kvp.Value);
                                        continue;
                                    }
                                    var existingContainerForAllTrees = mediaSetList[kvp.Key];
                                    foreach (var mediaId in kvp.Value)
                                    {
                                        existingContainerForAllTrees.Add(mediaId);
                                    }
                                }
                            }
                        }

                        // Persons are appended only after their evidence and media have been
                        // recorded, and the progress event reads the count under the same lock.
                        lock (downloadTreeLock)
                        {
                            downloadTree.PersonsCollection.AddRange(responseResult.Container.Persons);
                            OnPersonsDonwload(downloadTree.PersonsCollection.Count);
                        }
                    }
                }
            };


            // Runs even without online changes. It pairs each changed citation with its person id,
            // so those persons can be queued and their citations marked as seen.
            var citationToPersonGidHash = GetChangedCitationByIOApiCall();

            var citationAllHash = new HashSet<Gid>();

            if (citationToPersonGidHash != null)
            {
                foreach (var citarionToPerson in citationToPersonGidHash)
                {
                    if (!citationAllHash.Contains(citarionToPerson.Item1))
                    {
                        citationAllHash.Add(citarionToPerson.Item1);
                    }

                    // Every person behind a changed citation is queued for download, whether or
                    // not the person itself changed.
                    if (!personsAllHash.ContainsKey(citarionToPerson.Item2))
                    {
                        personsAllHash.TryAdd(citarionToPerson.Item2, false);
                    }
                }
            }

            // The tree media listing and the explicit media ids are fetched before the people
            // stage, so the tags on those media can add more persons to download.
            if (!_cancelHandled && !HasErrors)
            {
                FetchAllTreeMediaByIO(mediaSetList, downloadTree);
            }

            if (!_cancelHandled && !HasErrors)
            {
                if ((AmtOfMediasToDownloadInfo?.Count ?? 0) > 0)
                {
                    FetchMedia(AmtOfMediasToDownloadInfo, downloadTree);
                }
            }

            // This runs without checking HasErrors or _cancelHandled. If no media map was created
            // for the tree, the list is empty and nothing is added.
            var changedPersonsFromRectList = GetChangedPeopleFromCropRects(downloadTree);

            foreach (var item in changedPersonsFromRectList)
            {
                if (!personsAllHash.ContainsKey(item))
                {
                    personsAllHash.TryAdd(item, false);

                }
            }

            // All online changes start downloading.

            #region "People"

            if (hasOnlineChanges)
            {
                // People are downloaded only with online changes. Persons queued from citations or
                // media are therefore never fetched in a run without online changes.
                if (!_cancelHandled && !HasErrors)
                {
                    var processingQueue = new ConcurrentQueue<IList<MemberTreePersonGid>>();

                    try
                    {
                        // Pages the changed-person list in parallel. Each listed person becomes
                        // part of a ready batch and is removed from personsAllHash, so it is not
                        // batched a second time below.
                        processingQueue = GetChangedPersonsToDownload(treeGid, personsAllHash);

                    }
                    catch (RestServiceProviderException ex)
                    {
                        HasErrors = true;
                        DownloadException = ex;
                        Cancel();
                        throw;
                    }
                    catch (AggregateException ae)
                    {
                        if (ae.InnerExceptions.OfType<RestServiceProviderException>().Any())
                        {
                            HasErrors = true;
                            DownloadException = ae;
                            Cancel();
                            throw;
                        }
                    }

                    if (!_cancelHandled && !HasErrors)
                    {
                        // Shared by all workers in a round. The first worker that finds the queue
                        // empty sets it to false, which makes every other worker exit at its next
                        // check. It is set back to true before each round.
                        var haveQItems = true;
                        var currentQLock = new object();


                        // Each worker takes batches from processingQueue until the queue is empty,
                        // the run is cancelled, or a 429 ends it. Persons from a batch are stored
                        // by downloadPersonsInfoWithNoteInfo itself.
                        Action downloadPersonsInfoLoopTask = () =>
                        {
                            do
                            {
                                if (!haveQItems)
                                {
                                    break;
                                }

                                var tsDL = new TimeSpan();
                                if (API3ThrottleManager.Instance.IsInThrottle(ref tsDL))
                                {
                                    // A worker that sees the throttle waits it out without an
                                    // exception. Batches it did not take stay in the queue.
                                    Thread.Sleep(tsDL);
                                    continue;
                                }

                                IList<MemberTreePersonGid> downList = null;
                                // An empty queue ends the worker and, through haveQItems, all the
                                // others too, although batches already taken are finished first.
                                if (!processingQueue.TryDequeue(out downList))
                                {
                                    haveQItems = false;
                                }

                                if (!haveQItems)
                                {
                                    break;
                                }


                                try
                                {
                                    downloadPersonsInfoWithNoteInfo(downList);
                                }
                                catch (Exception ex)
                                {
                                    // A 429 puts the batch back in the queue and ends this worker
                                    // with the exception. The round's Task.WaitAll then fails and
                                    // the outer loop starts a new round with fewer workers. Any
                                    // other exception is swallowed, and the worker moves on to the
                                    // next batch.
                                    if (ex.Is429TooManyRequestsError())
                                    {
                                        lock (currentQLock)
                                        {
                                            processingQueue.Enqueue(downList);
                                        }
                                        throw;
                                    }
                                }

                                Thread.Sleep(1);
                            } while (!_cancelHandled);
                        };

                        // Persons left in personsAllHash, those from citations and media that were
                        // not among the changed-person pages, are cut into batches of _rowCount.
                        // For example, 120 leftover ids become batches of 50, 50 and 20.
                        if (personsAllHash.Count > 0)
                        {
                            var batch = new List<MemberTreePersonGid>();
                            foreach (var personEntry in personsAllHash)
                            {
                                var personGid = new MemberTreePersonGid(personEntry.Key);
                                if (batch.Count == _rowCount)
                                {
                                    processingQueue.Enqueue(batch);
                                    batch = new List<MemberTreePersonGid>();
                                }
                                batch.Add(personGid);
                            }

                            if (batch.Count > 0)
                            {
                                processingQueue.Enqueue(batch);
                            }
                        }

                        // One round of parallel workers; it is repeated only after a 429, and the
                        // batches pushed back into the queue are taken by the next round.
                        var retry429 = false;
                        do
                        {

                            retry429 = false;
                            haveQItems = true;
                            TimeSpan ts = new TimeSpan();
                            if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                            {
                                OnWaitingFenberaResponse();
                                if (WasOnlineTreeModificationDateChanged())
                                {
                                    throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                                }
                            }
                            // The worker count is half the queued batches plus one, capped at
                            // _max_tasks_count. For example, 7 batches give 4.5, so 4 workers; 40
                            // batches give 21, capped at 10; an empty queue still starts 1 worker,
                            // which exits at once.
                            var max_task_count = Math.Min((double)processingQueue.Count / 2d + 1d, _max_tasks_count);

                            try
                            {
                                Task.WaitAll(Utils.RunParallelTasksWithAction(downloadPersonsInfoLoopTask, (int)max_task_count));
                            }
                            catch (AggregateException ae)
                            {
                                // After a 429 the worker count shrinks and the round is repeated.
                                // An abort from a throttle check cancels the run and is rethrown.
                                // Any other AggregateException ends the stage without setting
                                // HasErrors.
                                if (ae.Is429TooManyRequestsError())
                                {
                                    DecreaseTaskCounts();
                                    retry429 = true;
                                }
                                else if (ae.InnerExceptions.OfType<RestServiceProviderException>().Any())
                                {
                                    HasErrors = true;
                                    DownloadException = ae;
                                    Cancel();
                                    throw;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (ex.Is429TooManyRequestsError())
                                {
                                    DecreaseTaskCounts();
                                    retry429 = true;
                                }
                                else
                                {
                                    HasErrors = true;
                                    DownloadException = ex;
                                    Cancel();
                                    throw;
                                }
                            }
                        } while (retry429);
                    }
                }
            }

            // Persons that were downloaded are removed from the caller's delete-check set, so
            // FetchAllDeletedItems does not probe them.
            if (!_cancelHandled && !HasErrors)
            {
                if ((downloadTree.PersonsCollection?.Count ?? 0) > 0)
                {
                    foreach (var personDownloaded in downloadTree.PersonsCollection)
                    {
                        if (!string.IsNullOrEmpty(personDownloaded.Gid.V) && _amtOfPersonNeedToCheckForDelete.Contains(personDownloaded.Gid.V))
                        {
                            _amtOfPersonNeedToCheckForDelete.Remove(personDownloaded.Gid.V);
                        }
                    }
                }
            }

            #endregion

            #region "Evidences"

            if (!_cancelHandled && !HasErrors && hasOnlineChanges)
            {
                // The evidence set is copied to a list only after all person workers have
                // finished, so it is no longer being written to.
                FetchCitationListByGid(evidenceGidList.ToList(), citationAllHash, mediaSetList, downloadTree);
            }
            #endregion

            #region "Root person"

            if (!_cancelHandled && !HasErrors)
            {
                FetchRootPerson(treeGid, downloadTree);
            }

            #endregion

            #region "Deleted items"

            if (!_cancelHandled && !HasErrors)
            {
                // DeletedPersonsIDs is filled even without online changes, through the probe of
                // _amtOfPersonNeedToCheckForDelete. The other deleted-item lists are only set when
                // there are online changes.
                FetchAllDeletedItems(downloadTree, hasOnlineChanges);
            }

            // This runs whatever the error state. It drops from this tree's media map every media
            // id that the deleted-media listing returned. DeletedMediasIDs stays null when there
            // were no online changes, which the null check allows for.
            if (downloadTree.MediaCollection.ContainsKey(treeGid.V))
            {
                var allmmediasforTree = downloadTree.MediaCollection[treeGid.V];

                if ((allmmediasforTree?.Count ?? 0) > 0)
                {
                    if ((downloadTree.DeletedMediasIDs?.Count ?? 0) > 0)
                    {
                        foreach (var id in downloadTree.DeletedMediasIDs)
                        {
                            if (allmmediasforTree.ContainsKey(id))
                            {
                                allmmediasforTree.Remove(id);
                            }
                        }
                    }
                }
            }
            #endregion


            // Reached on cancel and on non-thrown errors too, so the response may be incomplete.
            return downloadTree;
        }

        /// <summary>
        /// Starts _max_tasks_count workers that claim page numbers from a shared counter, request
        /// that page of changed persons, and turn each page into one download batch. Pages that
        /// failed with 429 go to errorPageQueue and are taken before new pages. The listing ends
        /// once a page comes back empty or shorter than _rowCount.
        /// </summary>
        private ConcurrentQueue<IList<MemberTreePersonGid>> GetChangedPersonsToDownload(MemberTreeGid treeGid, ConcurrentDictionary<String, bool> personsAllHash)
        {
            var currentPageLocker = new object();
            var currentPage = 0;
            var haveItems = true;
            var haveItemsLock = new object();
            var errorPageQueue = new ConcurrentQueue<int>();
            var processingQueueConc = new ConcurrentQueue<IList<MemberTreePersonGid>>();

            // All the loop state below (currentPage, haveItems, errorPageQueue) is declared
            // outside the retry loop. A new round after a 429 therefore continues from where the
            // previous round stopped instead of starting at page 1.
            Action PersonsDownloadLoopTask = () =>
            {
                // maxCount 1 means the worker may claim a new page, 0 means it is retrying the
                // page it holds, and -1 ends the scan with an error.
                var maxCount = 1;
                // Declared outside the loop so that a retry sends the same page number again.
                int page = 0;
                do
                {
                    if (_cancelHandled)
                    {
                        break;
                    }

                    // A worker stops once the listing has ended, no failed page is waiting, and it
                    // is not in the middle of a retry.
                    if (!haveItems && errorPageQueue.IsEmpty && maxCount == 1)
                    {
                        break;
                    }
                    var ts = new TimeSpan();
                    // Workers sleep through the throttle window instead of throwing, then check
                    // all the stop conditions again.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        Thread.Sleep(ts);
                        continue;
                    }


                    // A page pushed back after a 429 is taken before any new page. When none is
                    // waiting and the listing has ended, the worker exits instead of claiming a
                    // new page.
                    if (maxCount == 1 && !errorPageQueue.TryDequeue(out page))
                    {
                        if (!haveItems)
                        {
                            break;
                        }

                        // The counter is advanced under a lock, so each page number goes to
                        // exactly one worker. The first claims are 1, 2, 3 and so on.
                        lock (currentPageLocker)
                        {
                            currentPage++;
                            page = currentPage;
                        }
                    }

                    if (_cancelHandled)
                    {
                        break;
                    }

                    var personProvider = new API3IOListTreePersons();
                    personProvider.TreeGid = treeGid;
                    personProvider.Options = new IOOptions((DateTime?)null);
                    personProvider.Options.CutoffDateTime = _cutOffDate.AddSeconds(1);
                    personProvider.Rows = _rowCount.ToString();
                    personProvider.Page = page.ToString();

                    BaseServiceProvider<IOBaseRequest, IOContainerResponse> response;
                    IOContainerResponse responceResult;

                    response = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(personProvider, personProvider);

                    try
                    {
                        Interlocked.Increment(ref _numberOfChangesResponses);

                        responceResult = response.SendRequest();
                        // A null response, or one whose ServerDateTime is missing or has year 1
                        // (the DateTime default), is treated as a failed API response.
                        if (responceResult == null || responceResult.ServerDateTime == null || responceResult.ServerDateTime.Value.Year == 1)
                            throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(personProvider, responceResult);
                    }
                    catch (API3ResponseException<IOBaseRequest, IOContainerResponse> error)
                    {
                        // A failed page reaches no setter, so its request is counted as answered here.
                        Interlocked.Decrement(ref _numberOfChangesResponses);
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider listPersonsProvider.SendRequest(): result response contains error(s)");
                        var guid = System.Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} {personProvider.ToJson()}");
                        if (error.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                        responceResult = error.Response;

                        // Each page gets one retry. The first failure drops maxCount to 0 and
                        // loops back to the same page. A second failure on the same page drops
                        // maxCount to -1 and ends the scan with HasErrors.
                        maxCount--;
                        if (maxCount >= 0)
                        {
                            SyncLog.AddLogEntry($"{guid} Retry ");

                            responceResult = null;
                            continue;
                        }
                        HasErrors = true;
                    }
                    catch (Exception ex)
                    {
                        Interlocked.Decrement(ref _numberOfChangesResponses);
                        if (ex.Is429TooManyRequestsError())
                        {
                            // The page is put back so a later round requests it again. Rethrowing
                            // ends this worker, and through Task.WaitAll the whole round, which
                            // then restarts with fewer workers.
                            errorPageQueue.Enqueue(page);
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider listPersonsProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }

                    if (_cancelHandled)
                    {
                        break;
                    }

                    if (HasErrors)
                    {
                        break;
                    }

                    // An empty page ends the listing for every worker. The others finish the page
                    // they are on and then exit, since no new page is claimed once haveItems is
                    // false.
                    if ((responceResult?.Container?.Persons?.Count ?? 0) == 0)
                    {
                        lock (haveItemsLock)
                        {
                            haveItems = false;
                            _changesCountLoaded = true;
                        }
                        // The empty page's response is counted as received through the setter too,
                        // which adds nothing to the total.
                        lock (_changesCountLocker)
                        {
                            PeopleChangesMaxCount = PeopleChangesMaxCount;
                        }
                        break;
                    }

                    // A short page is also the last page, but its persons are still queued below.
                    // For example, with _rowCount 50, a page of 23 persons ends the listing after
                    // those 23 are queued.
                    if (responceResult.Container.Persons.Count < _rowCount)
                    {
                        lock (haveItemsLock)
                        {
                            haveItems = false;
                            _changesCountLoaded = true;
                        }
                    }

                    // A successful page restores the single retry for whatever page this worker
                    // claims next.
                    maxCount = 1;

                    var downList = new List<MemberTreePersonGid>();
                    foreach (Person personGid in responceResult.Container.Persons)
                    {
                        // The entry equal to IllegalPersonID is not queued for download. Every
                        // listed id, including that one, is still removed from personsAllHash.
                        var p = personGid?.Gid?.V?.Equals(IllegalPersonID);
                        if (p != true)
                        {
                            downList.Add(new MemberTreePersonGid(personGid.Gid.V));
                        }

                        if (!string.IsNullOrEmpty(personGid?.Gid?.V))
                        {
                            bool t;
                            personsAllHash.TryRemove(personGid.Gid.V, out t);
                        }

                        if (_cancelHandled)
                        {
                            break;
                        }
                    }

                    if (_cancelHandled)
                    {
                        break;
                    }

                    // This adds this page's people to the running total, and through the
                    // setter it also counts this page's response as received, also when the page
                    // held only the excluded id.
                    lock (_changesCountLocker)
                    {
                        PeopleChangesMaxCount = PeopleChangesMaxCount + downList.Count;
                    }
                    // A page that held only the excluded id yields an empty list, which is not
                    // queued.
                    if (downList.Any())
                    {
                        processingQueueConc.Enqueue(downList);
                    }
                } while (!_cancelHandled && (haveItems || !errorPageQueue.IsEmpty || maxCount == 0));
            };

            var retry429 = false;
            do
            {
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                    }
                }

                // The worker count for this round is read once. For example, the first round
                // starts 10 workers and a round after one 429 starts 5.
                var taskCnt = _max_tasks_count;
                var tasks = new Task[taskCnt];
                try
                {
                    for (var i = 0; i < taskCnt; i++)
                    {
                        tasks[i] = new Task(PersonsDownloadLoopTask);
                        tasks[i].Start();
                    }
                    Task.WaitAll(tasks);
                }
                catch (AggregateException ae)
                {
                    if (ae.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else if (ae.InnerExceptions.OfType<RestServiceProviderException>().Any())
                    {
                        // Any failure other than 429 drops the collected batches, cancels the run
                        // and passes the exception on. An AggregateException that is neither a 429
                        // nor an abort is swallowed, and the batches collected so far are
                        // returned.
                        processingQueueConc = null;

                        HasErrors = true;
                        Cancel();
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        processingQueueConc = null;

                        HasErrors = true;
                        Cancel();
                        throw;
                    }
                }
            } while (retry429);
            return processingQueueConc;
        }

        /// <summary>
        /// Collects the ids deleted online (persons, citations, sources, repositories, media) by
        /// paging each list endpoint in pages of MaxCount. It then asks the server about the
        /// persons still left in _amtOfPersonNeedToCheckForDelete and treats those reported with
        /// error code 5 as deleted.
        /// </summary>
        private void FetchAllDeletedItems(API3DownloadTreeResponse downloadTree, bool hasOnlineChanges)
        {
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            // Always created, so the person probe below can add to it even without online changes.
            // The other deleted-id sets stay null when there are no online changes.
            downloadTree.DeletedPersonsIDs = new HashSet<Gid>();

            #region online deleted persons
            if (hasOnlineChanges)
            {

                var dPerosnProvider = new API3PostRequest("/btas/io/listtreedeletedpersons");
                int page = 1;
                int rowsCount = MaxCount;
                int downloadedAMT = 0;
                bool retry429 = false;
                // A full page means more may follow; a 429 repeats the same page. For example,
                // pages of 50, 50 and 12 take three requests, while exactly 100 deletions take a
                // third request that returns 0.
                do
                {
                    if (_cancelHandled)
                    {
                        break;
                    }
                    retry429 = false;

                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                        }
                    }


                    if (_cancelHandled)
                    {
                        return;
                    }


                    var options = new IOOptions((DateTime?)null);

                    options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                    var request = new IOBaseRequest(treeGid, options, page.ToString(), rowsCount.ToString());
                    var response = new BaseServiceProvider<IOBaseRequest, IODeletedItemsResponse>(dPerosnProvider, request);


                    IODeletedItemsResponse responceResult = null;
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<IOBaseRequest, IODeletedItemsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider FetchAllDeletedItems.SendRequest(): result response contains error(s)");
                        // Failures in the deleted lists never set HasErrors. An API error still
                        // uses whatever items its response carries.
                        responceResult = error.Response;
                    }
                    catch (Exception ex)
                    {
                        // Any exception other than a 429 is ignored. The result then counts as an
                        // empty page, which ends this listing.
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                    }

                    if (!retry429)
                    {
                        // The page number moves on only when there was no 429, so a throttled page
                        // is requested again.
                        page = page + 1;

                        downloadedAMT = responceResult?.Items?.Count ?? 0;

                        if (downloadedAMT > 0)
                        {
                            foreach (IODeletedItem item in responceResult.Items)
                            {
                                if (!string.IsNullOrEmpty(item?.Item?.Gid?.V))
                                {
                                    if (!downloadTree.DeletedPersonsIDs.Contains(item.Item.Gid))
                                    {
                                        downloadTree.DeletedPersonsIDs.Add(item.Item.Gid);
                                    }

                                    // A person already listed as deleted online needs no probe
                                    // below.
                                    if (_amtOfPersonNeedToCheckForDelete.Contains(item.Item.Gid.V))
                                    {
                                        _amtOfPersonNeedToCheckForDelete.Remove(item.Item.Gid.V);
                                    }
                                }

                            }
                        }
                    }

                    // Returning here skips all the remaining deleted-item categories, not just
                    // this one.
                    if (_cancelHandled)
                    {
                        return;
                    }
                } while (downloadedAMT == rowsCount || retry429);
            }
            #endregion

            #region People left with no records (for AMT servic offline mode)
            if (_amtOfPersonNeedToCheckForDelete.Any() && !_cancelHandled)
            {
                var notFoundFenberaPersons = new HashSet<string>();
                // Sends one probe request for a batch with the small person-check options. A
                // successful response is not used. Only per-item errors in an API error response
                // matter, and any other exception apart from a 429 is ignored.
                Action<List<MemberTreePersonGid>> downloadPersonsNoteInfo = downList =>
                {
                    var personProvider = new API3GetPersonsRequest();
                    personProvider.PersonGids = new List<MemberTreePersonGid>();
                    personProvider.PersonGids.AddRange(downList);
                    personProvider.InitializeOptionsForSmallPersonCheck();

                    var retry429 = false;
                    do
                    {
                        retry429 = false;
                        var timeout = new TimeSpan();
                        if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                        {
                            OnWaitingFenberaResponse();
                            if (WasOnlineTreeModificationDateChanged())
                            {
                                throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                            }
                        }

                        if (_cancelHandled)
                        {
                            return;
                        }

                        var response = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(personProvider, personProvider);

                        try
                        {
                            response.SendRequest();
                        }
                        catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> ex)
                        {
                            var error = ex.Response;
                            // Each error entry with Code 5 and a non-empty key is read as a person
                            // gid, and its value is collected in notFoundFenberaPersons.
                            if (error?.Errors?.Any() == true)
                            {
                                foreach (var err in error.Errors)
                                {
                                    if (err.Value?.Code == 5 && !string.IsNullOrEmpty(err.Key))
                                    {
                                        var e = new Gid(err.Key, null);
                                        var p = e?.V;
                                        if (!string.IsNullOrEmpty(p))
                                        {
                                            lock (notFoundFenberaPersons)
                                            {
                                                if (!notFoundFenberaPersons.Contains(p))
                                                {
                                                    notFoundFenberaPersons.Add(p);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            if (ex.Is429TooManyRequestsError())
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                            }
                        }
                    } while (retry429);
                };
                // Sends full batches of 50 while more than 50 ids remain after the current start,
                // then the remainder separately. For example, 120 ids go as 0–49, 50–99, then
                // 100–119; exactly 50 ids skip the loop and are sent as the remainder.
                var rowCount = MaxCount;
                var startInd = 0;
                var viewList = _amtOfPersonNeedToCheckForDelete.Select(x => new MemberTreePersonGid(x)).ToList();
                while (startInd < viewList.Count)
                {
                    if (_cancelHandled)
                    {
                        break;
                    }
                    if (startInd + rowCount >= viewList.Count)
                    {
                        break;
                    }
                    downloadPersonsNoteInfo(viewList.GetRange(startInd, rowCount));
                    startInd += rowCount;
                }

                if (!_cancelHandled)
                {
                    if (startInd < viewList.Count)
                    {
                        downloadPersonsNoteInfo(viewList.GetRange(startInd, viewList.Count - startInd));
                    }
                }


                // Persons collected by the probe are reported as deleted alongside those from the
                // online listing.
                foreach (var notFoundFenberaPerson in notFoundFenberaPersons)
                {
                    var gid = new Gid(notFoundFenberaPerson, null);
                    if (!downloadTree.DeletedPersonsIDs.Contains(gid))
                    {
                        downloadTree.DeletedPersonsIDs.Add(gid);
                    }
                }

                // Without online changes, TotalPersonsCount becomes the number of deleted persons,
                // provided there is at least one.
                if (!hasOnlineChanges)
                {
                    if (downloadTree.DeletedPersonsIDs.Count > 0)
                    {
                        downloadTree.TotalPersonsCount = downloadTree.DeletedPersonsIDs.Count;
                    }
                }
            }
            #endregion

            #region online deleted citations
            if (hasOnlineChanges)
            {
                if (!_cancelHandled)
                {

                    downloadTree.DeletedCitationsIDs = new HashSet<Gid>();

                    var citationoProvider = new API3PostRequest("/btas/io/listtreedeletedcitations");

                    int page = 1;
                    int downloadedAMT = 0;
                    bool retry429;

                    // Same paging as the deleted persons: repeat while a page comes back full or
                    // throttled. A cancel breaks before the page number moves on.
                    do
                    {
                        if (_cancelHandled)
                        {
                            break;
                        }

                        retry429 = false;
                        var timeout = new TimeSpan();
                        if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                        {
                            OnWaitingFenberaResponse();
                            if (WasOnlineTreeModificationDateChanged())
                            {
                                throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or User cancel or online tree was changed."), "User cancel or User cancel or online tree was changed.");
                            }
                        }

                        var options = new IOOptions((DateTime?)null);

                        options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                        var request = new IOBaseRequest(treeGid, options, page.ToString(), MaxCount.ToString());
                        var response = new BaseServiceProvider<IOBaseRequest, IODeletedCitationItemsResponse>(citationoProvider, request);
                        IODeletedCitationItemsResponse responceResult = null;
                        try
                        {
                            responceResult = response.SendRequest();
                        }
                        catch (API3ResponseException<IOBaseRequest, IODeletedCitationItemsResponse> error)
                        {
                            SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider FetchAllDeletedItems.SendRequest(): (cit) result response contains error(s)");
                            responceResult = error.Response;
                        }
                        catch (Exception ex)
                        {
                            if (ex.Is429TooManyRequestsError())
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                            }
                        }

                        if (_cancelHandled)
                        {
                            break;
                        }

                        if (!retry429)
                        {
                            page = page + 1;
                            downloadedAMT = responceResult?.Items?.Count ?? 0;

                            if (downloadedAMT > 0)
                            {
                                foreach (var item in responceResult.Items)
                                {
                                    if (!string.IsNullOrEmpty(item?.Item?.Gid?.V) && !downloadTree.DeletedCitationsIDs.Contains((Gid)item.Item.Gid))
                                    {
                                        downloadTree.DeletedCitationsIDs.Add((Gid)item.Item.Gid);
                                    }

                                }
                            }

                            if (_cancelHandled)
                            {
                                return;
                            }
                        }
                    } while (downloadedAMT == MaxCount || retry429);
                }
            }
            #endregion

            #region online deleted citationSource
            // Deleted sources are paged like the categories above. Here a cancel returns from the
            // whole method, which skips the repository and media categories as well.
            if (hasOnlineChanges)
            {
                if (!_cancelHandled)
                {
                    downloadTree.DeletedSourcesIDs = new HashSet<Gid>();

                    var sourceProvider = new API3PostRequest("/btas/io/listtreedeletedsources");
                    int page = 1;
                    int downloadedAMT = 0;
                    bool retry429 = false;
                    do
                    {

                        if (_cancelHandled)
                        {
                            return;
                        }
                        retry429 = false;
                        var timeout = new TimeSpan();
                        if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                        {
                            OnWaitingFenberaResponse();
                            if (WasOnlineTreeModificationDateChanged())
                            {
                                throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                            }
                        }

                        if (_cancelHandled)
                        {
                            return;
                        }
                        var options = new IOOptions((DateTime?)null);

                        options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                        var request = new IOBaseRequest(treeGid, options, page.ToString(), MaxCount.ToString());
                        var response = new BaseServiceProvider<IOBaseRequest, IODeletedItemsResponse>(sourceProvider, request);
                        IODeletedItemsResponse responceResult = null;

                        try
                        {
                            responceResult = response.SendRequest();
                        }
                        catch (API3ResponseException<IOBaseRequest, IODeletedItemsResponse> error)
                        {
                            SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider FetchAllDeletedItems.SendRequest(): (source) result response contains error(s)");
                            responceResult = error.Response;
                        }
                        catch (Exception ex)
                        {
                            if (ex.Is429TooManyRequestsError())
                            {
                                DecreaseTaskCounts();
                                retry429 = true;
                            }
                        }

                        if (!retry429)
                        {
                            page = page + 1;
                            downloadedAMT = responceResult?.Items?.Count ?? 0;

                            if (downloadedAMT > 0)
                            {
                                foreach (var item in responceResult.Items)
                                {
                                    if (!string.IsNullOrEmpty(item?.Item?.Gid?.V) && !downloadTree.DeletedSourcesIDs.Contains(item.Item.Gid))
                                    {
                                        downloadTree.DeletedSourcesIDs.Add(item.Item.Gid);
                                    }
                                }
                            }

                        }

                        if (_cancelHandled)
                        {
                            return;
                        }
                    } while (downloadedAMT == MaxCount || retry429);
                }
            }
            #endregion

            #region online deleted repositories
            // No cancel check wraps this section, but the first statement of the loop returns on a
            // cancel before any request is sent.
            if (hasOnlineChanges)
            {
                downloadTree.DeletedRepoIDs = new HashSet<Gid>();

                var repoProvider = new API3PostRequest("/btas/io/listtreedeletedrepositories");
                int page = 1;
                int downloadedAMT = 0;
                bool retry429 = false;
                do
                {
                    if (_cancelHandled)
                    {
                        return;
                    }
                    retry429 = false;
                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    if (_cancelHandled)
                    {
                        return;
                    }
                    var options = new IOOptions((DateTime?)null);

                    options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                    var request = new IOBaseRequest(treeGid, options, page.ToString(), MaxCount.ToString());
                    var response = new BaseServiceProvider<IOBaseRequest, IODeletedItemsResponse>(repoProvider, request);
                    IODeletedItemsResponse responceResult = null;
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<IOBaseRequest, IODeletedItemsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider FetchAllDeletedItems.SendRequest(): (repository) result response contains error(s)");
                        responceResult = error.Response;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                    }

                    if (!retry429)
                    {
                        page = page + 1;
                        downloadedAMT = responceResult?.Items?.Count ?? 0;

                        if (downloadedAMT > 0)
                        {
                            foreach (var item in responceResult.Items)
                            {
                                if (!string.IsNullOrEmpty(item?.Item?.Gid?.V) && !downloadTree.DeletedRepoIDs.Contains(item.Item.Gid))
                                {
                                    downloadTree.DeletedRepoIDs.Add(item.Item.Gid);
                                }
                            }
                        }
                    }

                    if (_cancelHandled)
                    {
                        return;
                    }
                } while (downloadedAMT == MaxCount || retry429);
            }
            #endregion

            #region online deleted media
            // Deleted media are identified by their Mid string, not by a Gid. SendRequest uses
            // them to remove entries from this tree's media map.
            if (hasOnlineChanges)
            {
                downloadTree.DeletedMediasIDs = new HashSet<string>();
                var mediaProvider = new API3PostRequest("/btas/io/listtreedeletedmedia ");
                int page = 1;
                int downloadedAMT = 0;
                bool retry429 = false;

                do
                {
                    if (_cancelHandled)
                    {
                        return;
                    }
                    retry429 = false;
                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    if (_cancelHandled)
                    {
                        return;
                    }
                    var options = new IOOptions((DateTime?)null);

                    options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                    var request = new IOBaseRequest(treeGid, options, page.ToString(), MaxCount.ToString());
                    var response = new BaseServiceProvider<IOBaseRequest, IODeletedMediaItemsResponse>(mediaProvider, request);
                    IODeletedMediaItemsResponse responceResult = null;
                    try
                    {
                        responceResult = response.SendRequest();

                    }
                    catch (API3ResponseException<IOBaseRequest, IODeletedMediaItemsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider FetchAllDeletedItems.SendRequest(): (Media) result response contains error(s)");
                        responceResult = error.Response;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }

                    }

                    if (!retry429)
                    {
                        page = page + 1;

                        downloadedAMT = responceResult?.Items?.Count ?? 0;

                        if (downloadedAMT > 0)
                        {
                            foreach (var item in responceResult.Items)
                            {
                                if (!string.IsNullOrEmpty(item?.Item?.Mid) && !downloadTree.DeletedMediasIDs.Contains(item.Item.Mid))
                                {
                                    downloadTree.DeletedMediasIDs.Add(item.Item.Mid);
                                }

                            }
                        }
                    }

                    if (_cancelHandled)
                    {
                        return;
                    }
                } while (downloadedAMT == MaxCount || retry429);
            }
            #endregion

        }

        /// <summary>
        /// Pages this tree's media listing since the cutoff into downloadTree.MediaCollection under
        /// the member-tree gid, keyed by Mid. Media flagged by MediaDeleted are left out. Unlike
        /// the deleted lists, an API failure here is fatal and sets HasErrors.
        /// </summary>
        private void FetchAllTreeMediaByIO(Dictionary<String, HashSet<String>> mediaSetList, API3DownloadTreeResponse downloadTree)
        {
            OnIndefiniteProcessStarted(GlobalStrings.DownloadingDataFromFenbera);
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            // The tree's media map is created up front, so GetChangedPeopleFromCropRects and
            // FetchMedia find it even when the listing returns nothing.
            if (!downloadTree.MediaCollection.TryGetValue(treeGid.V, out var allmmediasforTree))
            {
                allmmediasforTree = new Dictionary<string, Media>();
                downloadTree.MediaCollection[treeGid.V] = allmmediasforTree;
            }

            int allDownloadedCount = 0;
            var mediaProvider = new API3PostRequest("/btas/io/ListTreeMedia");
            var page = 0;
            var maxCount = MaxCount;
            int downloadAMt = 0;
            bool retry429 = false;

            do
            {
                if (_cancelHandled)
                {
                    break;
                }
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }
                // Pages start at 1. A 429 decrements page again, so the next pass repeats the same
                // page.
                page++;


                var options = new IOOptions((DateTime?)null);

                options.CutoffDateTime = _cutOffDate.AddSeconds(1);

                var request = new IOBaseRequest(treeGid, options, page.ToString(), maxCount.ToString());


                var response = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(mediaProvider, request);


                IOContainerResponse responceResult = null;
                try
                {
                    responceResult = response.SendRequest();
                    if (responceResult == null || responceResult.ServerDateTime == null || responceResult.ServerDateTime.Value.Year == 1)
                        throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(request, responceResult);
                }
                catch (API3ResponseException<IOBaseRequest, IOContainerResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getMediaProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {request.ToJson() ?? "Empty request"}");
                    SyncLog.AddLogEntry($"{guid} {error.Response?.ToJson() ?? "Empty response"}");
                    responceResult = error.Response;
                    // The failure is recorded in HasErrors only; DownloadException stays as it
                    // was.
                    HasErrors = true;
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                        page--;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getMediaProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                if (_cancelHandled || HasErrors)
                {
                    break;
                }

                if (!retry429)
                {
                    // An empty page ends the listing. A page shorter than maxCount also ends it,
                    // through the loop condition.
                    if ((responceResult?.Container?.Media?.Count ?? 0) == 0)
                    {
                        downloadAMt = 0;
                        break;
                    }
                    else
                    {
                        downloadAMt = responceResult.Container.Media.Count;
                        allDownloadedCount += downloadAMt;

                        OnMediaDownload(allDownloadedCount);
                        foreach (var media in responceResult.Container.Media)
                        {
                            if (!MediaDeleted(media))
                            {
                                // A later record with the same Mid replaces the earlier one.
                                allmmediasforTree[media.Mid] = media;
                            }
                        }
                    }
                }
            } while (downloadAMt == maxCount || retry429);
        }

        /// <summary>
        /// Fetches the given media ids through getmedia in batches of MaxCount and adds the ones
        /// not flagged as deleted to this tree's media map. A batch whose errors are all per-item
        /// code 5 is accepted and its media are still used; any other error stops the method with
        /// HasErrors set.
        /// </summary>
        private void FetchMedia(List<String> mediaIdsToDownloadInfo, API3DownloadTreeResponse downloadTree)
        {
            int allDownloadedCount = 0;
            var mediaProvider = new API3PostRequest("/btas/person/getmedia");

            OnIndefiniteProcessStarted(GlobalStrings.DownloadingDataFromFenbera);
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            if (!downloadTree.MediaCollection.TryGetValue(treeGid.V, out var allmmediasforTree))
            {
                allmmediasforTree = new Dictionary<string, Media>();
                downloadTree.MediaCollection[treeGid.V] = allmmediasforTree;
            }


            GetMediaResponse responceResult = null;
            var maxCount = MaxCount;
            int i = 0;
            while (i < mediaIdsToDownloadInfo.Count)
            {
                if (mediaIdsToDownloadInfo.Count - i <= 0)
                    break;
                // The last batch takes only what is left. For example, 120 ids give the ranges (0,
                // 50), (50, 50) and (100, 20).
                var range = mediaIdsToDownloadInfo.GetRange(i, (i + maxCount > mediaIdsToDownloadInfo.Count) ? mediaIdsToDownloadInfo.Count - i : maxCount);
                bool retry429 = false;
                do
                {
                    retry429 = false;
                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }
                    var request = new GetMediaRequest(treeGid, range);
                    var response = new BaseServiceProvider<GetMediaRequest, GetMediaResponse>(mediaProvider, request);
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<GetMediaRequest, GetMediaResponse> error)
                    {
                        responceResult = error.Response;
                        var critErr = true;
                        if (responceResult != null)
                        {
                            // The error counts as non-critical only when ErrorCode is 1 or 5, the
                            // Errors dictionary has at least one entry, and every entry has Code
                            // 5. An empty Errors dictionary keeps it critical.
                            if (responceResult.ErrorCode == 1 || responceResult.ErrorCode == 5)
                            {
                                if ((responceResult.Errors?.Values.Count ?? 0) > 0)
                                {
                                    critErr = false;
                                    foreach (var err in responceResult.Errors.Values)
                                    {
                                        if (err?.Code != 5)
                                        {
                                            critErr = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // HasErrors is assigned, not only set, so a non-critical batch clears any
                        // earlier value of the flag.
                        HasErrors = critErr;
                        if (HasErrors)
                        {
                            SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getMediaProvider.SendRequest(): result response contains critical error(s)");
                            var guid = System.Guid.NewGuid();
                            SyncLog.AddLogEntry($"{guid} {request.ToJson() ?? "Empty request"}");
                            SyncLog.AddLogEntry($"{guid} {error?.Response?.ToJson() ?? "Empty response"}");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getMediaProvider.SendRequest(): result error(s)");
                            responceResult = null;
                            HasErrors = true;
                            DownloadException = ex;
                        }
                    }

                    // Returning on an error stops all remaining batches, not just the current one.
                    if (_cancelHandled || HasErrors)
                    {
                        return;
                    }

                    if (!retry429)
                    {
                        // In the non-critical case, responceResult is the error response, so the
                        // media it carries are still stored.
                        if ((responceResult?.Container?.Media?.Count ?? 0) != 0)
                        {
                            allDownloadedCount += responceResult.Container.Media.Count;
                            OnMediaDownload(allDownloadedCount);
                            foreach (var media in responceResult.Container.Media)
                            {
                                if (!MediaDeleted(media))
                                {
                                    allmmediasforTree[media.Mid] = media;
                                }
                            }
                        }
                    }
                } while (retry429);

                i = i + maxCount;
            }
        }
        
        /// <summary>
        /// Returns person gid strings tied to this tree's media: the Tgid value of every tag, plus
        /// the ids the optional GetAssosiatedWithMediaPersons callback returns for each media id.
        /// The list can hold duplicates; SendRequest merges it into personsAllHash, which drops
        /// them.
        /// </summary>
        private List<string> GetChangedPeopleFromCropRects(API3DownloadTreeResponse downloadTree)
        {
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            if (!downloadTree.MediaCollection.TryGetValue(treeGid.V, out var allmmediasforTree))
            {
                // Without a media map for the tree, as when media listing was skipped, no extra
                // persons are added.
                return new List<string>();
            }
            var result = new List<string>();

            foreach (var media in allmmediasforTree)
            {
                var m = media.Value;
                if (m.Tags != null)
                {
                    result.AddRange(m.Tags.Select(t => t.Tgid.V));
                }

                if (GetAssosiatedWithMediaPersons != null)
                {
                    var persons = GetAssosiatedWithMediaPersons(m.Mid);
                    if (persons != null)
                    {
                        // Each raw id from the callback is turned into a person gid for this tree
                        // with GidHelper.GenerateGID before it is added.
                        result.AddRange(persons.Select(x => GidHelper.GenerateGID(x, "1030", _treeIDLong.ToString()).V));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets or creates the media-id set for a tree. A null tree id falls back to this tree's
        /// _treeID.
        /// </summary>
        private HashSet<string> MediaSetByTreeId(Dictionary<string, HashSet<string>> mediaSetList, Gid treeId)
        {
            HashSet<string> mediaSet = null;
            if (treeId == null)
            {
                treeId = _treeID;
            }
            if (!mediaSetList.TryGetValue(treeId.V, out mediaSet))
            {
                mediaSet = new HashSet<string>();
                mediaSetList[treeId.V] = mediaSet;
            }
            return mediaSet;
        }

        /// <summary>
        /// Walks every media pointer on a person: the profile pointer Ppmp, the person's own Mp
        /// list, and the Mp lists of families, genders, identifiers, events, names and relations.
        /// Each media id is added to the set of the tree the pointer names. It has no locking, so
        /// parallel callers pass their own dictionary.
        /// </summary>
        private void GatherPersonMedia(Person person, Dictionary<String, HashSet<string>> mediaSetList)
        {
            if (person.Ppmp != null)
            {
                MediaSetByTreeId(mediaSetList, person.Ppmp.Tgid).Add(person.Ppmp.Id);
            }

            if (person.Mp != null)
            {
                foreach (var mp in person.Mp)
                {
                    MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                }
            }

            if (person.Family != null)
            {
                foreach (var family in person.Family)
                {
                    if (family.Mp != null)
                    {
                        foreach (var mp in family.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }

            if (person.Genders != null)
            {
                foreach (var gender in person.Genders)
                {
                    if (gender.Mp != null)
                    {
                        foreach (var mp in gender.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }

            if (person.Identifiers != null)
            {
                foreach (var identifier in person.Identifiers)
                {
                    if (identifier.Mp != null)
                    {
                        foreach (var mp in identifier.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }

            if (person.Events != null)
            {
                foreach (var ievent in person.Events)
                {
                    if (ievent.Mp != null)
                    {
                        foreach (var mp in ievent.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }

            if (person.Names != null)
            {
                foreach (var name in person.Names)
                {
                    if (name.Mp != null)
                    {
                        foreach (var mp in name.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }

            if (person.Relations != null)
            {
                foreach (var relation in person.Relations)
                {
                    if (relation.Mp != null)
                    {
                        foreach (var mp in relation.Mp)
                        {
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the media's Meta XML has a root named metadataxml with a direct child
        /// named deletedbyftm, both compared case-insensitively; for example
        /// "&lt;MetadataXml&gt;&lt;DeletedByFTM/&gt;&lt;/MetadataXml&gt;" is flagged. An empty
        /// Meta, another root name, or XML that fails to parse returns false.
        /// </summary>
        private bool MediaDeleted(Media media)
        {
            if (!string.IsNullOrEmpty(media?.Meta))
            {
                var sb = new System.Text.StringBuilder();
                // Meta is parsed only after a declaration line is put before it.
                sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf - 8\"?>");
                sb.Append(media.Meta);
                try
                {
                    var mediaMetaXmlDoc = new XmlDocument();
                    // With a null resolver, the parser does not resolve external references while
                    // loading Meta.
                    mediaMetaXmlDoc.XmlResolver = null;
                    mediaMetaXmlDoc.LoadXml(sb.ToString());
                    if (mediaMetaXmlDoc.DocumentElement?.Name.ToLowerInvariant()?.Equals("metadataxml") == true)
                    {
                        foreach (XmlNode childNode in mediaMetaXmlDoc.DocumentElement.ChildNodes)
                        {
                            if (childNode != null && !string.IsNullOrEmpty(childNode.Name) && childNode.Name.ToLowerInvariant().Equals("deletedbyftm"))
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
        /// Queues the evidence ids in batches of MaxCount and downloads them with parallel workers,
        /// using a one-by-one fallback for failed batches. It then walks the downloaded citations
        /// to prune citation links, record source links and gather citation media. The leftover
        /// citation links are snapshotted, and FetchSourceListByGid runs last.
        /// </summary>
        private void FetchCitationListByGid(List<Gid> evidenceIdList,
                                          HashSet<Gid> citationAllHash,
                                          Dictionary<string, HashSet<string>> mediaSetList,
                                          API3DownloadTreeResponse downloadTree)
        {
            var maxCount = MaxCount;
            var sourceIdHash = new HashSet<Gid>();
            var toDownListCitation = new List<Gid>();

            var queueOfCitations = new Queue<List<Gid>>();
            var queueOfCitationsLock = new object();
            var downloadTreeLock = new object();
            // Function append citations by one by one
            Func<List<Gid>, GetCitationsResponse> actionGetCitationsOneByOne = listOfCitations =>
            {

                GetCitationsResponse finalResponse = new GetCitationsResponse();
                finalResponse.Container = new Container(null, null, null, null, null, null, null, "3.0");
                finalResponse.Container.Citations = new List<Citation>();



                // One guid tags the log lines of every citation in this fallback run, so they can
                // be grouped.
                var localCiationID = Guid.NewGuid();
                foreach (var item in listOfCitations)
                {
                    var citationProvider = new API3PostRequest("/btas/person/getcitations");
                    var citationRequest = new GetCitationsRequest(new List<Gid>() { item });
                    var response = new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(citationProvider, citationRequest);
                    GetCitationsResponse responceResult = null;
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getCitationsProvider.SendRequest(): result response contains error(s)");
                        SyncLog.AddLogEntry($"{localCiationID} {citationRequest.ToJson()}");
                        if (error.Response!=null)
                        SyncLog.AddLogEntry($"{localCiationID} {error.Response.ToJson()}");
                        responceResult = error.Response;
                        if (CheckForTimeOut(responceResult))
                        {
                            return null;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "Fatal pisimisitc mode exception - abort download");
                        return null;
                    }

                    if (responceResult?.Container?.Citations?.Count > 0)
                    {
                        finalResponse.Container.Citations.AddRange(responceResult.Container.Citations);
                    }
                }

                return finalResponse;
            };

            // Action for multythread citations downloading
            Action citationsDownloadLoopTask = () =>
            {
                // Each worker takes batches from queueOfCitations until it is empty, the run is
                // cancelled, or HasErrors is set, since the loop condition checks HasErrors.
                do
                {
                    if (_cancelHandled)
                    {
                        break;
                    }

                    var ts = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        Thread.Sleep(ts);
                        continue;
                    }

                    List<Gid> processList = null;
                    // This check outside the lock is only a quick exit; the check inside the lock
                    // decides whether a batch is actually taken.
                    if (queueOfCitations.Count == 0)
                    {
                        break;
                    }

                    lock (queueOfCitationsLock)
                    {
                        if (queueOfCitations.Count != 0)
                        {
                            processList = queueOfCitations.Dequeue();
                        }
                    }


                    if (processList == null)
                    {
                        break;
                    }

                    var citationProvider = new API3PostRequest("/btas/person/getcitations");
                    var citationRequest = new GetCitationsRequest(processList);
                    var response = new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(citationProvider, citationRequest);
                    GetCitationsResponse responceResult;
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getCitationsProvider.SendRequest(): result response contains error(s)");
                        var guid = System.Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} {citationRequest.ToJson()}");
                        if (error.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                        responceResult = error.Response;
                        var critErr = true;
                        if (responceResult != null)
                        {
                            // An ErrorCode of 1 or 5 makes the error non-critical unless some
                            // entry has a Code other than 5. An empty Errors dictionary also
                            // counts as non-critical here, unlike in FetchMedia.
                            if (responceResult.ErrorCode == 1 || responceResult.ErrorCode == 5)
                            {
                                critErr = false;
                                foreach (var err in responceResult.Errors.Values)
                                {
                                    if (err?.Code != 5)
                                    {
                                        critErr = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (critErr)
                        {
                            // A single-citation batch is critical only when the error is a
                            // timeout. Any other single-citation error is kept as a partial error.
                            if (processList.Count == 1)
                            {
                                critErr = CheckForTimeOut(responceResult);
                            }
                            else
                            {
                                // A larger batch is retried one by one. It counts as critical when
                                // that fallback returns null or no citations.
                                try
                                {
                                    responceResult = actionGetCitationsOneByOne(processList);
                                }
                                // Push the list back to the queue on 429
                                catch (Exception ex)
                                {
                                    if (ex.Is429TooManyRequestsError())
                                    {
                                        // The batch goes back into the queue before the 429 ends
                                        // this worker, so a later round downloads it.
                                        queueOfCitations.Enqueue(processList);
                                        throw;
                                    }
                                }

                                critErr = (responceResult?.Container?.Citations?.Count ?? 0) == 0;
                            }
                        }

                        // A critical error sets HasErrors, which ends every worker at its loop
                        // check; a non-critical one only sets HasPartialErrors.
                        if (!critErr)
                        {
                            HasPartialErrors = true;
                        }
                        if (critErr)
                            HasErrors = true;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            queueOfCitations.Enqueue(processList);
                            throw;
                        }
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getCitationsProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }

                    // The citations kept here may come from the normal response, the error
                    // response, or the one-by-one fallback.
                    if (responceResult?.Container != null && responceResult.Container.Citations != null && responceResult.Container.Citations.Count > 0)
                    {
                        if (_cancelHandled)
                        {
                            break;
                        }
                        lock (downloadTreeLock)
                        {
                            downloadTree.CitationsCollection.AddRange(responceResult.Container.Citations);
                            OnCitationsDownload(downloadTree.CitationsCollection.Count);
                        }
                    }
                    Thread.Sleep(1);
                } while (!_cancelHandled && !HasErrors);
            };


            // Null ids and IllegalCitationID are skipped. Every other id is also marked in
            // citationAllHash, so its leftover links are kept in the final snapshot.
            for (int i = 0; i < evidenceIdList.Count; i++)
            {
                if (!(evidenceIdList[i]?.V?.Equals(IllegalCitationID) ?? true))
                {
                    if (!citationAllHash.Contains(evidenceIdList[i]))
                    {
                        citationAllHash.Add(evidenceIdList[i]);
                    }

                    toDownListCitation.Add(evidenceIdList[i]);

                    // A full batch is copied before the list is cleared for reuse, so queued
                    // batches do not share one list.
                    if (toDownListCitation.Count == maxCount)
                    {
                        queueOfCitations.Enqueue(toDownListCitation.ToList());
                        toDownListCitation.Clear();
                    }

                    if (_cancelHandled || HasErrors)
                    {
                        return;
                    }
                }
            }

            if (_cancelHandled || HasErrors)
            {
                return;
            }

            // The last partial batch is queued as it is, since the list is not reused afterwards.
            // The event then gets the total id count; for example, 120 ids in batches of 50, 50
            // and 20 report 120.
            if (toDownListCitation.Count > 0)
            {
                queueOfCitations.Enqueue(toDownListCitation);
                OnChangeMaxStepsCount(queueOfCitations.Sum(q => q.Count));
            }


            // Runs rounds of _max_tasks_count workers. It repeats after a 429, and also whenever
            // batches are still queued after a round, such as ones pushed back by a worker.
            var retry429 = false;
            do
            {
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                if (_cancelHandled || HasErrors)
                {
                    return;
                }
                try
                {
                    Task.WaitAll(Utils.RunParallelTasksWithAction(citationsDownloadLoopTask, _max_tasks_count));
                }
                catch (AggregateException ae)
                {
                    if (ae.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else if (ae.InnerExceptions.OfType<RestServiceProviderException>().Any())
                    {
                        HasErrors = true;
                        DownloadException = ae;
                        Cancel();
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        HasErrors = true;
                        DownloadException = ex;
                        Cancel();
                        throw;
                    }
                }

                if (!retry429)
                {
                    if (queueOfCitations.Any())
                        retry429 = true;
                }


            } while (retry429);

            if (_cancelHandled || HasErrors)
            {
                return;
            }

            if (downloadTree.CitationsCollection.Count != 0)
            {
                foreach (var itemc in downloadTree.CitationsCollection)
                {
                    if (_cancelHandled)
                    {
                        return;
                    }
                    ConcurrentBag<Gid> toRemovePid = null;
                    // A downloaded citation that is in citationAllHash loses its pending person
                    // links. The links left over are those to citations that did not arrive.
                    if (citationAllHash.Contains(itemc.Gid))
                    {
                        _citationToPersonDictionary.TryRemove(itemc.Gid, out toRemovePid);
                    }
                    if (itemc.Sgid != null)
                    {
                        if (_cancelHandled)
                        {
                            return;
                        }

                        // A source reference equal to IllegalSourceID is cleared on the citation
                        // and is not requested.
                        if (itemc.Sgid.V.Equals(IllegalSourceID))
                        {
                            itemc.Sgid = null;
                        }
                        else
                        {
                            if (!sourceIdHash.Contains(itemc.Sgid))
                            {
                                sourceIdHash.Add(itemc.Sgid);
                            }

                            if (!_sourceToCitationDictionary.ContainsKey(itemc.Sgid))
                            {
                                _sourceToCitationDictionary.TryAdd(itemc.Sgid, new ConcurrentBag<Tuple<Gid, Gid>>());
                            }
                            // Records the citation and its Pgid under the source, so that
                            // FetchSourceListByGid can tell which links point to sources that did
                            // not arrive.
                            _sourceToCitationDictionary[itemc.Sgid].Add(new Tuple<Gid, Gid>(itemc.Gid, itemc.Pgid));
                        }
                    }

                    if (itemc.Mp != null)
                    {
                        foreach (var mp in itemc.Mp)
                        {
                            // This walk runs on one thread, so the shared mediaSetList is changed
                            // here without a lock.
                            MediaSetByTreeId(mediaSetList, mp.Tgid).Add(mp.Id);

                            if (_cancelHandled)
                            {
                                return;
                            }
                        }
                    }
                }

                // The snapshot is rebuilt from scratch and keeps only links to citations marked in
                // citationAllHash.
                _citationToPersonDictionaryFinal.Clear();

                foreach (var item in _citationToPersonDictionary)
                {
                    if (citationAllHash.Contains(item.Key))
                    {
                        _citationToPersonDictionaryFinal.Add(item.Key, new List<Gid>());
                        _citationToPersonDictionaryFinal[item.Key].AddRange(item.Value.ToList());
                    }
                }
            }

            if (_cancelHandled || HasErrors)
            {
                return;
            }

            FetchSourceListByGid(sourceIdHash, downloadTree);
        }

        /// <summary>
        /// Pages the IO citation listing since the cutoff and returns (citation gid, person id)
        /// pairs, skipping null ids and entries that match IllegalCitationID or IllegalPersonID.
        /// Each page gets one retry before the run fails. Paging ends on a page with no citations
        /// or a response without a container.
        /// </summary>
        private HashSet<(Gid, string)> GetChangedCitationByIOApiCall()
        {
            var result = new HashSet<(Gid, string)>();
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            var request = new API3IOListTreeCitations { TreeGid = treeGid };
            request.Options = new IOOptions((DateTime?)null);
            request.Options.CutoffDateTime = _cutOffDate.AddSeconds(1);
            request.Rows = _rowCount.ToString();

            var page = 1;
            int downloadAMt = 0;
            // Allows one retry per page: the first failure leaves it at 0 and repeats the page,
            // and a second failure makes it -1 and sets HasErrors. Any page that succeeds restores
            // it to 1.
            int perApicallRetry = 1;
            bool retry429 = false;
            do
            {
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                downloadAMt = 0;
                request.Page = page.ToString();

                var response = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(request, request);

                IOContainerResponse responceResult = null;
                try
                {
                    responceResult = response.SendRequest();
                    if (responceResult == null || responceResult.ServerDateTime == null || responceResult.ServerDateTime.Value.Year == 1)
                        throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(request, responceResult);

                }
                catch (API3ResponseException<IOBaseRequest, IOContainerResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider listCitationProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {request.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                    responceResult = error.Response;
                    perApicallRetry--;
                    if (perApicallRetry >= 0)
                    {
                        // Setting downloadAMt to 1 keeps the loop condition true, so the continue
                        // repeats the same page without advancing it.
                        downloadAMt = 1;
                        continue;
                    }
                    HasErrors = true;
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider listCitationProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                // After a 429, the same page is requested again; the continue also skips the page
                // increment below.
                if (retry429)
                    continue;

                perApicallRetry = 1;
                page++;

                // A missing container ends the listing. This also covers the second failure of a
                // page, whose error response may have no container.
                if (responceResult?.Container == null || HasErrors)
                {
                    break;
                }

                if (responceResult.Container.Citations != null)
                {
                    // The count includes skipped entries, so any non-empty page leads to another
                    // request. For example, pages of 50, 50, 7 and 0 take four requests.
                    downloadAMt += responceResult.Container.Citations.Count;
                    foreach (var item in responceResult.Container.Citations)
                    {
                        // A null id makes the expression false through ?? false, so entries
                        // without a citation gid, like those equal to IllegalCitationID, are
                        // skipped.
                        if ((!item?.Gid?.V?.Equals(IllegalCitationID)) ?? false)
                        {
                            if ((!item?.Pgid?.V?.Equals(IllegalPersonID)) ?? false)
                            {
                                if (!string.IsNullOrEmpty(item?.Gid?.V))
                                {
                                    if (!string.IsNullOrEmpty(item?.Pgid?.V))
                                    {
                                        var gid = item.Gid;
                                        var id = item.Pgid.V;
                                        if (!result.Contains((gid, id)))
                                        {
                                            result.Add((gid, id));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            } while (downloadAMt != 0 || retry429);

            return result;
        }

        /// <summary>
        /// Returns true when some error entry keyed "ServiceException" has Code 7 and a message
        /// containing "operation has timed out", compared case-insensitively. A response with no
        /// errors returns false.
        /// </summary>
        private bool CheckForTimeOut(BaseResponse apiResponse)
        {
            bool fetalProblem = false;
            if ((apiResponse?.Errors?.Count ?? 0) == 0)
            {
                return fetalProblem;
            }

            foreach (var err in apiResponse.Errors)
            {
                if (err.Key?.Equals("ServiceException") ?? false)
                {
                    if (err.Value?.Code == 7)
                    {
                        if (err.Value?.Message?.ToLowerInvariant()?.Contains("operation has timed out") ?? false)
                        {
                            fetalProblem = true;
                            break;
                        }
                    }
                }
            }
            return fetalProblem;
        }

        /// <summary>
        /// Pages the IO source listing since the cutoff and adds the listed gids and notes to
        /// sourceIdHash and _sourceNotesDictionary. It then downloads all collected sources in
        /// batches of MaxCount, one batch after another, and records the repository links of those
        /// sources. Source links are pruned and snapshotted before the repository step runs.
        /// </summary>
        private void FetchSourceListByGid(HashSet<Gid> sourceIdHash, API3DownloadTreeResponse downloadTree)
        {
            var repositoryGidHash = new HashSet<Gid>();

            //request data
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            var sourceRequest = new API3IOListTreeCitationSources { TreeGid = treeGid };
            sourceRequest.Options = new IOOptions((DateTime?)null);
            sourceRequest.Options.CutoffDateTime = _cutOffDate.AddSeconds(1);
            sourceRequest.Rows = _rowCount.ToString();

            var page = 1;
            int downloadAMt = 0;
            int perApicallRetry = 1;
            bool retry429 = false;
            do
            {
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                if (HasErrors || _cancelHandled)
                {
                    break;
                }
                downloadAMt = 0;
                sourceRequest.Page = page.ToString();

                var response = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(sourceRequest, sourceRequest);

                IOContainerResponse responceResult = null;
                try
                {
                    responceResult = response.SendRequest();
                    if (responceResult == null || responceResult.ServerDateTime == null || responceResult.ServerDateTime.Value.Year == 1)
                        throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(sourceRequest, responceResult);
                }
                catch (API3ResponseException<IOBaseRequest, IOContainerResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider listSourcesProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {sourceRequest.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                    responceResult = error.Response;

                    perApicallRetry--;
                    if (perApicallRetry >= 0)
                    {
                        // As in GetChangedCitationByIOApiCall, setting downloadAMt to 1 keeps the
                        // loop running, so the failed page is requested once more.
                        downloadAMt = 1;
                        continue;
                    }
                    HasErrors = true;
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider listSourcesProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                if (HasErrors || _cancelHandled)
                {
                    break;
                }

                if (!retry429)
                {
                    perApicallRetry = 1;
                    page++;

                    if (responceResult?.Container == null || HasErrors)
                    {
                        break;
                    }

                    if (responceResult.Container?.Sources != null)
                    {
                        // Notes from the listing are cached by gid so they can be copied onto the
                        // full source records downloaded below.
                        foreach (var cSource in responceResult.Container.Sources.Where(s => !string.IsNullOrEmpty(s.Note) && s.Gid != null))
                        {
                            _sourceNotesDictionary[cSource.Gid] = cSource.Note;
                        }

                        downloadAMt += responceResult.Container.Sources.Count;

                        foreach (var item in responceResult.Container.Sources)
                        {
                            var p = item?.Gid?.V?.Equals(IllegalSourceID);
                            // Null gids and the IllegalSourceID entry are not added to the
                            // download set.
                            if (!(p ?? true) && !string.IsNullOrEmpty(item.Gid.V))
                            {
                                if (!sourceIdHash.Contains(item.Gid))
                                {
                                    sourceIdHash.Add(item.Gid);
                                }
                            }
                        }
                    }
                }
            } while (downloadAMt != 0 || retry429);

            if (HasErrors || _cancelHandled)
            {
                return;
            }

            // Downloads one batch of source gids, retrying it after a 429. It shares the method's
            // retry429 variable, which is safe only because batches run one after another. An
            // error counts as non-critical, setting HasPartialErrors, only when ErrorCode is 1 or
            // 5 and every per-item Code is 5.
            Action<List<Gid>> downloadSOurcesInfo = listSourcesGid =>
            {
                do
                {
                    retry429 = false;
                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    if (HasErrors || _cancelHandled)
                    {
                        return;
                    }
                    var sourcesProvider = new API3PostRequest("/btas/person/getcitationsources");
                    var sourceDataRequest = new GetCitationSourcesRequest(listSourcesGid);
                    var response = new BaseServiceProvider<GetCitationSourcesRequest, GetCitationSourcesResponse>(sourcesProvider, sourceDataRequest);


                    GetCitationSourcesResponse responceResult = null;
                    try
                    {
                        responceResult = response.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationSourcesRequest, GetCitationSourcesResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider responsProvider.SendRequest(): result response contains error(s)");
                        var guid = System.Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} {sourceDataRequest.ToJson()}");
                        if (error.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                        responceResult = error.Response;
                        var critErr = true;
                        if (responceResult != null)
                        {
                            if (responceResult.ErrorCode == 1 || responceResult.ErrorCode == 5)
                            {
                                critErr = false;
                                foreach (var err in responceResult.Errors.Values)
                                {
                                    if (err?.Code != 5)
                                    {
                                        critErr = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!critErr)
                        {
                            HasPartialErrors = true;
                        }
                        // HasErrors is assigned from critErr, so a non-critical batch clears the
                        // flag as well.
                        HasErrors = critErr;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider responsProvider.SendRequest(): result error(s)");
                            responceResult = null;
                            HasErrors = true;
                            DownloadException = ex;
                        }
                    }

                    if (HasErrors || _cancelHandled)
                    {
                        return;
                    }
                    if (!retry429)
                    {
                        if (responceResult?.Container?.Sources?.Count > 0 && !HasErrors)
                        {
                            // The cached note replaces the source's Note and is then removed from
                            // the cache, so each note is used at most once.
                            foreach (var source in responceResult.Container.Sources.Where(c => c.Gid != null && _sourceNotesDictionary.ContainsKey(c.Gid)))
                            {
                                source.Note = _sourceNotesDictionary[source.Gid];
                                _sourceNotesDictionary.Remove(source.Gid);
                            }
                            downloadTree.SourcesCollection.AddRange(responceResult.Container.Sources);
                            OnSourcesDownload(downloadTree.SourcesCollection.Count);
                            foreach (var s in responceResult.Container.Sources)
                            {
                                if (s.Rgid != null)
                                {
                                    // A repository reference equal to IllegalRepositoryID is
                                    // cleared and is neither requested nor linked.
                                    if ((s.Rgid?.V?.Equals(IllegalRepositoryID))??false)
                                    {
                                        s.Rgid = null;
                                        continue;
                                    }

                                    if (!repositoryGidHash.Contains(s.Rgid))
                                    {
                                        repositoryGidHash.Add(s.Rgid);
                                    }
                                    if (!_repoToSourceDictionary.ContainsKey(s.Rgid))
                                    {
                                        _repoToSourceDictionary.TryAdd(s.Rgid, new ConcurrentBag<Gid>());
                                    }
                                    _repoToSourceDictionary[s.Rgid].Add(s.Gid);
                                }
                            }
                        }
                    }
                } while (retry429);
            };


            if (sourceIdHash.Count > 0)
            {
                // Reports the number of source gids, not the number of batches, as the step total.
                OnChangeMaxStepsCount(sourceIdHash.Count);

                var rowCount = MaxCount;
                var startInd = 0;
                var viewList = sourceIdHash.ToList();
                // Same batching as the deleted-person probe: full batches while more than 50 ids
                // remain after the start, then the remainder. For example, 120 gids go as 50, 50
                // and 20.
                while (startInd < viewList.Count)
                {
                    if (_cancelHandled || HasErrors)
                        break;
                    if (startInd + rowCount >= viewList.Count)
                    {
                        break;
                    }
                    downloadSOurcesInfo(viewList.GetRange(startInd, rowCount));
                    startInd += rowCount;
                }

                if (!_cancelHandled && startInd < viewList.Count && !HasErrors)
                {
                    downloadSOurcesInfo(viewList.GetRange(startInd, viewList.Count - startInd));
                }
                if (HasErrors || _cancelHandled)
                {
                    return;
                }

                // Links of sources that arrived are removed. The links left are copied into
                // _sourceToCitationDictionaryFinal, keeping an existing key as it is.
                foreach (var s in downloadTree.SourcesCollection)
                {
                    ConcurrentBag<Tuple<Gid, Gid>> toRemove = null;
                    if (_sourceToCitationDictionary.ContainsKey(s.Gid))
                    {
                        _sourceToCitationDictionary.TryRemove(s.Gid, out toRemove);
                    }
                }

                foreach (var item in _sourceToCitationDictionary)
                {
                    if (!_sourceToCitationDictionaryFinal.ContainsKey(item.Key))
                    {
                        _sourceToCitationDictionaryFinal.Add(item.Key, item.Value.ToList());
                    }
                }
            }

            if (_cancelHandled || HasErrors)
            {
                return;
            }

            FetchRepositoryListByGid(repositoryGidHash, downloadTree);
        }

        /// <summary>
        /// Lists all citation repositories of the tree, with no cutoff, and adds their gids to
        /// those referenced by downloaded sources. It then downloads every collected repository in
        /// a single request. Links of repositories that arrived are removed, and the leftover links
        /// are snapshotted into _repoToSourceDictionaryFinal.
        /// </summary>
        private void FetchRepositoryListByGid(HashSet<Gid> repositoryGidHash, API3DownloadTreeResponse downloadTree)
        {
            //request repository data
            var treeGid = GidHelper.GenerateMemberTreeGID(_treeID);
            var repoProvider = new API3PostRequest("/btas/person/listcitationrepositories");
            var repoRequest = new ListCitationRepositoriesRequest(treeGid);
            // The same request and provider objects are reused on every retry after a 429.
            var response = new BaseServiceProvider<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse>(repoProvider, repoRequest);
            bool retry429 = false;
            do
            {
                if (_cancelHandled || HasErrors)
                {
                    return;
                }
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                ListCitationRepositoriesResponse responceResult = null;
                try
                {
                    responceResult = response.SendRequest();
                }
                catch (API3ResponseException<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider responseListRepoProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {repoRequest.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");
                    responceResult = error.Response;
                    // Any API error on the repository listing is fatal.
                    HasErrors = true;

                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider responseListRepoProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                //cancl could come from multythread task. And we mush immediately stop all tasks
                if (_cancelHandled || HasErrors)
                {
                    return;
                }

                if (!retry429)
                {
                    if (responceResult?.Container != null && responceResult.Container.Repositories != null)
                    {
                        foreach (var item in responceResult.Container.Repositories)
                        {
                            if (item.Gid != null)
                            {
                                if (!repositoryGidHash.Contains(item.Gid))
                                {
                                    repositoryGidHash.Add(item.Gid);
                                }
                            }
                        }
                    }
                }
            } while (retry429);
            try
            {
                repositoryGidHash.Remove(new Gid(IllegalRepositoryID, null));
            }
            catch
            {
            }

            if (repositoryGidHash.Count > 0 && !_cancelHandled)
            {
                // All repository gids go in one request, with no batching.
                var viewList = repositoryGidHash.ToList();
                var provider = new API3PostRequest("/btas/person/getcitationrepositories");

                // Reports the number of repository gids as the step total.
                OnChangeMaxStepsCount(viewList.Count);
                do
                {
                    retry429 = false;
                    var timeout = new TimeSpan();
                    if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                    {
                        OnWaitingFenberaResponse();
                        if (WasOnlineTreeModificationDateChanged())
                        {
                            throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                        }
                    }

                    if (_cancelHandled || HasErrors)
                    {
                        return;
                    }
                    var dataRequest = new GetCitationRepositoriesRequest(viewList);
                    var sourceDataProvider = new BaseServiceProvider<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse>(provider, dataRequest);


                    GetCitationRepositoriesResponse responceResult = null;
                    try
                    {
                        responceResult = sourceDataProvider.SendRequest();
                    }
                    catch (API3ResponseException<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse> error)
                    {
                        SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider responsProvider.SendRequest(): result response contains error(s)");
                        var guid = System.Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} {dataRequest.ToJson()}");
                        if (error.Response != null)
                            SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                        responceResult = error.Response;
                        var critErr = true;
                        if (responceResult != null)
                        {
                            // Same rule as for sources: the error is non-critical only when
                            // ErrorCode is 1 or 5 and every per-item Code is 5, and HasErrors is
                            // then assigned the result.
                            if (responceResult.ErrorCode == 1 || responceResult.ErrorCode == 5)
                            {
                                critErr = false;
                                foreach (var err in responceResult.Errors.Values)
                                {
                                    if (err?.Code != 5)
                                    {
                                        critErr = true;

                                        break;
                                    }
                                }
                            }
                        }
                        if (!critErr)
                        {
                            HasPartialErrors = true;
                        }
                        HasErrors = critErr;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            DecreaseTaskCounts();
                            retry429 = true;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider responsProvider.SendRequest(): result error(s)");
                            responceResult = null;
                            HasErrors = true;
                            DownloadException = ex;
                        }
                    }

                    if (_cancelHandled || HasErrors)
                    {
                        return;
                    }

                    if (!retry429)
                    {
                        if ((responceResult?.Container?.Repositories?.Count ?? 0) != 0)
                        {
                            downloadTree.RepositoriesCollection.AddRange(responceResult.Container.Repositories);
                            OnRepositoriesDownload(downloadTree.RepositoriesCollection.Count);
                        }
                    }
                } while (retry429);

                // Only repositories whose gid is in repositoryGidHash are pruned from the link
                // map; the rest of the map becomes the snapshot.
                foreach (var r in downloadTree.RepositoriesCollection)
                {
                    ConcurrentBag<Gid> toRemove = null;
                    if (repositoryGidHash.Contains(r.Gid))
                    {
                        _repoToSourceDictionary.TryRemove(r.Gid, out toRemove);
                    }
                }

                _repoToSourceDictionaryFinal.Clear();
                foreach (var item in _repoToSourceDictionary)
                {
                    if (!_repoToSourceDictionaryFinal.ContainsKey(item.Key))
                    {
                        _repoToSourceDictionaryFinal.Add(item.Key, item.Value.ToList());
                    }
                }

            }
        }

        /// <summary>
        /// Fetches this tree with gettrees and sets downloadTree.RootPersonGid from its members.
        /// With a user id in the stored credentials, it uses the Root of the member whose Uid
        /// matches; without one, it uses the first member that has a Root. It retries only after a
        /// 429, and any other failure sets HasErrors.
        /// </summary>
        private void FetchRootPerson(MemberTreeGid treeGid, API3DownloadTreeResponse downloadTree)
        {
            var rootPersonProvider = new API3PostRequest("/btas/person/gettrees");

            bool retry429 = false;
            do
            {
                retry429 = false;
                var timeout = new TimeSpan();
                if (API3ThrottleManager.Instance.IsInThrottle(ref timeout))
                {
                    OnWaitingFenberaResponse();
                    if (WasOnlineTreeModificationDateChanged())
                    {
                        throw new RestServiceProviderException(new ArgumentOutOfRangeException("User cancel or online tree was changed."), "User cancel or online tree was changed.");
                    }
                }

                if (_cancelHandled || HasErrors)
                {
                    return;
                }
                var request = new GetTreesRequest(new List<MemberTreeGid>() { treeGid }, true);


                var response = new BaseServiceProvider<GetTreesRequest, GetTreesResponse>(rootPersonProvider, request);

                OnRootPersonDownload();

                GetTreesResponse responceResult = null;
                try
                {
                    responceResult = response.SendRequest();
                }
                catch (API3ResponseException<GetTreesRequest, GetTreesResponse> error)
                {
                    SyncLog.AddLogEntry(error, "DownloadChangesTreeServiceProvider getTreesResponseProvider.SendRequest(): result response contains error(s)");
                    var guid = System.Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} {request.ToJson()}");
                    if (error.Response != null)
                        SyncLog.AddLogEntry($"{guid} {error.Response.ToJson()}");

                    responceResult = error.Response;
                    HasErrors = true;
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        retry429 = true;
                    }
                    else
                    {
                        SyncLog.AddLogEntry(ex, "DownloadChangesTreeServiceProvider getTreesResponseProvider.SendRequest(): result error(s)");
                        responceResult = null;
                        HasErrors = true;
                        DownloadException = ex;
                    }
                }

                if (_cancelHandled || HasErrors)
                {
                    return;
                }

                if (!retry429)
                {
                    if ((responceResult?.Container?.Trees?.Count ?? 0) != 0)
                    {
                        // Only the first tree in the response is read.
                        var tItem = responceResult.Container.Trees.First();
                        var ioToken = FTMSecurity.GetCredentials()?.AuthToken;
                        if (string.IsNullOrEmpty(ioToken.UserId)) //API-664
                        {
                            foreach (var membership in tItem.Members)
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
                            // If no member matches the user id, RootPersonGid stays as it was.
                            var uItem = tItem.Members.Where(x => x.Uid == ioToken.UserId).FirstOrDefault(); 
                            if (uItem != null) { downloadTree.RootPersonGid = uItem.Root; }
                        }
                    }
                }
            } while (retry429);
        }

        /// <summary>
        /// Lowers the worker count after a 429: 10 goes to 5, and below that the count is halved
        /// and truncated with a floor of 2. So 5 becomes 2 (2.5 truncated) and 2 stays 2. Workers
        /// already running are not affected; the new count applies from the next round.
        /// </summary>
        public void DecreaseTaskCounts()
        {
            if (_max_tasks_count == MAX_TASK_COUNT)
            {
                _max_tasks_count = MEDIUM_TASKS_COUNT;
                return;
            }

            var val = (double)_max_tasks_count / 2;
            if (val < MIN_TASKS_COUNT)
            {
                _max_tasks_count = MIN_TASKS_COUNT;
                return;
            }
            _max_tasks_count = (int)val;
        }

        /// <summary>
        /// True when the run was cancelled locally or the caller's check reports a change. The
        /// throttle checks turn a true result into a RestServiceProviderException.
        /// </summary>
        public bool WasOnlineTreeModificationDateChanged()
        {
            return _cancelHandled || _wasOnlineTreeModificationDateChanged();
        }
        
    }
}
