/*
 * Builds the sync project for an export. It first decides which people, media, master sources and
 * repositories to send and with what operation, then runs the write steps and post-processes what
 * they produced. A normal incremental sync reads the change log for the window from the last sync
 * to the current start. A full incremental sync marks every existing object Modified and adds the
 * deletes from that window, while any other sync only lists every ID. The write steps run in a
 * fixed order, media, people, master sources, repositories, and each is skipped once cancelling is
 * set. Afterwards artifacts are filtered, incomplete spouse pairs are completed, and privacy is
 * spread from facts to citations, sources and repositories.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using TaldaTor.Shared;
using Place = FTM.Sync.Data.Place;
using Relationship = FTM.Sync.Data.Relationship;
// ReSharper disable PossibleMultipleEnumeration

namespace FTM.Export
{
	public partial class VeldaniaSyncExportProvider : ExportProvider
	{
        /// <summary>
        /// Fills the person, media, master source and repository ID lists and their changed-ID
        /// dictionaries before any write step runs, since all of those steps come later in this
        /// same method; GatherInfo is called first of all with the sync window.
        /// </summary>
        protected void ExportProject()
        {
            if (IsIncrementalSync)
            {
                GatherInfo(_lastSyncTime, _currentSyncStart);
            }
            else
            {
                // Non-incremental syncs pass the current UTC time as both ends, so the window
                // handed to GatherInfo is close to zero length.
                GatherInfo(DateTime.UtcNow, DateTime.UtcNow);
            }

            var totalCount = 0;
            if (IsIncrementalSync && !IsFullIncrementalSync)
            {
                // The change log is read once for the whole window, and each object type below is
                // picked out of this same list by testing whether its ItemType implements the
                // matching database interface.
                var changes = this._dataManager.NextDB.GetChanges(this._lastSyncTime, this._currentSyncStart);

                _listPersons = new List<int>();
                _changedPeopleIds = new Dictionary<long, DataOperation>();
                var changedPeople = changes.Where(c => typeof (IDbPerson).IsAssignableFrom(c.ItemType)).ToList();
                if (changedPeople.Count > 0)
                {
                    foreach (var entry in changedPeople)
                    {
                        var id = entry.ItemID;
                        // Each person ID is expected once in the change list; a repeat is logged
                        // together with the database file name.
                        if (_changedPeopleIds.ContainsKey(id))
                        {
                            SyncLog.AddLogEntry(
                                $"!Changed people list generation problem - DataChangeEntry with ID-{id} has already been added. File name : [{this._dataManager.NextDB.FileName}]");
                        }
                        _changedPeopleIds.Add(id, entry.Operation);
                        _listPersons.Add(id);
                    }
                }

                var changedRelationships = changes.Where(c => typeof (IDbRelationship).IsAssignableFrom(c.ItemType)).ToList();
                if (changedRelationships.Count > 0)
                {
                    foreach (var entry in changedRelationships)
                    {
                        // Relationship changes become person changes. The relationship is
                        // reloaded, and if it still exists and HasObjectChanged accepts its
                        // UpdateDate, each child and both partners are marked Modified through
                        // AddPersonToChangeList.
                        var relationship = this._dataManager.NextDB.DbRelationshipManager.Get(entry.ItemID);
                        if (relationship != null && HasObjectChanged(relationship.UpdateDate))
                        {
                            var children = relationship.ChildRelationships;
                            if (children != null && children.Count > 0)
                            {
                                // Note - unlike parents (where there is always two) children may be in null because the are actually a nextdb "marriage/divorce/unknown" relationship
                                foreach (var child in children)
                                {
                                    AddPersonToChangeList(child.PersonId, DataOperation.Modified);
                                }
                            }

                            // An ID of zero or less means that side of the relationship has no
                            // person, so nothing is added for it.
                            if (relationship.Person1ID > 0)
                            {
                                AddPersonToChangeList(relationship.Person1ID, DataOperation.Modified);
                            }

                            if (relationship.Person2ID > 0)
                            {
                                AddPersonToChangeList(relationship.Person2ID, DataOperation.Modified);
                            }
                        }
                    }
                }

                if (NewHomePerson > 0)
                {
                    // This handles the 'Set as Home Person' case. We need to tag this person as updated if they aren't updated already
                    if (!_changedPeopleIds.ContainsKey(NewHomePerson))
                    {
                        // Added is chosen only when no other person change was recorded. For
                        // example, an empty change list with new home person 42 gives {42: Added},
                        // while any existing entry makes it Modified.
                        _changedPeopleIds.Add(NewHomePerson, _changedPeopleIds.Count == 0 ? DataOperation.Added : DataOperation.Modified);
                        _listPersons.Add(NewHomePerson);
                    }
                }

                // Media is handled differently from the other types. Every existing media ID is
                // first set to Added, then change-log entries overwrite that operation, and logged
                // IDs missing from the list are appended. For example, media 5 and 7 with log
                // entries 7 Modified and 9 Deleted give {5: Added, 7: Modified, 9: Deleted} and
                // the list [5, 7, 9].
                this._listMedia = this._dataManager.NextDB.DbMediaFileManager.GetAllIDs().ToList();
                this._changedMediaIds = new Dictionary<long, DataOperation>();
                if (this._listMedia.Count > 0)
                {
                    foreach (var id in this._listMedia)
                    {
                        if (!this._changedMediaIds.ContainsKey(id))
                        {
                            // Set baseline media to created
                            this._changedMediaIds.Add(id, DataOperation.Added);
                        }
                        else
                        {
                            SyncLog.AddLogEntry(string.Format("!Media list generation problem - media with ID-{0} has already been added", id));
                        }                        
                    }
                }

                var changedMedia = changes.Where(c => typeof(IDbMediaFile).IsAssignableFrom(c.ItemType)).ToList();
                if (changedMedia.Count > 0)
                {
                    foreach (var entry in changedMedia)
                    {
                        if (this._changedMediaIds.ContainsKey(entry.ItemID))
                        {
                            this._changedMediaIds[entry.ItemID] = entry.Operation;
                            continue;
                        }

                        this._changedMediaIds.Add(entry.ItemID, entry.Operation);
                        this._listMedia.Add(entry.ItemID);
                    }
                }

                // Repositories and master sources come only from the change log, so in this mode
                // unchanged ones are not listed at all.
                this._listRepositories = new List<int>();
                this._changedRepoIds = new Dictionary<long, DataOperation>();
                var changedRepos = changes.Where(c => typeof(IDbRepository).IsAssignableFrom(c.ItemType)).ToList();
                if (changedRepos.Count > 0)
                {
                    foreach (var entry in changedRepos)
                    {
                        this._changedRepoIds.Add(entry.ItemID, entry.Operation);
                        this._listRepositories.Add(entry.ItemID);
                    }
                }

                this._listMasterSources = new List<int>();
                this._changedMasterSourceIds = new Dictionary<long, DataOperation>();
                var changedMasterSources = changes.Where(c => typeof(IDbMasterSource).IsAssignableFrom(c.ItemType)).ToList();
                if (changedMasterSources.Count > 0)
                {
                    foreach (var entry in changedMasterSources)
                    {
                        this._changedMasterSourceIds.Add(entry.ItemID, entry.Operation);
                        this._listMasterSources.Add(entry.ItemID);
                    }

                    // Now we need to find which people any orphan changed master sources are associated with, and add them to the changed list
                    // First get all the master sources in they don't have a fact associated with them
                    var orphanMasterSources = this._syncManager.GetCitationsNotLinkedToAFact();
                    if (orphanMasterSources != null && orphanMasterSources.Count > 0)
                    {
                        // Create a lookup table
                        var dict = new Dictionary<long, List<long>>();
                        foreach (var citation in orphanMasterSources)
                        {
                            List<long> people;
                            if (!dict.TryGetValue(citation.CitationId, out people))
                            {
                                people = new List<long>();
                                dict.Add(citation.CitationId, people);
                            }

                            if (!people.Contains(citation.PersonId))
                            {
                                people.Add(citation.PersonId);
                            }
                        }

                        // Now walk every changed/added master source and check the lookup table for associated people
                        foreach (var entry in changedMasterSources)
                        {
                            // Added master sources are skipped here. Only Modified or Deleted ones
                            // whose record still loads are checked, by looking up each of their
                            // associated source IDs in the table.
                            if (entry.Operation == DataOperation.Deleted || entry.Operation == DataOperation.Modified)
                            {
                                var master = this._dataManager.NextDB.DbMasterSourceManager.Get(entry.ItemID);
                                if (master != null)
                                {
                                    var associatedSources = master.AssociatedSources;
                                    if (associatedSources != null && associatedSources.Count > 0)
                                    {
                                        foreach (var source in associatedSources)
                                        {
                                            List<long> people;
                                            if (dict.TryGetValue(source.ID, out people))
                                            {
                                                foreach (var person in people)
                                                {
                                                    // People already listed are left with their existing
                                                    // operation. The ContainsObject check keeps IDs of
                                                    // people absent from the database out of both
                                                    // collections, and the long ID is narrowed to int
                                                    // for that check and for the list.
                                                    if (!_changedPeopleIds.ContainsKey(person) && this._dataManager.NextDB.DbPersonManager.ContainsObject((int)person))
                                                    {
                                                        _changedPeopleIds.Add((int)person, DataOperation.Modified);
                                                        _listPersons.Add((int)person);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Get all the local IDs for the object types we need to scan
                _listPersons = this._dbFrom.DbPersonManager.GetAllIDs().ToList();
                // In this branch people are listed from _dbFrom, while media, master sources and
                // repositories come from the data manager's NextDB.
                this._listMedia = this._dataManager.NextDB.DbMediaFileManager.GetAllIDs().ToList();
                this._listMasterSources = this._dataManager.NextDB.DbMasterSourceManager.GetAllIDs().ToList();
                this._listRepositories = this._dataManager.NextDB.DbRepositoryManager.GetAllIDs().ToList();

                // In a sync that is not incremental at all, the changed-ID dictionaries are not
                // assigned here; only a full incremental sync builds them.
                if (IsFullIncrementalSync)
                {
                    // Full incremental syncs treat all Baseline objects, including media and web object, as metadata only updates, BUT not cataloging deletes that occurred since the last sync.
                    // If deletes are cataloged, we need to load lookup tables to prevent the sync from over writing it.
                    _changedPeopleIds = new Dictionary<long, DataOperation>();
                    if (_listPersons != null)
                    {
                        foreach (var id in _listPersons)
                        {
                            // Every existing person, and below every existing media file, master
                            // source and repository, starts as Modified, regardless of whether it
                            // actually changed in the window.
                            _changedPeopleIds.Add((long)id, DataOperation.Modified);
                        }
                    }

                    this._changedMediaIds = new Dictionary<long, DataOperation>();
                    foreach (var id in this._listMedia)
                    {
                        this._changedMediaIds.Add((long)id, DataOperation.Modified);
                    }

                    this._changedMasterSourceIds = new Dictionary<long, DataOperation>();
                    foreach (var id in this._listMasterSources)
                    {
                        this._changedMasterSourceIds.Add((long)id, DataOperation.Modified);
                    }

                    this._changedRepoIds = new Dictionary<long, DataOperation>();
                    foreach (var id in this._listRepositories)
                    {
                        this._changedRepoIds.Add((long)id, DataOperation.Modified);
                    }

                    // Get deleted
                    var deletedEntries = this._dataManager.NextDB.DbDeletedManager.GetDeletes(_lastSyncTime, _currentSyncStart);
                    // Deletes from the window are appended with their logged operation to both the
                    // dictionary and the list of their type. Entries whose type matches none of
                    // the four interfaces are ignored, and only _listPersons is null-checked
                    // before appending.
                    if (deletedEntries != null && deletedEntries.Count > 0)
                    {
                        foreach (var entry in deletedEntries)
                        {
                            if (typeof(IDbPerson).IsAssignableFrom(entry.ItemType))
                            {
                                _changedPeopleIds.Add(entry.ItemID, entry.Operation);
                                if (_listPersons != null) _listPersons.Add(entry.ItemID);
                            }
                            else if (typeof(IDbMediaFile).IsAssignableFrom(entry.ItemType))
                            {
                                _changedMediaIds.Add(entry.ItemID, entry.Operation);
                                _listMedia.Add(entry.ItemID);
                            }
                            else if (typeof(IDbMasterSource).IsAssignableFrom(entry.ItemType))
                            {
                                _changedMasterSourceIds.Add(entry.ItemID, entry.Operation);
                                _listMasterSources.Add(entry.ItemID);
                            }
                            else if (typeof(IDbRepository).IsAssignableFrom(entry.ItemType))
                            {
                                _changedRepoIds.Add(entry.ItemID, entry.Operation);
                                _listRepositories.Add(entry.ItemID);
                            }
                        }
                    }
                }
            }

            var numPeople = 0;
            // numPeople starts at zero and receives only the media count. That count is the figure
            // reported to the progress bar before media and people are written.
            numPeople += this._dbFrom.DbMediaFileManager.MediaCount;

            // Report how many items we need to work through to keep the progress bar sane.
            NotifyPreProcessCompleted(numPeople);
            // These collections are recreated on every export so nothing from an earlier run
            // carries over. _mediaReferenced is read again after the write steps, in the artifact
            // filter below.
            this._syncableMedia = new Dictionary<long, string>();
            this._deletedMedia = new List<long>();
            this._masterSourcesReferenced = new ConcurrentBag<long>();
            this._reposReferenced = new ConcurrentBag<long>();
            this._mediaReferenced = new ConcurrentBag<string>();

            if (!this._isCancelling)
            {
                this.WriteMedia();
            }

            // The home country setting is saved before people are written and put back before
            // master sources are written. Any change made to it while people are written therefore
            // does not last past that step.
            var lastPlaceCitation = PlaceNameFormatInfo.HomeCountry;

            if (!this._isCancelling)
            {
                this.WritePeople();
            }



            // The progress total is reset to the master source count plus the repository count for
            // the second phase.
            totalCount = 0;
            totalCount += this._dbFrom.DbMasterSourceManager.MasterSourceCount;
            totalCount += this._dbFrom.DbRepositoryManager.RepositoryCount;

            NotifyPreProcessCompleted(totalCount);
            NotifyProcessingTextChanged(GlobalStrings.PreparingDataToBeUploadedToFenbera);

            PlaceNameFormatInfo.HomeCountry = lastPlaceCitation;

            if (!this._isCancelling)
            {
                this.WriteMasterSources();
            }

            if (!this._isCancelling)
            {
                this.WriteRepositories();
            }

            // A cancelled export returns here, so artifact filtering, spouse post-processing, the
            // modification date and privacy propagation are all skipped.
            if (this._isCancelling)
            {
                return;
            }

            if (this._isIncrementalSync)
            {
                var filteredList = new List<FTM.Sync.Data.Artifact>();
                foreach (var media in this._syncProject.Artifacts)
                {
                    // In incremental syncs an artifact is kept only if it carries an operation or
                    // its AmtId is in _mediaReferenced. For example, an artifact with
                    // OperationType.None whose AmtId is not in the bag is dropped.
                    if (media.Operation != OperationType.None || this._mediaReferenced.Contains(media.AmtId))
                    {
                        filteredList.Add(media);
                    }
                }

                this._syncProject.Artifacts = filteredList;
            }

            if (this._isIncrementalSync)
            {
                // Iterate the relationships and see if there are any cases where spouse should be added as a pair
                RelationshipPostProcessing();
            }

            if (!this._isCancelling)
            {
                if (this._syncProject != null)
                {
                    this._syncProject.ProjectModificationDate = DateTime.UtcNow;
                }
            }

            // Post-process the project
            var p = this._syncProject;
            // Privacy spreads upward in three passes. A citation becomes private when every
            // reference points to a private fact of the same person, a source when every citation
            // collected for it is private, and a repository when every source collected for it is
            // private. Each one made private also gets SkipMapping set.
            var citationPrivate = new HashSet<string>();
            var sourcePrivate = new HashSet<string>();
            var repoPrivate = new HashSet<string>();
            var sources = new Dictionary<string, List<string>>();
            var repos = new Dictionary<string, List<string>>();
            foreach (var psnSyncObj in p.People)
            {
                var privateFacts = psnSyncObj.Facts.Where(x => x.IsPrivate).ToList();
                foreach (var cit in psnSyncObj.Citations)
                {
                    if (!string.IsNullOrEmpty(cit.SourceId))
                    {
                        if (!sources.ContainsKey(cit.SourceId))
                        {
                            sources.Add(cit.SourceId, new List<string>());
                        }
                        sources[cit.SourceId].Add(cit.Id);
                    }

                    // Citations without references are never made private, because All over an
                    // empty list would return true and mark them.
                    if ((cit.References?.Count ?? 0) <= 0)
                    {
                        continue;
                    }

                    // For example, a citation referring to facts f1 and f2 stays public if only f1
                    // is private, and is marked private if both are.
                    if (cit.References.All(x => privateFacts.Any(y => y.Id.Equals(x.FactId))))
                    {
                        cit.IsPrivate = true;
                        cit.SkipMapping = true;
                        citationPrivate.Add(cit.Id);
                    }
                }
            }

            // We know which citations are private, now evaluate sources
            if (citationPrivate.Count > 0)
            {
                // Sources are visited only when at least one citation turned private, and only
                // those cited by some person. The repository map is filled in this same pass, so
                // repositories are considered only in that case too.
                foreach (var sourceKey in sources.Keys)
                {
                    var s = p.Sources.Where(x => x.Id == sourceKey).FirstOrDefault();
                    if (s != null)
                    {
                        if (!string.IsNullOrEmpty(s.RepositoryId))
                        {
                            if (!repos.ContainsKey(s.RepositoryId))
                            {
                                repos.Add(s.RepositoryId, new List<string>());
                            }

                            repos[s.RepositoryId].Add(s.Id);
                        }

                        // For example, a source S cited by c1 and c2 becomes private only if both
                        // c1 and c2 are in citationPrivate.
                        if (sources[sourceKey].All(y => citationPrivate.Any(z => z == y)))
                        {
                            s.IsPrivate = true;
                            s.SkipMapping = true;
                            sourcePrivate.Add(sourceKey);
                        }
                    }
                }

                // Check if the repository should be private
                if (sourcePrivate.Count > 0)
                {
                    foreach (var repoKey in repos.Keys)
                    {
                        var r = p.Repositories.Where(x => x.Id == repoKey).FirstOrDefault();
                        // A repository is marked only if it exists in the project and every source
                        // recorded under it during the source pass was made private.
                        var reposSatisfied = repos[repoKey].All(y => sourcePrivate.Any(z => z == y));
                        if (r != null && reposSatisfied)
                        {
                            r.IsPrivate = true;
                            r.SkipMapping = true;
                            repoPrivate.Add(repoKey);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Since we do not have pair operations on spouse relationship we evaluate it in post-process.
        /// We need to evaluate for spouse x type modified ie. cases where we only have a level-1 effect
        /// on a nextDb object ie. through the modification of a spouse.
        /// </summary>
        private void RelationshipPostProcessing()
        {
            // early out
            if ((_syncProject?.People?.Count ?? 0) == 0) return;
            // evalMap holds, for each person ID, their husband and wife relationships grouped by
            // target person. lookup holds each person's own relationship list, so adding through
            // it changes that person's Relationships directly. Person IDs must be distinct, since
            // Dictionary.Add is used for both maps.
            var evalMap = new Dictionary<string, Dictionary<string, List<Relationship>>>();
            var lookup = new Dictionary<string, List<Relationship>>();
            foreach (var person in _syncProject.People)
            {
                var spouseMap = new Dictionary<string, List<Relationship>>();
                lookup.Add(person.Id, person.Relationships);
                foreach (var rel in person.Relationships.Where(x => x.Role == Role.Husband || x.Role == Role.Wife))
                {
                    List<Relationship> map;
                    if (!spouseMap.TryGetValue(rel.Target, out map))
                    {
                        map = new List<Relationship>();
                        spouseMap.Add(rel.Target, map);
                    }

                    map.Add(rel);
                }

                evalMap.Add(person.Id, spouseMap);
            }

            // Find where a spouse pair may be incomplete
            foreach (var subkey in evalMap)
            {
                var typeA = subkey.Key;
                foreach (var subkey2 in subkey.Value)
                {
                    // A target is a candidate only if this person holds exactly two spouse
                    // relationships to it, one Delete and one Modify. The spouse must also hold
                    // exactly one relationship back to this person.
                    if (subkey2.Value.Count != 2) continue;
                    var deleted = subkey2.Value.FirstOrDefault(x => x.Operation == OperationType.Delete);
                    var updated = subkey2.Value.FirstOrDefault(x => x.Operation == OperationType.Modify);
                    Dictionary<string, List<Relationship>> redundantReference;
                    List<Relationship> redundantRelationship;
                    if (deleted != null && updated != null && evalMap.TryGetValue(subkey2.Key, out redundantReference)
                        && redundantReference.TryGetValue(typeA, out redundantRelationship) && redundantRelationship.Count == 1)
                    {
                        // For example, A holds Delete and Modify toward B and B holds only Modify
                        // toward A. The reverse of A's Delete is added to B's grouped list and to
                        // B's Relationships. When the loop reaches B, its list toward A has two
                        // entries and A's has two, so nothing more is added.
                        Relationship reverseRel = null;

                        // The synthetic reverse is built from whichever side's change is missing
                        // on the spouse, and keeps that change's operation.
                        if (redundantRelationship[0].Operation == OperationType.Modify)
                        {
                            reverseRel = GetPairSpouseRelation(deleted);
                        }
                        else if (redundantRelationship[0].Operation == OperationType.Delete)
                        {
                            reverseRel = GetPairSpouseRelation(updated);
                        }

                        // If the spouse's single relationship is neither Modify nor Delete, no
                        // reverse is built and both lists are left unchanged.
                        if (reverseRel != null)
                        {
                            redundantRelationship.Add(reverseRel);
                            List<Relationship> personRelationships;
                            if (lookup.TryGetValue(subkey2.Key, out personRelationships))
                            {
                                personRelationships.Add(reverseRel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an artificial inverse spouse relationship
        /// </summary>
        /// <param name="pairRelation"></param>
        /// <returns></returns>
        private Relationship GetPairSpouseRelation(Relationship pairRelation)
        {
            // The inverse keeps the operation, Id, AmtId and ClientId, swaps Source and Target, and flips
            // husband and wife. Any role that is not HusbandInMarriage becomes HusbandInMarriage.
            var pair = new Relationship
            {
                Source = pairRelation.Target,
                Target = pairRelation.Source,
                Operation = pairRelation.Operation,
                Nature = pairRelation.Nature,
                Id = pairRelation.Id,
                AmtId = pairRelation.AmtId,
                ClientId = pairRelation.ClientId,
                IsSelfClosing = pairRelation.IsSelfClosing,
                Role = pairRelation.Role == Role.Husband ? Role.Wife : Role.Husband,
                CreateDate = pairRelation.CreateDate,
                UpdateDate = pairRelation.UpdateDate
            };

            // The only caller passes relationships already filtered to Husband or Wife, so the
            // role flip is exact there. The copy keeps the same Id, AmtId and ClientId as the
            // relationship it mirrors, so both sides carry one identity.
            return pair;
        }

        private void RecordPersonProcessed(int id)
        {
            // Processed people are tracked only in incremental syncs; in any other sync this call
            // does nothing.
            if (!this._isIncrementalSync)
            {
                return;
            }

            this._processedPeople.Add(id);
        }

        private bool WasDeletedOnAmt(string amtId)
        {
            // Returns true only when the deleted AmtId list exists, the ID is non-empty and the
            // list contains it. A null or empty ID, or a null list, gives false.
            if (this._deletedAmtList != null && !string.IsNullOrEmpty(amtId) && this._deletedAmtList.Contains(amtId))
            {
                return true;
            }

            return false;
        }
    }
}
