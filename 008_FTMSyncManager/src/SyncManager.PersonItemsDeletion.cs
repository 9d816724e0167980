/*
 * Removes selected attributes from persons on the remote service. DeleteFromPerson takes
 * per-person id sets for events, names, genders and family relations. It packs them into batched
 * update-container requests, sends them one after another and logs any failure. The two selection
 * helpers fill those sets: they keep the items whose creation and modification times fall inside
 * an update window and that a caller-supplied predicate allows. GetRoleAmt turns a relation type
 * into a number.
 */
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        /// <summary>
        /// Each of the four dictionaries is keyed by person id and read with ContainsKey, so all
        /// four must be non-null. A person missing from a dictionary simply has nothing of that
        /// kind deleted.
        /// </summary>
        private void DeleteFromPerson(MemberTreeGid treeGid, HashSet<string> processingPersons,
            Dictionary<string, HashSet<string>> deleteEvents,
            Dictionary<string, HashSet<string>> deleteNames, Dictionary<string, HashSet<string>> deleteGenders, Dictionary<string, HashSet<Tuple<string, FamilyRelation.TEnum>>> deleteRelations)
        {
            // With no persons to process, no request is built and nothing is sent.
            if (processingPersons == null || processingPersons.Count == 0)
            {
                return;
            }

            // Factory for an empty request whose Persons list is ready to receive entries. It is
            // called again each time a batch fills up, so every container starts empty.
            Func<API3UpdateContainerRequest> req = (() =>
            {
                var container = new API3UpdateContainerRequest
                {
                    Container = new Container()
                };
                container.Container.Persons = new List<Person>();
                return container;
            });

            // Collects every container built below and sends them only after all persons are
            // processed. Every container holds exactly one person entry carrying one kind of
            // attribute.
            var requestModels = new List<API3UpdateContainerRequest>();
            var person = new Person();

            foreach (var prsId in processingPersons)
            {
                if (deleteEvents.ContainsKey(prsId))
                {
                    var eventIds = deleteEvents[prsId];
                    // A key whose set is null or empty produces no container at all.
                    if ((eventIds?.Count ?? 0) > 0)
                    {
                        var partCount = 0;
                        var container = req();
                        person = new Person(gid: new Gid(prsId));
                        // The person itself is marked for attribute update, while each listed
                        // child item is marked DeleteAttr. The result is that the person is kept
                        // and only those attributes are removed.
                        person.Us = EntityBase.UsEnum.UpdateAttr;
                        container.Container.Persons.Add(person);
                        person.Events = new List<ModelEvent>();
                        foreach (var eventId in eventIds)
                        {
                            // The check runs before adding, so a container is queued only once it
                            // already holds MaxCount items. A new container is then opened with a
                            // fresh Person of the same gid. For example, with a limit of 50 and
                            // 120 ids, the loop yields containers of 50, 50 and 20.
                            if (partCount == MaxCount)
                            {
                                partCount = 0;
                                requestModels.Add(container);
                                container = req();
                                person = new Person(gid: new Gid(prsId));
                                person.Us = EntityBase.UsEnum.UpdateAttr;
                                container.Container.Persons.Add(person);
                                person.Events = new List<ModelEvent>();
                            }

                            person.Events.Add(new ModelEvent() { Id = eventId, Us = EntityBase.UsEnum.DeleteAttr });
                            partCount++;
                        }

                        // Queues the last, partly filled container, which the loop itself never
                        // flushes.
                        if (partCount > 0)
                        {
                            requestModels.Add(container);
                        }
                    }
                }

                // Names are batched separately from events, so one person can appear in several
                // requests, one per attribute kind and per batch.
                if (deleteNames.ContainsKey(prsId))
                {
                    var nameIds = deleteNames[prsId];
                    if ((nameIds?.Count ?? 0) > 0)
                    {
                        int partCount = 0;
                        var container = req();
                        person = new Person(gid: new Gid(prsId));
                        person.Us = EntityBase.UsEnum.UpdateAttr;
                        container.Container.Persons.Add(person);
                        person.Names = new List<Name>();
                        foreach (var nameId in nameIds)
                        {
                            if (partCount == MaxCount)
                            {
                                partCount = 0;
                                requestModels.Add(container);
                                container = req();
                                person = new Person(gid: new Gid(prsId));
                                person.Us = EntityBase.UsEnum.UpdateAttr;
                                container.Container.Persons.Add(person);
                                person.Names = new List<Name>();
                            }

                            person.Names.Add(new Name() { Id = nameId, Us = EntityBase.UsEnum.DeleteAttr });
                            partCount++;
                        }

                        if (partCount > 0)
                        {
                            requestModels.Add(container);
                        }
                    }
                }

                // Genders follow the same batching as events and names, with MaxCount items per
                // container.
                if (deleteGenders.ContainsKey(prsId))
                {
                    var genderIds = deleteGenders[prsId];
                    if ((genderIds?.Count ?? 0) > 0)
                    {
                        int partCount = 0;
                        var container = req();
                        person = new Person(gid: new Gid(prsId));
                        person.Us = EntityBase.UsEnum.UpdateAttr;
                        container.Container.Persons.Add(person);
                        person.Genders = new List<Gender>();
                        foreach (var genderId in genderIds)
                        {
                            if (partCount == MaxCount)
                            {
                                partCount = 0;
                                requestModels.Add(container);
                                container = req();
                                person = new Person(gid: new Gid(prsId));
                                person.Us = EntityBase.UsEnum.UpdateAttr;
                                container.Container.Persons.Add(person);
                                person.Genders = new List<Gender>();
                            }

                            person.Genders.Add(new Gender() { Id = genderId, Us = EntityBase.UsEnum.DeleteAttr });
                            partCount++;
                        }

                        if (partCount > 0)
                        {
                            requestModels.Add(container);
                        }
                    }
                }

                // Relation entries are tuples of target gid and relation type rather than plain
                // ids.
                if (deleteRelations.ContainsKey(prsId))
                {
                    var relationIds = deleteRelations[prsId];
                    if ((relationIds?.Count ?? 0) > 0)
                    {
                        int partCount = 0;
                        var container = req();
                        person = new Person(gid: new Gid(prsId));
                        person.Us = EntityBase.UsEnum.UpdateAttr;
                        container.Container.Persons.Add(person);
                        person.Family = new List<FamilyRelation>();
                        foreach (var relationId in relationIds)
                        {
                            if (partCount == MaxCount)
                            {
                                partCount = 0;
                                requestModels.Add(container);
                                container = req();
                                person = new Person(gid: new Gid(prsId));
                                person.Us = EntityBase.UsEnum.UpdateAttr;
                                container.Container.Persons.Add(person);
                                person.Family = new List<FamilyRelation>();
                            }

                            // A relation to delete is identified by its target gid (Tgid) and type
                            // (T), not by an Id. Both values come from the tuple built in
                            // GetFamilyRelationsToDelete.
                            var item = new FamilyRelation();
                            item.Tgid = new Gid(relationId.Item1);
                            item.T = relationId.Item2;
                            item.Us = EntityBase.UsEnum.DeleteAttr;
                            person.Family.Add(item);
                            partCount++;
                        }

                        if (partCount > 0)
                        {
                            requestModels.Add(container);
                        }
                    }
                }
            }

            if (requestModels.Count > 0)
            {
                // Requests are sent one at a time in the order they were built. A failing request
                // is only logged; the loop goes on with the next one, and no exception or return
                // value reports it.
                foreach (var requestModel in requestModels)
                {
                    var responseModel = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(requestModel).SendRequest();

                    if (responseModel != null)
                    {
                        // Errors in either the person-update part or the top-level Errors list
                        // count as a failure. A response with no errors in either place is not
                        // logged.
                        if (responseModel.UpdatePersonsResponse?.Errors?.Any() == true
                            || responseModel.Errors?.Any() == true)
                        {
                            // One Guid prefixes both log lines so the request and its response can
                            // be matched in the log.
                            var id = Guid.NewGuid();
                            SyncLog.AddLogEntry($"{id.ToString()} Error updating person items request : {requestModel?.ToJson() ?? string.Empty}");
                            SyncLog.AddLogEntry($"{id.ToString()} Error updating person items response: {responseModel.ToJson() ?? responseModel.ToJson() ?? string.Empty}");
                        }
                    }
                    else
                    {
                        // A null response is logged with the request JSON and a fixed marker text
                        // in place of the response.
                        var id = Guid.NewGuid();
                        SyncLog.AddLogEntry($"{id.ToString()} Error updating person items request * :{requestModel?.ToJson() ?? string.Empty}");
                        SyncLog.AddLogEntry($"{id.ToString()} Error updating person items response* : Empty responsePersons");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ids of items created at or after startupdate and last modified at or before
        /// endupdate that canDelItem accepts. For example, with a window from 0 to 5, an item with
        /// Cd 2 and Md 4 is kept, while one with Cd -1 or Md 6 is dropped. A null or empty list
        /// gives an empty set.
        /// </summary>
        private HashSet<string> GetItemsToDelete<T>(List<T> items, DateTime startupdate, DateTime endupdate, Func<string, bool> canDelItem) where T : AttributeBase
        {
            var result = new HashSet<string>();
            if ((items?.Count ?? 0) > 0)
            {
                foreach (var item in items)
                {
                    // Both bounds are inclusive, and the window test runs before the predicate, so
                    // canDelItem is only called for items inside the window.
                    if (item.Cd >= startupdate && item.Md <= endupdate)
                    {
                        // Duplicate ids collapse to a single entry, so each id is deleted at most
                        // once.
                        if (canDelItem(item.Id) && !result.Contains(item.Id))
                        {
                            result.Add(item.Id);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same window and predicate rules as GetItemsToDelete, but the predicate receives the
        /// whole relation. Each selected relation is keyed by target gid value and type. The same
        /// target under two different types therefore gives two entries.
        /// </summary>
        private HashSet<Tuple<string, FamilyRelation.TEnum>> GetFamilyRelationsToDelete(List<FamilyRelation> items, DateTime startupdate, DateTime endupdate, Func<FamilyRelation, bool> canDelItem)
        {
            var result = new HashSet<Tuple<string, FamilyRelation.TEnum>>();
            if ((items?.Count ?? 0) > 0)
            {
                foreach (var item in items)
                {
                    if (item.Cd >= startupdate && item.Md <= endupdate)
                    {
                        if (canDelItem(item))
                        {
                            // Tuple equality compares both components, so only an identical gid
                            // and type pair counts as a duplicate.
                            var name = new Tuple<string, FamilyRelation.TEnum>(item.Tgid.V, item.T);
                            if (!result.Contains(name))
                            {
                                result.Add(name);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a relation type to a distinct power of two: Child 1, Father 2, husband or wife 4,
        /// Mother 16. Null and any unlisted type give 8.
        /// </summary>
        private int GetRoleAmt(FamilyRelation.TEnum? amtType)
        {
            // A null type is answered before the switch and gets the same value as an unlisted
            // type.
            if (amtType == null)
            {
                return 8;
            }

            switch (amtType)
            {
                case FamilyRelation.TEnum.C:
                    return 1;
                case FamilyRelation.TEnum.F:
                    return 2;
                case FamilyRelation.TEnum.H:
                // H and W share the value 4, so the result does not distinguish the two.
                case FamilyRelation.TEnum.W:
                    return 4;
                case FamilyRelation.TEnum.M:
                    return 16;
            }

            return 8;
        }
    }
}
