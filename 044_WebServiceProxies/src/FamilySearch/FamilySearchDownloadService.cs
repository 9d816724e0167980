/*
 * Downloads a FamilySearch person with chosen numbers of ancestor and descendant generations into
 * a newly created local database file. DownloadTreeAsync opens the file and starts the recursive
 * walk from the root person. The walk fetches parents, children and spouses in parallel, and each
 * person is fetched once. Every database write is queued on one prioritized task factory and
 * pushed onto a shared task stack, which is awaited before the file is closed. Concurrent
 * dictionaries map FamilySearch ids and composed keys to database ids, so repeated visits from
 * different branches do not create duplicate records. Per-generation flag arrays let each
 * generation advance the progress bar only once.
 */
using FTM.Data.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.NextDB;
using FTM.Shared;
using SharedFTMSecure;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls.ResearchService;
using FTM.Services.FamilySearch;
using Gx.Types;
using Gx.Conclusion;
using Gx.Fs.Tree;
using Gx.Source;
using System.Net;
using WebServiceProxies.FamilySearch.Helpers;
using TaldaTor.Shared;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>
    /// Holds per-download state in its fields, which the end of each DownloadTreeAsync call clears
    /// or nulls. Init sets them up again, so the same instance can run one download after another.
    /// </summary>
    public class FamilySearchDownloadService : BaseFamilySearchService, IFamilySearchDownloadService
    {
        /// <summary>
        /// One flag per ancestor generation, set once that generation has been counted in the
        /// progress value.
        /// </summary>
        private bool[] _aProg;
        /// <summary>
        /// For each ancestor generation, one flag per descendant generation of the descendant walks
        /// started from that generation's ancestors.
        /// </summary>
        private bool[][] _adProg;
        /// <summary>
        /// Flags for the descendant generations of the root person.
        /// </summary>
        private bool[] _dProg;
        /// <summary>
        /// Runs every database write, so record creation is not spread over many threads at once.
        /// </summary>
        private readonly TaskFactoryWithPriority _dbTaskFactory;
        /// <summary>
        /// Holds person downloads and queued database tasks, so ProcessRootPersonInfo and the error
        /// path can wait for all of them.
        /// </summary>
        private readonly ConcurrentStack<Task> _personInfoTasks;
        /// <summary>
        /// Maps a FamilySearch person id to its database person id. An entry is added as soon as
        /// the record exists, before its facts are written.
        /// </summary>
        private IDictionary<string, long> _personsMapping;
        /// <summary>
        /// Maps a source description id to the citation created for it.
        /// </summary>
        private IDictionary<string, long> _sourceMapping;
        /// <summary>
        /// Maps a SHA1 hash of a master source title to the master source id.
        /// </summary>
        private IDictionary<string, long> _masteSourceMapping;
        /// <summary>
        /// Maps couple keys from GetRelKey, stored in both orders, to the relationship id.
        /// </summary>
        private IDictionary<string, long> _relationsMapping;
        /// <summary>
        /// Maps child keys from GetChildRelKey, stored with both parent orders, to the child
        /// relationship id.
        /// </summary>
        private IDictionary<string, long> _childRelationsMapping;
        private FTM.Shared.Interfaces.ICustomDoubleProgress _progress;
        private IFtmDatabaseNext _databaseNext;
        /// <summary>
        /// Persons whose spouses are already processed. Only the keys are used.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _readyPersonSpouses = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Holds each processed person's child id list, so a later call for the same person returns
        /// it without another request.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<string>> _readyPersonChildren = new ConcurrentDictionary<string, List<string>>();
        /// <summary>
        /// Holds each processed person's parent id list, reused the same way.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<string>> _readyPersonParents = new ConcurrentDictionary<string, List<string>>();
        /// <summary>
        /// Guards the check-then-create steps for persons, citations and master sources, so two
        /// threads cannot both create a record for the same key.
        /// </summary>
        private readonly object _dbLock = new object();

        public FamilySearchDownloadService(IFamilySearchAPIProvider familySearchServices)
            : base(familySearchServices)
        {
            // All database work goes through this factory, and every use is pushed onto
            // _personInfoTasks so it is awaited.
            _dbTaskFactory = new TaskFactoryWithPriority(1, true);
            _personInfoTasks = new ConcurrentStack<Task>();
            _personsMapping = new ConcurrentDictionary<string, long>();
            _sourceMapping = new ConcurrentDictionary<string, long>();
            _masteSourceMapping = new ConcurrentDictionary<string, long>();
            _relationsMapping = new ConcurrentDictionary<string, long>();
            _childRelationsMapping = new ConcurrentDictionary<string, long>();
        }

        #region methods

        /// <summary>
        /// Creates the storage at the path and opens a data provider on it without events. Every
        /// later step writes through _databaseNext.
        /// </summary>
        private void CreateDataStorage(string filePath)
        {
            var storage = DbProviderFactory.Default.CreateStorageProvider(filePath);
            storage.Create();
            _databaseNext = DbProviderFactory.Default.CreateDataProvider(storage, withEvents: false);
        }

        /// <summary>
        /// Returns true only when the whole walk finishes. Login failure or an empty project
        /// location returns false before any file is created. On other failures the user is shown a
        /// message, and the return value comes from a dialog or is false.
        /// </summary>
        public async Task<bool> DownloadTreeAsync(FsTreeDownloadArgs args, CancellationToken cancellationToken = default(CancellationToken))
        {
            var init = Init(args);
            if (!init)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(args.ProjectLocationText))
            {
                return false;
            }
            // The validated path is the one the database file is created at.
            var fileName = FileUtils.GetValidatedFilePath(args.ProjectLocationText);
            CreateDataStorage(fileName);
            try
            {
                // Turned on for the whole download and turned off in the finally block.
                FamilySearchAPIProvider.UseTaskCaching = true;
                var processRootPersonInfoTask = ProcessRootPersonInfo(args.RootId, cancellationToken, args.NumberOfAncestorGenerations, args.NumberOfDescendantGenerations, args.GenerationsOfDescendantsToInclude);
                await processRootPersonInfoTask;
                return true;
            }
            catch (Exception ex)
            {
                // Waits for work already queued before the database is closed in finally. Errors
                // from that work are ignored, because the first exception decides the message.
                try { await Task.WhenAll(_personInfoTasks.ToArray()); } catch { }
                finally { _personInfoTasks.Clear(); }

                // Only an HTTP error wrapped as the inner exception reaches the status switch. Any
                // other exception goes to the cancellation check below.
                var webEx = ex.InnerException as WebException;
                var res = webEx?.Response as HttpWebResponse;
                if (res != null)
                {
                    switch (res.StatusCode)
                    {
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.NotFound:
                        case HttpStatusCode.BadRequest:
                        case HttpStatusCode.Gone:
                            // These four statuses are all reported as the root person not being
                            // found.
                            FamilySearchMessageBoxHelper.ShowErrorMessagePersonNotFound(args.MessageBoxService, args.RootId);
                            break;
                        case (HttpStatusCode)429:
                            FamilySearchMessageBoxHelper.ShowFSServerIsBusyMessage(args.MessageBoxService);
                            break;
                        default:
                            // Returning here still runs the finally block, but it skips the
                            // partial-file deletion below.
                            return FamilySearchMessageBoxHelper.ShowIncompleteDownloadDialog(args.MessageBoxService);
                    }
                }
                else if (!(ex is OperationCanceledException))
                {
                    return FamilySearchMessageBoxHelper.ShowIncompleteDownloadDialog(args.MessageBoxService);
                }
                // Cancellation and the two statuses reported above end here: the total progress is
                // shown as complete, and false is returned after cleanup.
                args.Progress.TotalProgressValue = args.Progress.TotalProgressMax;
            }
            finally
            {
                // Runs on success and failure alike: it closes the file and empties all
                // per-download state.
                _databaseNext.Close();
                _databaseNext = null;
                FamilySearchAPIProvider.UseTaskCaching = false;
                _readyPersonSpouses.Clear();
                _readyPersonParents.Clear();
                _readyPersonChildren.Clear();

                // The mappings are nulled rather than cleared, and Init creates new dictionaries
                // at the start of the next download.
                _personsMapping = null;
                _sourceMapping = null;
                _masteSourceMapping = null;
                _relationsMapping = null;
                _childRelationsMapping = null;
                FamilySearchAPIProvider.ClearResourceCache();
                FamilySearchAPIProvider.ClearThrottlingManagers();
            }
            // A cancelled download leaves no partial project file behind.
            if (cancellationToken.IsCancellationRequested && FileUtils.Exists(args.ProjectLocationText))
            {
                FileUtils.Delete(args.ProjectLocationText);
            }
            return false;
        }

        /// <summary>
        /// Fails only when login fails. Otherwise it binds the progress reporter, restores any
        /// mappings nulled by an earlier run and empties the completion caches.
        /// </summary>
        private bool Init(FsTreeDownloadArgs args)
        {
            if (!LogInIfNotLoggedIn())
            {
                return false;
            }
            _progress = args.Progress;
            if (_personsMapping == null)
            {
                _personsMapping = new ConcurrentDictionary<string, long>();
            }
            if (_sourceMapping == null)
            {
                _sourceMapping = new ConcurrentDictionary<string, long>();
            }
            if (_masteSourceMapping == null)
            {
                _masteSourceMapping = new ConcurrentDictionary<string, long>();
            }
            if (_relationsMapping == null)
            {
                _relationsMapping = new ConcurrentDictionary<string, long>();
            }
            if (_childRelationsMapping == null)
            {
                _childRelationsMapping = new ConcurrentDictionary<string, long>();
            }
            _readyPersonSpouses.Clear();
            _readyPersonParents.Clear();
            _readyPersonChildren.Clear();
            _progress.TotalProgressValue = 1;
            _progress.IsProgressIndeterminate = true;
            _progress.ProgressText = GlobalStrings.DownloadingPersonsFromFamilySearch;
            return true;
        }

        /// <summary>
        /// Fetches the root person and then walks spouses, ancestors and descendants in parallel.
        /// It returns the id the server gave for the root.
        /// </summary>
        private async Task<string> ProcessRootPersonInfo(string id, CancellationToken cancellationToken, int ancestNumGens = 0, int descendNumGens = 0, int ancestDescendNumGens = 0)
        {
            _progress.IsProgressIndeterminate = false;
            _progress.ProgressValue = 0;
            // One step for each ancestor generation, one for each descendant generation under each
            // ancestor generation, one for each root descendant generation, and two for the root
            // itself. For example, 3 ancestor generations, 2 descendant generations per ancestor
            // generation and 4 root descendant generations give 3 + 2 × 3 + 4 + 2 = 15.
            _progress.ProgressMax = ancestNumGens + ancestDescendNumGens * ancestNumGens + descendNumGens + 2;

            var retID = await DownloadPersonTask(id, cancellationToken);
            // A root that could not be read has no mapping entry. The bar is filled and nothing
            // else is fetched.
            if (!_personsMapping.ContainsKey(retID))
            {
                _progress.ProgressValue = _progress.ProgressMax;
                return retID;
            }
            _progress.ProgressValue = _progress.ProgressValue + 1;
            var downloadSpousesTask = DownloadPersonSpouses(retID, cancellationToken);
            _progress.ProgressValue = _progress.ProgressValue + 1;
            // Arrays are sized from the generation counts, and index currentGen - 1 is generation
            // currentGen.
            _aProg = new bool[ancestNumGens];
            _adProg = new bool[ancestNumGens][];
            for (var i = 0; i < ancestNumGens; i++)
                _adProg[i] = new bool[ancestDescendNumGens];
            var downloadAncestorsTask = DownloadPersonAncestorsRecursive(retID, 1, ancestNumGens, ancestDescendNumGens, cancellationToken);
            _dProg = new bool[descendNumGens];
            var downloadDescendantsTask = DownloadPersonDescendantsRecursive(retID, 1, descendNumGens, cancellationToken, _dProg);
            await Task.WhenAll(downloadSpousesTask, downloadAncestorsTask, downloadDescendantsTask);
            // Waits for the snapshot of downloads and database writes queued so far, then empties
            // the stack for the next run.
            await Task.WhenAll(_personInfoTasks.ToArray());
            _personInfoTasks.Clear();
            return retID;
        }

        /// <summary>
        /// Starts the download and records its task, so the final wait also covers downloads that
        /// only trigger further queued writes.
        /// </summary>
        private Task<string> SchedulePersonToDownload(string id, CancellationToken cancellationToken)
        {
            var t = DownloadPersonTask(id, cancellationToken);
            _personInfoTasks.Push(t);
            return t;
        }

        /// <summary>
        /// Each couple relationship gives two candidates, Person1 and Person2. The requested person
        /// and missing ids are dropped, leaving the other partner with the relationship. For
        /// example, a relationship between P and S, asked for P, yields only (S, relationship).
        /// </summary>
        private async Task<List<(string spouseId, Relationship spouseRelation)>> GetSpousesIdsAsync(string personId, CancellationToken cancellationToken)
        {
            var retList = new List<(string spouseId, Relationship spouseRelation)>();
            cancellationToken.ThrowIfCancellationRequested();
            var uri = new Uri($"{FamilySearchService.BaseURL}persons/{personId}/spouses");
            var spousesResponse = await FamilySearchAPIProvider.GetResourceAsync<GetGXSpousesResponse>(uri, cancellationToken);
            if (spousesResponse?.relationships == null)
            {
                return retList;
            }
            // When the response lists no relationships, the empty list from above is returned
            // instead.
            return spousesResponse
                .relationships?
                .SelectMany(c => new[] { (spouseId: c.Person1?.ResourceId, spouseRel: c), (spouseId: c.Person2?.ResourceId, spouseRel: c) })
                .Where(c => c.spouseId != null && c.spouseId != personId)
                .ToList();
        }

        /// <summary>
        /// Returns the child together with both parent ids as the relationship lists them. Entries
        /// without a child id are skipped, and a blank person id returns an empty list without a
        /// request.
        /// </summary>
        private async Task<List<(string child, string parent1, string parent2, ChildAndParentsRelationship childRelation)>> GetPersonChildrenIdsAsync(string personId, CancellationToken cancellationToken)
        {
            var retList = new List<(string child, string parent1, string parent2, ChildAndParentsRelationship childRelation)>();
            if (string.IsNullOrWhiteSpace(personId)) return retList;
            cancellationToken.ThrowIfCancellationRequested();
            var uri = new Uri($"{FamilySearchService.BaseURL}persons/{personId}/children");
            var childrenResponse = await FamilySearchAPIProvider.GetResourceAsync<GetGXParentsResponse>(uri, cancellationToken, TaskPriority.Normal);
            if (childrenResponse?.childAndParentsRelationships == null)
            {
                return retList;
            }
            return childrenResponse
                .childAndParentsRelationships?
                .Where(c => c.Child?.ResourceId != null)
                .Select(c => (child: c.Child?.ResourceId, parent1: c.Parent1?.ResourceId, parent2: c.Parent2?.ResourceId, childRel: c))
                .ToList();
        }

        /// <summary>
        /// Reads the person's parent relationships. Entries that name the person as a parent are
        /// dropped.
        /// </summary>
        private async Task<List<(string parent1, string parent2, ChildAndParentsRelationship childRelation)>> GetPersonParentsIdsAsync(string personId, CancellationToken cancellationToken)
        {
            var retList = new List<(string parent1, string parent2, ChildAndParentsRelationship childRelation)>();
            if (string.IsNullOrWhiteSpace(personId))
            {
                return retList;
            }
            cancellationToken.ThrowIfCancellationRequested();
            var uri = new Uri($"{FamilySearchService.BaseURL}persons/{personId}/parents");
            var parentsResponse = await FamilySearchAPIProvider.GetResourceAsync<GetGXParentsResponse>(uri, cancellationToken, TaskPriority.Normal);
            if (parentsResponse?.childAndParentsRelationships == null)
            {
                return retList;
            }
            retList = parentsResponse
                .childAndParentsRelationships
                .Where(c => c.Parent1?.ResourceId != personId && c.Parent2?.ResourceId != personId)
                .Select(c => (parent1: c.Parent1?.ResourceId, parent2: c.Parent2?.ResourceId, childRel: c))
                .ToList();
            // Adds a further entry for each complete child-and-parents relationship whose two
            // parents are not joined by a couple relationship, in either order, in the same
            // response. A response without relationships counts as not joined. Repeats are
            // absorbed later by Distinct in DownloadPersonParents and by the child keys in
            // CreateFtmParents.
            foreach (var childRel in parentsResponse.childAndParentsRelationships.Where(c => c.Parent1?.ResourceId != null && c.Parent2?.ResourceId != null && c.Child?.ResourceId != null).ToList())
            {
                if (!(parentsResponse.relationships?.Where(r => r.Person1 != null && r.Person2 != null).Any(r => (r.Person1.ResourceId == childRel.Parent1.ResourceId && r.Person2.ResourceId == childRel.Parent2.ResourceId) || (r.Person2.ResourceId == childRel.Parent1.ResourceId && r.Person1.ResourceId == childRel.Parent2.ResourceId)) ?? false))
                {
                    retList.Add((parent1: childRel.Parent1.ResourceId, parent2: childRel.Parent2.ResourceId, childRel: childRel));
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns the requested id if the person is already mapped, or if the response does not
        /// hold exactly one person. Otherwise it stores the person and returns the id from the
        /// response. Callers pass this returned id on as the key for relationships.
        /// </summary>
        private async Task<string> DownloadPersonTask(string id, CancellationToken cancellationToken)
        {
            if (_personsMapping.ContainsKey(id))
            {
                return id;
            }
            var uri = new Uri($"{FamilySearchService.BaseURL}persons/{id}?sourceDescriptions");
            var personResponse = await FamilySearchAPIProvider.GetResourceAsync<GetGXPersonResponse>(uri, cancellationToken);
            if (personResponse?.persons == null || personResponse.persons.Count != 1)
            {
                return id;
            }
            var fsPerson = personResponse.persons[0];
            var notesHref = fsPerson.Links?.FirstOrDefault(link => link.Rel == "notes")?.Href;
            // Notes come from a second request to the person's "notes" link. When there is no such
            // link, no note request is made.
            var personNotes = notesHref == null ? null : await FamilySearchAPIProvider.GetResourceAsync<GetGXPersonResponse>(new Uri(notesHref), cancellationToken);
            if (personNotes != null)
            {
                fsPerson.Notes = personNotes.persons?.FirstOrDefault()?.Notes;
            }
			// Reserves the database record at once and queues the writing of facts, so the
			// returned id is already in the mapping.
			CreateFtmPerson(fsPerson, personResponse.sourceDescriptions);
            _progress.IsProgressIndeterminate = false;
            // Shows the number of mapped persons, which includes records whose facts are still
            // being written.
            _progress.ProgressText = String.Format(GlobalStrings.Downloading_0_PeopleFromFamilySearch, _personsMapping.Count);
            return fsPerson.Id;
        }

        /// <summary>
        /// Skips null ids and persons already processed. The person is marked done only after every
        /// spouse download and its couple creation have finished.
        /// </summary>
        private async Task DownloadPersonSpouses(string personId, CancellationToken cancellationToken)
        {
			if (personId == null || _readyPersonSpouses.ContainsKey(personId)) return;
            var getSpouseIdsTask = GetSpousesIdsAsync(personId, cancellationToken);
            var spouses = await getSpouseIdsTask;
            // A couple is created only if the spouse download ran to completion. A faulted or
            // cancelled download skips it, and the person id is paired with the id the download
            // returned.
            var scheduledSpouses = spouses
                .Select(spouseData => SchedulePersonToDownload(spouseData.spouseId, cancellationToken)
							.ContinueWith(task => CreateFtmCouple(personId, task.Result, spouseData.spouseRelation), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default))
                .ToList();
            await Task.WhenAll(scheduledSpouses);
            _readyPersonSpouses[personId] = null;
        }

        /// <summary>
        /// Returns the cached parent list when one exists. Otherwise it downloads each parent and
        /// then links the person to both parents.
        /// </summary>
        private async Task<List<string>> DownloadPersonParents(string personId, CancellationToken cancellationToken)
        {
            if (_readyPersonParents.ContainsKey(personId))
            {
                return _readyPersonParents[personId];
            }
            var getParentsIdsTask = GetPersonParentsIdsAsync(personId, cancellationToken);
            var parents = await getParentsIdsTask;
            var downloadParentsTasks = new List<Task>();
            foreach (var (parent1, parent2, childRel) in parents)
            {
                // A missing parent becomes a finished task with a null result, so the link below
                // still runs, with that side as "?" in the keys.
                Task<string> parent1Task = Task.FromResult<string>(null);
                if (parent1 != null)
                {
                    parent1Task = SchedulePersonToDownload(parent1, cancellationToken);
                }
                Task<string> parent2Task = Task.FromResult<string>(null);
                if (parent2 != null)
                {
                    parent2Task = SchedulePersonToDownload(parent2, cancellationToken);
                }
                // Waits for both parents so that both can be looked up in _personsMapping when the
                // link is made.
                var childRelTask = Task.WhenAll(parent1Task, parent2Task)
					.ContinueWith(task => CreateFtmParents(personId, parent1Task.Result, parent2Task.Result, childRel), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
                downloadParentsTasks.Add(childRelTask);
            }
            // The returned list holds the distinct parent ids from the relationships, not the ids
            // the downloads returned. Ancestor recursion uses it.
            var parentList = parents
                .SelectMany(c => new[] { c.parent1, c.parent2 })
                .Where(c => c != null)
                .Distinct()
                .ToList();
            await Task.WhenAll(downloadParentsTasks);
            _readyPersonParents[personId] = parentList;
            return parentList;
        }

        /// <summary>
        /// Works like DownloadPersonParents, but the person is linked to each child through the two
        /// parents named on that child's relationship.
        /// </summary>
        private async Task<List<string>> DownloadPersonChildren(string personId, CancellationToken cancellationToken)
        {
            if (_readyPersonChildren.ContainsKey(personId))
            {
                return _readyPersonChildren[personId];
            }
            var getChildrenIdsTask = GetPersonChildrenIdsAsync(personId, cancellationToken);
            var children = await getChildrenIdsTask;
            var downloadChildrenTasks = new List<Task>();
            foreach (var (child, parent1, parent2, childRel) in children)
            {
                if (child != null)
                {
                    // The child id the download returned is used, so the link keys use the
                    // server's id for the child.
                    var childTask = SchedulePersonToDownload(child, cancellationToken)
                        .ContinueWith(task => CreateFtmParents(task.Result, parent1, parent2, childRel), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
					downloadChildrenTasks.Add(childTask);
				}
			}
            var childList = children
                .Select(c => c.child)
                .Where(c => c != null)
                .Distinct()
                .ToList();
            await Task.WhenAll(downloadChildrenTasks);
            _readyPersonChildren[personId] = childList;
            return childList;
        }

        /// <summary>
        /// Generation 1 is the given person's parents. Each parent's spouses, ancestors and
        /// descendants are fetched, and the parents are handled one after another.
        /// </summary>
        private async Task DownloadPersonAncestorsRecursive(string personId, int currentGen, int maxAncestGen, int maxAncestDescenGen, CancellationToken token)
        {
            if (currentGen > maxAncestGen)
                return;
            var parents = await DownloadPersonParents(personId, token);
            foreach (string parent in parents)
            {
                var downloadSpousesTask = DownloadPersonSpouses(parent, token);
                var downloadAncestorsTask = DownloadPersonAncestorsRecursive(parent, currentGen + 1, maxAncestGen, maxAncestDescenGen, token);
                // All ancestors at one generation share the flag row _adProg[currentGen - 1].
                // Their descendant walks advance each descendant generation's step only once.
                var downloadDescendantsTask = DownloadPersonDescendantsRecursive(parent, 1, maxAncestDescenGen, token, _adProg[currentGen - 1]);
                await Task.WhenAll(downloadSpousesTask, downloadAncestorsTask, downloadDescendantsTask);
            }
            // Progress is counted after the deeper generations finish, so it moves from the
            // farthest generations back toward the root.
            try
            {
                if (!_aProg[currentGen - 1])
                {
                    if (parents.Count == 0)
                    {
                        // With no parents, every remaining ancestor generation and its descendant
                        // generations are counted at once. For example, with 3 ancestor
                        // generations, 2 descendant generations and a leaf at generation 2, (3 − 2
                        // + 1) × (2 + 1) = 6 steps are added.
                        _progress.ProgressValue += (maxAncestGen - currentGen + 1) * (maxAncestDescenGen + 1);
                        for (var i = currentGen - 1; i < maxAncestGen; i++)
                        {
                            _aProg[i] = true;
                            for (var j = 0; j < maxAncestDescenGen; j++)
                                _adProg[i][j] = true;
                        }
                        return;
                    }
                    // The first branch to finish a generation counts it. Other branches find the
                    // flag already set.
                    _progress.ProgressValue = _progress.ProgressValue + 1;
                    _aProg[currentGen - 1] = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Generation 1 is the given person's children. The flags array is passed in, so root and
        /// ancestor walks each keep their own counters.
        /// </summary>
        private async Task DownloadPersonDescendantsRecursive(string personId, int currentGen, int maxDescenGen, CancellationToken token, bool[] dProg)
        {
            if (currentGen > maxDescenGen)
                return;
            var children = await DownloadPersonChildren(personId, token);
            foreach (string child in children)
            {
                var downloadSpousesTask = DownloadPersonSpouses(child, token);
                var downloadDescendantsTask = DownloadPersonDescendantsRecursive(child, currentGen + 1, maxDescenGen, token, dProg);
                await Task.WhenAll(downloadSpousesTask, downloadDescendantsTask);
            }
            try
            {
                if (!dProg[currentGen - 1])
                {
                    if (children.Count == 0)
                    {
                        // A childless person at this depth closes all remaining generations of
                        // this walk. For example, with 4 generations and no children at generation
                        // 2, 3 steps are added and flags 1 to 3 are set.
                        _progress.ProgressValue += maxDescenGen - currentGen + 1;
                        for (var i = currentGen - 1; i < maxDescenGen; i++)
                            dProg[i] = true;
                        return;
                    }
                    _progress.ProgressValue = _progress.ProgressValue + 1;
                    dProg[currentGen - 1] = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The lock is re-checked inside, so a person fetched twice in parallel gets only one
        /// record and only one queued write.
        /// </summary>
        private void CreateFtmPerson(Person fsPerson, List<SourceDescription> sourceDescriptions)
        {
            if (_personsMapping.ContainsKey(fsPerson.Id))
            {
                return;
            }
			IDbPerson dbPerson;
            lock (_dbLock)
            {
                if (_personsMapping.ContainsKey(fsPerson.Id))
                {
                    return;
                }
				dbPerson = _databaseNext.DbPersonManager.CreatePerson();
                if (dbPerson == null)
                {
                    return;
                }
			    _personsMapping[fsPerson.Id] = dbPerson.ID;
            }
			// The facts are written at High priority, ahead of relationship tasks queued at Normal
			// priority.
			_personInfoTasks.Push(
				_dbTaskFactory.StartNew(() =>
				{
					// The sex fact is set from the gender's known type and made the preferred
					// fact.
					var idbSex = CreateFactPreferred(dbPerson, (int)FactTypeID.Sex);
					{
						idbSex.Text = ((int)FamilySearchHelper.GetFTMSexFromFsGenderType(fsPerson.Gender.KnownType)).ToString();
						idbSex.Save();
						dbPerson.SetFactPreferred(idbSex);
					}
					// Stores the FamilySearch id as a reference fact. CreateFtmPersonSources uses
					// this fact to attach untagged sources.
					var fact = CreateFactPreferred(dbPerson, (int)FactTypeID.PersonReferenceID);
					fact.Text = fsPerson.Id;
					fact.Save();
					if(fsPerson.Names != null)
					{
						foreach(var name in fsPerson.Names)
						{
							// Nickname and also-known-as names become AKA facts. Every other name
							// becomes a Name fact, and a title fact is added when the name form
							// yields one.
							var isNickname = name.KnownType == Gx.Types.NameType.Nickname || name.KnownType == Gx.Types.NameType.AlsoKnownAs;
							foreach(var nameForm in name.NameForms)
							{
								var persTitle = FamilySearchHelper.TitleTextFromFSPersonNameForm(nameForm);
								if(persTitle != null && isNickname == false)
								{
									var persTitleIdbFact = CreateFactPreferred(dbPerson, (int)FactTypeID.Title);
									persTitleIdbFact.Text = persTitle;
									persTitleIdbFact.Save();
								}
								// Each name form gives its own fact. A preferred name's forms are
								// all marked preferred and passed to SetFactPreferred.
								var personNameFact = isNickname
									? dbPerson.CreateFact(0, (int)FactTypeID.AKA)
									: dbPerson.CreateFact(0, (int)FactTypeID.Name);
								personNameFact.Text = isNickname
									? FamilySearchHelper.GetPersonAKAFromFSPersonNameForm(nameForm)
									: FamilySearchHelper.GetPersonNameFromFSPersonNameForm(nameForm).Text;
								personNameFact.IsPreferred = name.Preferred;
								personNameFact.Save();
								if(name.Preferred)
								{
									dbPerson.SetFactPreferred(personNameFact);
								}
							}
						}
					}
					if(fsPerson.Facts != null)
					{
						foreach(var fsFact in fsPerson.Facts)
						{
							// Fact types the helper reports through IsNonameFSFactType are
							// skipped, and a null conversion writes nothing.
							if(FamilySearchHelper.IsNonameFSFactType(fsFact))
							{
								continue;
							}
							var factData = FamilySearchHelper.GetFactDataFromFSFact(fsFact);
							if(factData != null)
							{
								CreateFact(dbPerson, factData);
							}
						}
					}
					if(fsPerson.Notes != null)
					{
						var idbNote = _databaseNext.DbNoteManager.CreateNote(dbPerson, ((int)NoteType.General).ToString());
						// All notes go into one General note. Each note is its subject and text on
						// separate lines, and notes are separated by a blank line.
						idbNote.Text = String.Join(Environment.NewLine + Environment.NewLine, fsPerson.Notes.Select(c => c.Subject + Environment.NewLine + c.Text));
						idbNote.Save();
					}
					dbPerson.Save();
					// Runs inside the same queued task, after the person's facts are saved, so the
					// tagged facts exist for the source links.
					CreateFtmPersonSources(fsPerson, sourceDescriptions);
				},
				_dbTaskFactory.CancellationToken,
				TaskPriority.High));
		}

		// A new fact of the person, marked preferred (saved by the caller).
		private static IDbFact CreateFactPreferred(IDbPerson person, int factTypeId)
		{
			var fact = person.CreateFact(0, factTypeId);
			fact.IsPreferred = true;
			return fact;
		}

		/// <summary>
		/// Needs a known fact type id. If the database lacks that type, a custom type is built from
		/// the labels, and its new id is written back into factData so the fact below uses it.
		/// </summary>
		private void CreateFact(IDbPerson idbPerson, FactData factData)
		{
			if(factData is null || factData.Type.ID == FactTypeID.Undefined)
			{
				return;
			}
			var dbFactType = _databaseNext.DbFactTypeManager.Get((int) factData.Type.ID);
			if(dbFactType is null)
			{
				dbFactType = _databaseNext.DbFactTypeManager.CreateFactType();
				dbFactType.Name = factData.Type.Label ?? string.Empty;
				dbFactType.ShortName = factData.Type.ShortLabel;
				dbFactType.Abbreviation = factData.Type.AbbreviatedLabel;
				dbFactType.Tag = factData.Type.Name;
				dbFactType.FactClass = (int)factData.Type.Info;
				dbFactType.SentenceFormat = factData.Type.DefaultSentence;
				dbFactType.Save();
				factData.Type.ID = (FactTypeID) dbFactType.ID;
			}
			var idbFact = idbPerson.CreateFact(0, (int)factData.Type.ID);
			if(idbFact is null)
            {
				return;
            }
			if(factData.Text != null)
			{
				idbFact.Text = factData.Text?.Text;
			}
			if(factData.Date != null)
			{
				idbFact.Date = ((Date)factData.Date).EncodeDate();
			}
			if(factData.Place != null)
			{
				// A place without a valid id is created by name. If creation returns null, the
				// original id is written as is.
				var placeId = factData.Place.ID;
				if(!placeId.IsValid)
                {
					var createdPlace = _databaseNext.DbPlaceManager.CreatePlace(new PlaceName(factData.Place.Name));
					if(createdPlace != null)
					{
						placeId = (PlaceID)createdPlace.ID;
					}
				}
				idbFact.PlaceID = (int)placeId;
			}
			idbFact.Private = factData.IsPrivate;
			// Every fact written here is marked preferred and then passed to SetFactPreferred on
			// the person.
			idbFact.IsPreferred = true;
			idbFact.Save();
			if(idbFact.IsPreferred)
			{
				idbPerson.SetFactPreferred(idbFact);
			}
			idbPerson.Save();
		}

		/// <summary>
		/// Does the same as the person overload, but for facts on a couple relationship.
		/// </summary>
		private void CreateFact(IDbRelationship iDbRelationship, FactData factData)
		{
			if(factData is null || factData.Type.ID == FactTypeID.Undefined)
			{
				return;
			}
			var dbFactType = _databaseNext.DbFactTypeManager.Get((int) factData.Type.ID);
			if(dbFactType is null)
			{
				dbFactType = _databaseNext.DbFactTypeManager.CreateFactType();
				dbFactType.Name = factData.Type.Label ?? string.Empty;
				dbFactType.ShortName = factData.Type.ShortLabel;
				dbFactType.Abbreviation = factData.Type.AbbreviatedLabel;
				dbFactType.Tag = factData.Type.Name;
				dbFactType.FactClass = (int)factData.Type.Info;
				dbFactType.SentenceFormat = factData.Type.DefaultSentence;
				dbFactType.Save();
				factData.Type.ID = (FactTypeID) dbFactType.ID;
			}
			var idbFact = iDbRelationship.CreateFact(0, (int)factData.Type.ID);
			if(idbFact is null)
            {
				return;
            }
			if(factData.Text != null)
			{
				idbFact.Text = factData.Text?.Text;
			}
			if(factData.Date != null)
			{
				idbFact.Date = ((Date)factData.Date).EncodeDate();
			}
			if(factData.Place != null)
			{
				var placeId = factData.Place.ID;
				if(!placeId.IsValid)
                {
					var createdPlace = _databaseNext.DbPlaceManager.CreatePlace(new PlaceName(factData.Place.Name));
					if(createdPlace != null)
					{
						placeId = (PlaceID)createdPlace.ID;
					}
				}
				idbFact.PlaceID = (int)placeId;
			}
			idbFact.Private = factData.IsPrivate;
			idbFact.IsPreferred = true;
			idbFact.Save();
			if(idbFact.IsPreferred)
			{
				// A Married fact is also set as the preferred relationship of both partners, so
				// each of them is saved again.
				if(idbFact.FactTypeId == (int)FactTypeID.Married)
				{
					var dbPerson1 = _databaseNext.DbPersonManager.Get(iDbRelationship.Person1ID);
					dbPerson1?.SetPreferredRelationship(iDbRelationship, idbFact);
					dbPerson1?.Save();
					var dbPerson2 = _databaseNext.DbPersonManager.Get(iDbRelationship.Person2ID);
					dbPerson2?.SetPreferredRelationship(iDbRelationship, idbFact);
					dbPerson2?.Save();
				}
				iDbRelationship.SetFactPreferred(idbFact);
			}
			iDbRelationship.Save();
		}

		/// <summary>
		/// Only a mapped person can start a couple. The checks before and inside the queued task
		/// stop a couple reached from both partners from being created twice.
		/// </summary>
		private void CreateFtmCouple(string fsPersonId, string fsSpouseId, Relationship relationship)
		{
			if (fsPersonId == null || !_personsMapping.ContainsKey(fsPersonId))
			{
				return;
			}
			// Both orders are checked, because the same couple may be reached from either partner.
			// For example, "P_S" and "S_P".
			string relKey1 = GetRelKey(fsPersonId, fsSpouseId);
			string relKey2 = GetRelKey(fsSpouseId, fsPersonId);

			if (_relationsMapping.ContainsKey(relKey1) || _relationsMapping.ContainsKey(relKey2))
			{
				return;
			}

			_personInfoTasks.Push(_dbTaskFactory.StartNew(() =>
			{
				if (_relationsMapping.ContainsKey(relKey1) || _relationsMapping.ContainsKey(relKey2))
				{
					return;
				}

				_personsMapping.TryGetValue(fsPersonId ?? string.Empty, out long personId);
				_personsMapping.TryGetValue(fsSpouseId ?? string.Empty, out long spouseId);

				var dbPerson = _databaseNext.DbPersonManager.Get((int)personId);
				var dbSpouse = _databaseNext.DbPersonManager.Get((int)spouseId);

				if (dbPerson == null || dbSpouse == null)
				{
					return;
				}

				// Both key orders are stored right after creation, so queued tasks that run later
				// find the relationship from either side.
				var rel = CreateDefaultSpouseRelationship(dbPerson, dbSpouse, relationship);
				_relationsMapping[relKey1] = rel.ID;
				_relationsMapping[relKey2] = rel.ID;
			},
			_dbTaskFactory.CancellationToken,
			TaskPriority.Normal));

			// A second Normal-priority task copies the FamilySearch relationship's facts onto the
			// stored couple.
			_personInfoTasks.Push(_dbTaskFactory.StartNew(() =>
			{
				// The relationship id is read from the mapping filled by the previous task, which
				// runs first at the same priority. If neither key is found (a spouse was not
				// stored), relId stays 0 and no relationship comes back, so no fact is written.
				if (!_relationsMapping.TryGetValue(relKey1, out long relId))
				{
					_relationsMapping.TryGetValue(relKey2, out relId);
				}

				var rel = _databaseNext.DbRelationshipManager.Get((int)relId);
				if (rel != null)
				{
					CreateSharedFacts(relationship, rel);
				}
			},
			_dbTaskFactory.CancellationToken,
			TaskPriority.Normal));
		}

		/// <summary>
		/// A null FamilySearch relationship, as passed by CreateFtmParents, is treated as a Couple.
		/// The status is always Ongoing.
		/// </summary>
		private IDbRelationship CreateDefaultSpouseRelationship(IDbPerson dbPerson, IDbPerson dbSpouse, Relationship relationship = null)
		{
			var idbRelationship = _databaseNext.DbRelationshipManager.CreateRelationship(dbPerson, dbSpouse);
			idbRelationship.Nature = (int)FamilySearchHelper.GetFTMRelationshipNature(relationship?.KnownType ?? RelationshipType.Couple);
			idbRelationship.Status = (int)RelationshipStatus.Ongoing;
			idbRelationship.Save();
			return idbRelationship;
		}

		/// <summary>
		/// Converts each fact with the same helpers used for person facts.
		/// </summary>
		private void CreateSharedFacts(Relationship fsRelationship, IDbRelationship dbRelationship)
		{
			if (fsRelationship.Facts == null)
			{
				return;
			}
			foreach (var fsFact in fsRelationship.Facts)
			{
				if (FamilySearchHelper.IsNonameFSFactType(fsFact))
				{
					continue;
				}
				var factData = FamilySearchHelper.GetFactDataFromFSFact(fsFact);
				if (factData != null)
				{
					CreateFact(dbRelationship, factData);
				}
			}
		}

		/// <summary>
		/// Links a child to the couple of its two parents. Either parent id may be null, and then
		/// "?" appears in its place in the keys.
		/// </summary>
		private void CreateFtmParents(string fsPersonId, string fsParent1, string fsParent2, ChildAndParentsRelationship childRel)
		{
			// Both child keys are built so that the same link arriving with the parents swapped is
			// found. For example, child C with P1 and P2 gives "P1_C_P2" and "P2_C_P1".
			string chRelKey1 = GetChildRelKey(fsPersonId, fsParent1, fsParent2);
			string chRelKey2 = GetChildRelKey(fsPersonId, fsParent2, fsParent1);
			string relKey1 = GetRelKey(fsParent1, fsParent2);
			string relKey2 = GetRelKey(fsParent2, fsParent1);

			if (_childRelationsMapping.ContainsKey(chRelKey1) || _childRelationsMapping.ContainsKey(chRelKey2))
			{
				return;
			}
			
			_personInfoTasks.Push(_dbTaskFactory.StartNew(() =>
			{
				if (_childRelationsMapping.ContainsKey(chRelKey1) || _childRelationsMapping.ContainsKey(chRelKey2))
				{
					return;
				}

				_personsMapping.TryGetValue(fsPersonId ?? string.Empty, out long personId);
				_personsMapping.TryGetValue(fsParent1 ?? string.Empty, out long parent1Id);
				_personsMapping.TryGetValue(fsParent2 ?? string.Empty, out long parent2Id);
				
				// The couple is looked up first through both mapping keys, then in the database in
				// both person orders. Only if none is found is a default couple created.
				var rel = _relationsMapping.TryGetValue(relKey1, out var relId) ? _databaseNext.DbRelationshipManager.Get((int)relId)
					: _relationsMapping.TryGetValue(relKey2, out relId) ? _databaseNext.DbRelationshipManager.Get((int)relId)
					: _databaseNext.DbRelationshipManager.GetPeopleRelationship((int)parent1Id, (int)parent2Id) ?? _databaseNext.DbRelationshipManager.GetPeopleRelationship((int)parent2Id, (int)parent1Id);
				if (rel == null)
				{
					var dbParent1 = _databaseNext.DbPersonManager.Get((int)parent1Id);
					var dbParent2 = _databaseNext.DbPersonManager.Get((int)parent2Id);
					rel = CreateDefaultSpouseRelationship(dbParent1, dbParent2);
				}

				var dbChild = _databaseNext.DbPersonManager.Get((int)personId);
				if (dbChild == null || rel == null)
				{
					return;
				}

				// When the stored couple's Person1 is not parent1, the parent facts are swapped so
				// that each nature matches the right partner.
				var childrel = CreateChildRelationship(dbChild, rel, childRel, rel.Person1ID != parent1Id);

				// Existing mappings are left as they are, and only missing keys are filled.
				if (!_relationsMapping.ContainsKey(relKey1))
				{
					_relationsMapping[relKey1] = childrel.RelationshipId;
				}
				if (!_relationsMapping.ContainsKey(relKey2))
				{
					_relationsMapping[relKey2] = childrel.RelationshipId;
				}
				if (!_childRelationsMapping.ContainsKey(chRelKey1))
				{
					_childRelationsMapping[chRelKey1] = childrel.ID;
				}
				if (!_childRelationsMapping.ContainsKey(chRelKey2))
				{
					_childRelationsMapping[chRelKey2] = childrel.ID;
				}
			},
			_dbTaskFactory.CancellationToken,
			TaskPriority.Normal));
		}

		/// <summary>
		/// Preferred is set only when the child's ChildRelationships count is exactly 1 at that
		/// point. Each nature comes from the first fact of the matching parent, or from the default
		/// fact type when there is none.
		/// </summary>
		private IDbChildRelationship CreateChildRelationship(IDbPerson dbPerson, IDbRelationship dbRelationship, ChildAndParentsRelationship childRel, bool isRevertedRelation)
		{
			var idbChildRelationship = _databaseNext.DbChildRelationshipManager.CreateChildRelationship(dbPerson, dbRelationship);
			idbChildRelationship.Preferred = dbPerson.ChildRelationships.Count == 1;
			var parentRel = !isRevertedRelation ? childRel.Parent1Facts?.FirstOrDefault() : childRel.Parent2Facts?.FirstOrDefault();
			idbChildRelationship.Nature1 = (int) FamilySearchHelper.GetNature(parentRel?.KnownType ?? default(Gx.Types.FactType));
			parentRel = !isRevertedRelation ? childRel.Parent2Facts?.FirstOrDefault() : childRel.Parent1Facts?.FirstOrDefault();
			idbChildRelationship.Nature2 = (int) FamilySearchHelper.GetNature(parentRel?.KnownType ?? default(Gx.Types.FactType));
			idbChildRelationship.Save();
			return idbChildRelationship;
		}

		/// <summary>
		/// Joins the two ids with "_", and a null id becomes "?". For example, ("P1", null) gives
		/// "P1_?".
		/// </summary>
		private string GetRelKey(string fsPerson1Id, string fsPerson2Id)
		{
			return (fsPerson1Id ?? "?") + "_" + (fsPerson2Id ?? "?");
		}

		/// <summary>
		/// Puts parent1 first, then the child, then parent2. For example, ("C", "P1", "P2") gives
		/// "P1_C_P2".
		/// </summary>
		private string GetChildRelKey(string fsChildId, string fsParent1Id, string fsParent2Id)
		{
			return (fsParent1Id ?? "?") + "_" + (fsChildId ?? "?") + "_" + (fsParent2Id ?? "?");
		}

		/// <summary>
		/// Runs inside the queued person task. It returns early when the person has no sources or
		/// is no longer mapped.
		/// </summary>
		private void CreateFtmPersonSources(Person fsPerson, IList<SourceDescription> sourceDescriptions)
		{
            if (fsPerson == null || !(fsPerson.Sources?.Any() ?? false))
            {
                return;
            }
			IDbPerson person;
			lock (_dbLock)
			{
				if (!_personsMapping.TryGetValue(fsPerson.Id, out long personId))
				{
					return;
				}
				person = _databaseNext.DbPersonManager.Get((int)personId);
				if (person == null)
				{
					return;
				}
			}

			// ToDictionary requires the source description ids to be distinct.
			var dict = sourceDescriptions.ToDictionary(c => c.Id, c => c);
			foreach (var sourceRef in fsPerson.Sources)
			{
				if (dict.TryGetValue(sourceRef.DescriptionId, out var sourceDescription))
				{
					// A description with neither citations nor titles is skipped.
					if (!(sourceDescription?.Citations?.Any() ?? false) && !(sourceDescription?.Titles?.Any() ?? false))
						continue;
					// A reference with null or empty Tags is attached to the reference-id fact
					// written in CreateFtmPerson.
					if (!sourceRef.Tags?.Any() ?? true)
					{
						var factTypeId = (int)FactTypeID.PersonReferenceID;
						var references = person.GetFacts(factTypeId);
						if (references != null && references.Any())
						{
							var idbSource = CreateCitation(sourceDescription);
							foreach (var reference in references)
							{
								reference.AddSource(idbSource);
								reference.Save();
							}
						}
					}
					else
					{
						// A tagged reference is attached to every fact of each tag's mapped fact
						// type. A fact type the person lacks gets no citation.
						foreach (var tag in sourceRef.Tags)
						{
							if (tag.Resource != null)
							{
								var factTypeId = FamilySearchHelper.GetFactTypeIDFromFSFactTypeID(tag.Resource);
								var references = person.GetFacts((int)factTypeId);
								if (references != null && references.Any())
								{
									var idbSource = CreateCitation(sourceDescription);
									foreach (var reference in references)
									{
										reference.AddSource(idbSource);
										reference.Save();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only descriptions whose resource type is "FSREADONLY" can give their own title. It is
		/// the text between the first two double quotes of the first citation, with one trailing
		/// comma removed. For example, "Parish Registers," index gives Parish Registers.
		/// </summary>
		private string GetMasterSourceTitleBySourceDescription(SourceDescription sourceDescription)
		{
			if (sourceDescription.ResourceType != "FSREADONLY")
				return GlobalStrings.FSDownloadSourceTitle;
			var citationValue = sourceDescription.Citations?.FirstOrDefault()?.Value;
			// Short or unquoted citations, and empty quoted text, fall back to the default title.
			if (!String.IsNullOrEmpty(citationValue) && citationValue.Length > 2)
			{
				var quoteIndex = citationValue.IndexOf('\"');
				if (quoteIndex >= 0)
				{
					var quoteIndex2 = citationValue.IndexOf('\"', quoteIndex + 1);
					if (quoteIndex2 >= 0)
					{
						var title = citationValue.Substring(quoteIndex + 1, quoteIndex2 - quoteIndex - 1);
						if (title.Length > 0)
						{
							if (title[title.Length - 1] == ',')
								title = title.Remove(title.Length - 1);
							return title;
						}
					}
				}
			}
			return GlobalStrings.FSDownloadSourceTitle;
		}

		/// <summary>
		/// Citations whose titles match share one master source, found through the title hash. The
		/// lock is re-checked so that parallel calls create it only once.
		/// </summary>
		private IDbMasterSource CreateMasterSource(SourceDescription sourceDescription)
		{
			var masterSourceTitle = GetMasterSourceTitleBySourceDescription(sourceDescription);
			var masterSourceTitleHash = HashUtil.GetHash(masterSourceTitle, HashUtil.HashType.SHA1, HashStandard.Windows);
			if (_masteSourceMapping.TryGetValue(masterSourceTitleHash, out long masterSourceId))
			{
				return _databaseNext.DbMasterSourceManager.Get((int)masterSourceId);
			}

			IDbMasterSource idbMasterSource;
			lock (_dbLock)
			{
				if (_masteSourceMapping.TryGetValue(masterSourceTitleHash, out masterSourceId))
				{
					return _databaseNext.DbMasterSourceManager.Get((int)masterSourceId);
				}
				idbMasterSource = _databaseNext.DbMasterSourceManager.CreateMasterSource(masterSourceTitle);
				idbMasterSource.Author = GlobalStrings.FSDownloadSourceAuthor;
				idbMasterSource.Save();
				_masteSourceMapping[masterSourceTitleHash] = idbMasterSource.ID;
			}
			return idbMasterSource;
		}

		/// <summary>
		/// Each description id gets one citation. The record is created and mapped under the lock,
		/// and its link, comment, note and master source are filled in after the lock is released.
		/// </summary>
		private IDbSource CreateCitation(SourceDescription sourceDescription)
        {
			if (_sourceMapping.TryGetValue(sourceDescription.Id, out long sourceId))
			{
				return _databaseNext.DbCitationManager.Get((int)sourceId);
			}

			IDbSource idbSource;
			lock (_dbLock)
			{
				if (_sourceMapping.TryGetValue(sourceDescription.Id, out sourceId))
				{
					return _databaseNext.DbCitationManager.Get((int)sourceId);
				}
				idbSource = _databaseNext.DbCitationManager.CreateSource();
				_sourceMapping[sourceDescription.Id] = idbSource.ID;
			}
			// The web link is the first identifier value, or the About value when there are no
			// identifiers.
			var url = sourceDescription.Identifiers?.FirstOrDefault()?.Value ?? sourceDescription.About;
			if (!string.IsNullOrEmpty(url))
			{
				idbSource.IncludeWebLink = true;
				var link = idbSource.CreateWebLink();
				link.Url = url;
				link.Save();
			}
			idbSource.IncludeComment = true;
			// The first citation text is stored as the page number.
			idbSource.PageNumber = sourceDescription.Citations?.FirstOrDefault()?.Value;
			var note = sourceDescription.Notes?.FirstOrDefault();
			if (!string.IsNullOrEmpty(note?.Text))
			{
				var dbNote = idbSource.CreateNote();
				dbNote.Category = ((int)NoteType.General).ToString();
				dbNote.Text = note.Text;
				dbNote.Save();
			}
			// The master source is resolved last, and it may be shared with other citations.
			idbSource.MasterSource = CreateMasterSource(sourceDescription);
			idbSource.Save();
			return idbSource;
		}
		#endregion
	}
}
