/*
 * Removes from the server the persons, events, names, genders and family relations that were
 * created or modified within a time window. Several parallel tasks share a page counter and each
 * claims the next page of gids from the PERSON_NEED_DOWNLOAD table. Each task downloads those
 * persons one request per gid, re-downloads any whose evidences or family failed to load, and
 * appends the results to a shared collection under a lock. Once every task has finished, and
 * unless the run was cancelled or has errors, each downloaded person is sorted into whole-person
 * deletions or per-item deletions. DeletePersonsFromTree then sends the person deletions in
 * batches, and DeleteFromPerson sends the item deletions.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Sync.BRATAVO.JSON;
using WebServiceProxies.API3;
using FTM.Sync.Shared;
using Ionic.Zip;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using Note = Sync.BRATAVO.Model.Note;
using Person = Sync.BRATAVO.Model.Person;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        /// <summary>
        /// startupdate and endupdate bound the window: a person or item is only picked when its
        /// creation is at or after startupdate and its modification at or before endupdate.
        /// </summary>
        private void ProcessRemoveDuplicatePersonsEventsAndRelations(Int64 treeId, DateTime startupdate, DateTime endupdate)
        {
            // Keyed by note gid. Filled only by downloadPersonsNoteInfo.
            ConcurrentDictionary<Gid, Note> personNotes = new ConcurrentDictionary<Gid, Note>();
            API3DownloadTreeResponse downloadTree = new API3DownloadTreeResponse();
            // Guards downloadTree.PersonsCollection, which every worker task appends to.
            object downloadTreeLock = new object();

            MemberTreeGid treeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeId));

            // Sends one GetPersons request per gid, asking only for notes, and concatenates the
            // persons returned into a single response.
            Func<List<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsNoteInfoOneByOne = (x) =>
            {
                GetPersonsResponse response = new GetPersonsResponse
                {
                    PersonsCollection = new List<Person>()
                };

                foreach (var personGid in x)
                {
                    GetPersonsServiceProvider p = new GetPersonsServiceProvider();
                    p.RequestData = new GetPersonsRequest() {FieldsToDownload = FieldsToDownload.Notes,PersonGids = new List<MemberTreePersonGid>(){personGid}};
                    var r = p.SendRequest();
                    response.PersonsCollection.AddRange(r.PersonsCollection);
                }

                return response;
            };

            // Collects every note of the downloaded persons into personNotes. When a note gid
            // repeats, the note seen last replaces the earlier one, and persons with null Notes
            // are skipped.
            Action<List<MemberTreePersonGid>> downloadPersonsNoteInfo = (x) =>
            {
                GetPersonsResponse response = downloadPersonsNoteInfoOneByOne(x);

                foreach (var person in response.PersonsCollection)
                {
                    if (person.Notes == null) continue;
                    foreach (var note in person.Notes)
                    {
                        personNotes.AddOrUpdate(note.Gid, note, (gid, note1) => note);
                    }
                }
            };

            // Fetches one person with events, names, genders and family but without evidences. It
            // is the fallback when the full request reports a field download error.
            Func<MemberTreePersonGid, GetPersonsResponse> downloadPersonsInfoOneByOneWithoutEvidences = (x) =>
            {
                GetPersonsResponse response = new GetPersonsResponse
                {
                    PersonsCollection = new List<Person>()
                };

                    GetPersonsServiceProvider p = new GetPersonsServiceProvider();
                p.RequestData = new GetPersonsRequest() { FieldsToDownload = FieldsToDownload.Events | FieldsToDownload.Names | FieldsToDownload.Genders | FieldsToDownload.Family, PersonGids = new List<MemberTreePersonGid>() { x } };
                    var r = p.SendRequest();
                    response.PersonsCollection.AddRange(r.PersonsCollection);

                return response;
            };


            // Same one-gid-per-request loop as the notes variant, but it asks for events, names,
            // genders, evidences and family.
            Func<List<MemberTreePersonGid>, GetPersonsResponse> downloadPersonsInfoOneByOne = (x) =>
            {
                GetPersonsResponse response = new GetPersonsResponse
                {
                    PersonsCollection = new List<Person>()
                };

                foreach (var personGid in x)
                {
                    GetPersonsServiceProvider p = new GetPersonsServiceProvider();
                    p.RequestData = new GetPersonsRequest() { FieldsToDownload = FieldsToDownload.Events | FieldsToDownload.Names | FieldsToDownload.Genders | FieldsToDownload.Evidences | FieldsToDownload.Family, PersonGids = new List<MemberTreePersonGid>() { personGid } };
                    var r = p.SendRequest();
                    response.PersonsCollection.AddRange(r.PersonsCollection);
                }

                return response;
            };

            Action<List<MemberTreePersonGid>> downloadPersonsInfo = (x) =>
            {
                GetPersonsResponse response = downloadPersonsInfoOneByOne(x);

                // Picks the requested gids whose returned person lists Evidences in
                // FieldDownloadError, meaning the person came back without that field.
                List<MemberTreePersonGid> personsWithoutEvidences = x.Where(i => response.PersonsCollection.Any(j => j.Gid.V == i.V && (j.FieldDownloadError?.Fields?.Contains(IndividualFieldsDownloaded.Evidences) ?? false))).ToList();
                //Если какой то персоны не загрузилось попробуем сделать по отдельности
                if (personsWithoutEvidences.Any())
                {
                    foreach (var person in personsWithoutEvidences)
                    {
                        Person evidences = response.PersonsCollection.FirstOrDefault(j => j.Gid.V == person.V);

                        // The position is kept so that the re-downloaded person can take the same
                        // slot, and the collection order stays as it was.
                        int index = response.PersonsCollection.IndexOf(evidences);
                        Person withoutEvidences;
                        try
                        {
                            // The fallback request asks for one gid, so only its first person is
                            // used.
                            withoutEvidences = downloadPersonsInfoOneByOneWithoutEvidences(person).PersonsCollection[0];
                        }
                        catch (RestServiceProviderException restServiceProviderException)
                        {
                            // Если запрос с ошибкой , то игнорируем записывая ошибку
                            SyncLog.WriteLargeLog(restServiceProviderException.ToString() + person.V);
                            // A failed fallback leaves the original person, with its evidences
                            // error, in the collection.
                            continue;
                        }

                        response.PersonsCollection.RemoveAt(index);
                        response.PersonsCollection.Insert(index, withoutEvidences);
                    }
                }

                // Evaluated after the evidences replacements. A person swapped in at its slot only
                // shows up here if the fallback download also reported a Family error.
                List<MemberTreePersonGid> personsWithoutRelations = x.Where(i => response.PersonsCollection.Any(j => j.Gid.V == i.V && (j.FieldDownloadError?.Fields?.Contains(IndividualFieldsDownloaded.Family) ?? false))).ToList();
                //Если какой то персоны не загрузилось попробуем сделать по отдельности
                if (personsWithoutRelations.Any())
                {
                    foreach (var person in personsWithoutRelations)
                    {
                        Person relations = response.PersonsCollection.FirstOrDefault(j => j.Gid.V == person.V);

                        Person withoutRelations;
                        try
                        {
                            // The same no-evidences request is reused. Only its Family is taken,
                            // and the rest of the already downloaded person is kept.
                            withoutRelations = downloadPersonsInfoOneByOneWithoutEvidences(person).PersonsCollection[0];
                        }
                        catch (RestServiceProviderException restServiceProviderException)
                        {
                            // Если запрос с ошибкой , то игнорируем записывая ошибку
                            SyncLog.WriteLargeLog(restServiceProviderException.ToString() + person.V);
                            continue;
                        }

                        relations.Family = withoutRelations.Family;
                    }
                }

                // Several tasks can reach this point at once. The collection is created lazily
                // under the same lock so that it is made only once.
                lock (downloadTreeLock)
                {
                    if (downloadTree.PersonsCollection == null)
                    {
                        downloadTree.PersonsCollection = new List<Person>();
                    }

                    downloadTree.PersonsCollection.AddRange(response.PersonsCollection);
                }
            };

            // Shared page cursor. Each task reads and increments it under currentPageLock, so
            // pages 0, 1, 2 and so on are each claimed by exactly one task.
            int currentPage = 0;
            object currentPageLock = new object();
            bool haveItems = true;
            object haveItemsLock = new object();

            // Worker loop run by every task. It claims a page, loads its gids and downloads those
            // persons, repeating until a page comes back empty.
            Action repeatAction = () =>
            {
                while (true)
                {
                    int page;
                    lock (currentPageLock)
                    {
                        page = currentPage;
                        currentPage++;
                    }

                    try
                    {
                        List<MemberTreePersonGid> personsNeedDownload = null;
                        // Up to four attempts to read the page. After failures 1, 2 and 3 it
                        // sleeps 1, 2 and 3 seconds, and the fourth failure is rethrown to the
                        // outer catch.
                        for (int i = 0; i < 4; i++)
                        {
                            try
                            {
                                // The page maps to a row offset. For example, with a MaxCount of
                                // 100, page 3 reads rows 300 to 399.
                                personsNeedDownload = HandlerAPI3Data.GetData<PersonNeedDownloadData>(
                                    "PERSON_NEED_DOWNLOAD", null, null,
                                    offset: page * MaxCount,
                                    count: MaxCount).Select(x => new MemberTreePersonGid(x.PersonGid)).ToList();
                                break;
                            }
                            catch (Exception e)
                            {
                                if (i == 3)
                                {
                                    throw;
                                }

                                SyncLog.AddLogEntry($"Error get data  from 'PERSON_NEED_DOWNLOAD' table. Error : {e.ToString()}");
                                // Подождать на случай проблем с файлом
                                Thread.Sleep((i + 1) * 1000);
                            }
                        }

                        // An empty page ends this task only. Other tasks stop when their own next
                        // claimed page, which lies further on, is also empty.
                        if (personsNeedDownload.Count == 0)
                        {
                            lock (haveItemsLock)
                            {
                                if (haveItems)
                                {
                                    haveItems = false;
                                }
                            }
                            break;
                        }

                        downloadPersonsInfo(personsNeedDownload);
                    }
                    catch (Exception)
                    {
                        // Any failure in the task calls Cancel and is then rethrown, which faults
                        // this task so that Task.WaitAll reports it.
                        Cancel();
                        throw;
                    }
                }
            };

            // MaxTaskCount identical workers all run repeatAction over the same shared page
            // counter.
            var cnt = MaxTaskCount;
            var tasks = new Task[cnt];
            try
            {
                for (int i = 0; i < cnt; i++)
                {
                    tasks[i] = new Task(repeatAction);
                    tasks[i].Start();
                }

                // Blocks until every worker ends. If any worker faulted, it throws an
                // AggregateException holding their exceptions.
                Task.WaitAll(tasks);
            }
            catch (AggregateException aggregateException)
            {
                // Если одятся ошибки на верхнем уровне , то те, что сработали в отдельном потоке , не попадают
                if (aggregateException.InnerExceptions.OfType<RestServiceProviderException>().Any())
                {
                    this.HasErrors = true;
                    this.DownloadException = aggregateException;

                    Cancel();
                    throw;
                }
            }

            // No deletions are sent after a cancellation or after an earlier error, since the
            // downloaded set may then be incomplete.
            if (this._cancelHandled || HasErrors) return;

            // Item collections are keyed by the person gid string V. deletedKeys holds each person
            // that has at least one event, name, gender or relation to remove.
            HashSet<Gid> deletedPersons = new HashSet<Gid>();
            Dictionary<string, HashSet<string>> deletedEvents = new Dictionary<string, HashSet<string>>();
            Dictionary<string, HashSet<string>> deletedNames = new Dictionary<string, HashSet<string>>();
            Dictionary<string, HashSet<string>> deletedGenders = new Dictionary<string, HashSet<string>>();
            Dictionary<string, HashSet<Tuple<string, FamilyRelation.TEnum>>> deletedMembers = new Dictionary<string, HashSet<Tuple<string, FamilyRelation.TEnum>>>();
            HashSet<string> deletedKeys = new HashSet<string>();

            if ((downloadTree?.PersonsCollection?.Count ?? 0) > 0)
            {
                foreach (Person person in downloadTree.PersonsCollection)
                {
                    Int64 personFtmID = 0;

                    // Only a person created and modified inside the window is looked up locally. A
                    // person whose identifier has no local FTM id (0) is queued for whole removal,
                    // and its items are not collected.
                    if (person.Cd >= startupdate && person.Md <= endupdate)
                    {
                        string identPerson = GidHelper.GetIdentifier(person.Gid);
                        personFtmID = GetPersonFtmId(identPerson);

                        if (personFtmID == 0)
                        {
                            // A person gid can appear more than once in the downloaded collection,
                            // so the person is added only the first time.
                            if (deletedPersons.Contains(person.Gid))
                                continue;

                            deletedPersons.Add(person.Gid);
                            continue;
                        }
                    }

                    // Only items for which the predicate is given "modelEvent" are taken; the
                    // names step below uses "name" the same way.
                    var eventsToDelete = GetItemsToDelete(person.Events, startupdate, endupdate, x => x == "modelEvent");
                    if (eventsToDelete.Count > 0)
                    {
                        // Creates the set for this person on first use. UnionWith then merges in
                        // items from any later copy of the same person without duplicating them.
                        if (!deletedEvents.ContainsKey(person.Gid.V))
                        {
                            deletedEvents.Add(person.Gid.V, new HashSet<string>());
                        }

                        if (!deletedKeys.Contains(person.Gid.V))
                        {
                            deletedKeys.Add(person.Gid.V);
                        }

                        deletedEvents[person.Gid.V].UnionWith(eventsToDelete);
                    }

                    var namesToDelete = GetItemsToDelete(person.Names, startupdate, endupdate, x => x == "name");
                    if (namesToDelete.Count > 0)
                    {
                        if (!deletedNames.ContainsKey(person.Gid.V))
                        {
                            deletedNames.Add(person.Gid.V, new HashSet<string>());
                        }

                        if (!deletedKeys.Contains(person.Gid.V))
                        {
                            deletedKeys.Add(person.Gid.V);
                        }

                        deletedNames[person.Gid.V].UnionWith(namesToDelete);
                    }

                    // Every gender in the window is taken, unlike events and names.
                    var genderToDelete = GetItemsToDelete(person.Genders, startupdate, endupdate, x => true);
                    if (genderToDelete.Count > 0)
                    {
                        if (!deletedGenders.ContainsKey(person.Gid.V))
                        {
                            deletedGenders.Add(person.Gid.V, new HashSet<string>());
                        }

                        if (!deletedKeys.Contains(person.Gid.V))
                        {
                            deletedKeys.Add(person.Gid.V);
                        }

                        deletedGenders[person.Gid.V].UnionWith(genderToDelete);
                    }

                    // Relations whose member gid equals this fixed gid are never selected for
                    // deletion.
                    var membersToDelete = GetFamilyRelationsToDelete(person.Family, startupdate, endupdate,
                        x => !new Gid(x.MemberPersonGid).Equals(new Gid("2200000000000000000")));
                    if (membersToDelete.Count > 0)
                    {
                        if (!deletedMembers.ContainsKey(person.Gid.V))
                        {
                            deletedMembers.Add(person.Gid.V, new HashSet<Tuple<string, FamilyRelation.TEnum>>());
                        }

                        if (!deletedKeys.Contains(person.Gid.V))
                        {
                            deletedKeys.Add(person.Gid.V);
                        }

                        deletedMembers[person.Gid.V].UnionWith(membersToDelete);
                    }
                }

                // Whole persons are deleted first, then the per-person items are removed for every
                // key in deletedKeys.
                DeletePersonsFromTree(treeGid, deletedPersons);
                DeleteFromPerson(treeGid, deletedKeys, deletedEvents, deletedNames, deletedGenders, deletedMembers);
            }
        }
        /// <summary>
        /// Удаление с сервера персон, которых нет в локальном дереве.
        /// </summary>
        private void DeletePersonsFromTree(MemberTreeGid treeGid, HashSet<Gid> deletedPersons)
        {
            // A null or empty set sends no request.
            if (deletedPersons == null) return;
            if (deletedPersons.Count == 0) return;
            var deletePersonsServiceProvider = new DeletePersonsServiceProvider();
            List<API3DeletePersonsRequest> requests = new List<API3DeletePersonsRequest>();

            // Gids are split into requests of at most MaxCount. For example, with a MaxCount of
            // 100, 250 gids give three requests of 100, 100 and 50.
            int i = 0;
            API3DeletePersonsRequest temp = new API3DeletePersonsRequest();
            foreach (var personGid in deletedPersons)
            {
                temp.PersonGids.Add(new MemberTreePersonGid(personGid.V));

                i++;
                if (i == MaxCount)
                {
                    requests.Add(temp);
                    i = 0;
                    temp = new API3DeletePersonsRequest();
                }
            }

            // Adds the final partial batch. When the count is an exact multiple of MaxCount, the
            // last temp is empty and is skipped here.
            if (temp.PersonGids.Count > 0)
            {
                requests.Add(temp);
            }

            foreach (var request in requests)
            {
                // One provider instance is reused, and its request is replaced before each send.
                deletePersonsServiceProvider.PersonsRequest = request;

                var response = deletePersonsServiceProvider.SendRequest();

                // Errors in a response are only logged and do not stop the remaining batches. The
                // request and response entries share one GUID so they can be matched in the log.
                if (response?.Errors?.Any() ?? false)
                {
                    var logIdentifier = Guid.NewGuid();
                    SyncLog.AddLogEntry($"{logIdentifier.ToString()} Error delete Person request : {request?.ToJson()}");
                    SyncLog.AddLogEntry($"{logIdentifier.ToString()} Error delete Person response : {response?.ToJson()}");
                }
            }
        }

        }
}
