/*
 * Reconciles a project's people, artifacts, repositories and sources with the sync mapping
 * database and the FTM database, correcting ids and operation types wherever a mapping or a
 * database row has gone missing. ReverseMappingsNew is the entry point. It reads the person ids
 * deleted in the current sync version and repairs people without usable mappings. When a full
 * online tree is given, it pulls missing people from that tree. It then walks each unresolved
 * person through facts, relationships, citations, note and artifacts, and finishes with
 * repositories and sources. The person checks share a dictionary of referenced people that is
 * later flushed into project.People or project.MissingPeople, and stale mappings found along the
 * way are removed through the sync manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.DF.Sync;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Artifact = FTM.Sync.Data.Artifact;
using ArtifactReference = FTM.Sync.Data.ArtifactReference;
using Citation = FTM.Sync.Data.Citation;
using CitationReference = FTM.Sync.Data.CitationReference;
using Fact = FTM.Sync.Data.Fact;
using Note = FTM.Sync.Data.Note;
using Person = FTM.Sync.Data.Person;
using Relationship = FTM.Sync.Data.Relationship;
using Repository = FTM.Sync.Data.Repository;
using Source = FTM.Sync.Data.Source;
using FTM.Sync.Shared;
using TaldaTor.Shared.Interfaces;
// ReSharper disable RedundantNameQualifier


namespace FTM.Sync.Manager.Helpers
{
    /// <summary>
    /// Holds no state besides its two collaborators; every check mutates the Project objects passed
    /// to it in place.
    /// </summary>
    public class SyncManagerReverseMapping
    {
        #region fields
        /// <summary>
        /// Source of id lookups from the sync database (person, fact, note, source, repository),
        /// and the means of removing mappings whose FTM rows no longer exist.
        /// </summary>
        private readonly SyncManager _syncManager;
        /// <summary>
        /// Gives access to the per-kind sync providers (artifacts, artifact references, notes,
        /// citations, citation references, relationships) used where a full sync record, not just
        /// an id, is needed.
        /// </summary>
        private readonly DataProvider _dataProvider;
        #endregion
        #region constructor

        public SyncManagerReverseMapping(SyncManager syncManager, DataProvider dataProvider)
        {
            _syncManager = syncManager;
            _dataProvider = dataProvider;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Normalises an FTM id taken from a sync record so that null or empty becomes "0" rather
        /// than an empty client id; any other value, whitespace included, is returned unchanged.
        /// Example: null gives "0", "57" gives "57".
        /// </summary>
        public static string CheckClientId(string clientId)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                return "0";
            }
            return clientId;
        }

        #endregion

        #region private methods

        #region Missing In Ftm Sync Database / MissingInFtm Data
        /// <summary>
        /// Queues placeholder people for relationship targets that the person points to but that
        /// are neither in project.People nor already in newRefPeople. These are the related people
        /// that must accompany a person being turned into a new record. Each relationship AmtId is
        /// parsed into a RelationshipComposite, and a relationship with an empty Target is skipped.
        /// Null and self-closing persons contribute nothing. Creating the placeholder is left to
        /// PersonHelper.TryToAppendPerson, which gets the relationship AmtId and a resolver from
        /// AmtId to FTM person id.
        /// </summary>
        private void FindMissingPersonSubObjects(Project project, IDbManagersProvider ftmDatabase, Person person, IDictionary<string, Person> newRefPeople)
        {
            if (person == null || person.IsSelfClosing)
            {
                return;
            }

            // Binds the FTM database into a resolver so PersonHelper can look up existing FTM
            // person ids without holding the database; CheckMissingFtmDataAndFixIt and
            // FixMissingPeople build the same adapter.
            PersonHelper.TryConvert<string, long> tryGetFtmIdByAmtId = (string input, out long output) =>
            {
                return _syncManager.TryGetFtmPersonIdIfExists(ftmDatabase, input, out output);
            };

            foreach (var rel in person.Relationships)
            {
                var relationshipComposite = new RelationshipComposite();
                relationshipComposite.ParseAmtRelationship(rel.AmtId);
                if (!string.IsNullOrEmpty(relationshipComposite.Target))
                {
                    // The project is searched linearly and the dictionary by key, so a target
                    // already queued by an earlier relationship or person is not appended twice.
                    if (project.People.FirstOrDefault(p => p.AmtId == relationshipComposite.Target) == null &&
                        !newRefPeople.ContainsKey(relationshipComposite.Target))
                    {
                        PersonHelper.TryToAppendPerson(relationshipComposite.Target, rel.AmtId, newRefPeople, tryGetFtmIdByAmtId);
                    }
                }
            }
        }
        /// <summary>
        /// First repair pass, run before the main mapping loop. For each person without an Id, it
        /// resolves the FTM id from the sync database. The person is then either converted to a new
        /// record or, when an id is known, checked against the FTM person table. It returns at once
        /// when the project has no people or no database is given. People appended to
        /// project.People during the pass are visited too, because the loop reads Count on every
        /// iteration.
        /// </summary>
        private void CheckMissingFtmDataAndFixIt(IDbManagersProvider ftmDatabase, ICollection<int> deletedPersonIds, ref Project project)
        {
            if ((project?.People?.Count ?? 0) == 0 || ftmDatabase == null)
            {
                return;
            }

            var newReferencedPeople = new Dictionary<string, Person>();

            PersonHelper.TryConvert<string, long> tryGetFtmIdByAmtId = (string input, out long output) =>
            {
                return _syncManager.TryGetFtmPersonIdIfExists(ftmDatabase, input, out output);
            };

            for (var i = 0; i < project.People.Count; i++)
            {
                var person = project.People[i];

                if (!string.IsNullOrEmpty(person.Id))
                {
                    continue;
                }

                // A result of zero or less means the sync database holds no FTM id for this AmtId.
                long personId = _syncManager.GetPersonFtmId(person.AmtId);
                if (personId <= 0)
                {
                    // An unmapped person that is only closing an open element has nothing to add,
                    // so it is hidden from the change log and skipped.
                    if (person.Operation == OperationType.CloseOpenToClose)
                    {
                        person.IgnoreInChangeLog = true;
                        continue;
                    }
                    else
                    {
                        // Converts the person to a new record, then queues placeholders for its
                        // relationship targets and flushes them into project.People in one step.
                        if (person.Operation != OperationType.Add)
                        {
                            person.Operation = OperationType.Add;
                            SyncLog.AddLogEntry("Fixing person to new with AMTID: " + person.AmtId);
                            FindMissingPersonSubObjects(project, ftmDatabase, person, newReferencedPeople);
                            FixChangedPersonToNewAndResetMissingPersons(person, project, ref newReferencedPeople, tryGetFtmIdByAmtId);
                        }
                        // After the block above the operation is always Add, so every unmapped
                        // person stops here; only people with a positive FTM id reach
                        // FixPersonIsMissedInFtm.
                        if (person.Operation == OperationType.Add)
                            continue;
                    }
                }

                FixPersonIsMissedInFtm(personId, person, ftmDatabase, project, deletedPersonIds, ref newReferencedPeople, tryGetFtmIdByAmtId);
            }
        }
        /// <summary>
        /// Handles a person whose AmtId maps to a positive FTM id. If the FTM person row is gone,
        /// and the person was neither deleted in this sync version nor closing, it becomes a new
        /// record together with its referenced people. If the row still exists, an Add is
        /// downgraded to Modify, since the record is already in FTM.
        /// </summary>
        private void FixPersonIsMissedInFtm(long personId, Person person, IDbManagersProvider ftmDatabase, Project project, 
            ICollection<int> deletedPersonIds, ref Dictionary<string, Person> newReferencedPeople, PersonHelper.TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            // Person has id - in sync.db there are cases, when AMTID is missed - this is problem with method GetPersonFtmId

            if (personId <= 0 || person.Operation == OperationType.None && !deletedPersonIds.Contains((int) personId))
            {
                return;
            }

            // Reached for positive ids with a changed operation, or for unchanged people whose id
            // was deleted in this sync version, because && binds tighter than || in the check
            // above.
            if (ftmDatabase.DbPersonManager.Get((int) personId) == null)
            {
                if (!IsMissedPersonDeleted(personId, person, deletedPersonIds, project, ftmDatabase, newReferencedPeople))
                {
                    FixChangedPersonToNewAndResetMissingPersons(person, project, ref newReferencedPeople, tryGetFtmIdByAmtId);
                }
            }
            else
            {
                // Bug 8012 Move Person to new Project -> Select All -> Solidify Project -> Nothing is moved to new project
                if (person.Operation == OperationType.Add)
                {
                    person.Operation = OperationType.Modify;
                }
            }
        }
        /// <summary>
        /// Runs PersonHelper.ResetPersonOp on the person with Modify and Add, which may add entries
        /// to newReferencedPeople, then appends every collected referenced person to
        /// project.People. The dictionary is replaced through ref, so the caller's variable starts
        /// empty and the same people are not appended again on the next call.
        /// </summary>
        private static void FixChangedPersonToNewAndResetMissingPersons(Person person, Project project, ref Dictionary<string, Person> newReferencedPeople,
            PersonHelper.TryConvert<string, long> tryGetFtmIdByAmtId)
        {
            PersonHelper.ResetPersonOp(project, person, OperationType.Modify, OperationType.Add, newReferencedPeople, tryGetFtmIdByAmtId);

            foreach (var referencedPerson in newReferencedPeople.Values)
            {
                project.People.Add(referencedPerson);
            }
            newReferencedPeople = new Dictionary<string, Person>();
        }

        #endregion
        /// <summary>
        /// Order matters here. Deleted person ids are read first because the repair pass and the
        /// per-person checks both need them. Missing people are resolved from fullOnlineTree before
        /// the main loop, so peopleFromFullOnlineTree is filled when TryRestoreMissedInSyncDatabase
        /// consults it. The project is changed in place, its People list can grow during the run,
        /// and the sync database loses mappings whose FTM rows are missing.
        /// </summary>
        public void ReverseMappingsNew(Project project, IFtmDatabaseNext ftmDatabase, Project fullOnlineTree)
        {
            // Built once for the project and applied to every person that survives the existence
            // checks below.
            var cropRectMappingManager = new SyncCropRectMappingManager(project);
            var newReferencedPeople = new Dictionary<string, Person>();
            var peopleFromFullOnlineTree = new List<string>();
            var deletedPersonIds = GetDeletedPersonIds(ftmDatabase);

            CheckMissingFtmDataAndFixIt(ftmDatabase, deletedPersonIds, ref project);

            // The full tree is used only when there are missing people and the tree actually has
            // people; otherwise peopleFromFullOnlineTree stays empty for the whole run.
            if ((project.MissingPeople != null) && (project.MissingPeople.Count > 0) &&
                (fullOnlineTree?.People != null) &&
                (fullOnlineTree.People.Count > 0))
            {
                // FixMissingPeople stops at the first person it cannot resolve, so MissingPeople
                // is cleared only when every entry was replaced from the full tree; a partial
                // success keeps the whole list.
                if (FixMissingPeople(project, ftmDatabase, fullOnlineTree, newReferencedPeople, peopleFromFullOnlineTree))
                {
                    // Missing people have matched in the full tree
                    project.MissingPeople = new List<Person>();
                }

                // Moves referenced people collected so far into project.People or
                // project.MissingPeople and leaves the local variable holding a fresh empty
                // dictionary for the loop below.
                FixNewReferencedPeople(project, ref newReferencedPeople);
            }

            // check artifacts
            foreach (var artifact in project.Artifacts)
            {
                // Settles each top-level artifact's FTM id, Wid and operation; artifacts whose
                // media row is gone lose their sync mapping here.
                CheckIsArtifactExists(ftmDatabase, artifact);
            }

            // Fix data for changed People
            for (var i = 0; i < project.People.Count; i++)
            {
                var person = project.People[i];
                // People with an Id are already resolved. This includes placeholders added by
                // TryFixMissedRelationship, whose Id is ftmId.ToString() and so never empty; they
                // are skipped.
                if (!string.IsNullOrEmpty(person.Id))
                {
                    continue;
                }

                long personId = _syncManager.GetPersonFtmId(person.AmtId);

                // Example: an FTM id of 42 stores "42"; zero or a negative result stores an empty
                // string.
                person.Id = personId > 0 ? personId.ToString() : string.Empty;
                // For unmapped people, TryRestoreMissedInSyncDatabase returns true on every path,
                // so the rest of the loop body runs only for people with a positive FTM id.
                if (personId <= 0)
                {
                    // person was missed in sync.db but was found in full online tree
                    // Set OperationType.Add and add in project
                    if (TryRestoreMissedInSyncDatabase(project, ftmDatabase, person, peopleFromFullOnlineTree, newReferencedPeople))
                    {
                        continue;
                    }
                }

                // Returns true when the person's FTM row is missing; that ends work on the person
                // here. When it returns false, the person is processed in this order: crop fields,
                // facts, relationships, citations, note, artifacts. Facts and citations come
                // before artifacts because their AmtId-to-FtmId maps feed CheckPersonArtifacts.
                if (FixPersonIsMissedInFtmByReverseMapping(project, ftmDatabase, personId, person, deletedPersonIds, newReferencedPeople, peopleFromFullOnlineTree))
                {
                    continue;
                }

                //crop rect
                cropRectMappingManager.MapPersonFieldsToCropFields(person);

                // facts
                var factAmtFtmIdLookup = CheckPersonFacts(person, personId, ftmDatabase.DbFactManager);

                //relationships
                CheckPersonRelationships(project, ftmDatabase, person, newReferencedPeople);

                // citations + refs
                var citeAmtFtmIdLookup = CheckPersonCitations(project, ftmDatabase, person);

                // note -
                CheckPersonNote(person, personId);

                // artifacts and citation,fact,person references
                CheckPersonArtifacts(person, personId, factAmtFtmIdLookup, citeAmtFtmIdLookup, ftmDatabase.DbMediaFileManager);
            }

            // The dictionary's people are appended here only while missing people remain; when
            // MissingPeople is empty this method does not add them to People.
            if ((project.MissingPeople != null) && (project.MissingPeople.Count > 0))
            {
                if (newReferencedPeople.Count > 0)
                {
                    project.People.AddRange(newReferencedPeople.Values);
                }
            }

            // check repositories
            foreach (var repo in project.Repositories)
            {
                // Resolves each repository's FTM id and converts it to a new record when its FTM
                // row or mapping is gone.
                CheckIfRepositoryExists(ftmDatabase, repo);
            }
            // check sources
            foreach (var source in project.Sources)
            {
                // Sources run after repositories; a source converted to new consults
                // project.Repositories and the sync repository ids to decide whether to keep its
                // RepositoryId.
                CheckIfSourceExists(project, ftmDatabase, source);
            }
        }

        /// <summary>
        /// Resolves each artifact reference on the person against the sync artifact table. An
        /// unmapped artifact becomes Add unless closing, and its person, fact and citation
        /// references are left untouched. A mapped artifact whose media row is missing gets its ids
        /// cleared and becomes Add. In that case forceNew turns all its sub-references into Add as
        /// well. Sub-references are examined only when the stored FTM id parses as an int.
        /// </summary>
        private void CheckPersonArtifacts(Person person, long personId, IDictionary<string, string> factAmtFtmIdLookup,
                                            IDictionary<string, string> citeAmtFtmIdLookup, IDbMediaFileManager dbMediaFileManager)
        {
            if (person.Artifacts == null)
            {
                return;
            }

            foreach (var artf in person.Artifacts)
            {
                var itemFtmId = _dataProvider.SyncArtifactProvider.GetItemFtmId(artf.AmtId);
                if (itemFtmId == null)
                {
                    if (artf.Operation != OperationType.CloseOpenToClose)
                    {
                        artf.Operation = OperationType.Add;
                    }
                    continue;
                }

                // Id and ClientId both take the FTM id string from the sync artifact table.
                artf.Id = itemFtmId;
                artf.ClientId = itemFtmId;

                var forceNew = false;
                int artfFtmId;

                if (int.TryParse(itemFtmId, out artfFtmId))
                {
                    if (dbMediaFileManager.Get(artfFtmId) == null)
                    {
                        artf.Operation = OperationType.Add;
                        artf.Id = string.Empty;
                        artf.ClientId = string.Empty;
                        forceNew = true;
                    }

                    // forceNew carries the media-row result down, so every sub-reference of a
                    // re-added artifact is re-added too.
                    CheckArtifactPersonReferences(personId, artf, forceNew);
                    CheckArtifactFactReferences(factAmtFtmIdLookup, artf, forceNew);
                    CheckArtifactCitationReferences(citeAmtFtmIdLookup, artf, forceNew);
                }
            }
        }

        /// <summary>
        /// For each citation reference of the artifact, a forced-new reference simply becomes Add.
        /// Otherwise the reference's AmtId is looked up in the map built by CheckPersonCitations to
        /// get the FTM citation id. That id, the artifact AmtId and the Citation reference type
        /// locate the sync id of the artifact-to-citation link. References whose citation is absent
        /// from the map, or whose id does not parse as a long, keep their ids and operation.
        /// </summary>
        private void CheckArtifactCitationReferences(IDictionary<string, string> citeAmtFtmIdLookup, ArtifactReference artf,
            bool changeOpToNew)
        {
            if (artf.CitationReferences == null)
            {
                return;
            }

            foreach (var citeRef in artf.CitationReferences)
            {
                if (changeOpToNew)
                {
                    citeRef.Operation = OperationType.Add;
                    continue;
                }

                string ftmIdString;
                long citeFtmId;
                if (citeAmtFtmIdLookup.TryGetValue(citeRef.AmtId, out ftmIdString) && long.TryParse(ftmIdString, out citeFtmId))
                {
                    var artRefFtmId = _dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artf.AmtId, citeFtmId, (int)ArtifactReference.ReferenceType.Citation);
                    if (artRefFtmId != null)
                    {
                        citeRef.Id = artRefFtmId;
                        citeRef.ClientId = artRefFtmId;
                        citeRef.CitationId = citeFtmId.ToString();
                    }

                    // Once the citation is found in the map, the reference is marked unchanged
                    // even if no link id was found, unless it is closing.
                    if (citeRef.Operation != OperationType.CloseOpenToClose)
                    {
                        citeRef.Operation = OperationType.None;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the citation-reference check, keyed by the fact map from CheckPersonFacts and
        /// the Fact reference type; a matched link also records the FTM fact id in FactId, e.g.
        /// fact id 88 gives FactId "88".
        /// </summary>
        private void CheckArtifactFactReferences(IDictionary<string, string> factAmtFtmIdLookup, ArtifactReference artf,
            bool changeOpToNew)
        {
            if (artf.FactReferences == null)
            {
                return;
            }

            foreach (var factRef in artf.FactReferences)
            {
                if (changeOpToNew)
                {
                    factRef.Operation = OperationType.Add;
                    continue;
                }

                string ftmIdString;
                long factFtmId;
                if (factAmtFtmIdLookup.TryGetValue(factRef.AmtId, out ftmIdString) &&  long.TryParse(ftmIdString, out factFtmId))
                {
                    var artRefFtmId = _dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artf.AmtId, factFtmId, (int)ArtifactReference.ReferenceType.Fact);
                    if (artRefFtmId != null)
                    {
                        factRef.Id = artRefFtmId;
                        factRef.ClientId = artRefFtmId;
                        factRef.FactId = factFtmId.ToString();
                    }
                    // A fact found in the map leaves the reference unchanged whether or not a link
                    // id was found, except for closing references.
                    if (factRef.Operation != OperationType.CloseOpenToClose)
                    {
                        factRef.Operation = OperationType.None;
                    }
                }
            }
        }

        /// <summary>
        /// Person references need no lookup map: each one uses the owning person's FTM id with the
        /// artifact AmtId, so every person reference of one artifact receives the same link id. A
        /// reference flagged SkipMapping, or one that is closing, keeps its operation.
        /// </summary>
        private void CheckArtifactPersonReferences(long personId, ArtifactReference artf, bool changeOpToNew)
        {
            if (artf.PersonReferences == null)
            {
                return;
            }

            foreach (var persRef in artf.PersonReferences)
            {
                if (changeOpToNew)
                {
                    persRef.Operation = OperationType.Add;
                    continue;
                }

                var artRefFtmId = _dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(artf.AmtId, personId, (int)ArtifactReference.ReferenceType.Person);
                if (artRefFtmId != null)
                {
                    persRef.Id = artRefFtmId;
                    persRef.ClientId = artRefFtmId;
                }

                if (persRef.Operation != OperationType.CloseOpenToClose && !persRef.SkipMapping)
                {
                    persRef.Operation = OperationType.None;
                }
            }
        }

        /// <summary>
        /// Aligns the person's note with the sync note table, or synthesises a closing note when
        /// the person carries none but the sync table still has one for this person id.
        /// </summary>
        private void CheckPersonNote(Person person, long personId)
        {
            if (person.Note != null)
            {
                // OwnerId is set to the person's FTM id even when the sync table has no mapping
                // for the note's AmtId.
                person.Note.Id = _syncManager.GetNoteFtmId(person.Note.AmtId);
                person.Note.OwnerId = personId;
                // An open note with no mapping becomes Modify unless it is closing.
                if ((!person.Note.IsSelfClosing) && string.IsNullOrEmpty(person.Note.Id))
                {
                    if (person.Note.Operation != OperationType.CloseOpenToClose)
                        person.Note.Operation = OperationType.Modify;
                }

                // An empty value while the sync table still holds a note for this person turns the
                // note into a closing element, and the method returns without further changes.
                if (string.IsNullOrEmpty(person.Note.Value) && person.Note.Operation != OperationType.CloseOpenToClose)
                {
                    var noteFTMEntry = _dataProvider.SyncNoteProvider.GetNote(personId, 0, false);

                    if (noteFTMEntry != null)
                    {
                        person.Note.Operation = OperationType.CloseOpenToClose;
                        return;
                    }
                }
            }
            else
            {
                // The synthesised note carries the AmtId and FtmID from the sync entry and a
                // Person owner type, with operation CloseOpenToClose.
                var noteFTMEntry = _dataProvider.SyncNoteProvider.GetNote(personId, 0, false);

                if (noteFTMEntry != null)
                {
                    person.Note = new Note()
                    {
                        Operation = OperationType.CloseOpenToClose,
                        OwnerType = NoteOwnerType.Person,
                        AmtId = noteFTMEntry.AmtID,
                        OwnerId = personId,
                        Id = noteFTMEntry.FtmID
                    };
                }
            }

        }

        /// <summary>
        /// Maps each citation of the person to its FTM row and returns a dictionary from citation
        /// AmtId to FTM citation id string. Only citations whose FTM row exists are entered in it.
        /// Citations with a missing row lose their sync mapping and are re-added. Citations unknown
        /// to the sync database but being changed are turned into Add. A duplicate AmtId is logged
        /// and the first id is kept.
        /// </summary>
        private IDictionary<string, string> CheckPersonCitations(Project project, IFtmDatabaseNext ftmDatabase, Person person)
        {
            var citeAmtFtmIdLookup = new Dictionary<string, string>();

            foreach (var cite in person.Citations)
            {
                IDbSource citation = null;
                var syncCitation = _dataProvider.SyncCitationProvider.GetCitation(cite.AmtId);
                if (syncCitation != null)
                {
                    // A citation known to the sync database is treated as already in FTM, so Add
                    // becomes Modify before the FTM row is checked.
                    if (cite.Operation == OperationType.Add)
                    {
                        cite.Operation = OperationType.Modify;
                    }

                    citation = ftmDatabase.DbCitationManager.Get((int)syncCitation.CitationID);

                    if (citation != null)
                    {
                        // Id comes from the sync record's CitationID while ClientId comes from its
                        // FtmID, so the two may differ.
                        cite.Id = syncCitation.CitationID.ToString();
                        cite.ClientId = syncCitation.FtmID;
                        cite.PersonId = person.Id;
                        if (citeAmtFtmIdLookup.ContainsKey(cite.AmtId))
                        {
                            SyncLog.AddLogEntry("citeAmtFtmIdLookup problem: Person: " + person.ToString("f"));
                            SyncLog.AddLogEntry("citeAmtFtmIdLookup problem: Citation: " + cite.ToString("f"));
                            SyncLog.AddLogEntry("citeAmtFtmIdLookup problem: Old ID in map: " + citeAmtFtmIdLookup[cite.AmtId]);
                        }
                        else
                        {
                            citeAmtFtmIdLookup.Add(cite.AmtId, cite.Id);
                        }
                    }
                    // Citation is NULL - need to add as a new Citation               
                    else
                    {
                        // The FTM row is gone: ids are cleared and, for open citations, the
                        // operation becomes Add and the stale sync mapping is deleted;
                        // self-closing citations keep their operation and mapping.
                        cite.Id = string.Empty;
                        cite.ClientId = string.Empty;
                        cite.PersonId = string.Empty;

                        if (!cite.IsSelfClosing)
                        {
                            cite.Operation = OperationType.Add;
                            _syncManager.DeleteCitation(cite.AmtId);
                        }
                    }
                }
                // citation is not found in sync.db
                else if (cite.Operation == OperationType.Modify || cite.Operation == OperationType.Add)
                {
                    // Reset Source ID if not found in project
                    var foundSourceInProject = true;
                    // A citation not in sync but being changed will be added. Its SourceId is kept
                    // only when the source is in the project or maps to an existing master source
                    // in FTM. Example: SourceId "S1" is absent from the project, sync maps it to
                    // "12" and master source 12 exists, so it is kept; an empty mapping or a
                    // missing row clears it.
                    if (!string.IsNullOrEmpty(cite.SourceId))
                    {
                        var sourceInProject = project.Sources.FirstOrDefault(s => s.AmtId == cite.SourceId);
                        if (sourceInProject == null)
                        {
                            var ftmId = _syncManager.GetSourceFtmId(cite.SourceId);
                            int itmSourceIdRes;
                            if (!string.IsNullOrEmpty(ftmId) && int.TryParse(ftmId, out itmSourceIdRes) && itmSourceIdRes > 0 &&
                                ftmDatabase.DbMasterSourceManager.Get(itmSourceIdRes) != null)
                            {
                                // The flag set to false here means the source was found in FTM,
                                // which keeps SourceId below.
                                foundSourceInProject = false;
                            }

                            if (foundSourceInProject)
                            {
                                cite.SourceId = "";
                            }
                        }
                    }

                    cite.Id = "";
                    cite.ClientId = "";
                    cite.PersonId = string.Empty;
                    cite.Operation = OperationType.Add;
                }
                // Runs for every citation; the FTM citation row is non-null only when both the
                // sync record and the FTM row were found, and a null row forces its open
                // references to Add.
                CheckCiteReferences(ftmDatabase, cite, citation);
            }

            return citeAmtFtmIdLookup;
        }

        /// <summary>
        /// Aligns each reference of a citation with the sync citation-reference table and confirms
        /// it in FTM. A reference counts as present only when the FTM citation row is given, the
        /// referenced fact exists and a source link joins that citation and fact. Confirmed
        /// references copy all ids from the sync record. Unconfirmed open references are cleared
        /// and re-added. References unknown to sync but being changed become Add.
        /// </summary>
        private void CheckCiteReferences(IFtmDatabaseNext ftmDatabase, Citation cite, IDbSource dbCitation)
        {
            foreach (var citeRef in cite.References)
            {
                var citeAndFact = _dataProvider.SyncCitationReferenceProvider.GetCitationReference(citeRef.AmtId);
                if (citeAndFact != null)
                {
                    var found = false;

                    // Check that SyncDb and FTM Database align
                    if (dbCitation != null)
                    {
                        // FactId from the sync record is cast to int for the fact lookup.
                        var fact = ftmDatabase.DbFactManager.Get((int)citeAndFact.FactId);
                        if (fact != null && ftmDatabase.DbCitationLinkManager.GetSourceLink(dbCitation, fact) != null)
                        {
                            found = true;
                            // CheckClientId keeps an empty sync FtmId from reaching the reference,
                            // e.g. null becomes "0".
                            citeRef.Id = CheckClientId(citeAndFact.FtmId);
                            citeRef.FactId = citeAndFact.FactId.ToString();
                            citeRef.PersonId = citeAndFact.PersonId.ToString();
                            citeRef.ClientId = CheckClientId(citeAndFact.FtmId);
                            citeRef.CitationId = citeAndFact.CitationId.ToString();

                            // An open reference under an open citation becomes Modify; a
                            // self-closing reference or one under a self-closing citation becomes
                            // None; closing references keep their operation in both cases.
                            if (!citeRef.IsSelfClosing && !cite.IsSelfClosing &&
                                citeRef.Operation != OperationType.CloseOpenToClose)
                            {
                                citeRef.Operation = OperationType.Modify;
                            }
                            else if (citeRef.Operation != OperationType.CloseOpenToClose)
                            {
                                citeRef.Operation = OperationType.None;
                            }
                        }
                    }

                    // Citation Link is NULL or beneath a different Citation than the one we want Force to Add
                    if (!found && citeRef.Operation != OperationType.CloseOpenToClose)
                    {
                        // Not confirmed in FTM (no citation row, fact or link): ids are cleared
                        // and open references are re-added; closing references are left as they
                        // are.
                        citeRef.Id = string.Empty;
                        citeRef.ClientId = string.Empty;
                        if (!citeRef.IsSelfClosing)
                        {
                            citeRef.Operation = OperationType.Add;
                        }
                    }
                }
                else if (citeRef.Operation == OperationType.Modify || citeRef.Operation == OperationType.Add)
                {
                    //Modified/New but reference doesn't exist
                    citeRef.Operation = OperationType.Add;
                }
            }
        }

        /// <summary>
        /// Maps each relationship of the person to its sync record. If the record is not stored
        /// under the relationship's own AmtId, each alternate AmtId from RelationshipComposite is
        /// tried in turn, and the first match marks the link as stored in reverse. A mapped
        /// relationship whose FTM row is missing triggers a reciprocal-link repair through
        /// TryFixMissedRelationship. An unmapped changed relationship, or one with a specific role,
        /// becomes Add.
        /// </summary>
        private void CheckPersonRelationships(Project project, IFtmDatabaseNext ftmDatabase, Person person, IDictionary<string, Person> newReferencedPeople)
        {
            foreach (var rel in person.Relationships)
            {
                var isFtmLinkInReverse = false;
                var amtId = rel.AmtId;

                var relationshipComposite = new RelationshipComposite();
                relationshipComposite.ParseAmtRelationship(amtId);

                // check whether this is an existing relationship
                var relFtmObj = _dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(amtId);
                // Alternates are queried lazily in order, and FirstOrDefault stops at the first id
                // with a sync record.
                if (relFtmObj == null)
                {
                    // check if case A_B_2 created with A & B the reversed link of A_B_1

                    var relFtmObjReverse = relationshipComposite.GetAlternateAmtId()
                        .Select(x => new
                        {
                            amtId = x,
                            relationship = _dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(x)
                        }).FirstOrDefault(x => x.relationship != null);
                    if (relFtmObjReverse != null)
                    {
                        amtId = relFtmObjReverse.amtId;
                        relFtmObj = relFtmObjReverse.relationship;
                        isFtmLinkInReverse = true;
                    }
                }

                if (relFtmObj != null)
                {
                    // The relationship takes the matching AmtId, and Source and Target are swapped
                    // for a reverse match. Example: record PersonID 10, OtherID 20 found under an
                    // alternate id gives Source "20", Target "10".
                    rel.AmtId = amtId;
                    rel.Id = relFtmObj.OwnerID.ToString();
                    rel.ClientId = CheckClientId(relFtmObj.FtmID);
                    rel.Source = (isFtmLinkInReverse ? relFtmObj.OtherID : relFtmObj.PersonID).ToString();
                    rel.Target = (isFtmLinkInReverse ? relFtmObj.PersonID : relFtmObj.OtherID).ToString();
                    rel.IsMappedReverseRecord = isFtmLinkInReverse;
                    rel.Role = relationshipComposite.Role;

                    if (!rel.IsSelfClosing && rel.Operation != OperationType.CloseOpenToClose)
                    {
                        rel.Operation = OperationType.Modify;
                    }

                    if (rel.Operation != OperationType.CloseOpenToClose)
                    {
                        IDbRelationship parentRelationship = null;
                        IDbChildRelationship childRelationship = null;

                        // Child and Spouse roles look up OwnerID as a relationship row; all other
                        // roles look it up as a child-relationship row.
                        if (rel.Role == Role.Child || rel.Role == Role.Spouse)
                        {
                            parentRelationship = ftmDatabase.DbRelationshipManager.Get((int)relFtmObj.OwnerID);
                        }
                        else
                        {
                            childRelationship = ftmDatabase.DbChildRelationshipManager.Get((int)relFtmObj.OwnerID);
                        }

                        // The mapped row is gone from FTM; the composite is re-parsed from the
                        // matched AmtId so Source, Target and Role describe the stored link, not
                        // the original one.
                        if (parentRelationship == null && childRelationship == null)
                        {
                            // Check if relationship AMT was not created in FTM
                            if (relationshipComposite.ParseAmtRelationship(amtId))
                            {
                                // The target is whichever end of the AmtId is not this person,
                                // e.g. person "A" and id "A_B_1" give "B".
                                var targetAmtID = person.AmtId.Equals(relationshipComposite.Source)
                                    ? relationshipComposite.Target
                                    : relationshipComposite.Source;

                                // Try to find target person in project
                                var targetPerson = project.People.FirstOrDefault(p => p.AmtId == targetAmtID);

                                // if person not found or not processed, should try to fix missed reciprocal links
                                if (targetPerson == null || targetPerson.Relationships.FirstOrDefault(x => x.Target == rel.Source) == null)
                                {
                                    // fix it only if target person exists in ftm database
                                    var ftmId = _syncManager.GetPersonFtmId(targetAmtID);
                                    // The repair proceeds when the target has no FTM id at all or
                                    // its FTM person row exists; it is skipped only when an id is
                                    // mapped but the row is gone.
                                    if (ftmId <= 0 || ftmDatabase.DbPersonManager.Get((int)ftmId) != null)
                                    {
                                        // Reverse Relation Fix
                                        TryFixMissedRelationship(project, person, newReferencedPeople,
                                            targetPerson == null, targetPerson, targetAmtID, ftmId, rel,
                                            isFtmLinkInReverse, relationshipComposite, amtId);
                                    }
                                }
                            }
                        }
                    }
                }
                // Relation Not found in FTM Sync Database
                else if ((rel.Operation != OperationType.None && rel.Operation != OperationType.CloseOpenToClose) ||
                         rel.Role != Role.Unspecified)
                {
                    // Operations other than CloseOpenToClose become Add, including None when the
                    // role is specific.
                    if (rel.Operation != OperationType.CloseOpenToClose)
                    {
                        // Convert to add person
                        rel.Operation = OperationType.Add;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a relationship whose FTM row is missing as a new one and gives the target
        /// person a matching reverse relationship. A target not in the project is first created as
        /// a Modify placeholder whose Id and ClientId are the FTM id string. That string is never
        /// empty, so the main loop skips the placeholder later. The target is recorded in
        /// newReferencedPeople unless its AmtId is already a key.
        /// </summary>
        private static void TryFixMissedRelationship(Project project, Person person, IDictionary<string, Person> newReferencedPeople, bool targetNotFoundInProject, 
            Person targetPerson, string targetAmtID, long ftmId, Relationship rel, bool isReverseRelation, RelationshipComposite relationshipComposite, string currentAmtId)
        {
            if (targetNotFoundInProject)
            {
                // When relation check is initialized, we skip next relations
                targetPerson = new Person()
                {
                    IsSelfClosing = false,
                    Operation = OperationType.Modify,
                    AmtId = targetAmtID,
                    Id = ftmId.ToString(),
                };
                targetPerson.ClientId = targetPerson.Id;
                project.People.Add(targetPerson);
                SyncLog.AddLogEntry("Missing FTM Data, Relations. Add TargetPerson to project with AMTID/FTMID " + targetPerson.AmtId + "/" + targetPerson.Id);
            }

            // First, update relationship
            rel.Operation = OperationType.Add;
            // Ids are nulled so the relationship is written as a new record.
            rel.ClientId = null;
            rel.Id = null;
            // Source and Target now hold AmtIds rather than FTM ids. Example: person "A", target
            // "B", not reversed gives Source "A", Target "B"; reversed gives Source "B", Target
            // "A".
            rel.Source = (isReverseRelation ? targetAmtID : person.AmtId).ToString();
            rel.Target = (isReverseRelation ? person.AmtId : targetAmtID).ToString();

            // Add reverse relation to target person to fix
            if (relationshipComposite.Role == Role.Child || relationshipComposite.Role == Role.Spouse ||
                relationshipComposite.Role == Role.Parent || relationshipComposite.Role == Role.Target)
            {

                string amtIdToBeCopiedToTarget = currentAmtId;
                if (!isReverseRelation)
                {
                    // For a forward link the target receives the first alternate AmtId; for a link
                    // already stored in reverse, the current id is reused as is.
                    amtIdToBeCopiedToTarget = relationshipComposite.GetAlternateAmtId().FirstOrDefault();
                }

                PersonHelper.AddReverseRelationToTarget(targetPerson, amtIdToBeCopiedToTarget,
                    rel.Nature, rel.Operation);
            }
            else if (relationshipComposite.Role == Role.Unspecified) // if parent relation
            {
                string amtIdToBeCopiedToTarget = currentAmtId;
                if (!isReverseRelation)
                {
                    // reverse parent relation (generate new amt id)
                    amtIdToBeCopiedToTarget = targetPerson.AmtId + "_" + person.AmtId + "_1";
                    Fact factSex = person.Facts.FirstOrDefault(x => x.Token == FactTokenName.Sex);
                    if (factSex != null)
                    {
                        if (Utils.TranslateSex(factSex.Value) == Sex.Female)
                        {
                            amtIdToBeCopiedToTarget = targetPerson.AmtId + "_" + person.AmtId + "_2";
                        }
                    }
                }
                PersonHelper.AddReverseRelationToTarget(targetPerson, amtIdToBeCopiedToTarget,
                    rel.Nature, rel.Operation);
            }

            // Guarding on the key keeps the first placeholder when several relationships point at
            // the same target.
            if (!newReferencedPeople.ContainsKey(targetAmtID))
            {
                newReferencedPeople.Add(targetAmtID, targetPerson);
            }
        }

        /// <summary>
        /// Maps each fact of the person to its FTM row and returns a dictionary from fact AmtId to
        /// FTM fact id for facts whose row exists, keeping the first id for a duplicate AmtId. The
        /// sync value is parsed by FactComposite to get the FTM id. When that id is not a positive
        /// int, the fact keeps the parsed Id and its ClientId and nothing else changes. A fact with
        /// no sync value becomes Add unless closing.
        /// </summary>
        private IDictionary<string, string> CheckPersonFacts(Person person, long personId, IDbFactManager dbFactManager)
        {
            var factAmtFtmIdLookup = new Dictionary<string, string>();
            foreach (var fact in person.Facts)
            {
                fact.ClientId = _syncManager.GetFactFtmId(fact.AmtId, personId);
                if (!string.IsNullOrEmpty(fact.ClientId))
                {
                    // check fact exists
                    var factComposite = new FactComposite();
                    factComposite.ParseFact(fact.ClientId);
                    fact.Id = factComposite.Id;
                    int ftmId;
                    if (int.TryParse(fact.Id, out ftmId) && ftmId > 0)
                    {
                        var factIsPresentInFtmDatabase = dbFactManager.Get(ftmId) != null;
                        if (factIsPresentInFtmDatabase)
                        {
                            // The row exists, so a fact marked Add is already in FTM and is
                            // downgraded to Modify.
                            if (fact.Operation == OperationType.Add)
                            {
                                fact.Operation = OperationType.Modify;
                            }

                            if (!factAmtFtmIdLookup.ContainsKey(fact.AmtId))
                            {
                                factAmtFtmIdLookup.Add(fact.AmtId, fact.Id);
                            }
                        }
                        else
                        {
                            // The row is gone: ids are cleared, the sync mapping is deleted, and
                            // Modify becomes Add; other operations are left unchanged.
                            fact.Id = string.Empty;
                            fact.ClientId = string.Empty;
                            _syncManager.DeleteFact(fact.AmtId, personId, true);
                            if (fact.Operation == OperationType.Modify)
                            {
                                fact.Operation = OperationType.Add;
                            }
                        }
                    }
                }
                else if (fact.Operation != OperationType.CloseOpenToClose)
                {
                    //check if AMT Fact doesn't exist in FTM Sync database - reverse this
                    fact.Operation = OperationType.Add;
                    SyncLog.AddLogEntry("Fixing person fact to new with AMTID: P/F " + person.AmtId + "/" + fact.AmtId);
                }
            }
            return factAmtFtmIdLookup;
        }

        private void CheckPersonWebLinks(Person person, IDbWebLinkManager dbWebLinkManager)
        {
        }

        /// <summary>
        /// Try restore state where person missed in sync.db but found in full online tree.
        /// Set OperationType.Add and add in project  
        /// </summary>
        /// <param name="project"></param>
        /// <param name="ftmDatabase"></param>
        /// <param name="person"></param>
        /// <param name="peopleFromFullOnlineTree"></param>
        /// <param name="newReferencedPeople"></param>
        /// <returns></returns>
        private bool TryRestoreMissedInSyncDatabase(Project project, IFtmDatabaseNext ftmDatabase, Person person,  ICollection<string> peopleFromFullOnlineTree,
            IDictionary<string, Person> newReferencedPeople)
        {
            if (person.Operation == OperationType.CloseOpenToClose)
            {
                // we don't need this - it is lost connection with person, there is not need to sent it every time, so simple ignore it
                person.IgnoreInChangeLog = true;
                return true;
            }

            // Every non-closing person leaves this step with operation Add.
            if (person.Operation != OperationType.Add)
            {
                person.Operation = OperationType.Add;
                SyncLog.AddLogEntry("Fixing person to new with AMTID: " + person.AmtId);
            }

            // Because the operation was just set to Add, this branch depends on the full-tree
            // list: people taken from the full tree lose their Id and get placeholders queued for
            // their relationship targets.
            if (person.Operation == OperationType.Modify || peopleFromFullOnlineTree.Contains(person.AmtId))
            {
                person.Id = string.Empty;
                FindMissingPersonSubObjects(project, ftmDatabase, person, newReferencedPeople);
                if (!peopleFromFullOnlineTree.Contains(person.AmtId) && !project.MissingPeople.Contains(person))
                {
                    project.MissingPeople.Add(person);
                    SyncLog.AddLogEntry("Adding to missing person - changed in AMT but without FtmId in FTM (empty FtmId): " + person.AmtId);
                }
                return true;
            }

            // it was added - leave it without changes
            if (person.Operation == OperationType.Add)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Second existence check for a mapped person, used by the main loop. A true result tells
        /// the loop to skip the rest of this person. That happens when the FTM row is missing and
        /// the person was deleted in this sync version, is closing, is already listed, or has just
        /// been queued in project.MissingPeople. When the row exists, Add is downgraded to Modify
        /// and false is returned.
        /// </summary>
        private bool FixPersonIsMissedInFtmByReverseMapping(Project project, IFtmDatabaseNext ftmDatabase, long personId,
            Person person, ICollection<int> deletedPersonIds, Dictionary<string, Person> newReferencedPeople, 
            List<string> peopleFromFullOnlineTree)
        {
            // Person has id - there is cases, when AMTID is missed - this is problem with method GetPersonFtmId
            if (personId <= 0 || person.Operation == OperationType.None && !deletedPersonIds.Contains((int)personId))
            {
                return false;
            }

            if (ftmDatabase.DbPersonManager.Get((int)personId) == null)
            {
                if (IsMissedPersonDeleted(personId, person, deletedPersonIds, project, ftmDatabase, newReferencedPeople))
                {
                    return true;
                }

                // Already known from the full tree or already queued, so it is skipped without
                // adding a second entry.
                if (peopleFromFullOnlineTree.Contains(person.AmtId) || project.MissingPeople.Contains(person))
                {
                    return true;
                }

                project.MissingPeople.Add(person);
                SyncLog.AddLogEntry("Adding to missing person - changed in AMT but with FtmId which is absent in FTM (AMT/FTM) : " + person.AmtId + "/0");
                return true;
            }
            else
            {
                // Bug 8012 Move Person to new Project -> Select All -> Solidify Project ->  Nothing is moved to new project
                if (person.Operation == OperationType.Add)
                {
                    person.Operation = OperationType.Modify;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the person's Id and reports whether the person needs no further handling. A
        /// person whose id is among this sync's deletions returns true without touching the sync
        /// database. Otherwise the sync mapping is deleted, and a closing person returns true.
        /// Remaining persons get placeholders queued for their relationship targets and return
        /// false, so the caller goes on to convert them to new records.
        /// </summary>
        private bool IsMissedPersonDeleted(long personId, Person person, ICollection<int> deletedPersonIds,
            Project project, IDbManagersProvider ftmDatabase, 
            Dictionary<string, Person> newReferencedPeople)
        {
            // The cast to int assumes the FTM id fits in an int, as do the other person lookups in
            // this class.
            var isWholePersonDeleted = deletedPersonIds.Contains((int)personId);

            person.Id = string.Empty;

            if (isWholePersonDeleted) // this quick way to eliminate unnecceary db checks
            {
                return true; // jump to next iteration
            }

            // The stale AmtId mapping is removed before deciding, so a closing person also loses
            // its mapping.
            _syncManager.DeletePerson(person.AmtId);
            if (person.Operation == OperationType.CloseOpenToClose)
            {
                return true; // jump to next iteration
            }

            FindMissingPersonSubObjects(project, ftmDatabase, person, newReferencedPeople);
            return false; // jump to next sibling block
        }


        /// <summary>
        /// Returns the distinct FTM ids of people deleted around the current FTM sync version, or
        /// an empty list when the sync manager has no current state.
        /// </summary>
        private List<int> GetDeletedPersonIds(IFtmDatabaseNext ftmDatabase)
        {
            var lastSyncVersionStart = _syncManager.GetCurrentState();

            if (lastSyncVersionStart == null)
            {
                return new List<int>();
            }

            // The query spans one version on each side of the current one, e.g. version 7 gives
            // bounds 6 and 8.
            var currentFtmSyncVersion = ftmDatabase.SyncVersionManager.Version;

            // only records, which was changed after last sync and before current sync
            var changesSinceLastSync = ftmDatabase.DbDeletedManager.GetDeletesBetweenSyncVersion(currentFtmSyncVersion - 1, currentFtmSyncVersion+1);
            // Keeps only entries whose item type implements IDbPerson; Distinct drops repeated
            // deletes of one person, and a null result becomes an empty list.
            var deletedIds = changesSinceLastSync?
                .Where(c => typeof(IDbPerson).IsAssignableFrom(c.ItemType))
                .Select(x => x.ItemID)
                .Distinct() ?? Enumerable.Empty<int>();
            return deletedIds.ToList();
        }

        /// <summary>
        /// Splits collected referenced people: those with missing relationships go to
        /// project.MissingPeople unless already there, and all others go to project.People. A
        /// person with missing relationships already in MissingPeople is left where it is. The
        /// dictionary is replaced through ref, so the caller continues with an empty one.
        /// </summary>
        private static void FixNewReferencedPeople(Project project, ref Dictionary<string, Person> newReferencedPeople)
        {
            if (newReferencedPeople.Count == 0)
            {
                return;
            }

            foreach (var newReferencedPeopleValue in newReferencedPeople.Values)
            {
                if (newReferencedPeopleValue.HasMissingRelationships && !project.MissingPeople.Contains(newReferencedPeopleValue))
                {
                    project.MissingPeople.Add(newReferencedPeopleValue);
                }
                else if (!newReferencedPeopleValue.HasMissingRelationships)
                {
                    project.People.Add(newReferencedPeopleValue);
                }
            }

            newReferencedPeople = new Dictionary<string, Person>();
        }

        /// <summary>
        /// Replaces missing people with their versions from the full online tree and returns true
        /// only if every one was replaced. A missing person is eligible when it is already in
        /// project.People or has missing relationships. Each replacement is reset with
        /// ResetPersonOp, swapped into project.People and recorded in peopleFromFullOnlineTree. The
        /// loop breaks at the first person that cannot be resolved, so later entries are not
        /// attempted; earlier replacements remain.
        /// </summary>
        private bool FixMissingPeople(Project project, IFtmDatabaseNext ftmDatabase, Project fullOnlineTree, Dictionary<string, Person> newReferencedPeople,
            List<string> peopleFromFullOnlineTree)
        {
            var isMissingPeopleFixed = true;

            PersonHelper.TryConvert<string, long> tryGetFtmIdByAmtId = (string input, out long output) =>
            {
                return _syncManager.TryGetFtmPersonIdIfExists(ftmDatabase, input, out output);
            };

            foreach (var missingPerson in project.MissingPeople)
            {
                var isCurrentMissingPersonFixed = false;

                var projectPerson = project.People.FirstOrDefault(p => p.AmtId == missingPerson.AmtId);
                if (projectPerson != null || missingPerson.HasMissingRelationships)
                {
                    // we found missing person in the full tree, update relations for missing person
                    var fullOnlinePerson = fullOnlineTree.People.FirstOrDefault(p => p.AmtId == missingPerson.AmtId);
                    if (fullOnlinePerson != null)
                    {
                        // The full-tree copy, not the project copy, is reset and may add
                        // referenced people to newReferencedPeople.
                        PersonHelper.ResetPersonOp(project, fullOnlinePerson, OperationType.Modify, OperationType.Add, newReferencedPeople, tryGetFtmIdByAmtId);
                        if (projectPerson != null) // project already contains this person
                        {
                            // Removing the project copy first leaves a single entry for this AmtId
                            // in project.People.
                            project.People.Remove(projectPerson);
                        }

                        project.People.Add(fullOnlinePerson);
                        isCurrentMissingPersonFixed = true;
                        // This list later tells TryRestoreMissedInSyncDatabase and
                        // FixPersonIsMissedInFtmByReverseMapping which people came from the full
                        // tree.
                        if (!peopleFromFullOnlineTree.Contains(fullOnlinePerson.AmtId))
                        {
                            peopleFromFullOnlineTree.Add(fullOnlinePerson.AmtId);
                        }
                    }
                }

                // Break out we did not fix at least single missing person
                if (!isCurrentMissingPersonFixed)
                {
                    isMissingPeopleFixed = false;
                    break;
                }
            }

            return isMissingPeopleFixed;
        }



        /// <summary>
        /// Settles one top-level artifact from the sync artifact table, whose tuple holds FTM id,
        /// Wid and name. An unmapped artifact becomes Add unless it is already Add or closing. A
        /// closing mapped artifact only takes its ids and stored name. Otherwise the media row is
        /// checked. If the row is missing for a changed artifact, the sync mapping is deleted and
        /// the artifact is re-added. A media file on the ignore list is silenced. An Add whose row
        /// exists becomes None.
        /// </summary>
        private void CheckIsArtifactExists(IFtmDatabaseNext ftmDatabase, Artifact artifact)
        {
            var artifactInfo = _dataProvider.SyncArtifactProvider.GetItemFtmIdWithWID(artifact.AmtId);
            if (string.IsNullOrEmpty(artifactInfo?.Item1))
            {
                if (artifact.Operation != OperationType.Add && artifact.Operation != OperationType.CloseOpenToClose)
                {
                    artifact.Operation = OperationType.Add;
                    SyncLog.AddLogEntry("Fixed Artifact (AMTID):" + artifact.AmtId );
                }
                return;
            }

            artifact.ClientId = artifactInfo.Item1;
            artifact.Id = artifactInfo.Item1;
            artifact.Wid = artifactInfo.Item2;

            if (artifact.Operation == OperationType.CloseOpenToClose)
            {
                artifact.Name = artifactInfo.Item3;
                return;
            }

            // Check if Add artifact is already present in MediaFile Manager
            var artifactFound = true;
            int artifactFtmId;

            // A non-numeric FTM id skips the media checks and leaves the artifact treated as
            // found.
            if (int.TryParse(artifactInfo.Item1, out artifactFtmId))
            {
                var dbMediaFile = ftmDatabase.DbMediaFileManager.Get(artifactFtmId);
                // A missing media row is ignored for an unchanged artifact, so an artifact with
                // operation None keeps its ids.
                if (dbMediaFile == null && artifact.Operation != OperationType.None)
                {
                    artifactFound = false;
                    artifact.IsMissingInFtm = true;
                    SyncLog.AddLogEntry(
                            $"Can't find Artifact (DeleteArtifact from Syncbase) (FTMID/AMTID):{artifactFtmId} {artifact.AmtId}");
                    _syncManager.DeleteArtifact(artifact.AmtId);
                }
                else if (!string.IsNullOrEmpty(dbMediaFile?.FileName))
                {
                    // check whether this is in the ignore list
                    var fname = dbMediaFile.FileName;
                    // A path starting with "~\" is relative to the media directory; Substring(1)
                    // keeps the backslash, e.g. "~\photos\a.jpg" becomes MediaDirectory +
                    // "\photos\a.jpg".
                    if (fname.StartsWith("~\\", StringComparison.InvariantCulture))
                    {
                        fname = ftmDatabase.MediaDirectory + fname.Substring(1);
                    }
                    // An ignored file is marked self-closing with no operation and is left out of
                    // the change log.
                    if (Utils.IsFileIgnoredForSync(fname, false))
                    {
                        artifact.IgnoreInChangeLog = true;
                        artifact.Operation = OperationType.None;
                        artifact.IsSelfClosing = true;
                        return;
                    }
                }
            }
            if (!artifactFound)
            {
                artifact.Operation = OperationType.Add;
                artifact.ClientId = string.Empty;
                artifact.Id = string.Empty;
                return;
            }

            // The media row exists, so a requested Add has nothing to create.
            if (artifact.Operation == OperationType.Add)
            {
                artifact.Operation = OperationType.None;
            }
        }

        /// <summary>
        /// Settles one repository from its sync mapping and FTM row. An open, changed repository
        /// with a positive id keeps its ids if the row exists, with Add becoming None and anything
        /// else Modify. If the row is missing, its mapping is deleted and it is re-added. A
        /// non-Add, non-closing repository without a usable id becomes Add.
        /// </summary>
        private void CheckIfRepositoryExists(IFtmDatabaseNext ftmDatabase, Repository repo)
        {
            repo.ClientId = _syncManager.GetRepositoryFtmId(repo.AmtId);
            repo.Id = repo.ClientId;

            IDbRepository ftmRepository = null;

            int ftmId;
            // A failed parse leaves ftmId at 0, so an unmapped or non-numeric id falls through to
            // the final check.
            if (int.TryParse(repo.ClientId, out ftmId))
            {
                ftmRepository = ftmDatabase.DbRepositoryManager.Get(ftmId);
            }

            if (!repo.IsSelfClosing && ftmId > 0 && repo.Operation != OperationType.CloseOpenToClose && repo.Operation != OperationType.None)
            {
                if (ftmRepository == null)
                {
                    // Only Modify is switched; an Add with a missing row stays Add with its ids
                    // cleared.
                    if (repo.Operation == OperationType.Modify)
                        repo.Operation = OperationType.Add;
                    repo.ClientId = "";
                    repo.Id = "";
                    _syncManager.DeleteRepository(repo.AmtId);
                }
                else
                {
                    repo.Operation = repo.Operation == OperationType.Add ? OperationType.None : OperationType.Modify;
                    return;
                }
            }

            // None or Delete and ftmRepo not found
            if (repo.Operation != OperationType.Add && repo.Operation != OperationType.CloseOpenToClose && ftmId == 0)
            {
                // Reached only with ftmId 0. Example: an unmapped repository with operation None
                // becomes Add with empty ids; a negative id matches neither branch and leaves it
                // unchanged.
                repo.ClientId = "";
                repo.Id = "";
                repo.Operation = OperationType.Add;
                SyncLog.AddLogEntry("Fixing Repository to new with AMTID: " + repo.AmtId);
            }
        }

        /// <summary>
        /// Settles one source the same way as a repository, with two differences. An open Add whose
        /// FTM row is missing returns with its ids untouched. A Modify whose row is missing is
        /// re-added and loses its sync mapping, and its RepositoryId is cleared if that repository
        /// is neither in the project nor mapped in the sync database.
        /// </summary>
        private void CheckIfSourceExists(Project project, IFtmDatabaseNext ftmDatabase, Source source)
        {
            source.ClientId = _syncManager.GetSourceFtmId(source.AmtId);
            source.Id = source.ClientId;
            IDbMasterSource ftmSource = null;
            
            int ftmId;
            // A failed parse leaves ftmId at 0, sending unmapped sources to the final check.
            if (int.TryParse(source.ClientId, out ftmId))
            {
                ftmSource = ftmDatabase.DbMasterSourceManager.Get(ftmId);
            }

            if (!source.IsSelfClosing && ftmId > 0 && source.Operation != OperationType.CloseOpenToClose && source.Operation != OperationType.None)
            {
                if (ftmSource == null)
                {
                    if (source.Operation != OperationType.Modify)
                    {
                        return; //new relationship will then take effect
                    }
                    source.ClientId = "";
                    source.Id = "";
                    source.Operation = OperationType.Add;
                    _syncManager.DeleteSource(source.AmtId);

                    // there is no repository for a new source
                    if (string.IsNullOrEmpty((source.RepositoryId)))
                    {
                        return;
                    }

                    // check if repo is found in project
                    var repo = project.Repositories.FirstOrDefault(x => x.AmtId == source.RepositoryId);
                    // A repository present in the project is kept regardless of its sync mapping.
                    if (repo == null)
                    {
                        // there is no repository in project - if this source has repository - check if it is in Ftm db
                        var ftmRepoId = _syncManager.GetRepositoryFtmId(source.RepositoryId);
                        // Example: RepositoryId "R1" absent from the project with no sync id is
                        // cleared; with a sync id such as "3" it is kept.
                        if (string.IsNullOrEmpty(ftmRepoId))
                        {
                            // there is not repository in FTM also - we should remove this reference
                            source.RepositoryId = "";
                        }
                    }
                }
                else
                {
                    // The row exists: a requested Add has nothing to create and becomes None, and
                    // other open operations become Modify.
                    source.Operation = source.Operation == OperationType.Add ? OperationType.None : OperationType.Modify;
                    return;
                }
            }

            // ftmSource not found - convert to new
            if (source.Operation != OperationType.Add && source.Operation != OperationType.CloseOpenToClose && ftmId == 0)
            {
                // Reached only with ftmId 0 for non-Add, non-closing sources, which are then
                // written as new records.
                source.ClientId = "";
                source.Id = "";
                source.Operation = OperationType.Add;
                SyncLog.AddLogEntry("Fixing Source to new with AMTID: " + source.AmtId);
            }
        }
        #endregion
    }
}
