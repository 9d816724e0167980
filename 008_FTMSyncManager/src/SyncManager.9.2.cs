using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Data.DB;
using FTM.Data.DF.Sync;

using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Services;
using FTM.Sync.Data;
using FTM.Sync.Data.Base;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Sync.BRATAVO.Data;
using FTM.Sync.BRATAVO.Services;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        #region check client Ids

        /// <summary>
        /// Check client and amt Ids for integrity
        /// </summary>
        /// <param name="project"></param>
        /// <param name="ftmDatabase"></param>
        /// <param name="repo"></param>
        private void CheckIfRepositoryExists(Project project, IFtmDatabaseNext ftmDatabase, Repository repo)
        {
            // The local id is always re-read from the mapping table, whatever the record carried
            // before. Id is kept equal to ClientId.
            repo.ClientId = this.GetRepositoryFtmId(repo.AmtId);
            repo.Id = repo.ClientId;

            IDbRepository dbRepo = null;

            if (int.TryParse(repo.ClientId, out var clientId))
            {
                dbRepo = ftmDatabase.DbRepositoryManager.Get(clientId);
            }
            // Runs only for a real, still-pending change on a mapped record. If TryParse fails,
            // clientId is 0 and this branch is skipped, leaving the else-if below to handle it.
            if (!repo.IsSelfClosing && clientId > 0 && repo.Operation != OperationType.Delete && repo.Operation != OperationType.None)
            {
                // The mapping names a local id, but the database has no repository with that id,
                // so the mapping is stale.
                if (dbRepo == null)
                {
                    // A record missing locally can't be updated, so it is sent as a new
                    // repository. Other operations keep their value.
                    if (repo.Operation == OperationType.Update)
                    {
                        repo.Operation = OperationType.Create;
                    }

                    //clientId was in mapping, but repository with ftm_id missing
                    repo.ClientId = "";
                    repo.Id = "";

                    // Deletes the stale mapping row for this online id so that later lookups don't
                    // resolve to the missing local record.
                    DeleteRepository(repo.AmtId);

                }
                else
                {
                    // The local repository exists and is already mapped, so a Create would
                    // duplicate it online. It becomes None and nothing is sent.
                    if (repo.Operation == OperationType.Create)
                    {
                        repo.Operation = OperationType.None;
                    }
                    else
                    {
                        // Any other pending operation on an existing mapped repository is sent as
                        // an Update.
                        repo.Operation = OperationType.Update;
                    }
                }
            }
            else if (repo.Operation != OperationType.Delete && repo.Operation != OperationType.Create && clientId == 0)
            {
                //clientId was in mapping, but repository with ftm_id missing
                repo.ClientId = "";
                repo.Id = "";

                repo.Operation = OperationType.Create;

                // Logged so that records which were silently turned into creates can be traced
                // later.
                SyncLog.AddLogEntry("Fixing Repository to new with AMTID: " + repo.AmtId);

            }
        }

        /// <summary>
        /// Check client and amt Ids for integrity
        /// </summary>
        /// <param name="project"></param>
        /// <param name="ftmDatabase"></param>
        /// <param name="source"></param>
        private void CheckIfSourceExists(Project project, IFtmDatabaseNext ftmDatabase, Source source)
        {

            // Same rules as CheckIfRepositoryExists. The local id always comes from the mapping
            // table, and Id mirrors it.
            source.ClientId = this.GetSourceFtmId(source.AmtId);
            source.Id = source.ClientId;

            IDbMasterSource dbSource = null;

            if (int.TryParse(source.ClientId, out var clientId))
            {
                dbSource = ftmDatabase.DbMasterSourceManager.Get(clientId);
            }
            // Only a mapped source with a pending, non-delete change is checked against the
            // database. Unparsable ids fall to the else-if below with clientId 0.
            if (!source.IsSelfClosing && clientId > 0 && source.Operation != OperationType.Delete && source.Operation != OperationType.None)
            {
                if (dbSource == null)
                {
                    // Unlike repositories, a stale mapping only triggers a rewrite here when the
                    // operation is Update. A pending Create on a missing source keeps its ids and
                    // operation.
                    if (source.Operation == OperationType.Update)
                    {
                        source.ClientId = "";
                        source.Id = "";
                        source.Operation = OperationType.Create;

                        // Removes the stale mapping row, so this online id no longer points at the
                        // missing local source.
                        DeleteSource(source.AmtId);

                        //SQLite does not use foreign keys to delete master source - so remove Repository Id if not existing
                        if (!string.IsNullOrEmpty(source.RepositoryId))
                        {
                            // A repository link is kept only if the repository is in this upload
                            // or still has a local mapping. Otherwise the new source would point
                            // at a repository that doesn't exist.
                            var amtRepo = project.Repositories.SingleOrDefault(x => x.AmtId == source.RepositoryId);
                            if (amtRepo == null && String.IsNullOrEmpty(this.GetRepositoryFtmId(source.RepositoryId)))
                            {
                                source.RepositoryId = "";
                            }

                        }

                    }
                   
                }
                else
                {
                    // The source exists locally and is mapped, so a Create becomes None to avoid a
                    // duplicate online. Anything else becomes Update.
                    if (source.Operation == OperationType.Create)
                    {
                        source.Operation = OperationType.None;
                    }
                    else
                    {
                        source.Operation = OperationType.Update;
                    }
                }
            }
            else if (source.Operation != OperationType.Delete && source.Operation != OperationType.Create && clientId == 0)
            {
                //clientId was in mapping, but source with ftm_id missing
                source.ClientId = "";
                source.Id = "";

                source.Operation = OperationType.Create;

                SyncLog.AddLogEntry("Fixing Source to new with AMTID: " + source.AmtId);

            }
        }

        #endregion

        /// <summary>
        /// Copies the online ids returned after an upload (newMappings) onto the uploaded records
        /// (ftmUpload), matching them by ClientId. It returns true when any record expected an id
        /// and none was found. It returns false, not true, when any argument is null, so callers
        /// can't tell a skipped merge from a clean one. amtDownload is only null-checked.
        /// </summary>
        public bool CombineMappings(Project ftmUpload, Project newMappings, Project amtDownload)
        {
            if (ftmUpload == null || newMappings == null || amtDownload == null) return false;

            bool hasMappingProblem = false;

            if (ftmUpload.People != null && ftmUpload.People.Count > 0)
            {
                foreach (Data.Person person in ftmUpload.People)
                {
                    // Deleted people get no new id and are left out of the matching.
                    if (person.Operation == OperationType.Delete) continue;

                    Data.Person newPerson = newMappings.People.Where(p => p.ClientId == person.ClientId).FirstOrDefault();
                    if (newPerson != null)
                    {

                        // An existing person keeps its online id. The returned id is taken only
                        // for new people, or for people that never had one.
                        if (person.Operation == OperationType.Create || string.IsNullOrEmpty(person.AmtId))
                        {
                            person.AmtId = newPerson.AmtId;
                        }
                    }
                    else
                    {
                        hasMappingProblem = true;
                        // Without the matching person, none of its children (facts, citations,
                        // media links) can be matched, so the rest of this person is skipped.
                        continue;
                    }
                    if (person.Note != null && newPerson.Note != null)
                    {
                        // The note id is always taken from the response when both sides have a
                        // note.
                        if (person.Note.AmtId != newPerson.Note.AmtId)
                        {
                            person.Note.AmtId = newPerson.Note.AmtId;
                        }
                    }

                    if (person.Facts != null && person.Facts.Count > 0)
                    {
                        // Only new facts without an online id are matched. ToList takes a snapshot
                        // of the filtered facts before the AmtIds are assigned.
                        foreach (var fact in person.Facts.Where(f => f.AmtId == "" && f.Operation == OperationType.Create).ToList())
                        {
                            Data.Fact newFact = newPerson.Facts.Where(f => f.ClientId == fact.ClientId).FirstOrDefault();
                            if (newFact != null)
                            {
                                fact.AmtId = newFact.AmtId;
                            }
                            else
                            {
                                hasMappingProblem = true;
                            }
                        }
                    }

                    if (person.Weblinks != null && person.Weblinks.Count > 0)
                    {
                        foreach (Data.Weblink weblink in person.Weblinks)
                        {
                            // Only new weblinks get an id. Existing ones already carry theirs.
                            if (weblink.Operation == OperationType.Create)
                            {
                                Data.Weblink newWeblink = newPerson.Weblinks.Where(w => w.ClientId == weblink.ClientId).FirstOrDefault();
                                if (newWeblink != null)
                                {
                                    weblink.AmtId = newWeblink.AmtId;
                                }
                                else
                                {
                                    hasMappingProblem = true;
                                }
                            }
                        }
                    }

                    if (person.Citations != null && person.Citations.Count > 0)
                    {
                        foreach (Data.Citation cite in person.Citations)
                        {
                            if (cite.Operation != OperationType.Delete)
                            {
                                Data.Citation newCite = newPerson.Citations.Where(c => c.ClientId == cite.ClientId).FirstOrDefault();
                                if (newCite != null)
                                {
                                    // An existing citation keeps its id, but its new references
                                    // are still matched below.
                                    if (cite.Operation == OperationType.Create)
                                    {
                                        cite.AmtId = newCite.AmtId;
                                    }

                                    // References is enumerated without a null check, so every
                                    // citation that isn't deleted must have a list, even an empty
                                    // one.
                                    foreach (Data.CitationReference cRef in cite.References)
                                    {
                                        if (cRef.Operation == OperationType.Create)
                                        {
                                            Data.CitationReference newRef = newCite.References.Where(r => r.ClientId == cRef.ClientId).FirstOrDefault();
                                            if (newRef != null)
                                            {
                                                cRef.AmtId = newRef.AmtId;
                                            }
                                            else
                                            {
                                                hasMappingProblem = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (person.Artifacts != null && person.Artifacts.Count > 0)
                    {
                        foreach (Data.ArtifactReference arf in person.Artifacts)
                        {

                            if (arf.PersonReferences != null && arf.PersonReferences.Count > 0)
                            {
                                foreach (Data.PersonReference pRef in arf.PersonReferences)
                                {
                                    // A person reference on a media link with no online id yet
                                    // points at this person. It takes the person's newly assigned
                                    // id.
                                    if (string.IsNullOrEmpty(pRef.AmtId))
                                    {
                                        pRef.AmtId = newPerson.AmtId;
                                    }
                                }
                            }
                            if (arf.CitationReferences != null && arf.CitationReferences.Count > 0)
                            {
                                foreach (Data.CitationReference cRef in arf.CitationReferences)
                                {
                                    if (cRef.Operation == OperationType.Create && string.IsNullOrEmpty(cRef.AmtId))
                                    {
                                        // Here the reference's Id, not its ClientId, is matched
                                        // against the citation's ClientId.
                                        Data.Citation newCite = newPerson.Citations.Where(c => c.ClientId == cRef.Id).FirstOrDefault();
                                        if (newCite != null)
                                        {
                                            cRef.AmtId = newCite.AmtId;
                                        }
                                        else
                                        {
                                            hasMappingProblem = true;
                                        }
                                    }
                                }
                            }
                            if (arf.FactReferences != null && arf.FactReferences.Count > 0)
                            {
                                foreach (Data.FactReference fRef in arf.FactReferences)
                                {
                                    if (fRef.Operation == OperationType.Create && string.IsNullOrEmpty(fRef.AmtId))
                                    {
                                        // The fact reference is matched by its Id against the
                                        // fact's ClientId, the same way as the citation references
                                        // above.
                                        Data.Fact newFact = newPerson.Facts.Where(c => c.ClientId == fRef.Id).FirstOrDefault();

                                        if (newFact != null)
                                        {
                                            fRef.AmtId = newFact.AmtId;
                                        }
                                        else
                                        {
                                            hasMappingProblem = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            if (ftmUpload.Repositories != null && ftmUpload.Repositories.Count > 0)
            {
                foreach (Data.Repository repo in ftmUpload.Repositories)
                {
                    // Only created repositories and sources get ids from the response. The others
                    // already have theirs.
                    if (repo.Operation == OperationType.Create)
                    {
                        Data.Repository newRepo = newMappings.Repositories.Where(r => r.ClientId == repo.ClientId).FirstOrDefault();
                        if (newRepo != null)
                        {
                            repo.AmtId = newRepo.AmtId;
                        }
                        else
                        {
                            hasMappingProblem = true;
                        }
                    }
                }
            }

            if (ftmUpload.Sources != null && ftmUpload.Sources.Count > 0)
            {
                foreach (Data.Source src in ftmUpload.Sources)
                {
                    if (src.Operation == OperationType.Create)
                    {
                        Data.Source newSrc = newMappings.Sources.Where(s => s.ClientId == src.ClientId).FirstOrDefault();
                        if (newSrc != null)
                        {
                            src.AmtId = newSrc.AmtId;
                        }
                        else
                        {
                            hasMappingProblem = true;
                        }
                    }
                }
            }
            return hasMappingProblem;
        }

        private string CheckClientId(string clientId)
        {
            // Maps a missing local id to "0", the value used for "no record".
            return string.IsNullOrEmpty(clientId) ? "0" : clientId;
        }

        #region import, export person mapping
        /// <summary>
        /// Adds a media mapping row for each item that has an online id not already mapped. Items
        /// without an online id are skipped.
        /// </summary>
        public void ImportArtifactMapping(List<Artifact> newArtifacts, DateTime createDate, DateTime updateDate)
        {
            if (newArtifacts == null || newArtifacts.Count == 0) return;

            foreach (var item in newArtifacts)
            {
                if (!string.IsNullOrEmpty(item.AmtId))
                {
                    var gid = this.dataProvider.SyncArtifactProvider.GetItemFtmId(item.AmtId);
                    if (gid == null)
                    {
                        try
                        { 
                            long longSize;
                            // If the size doesn't parse, TryParse leaves longSize at 0, and the
                            // row is stored with size 0 rather than failing.
                            long.TryParse(item.Size, out longSize);
                            this.dataProvider.SyncArtifactProvider.AddArtifact(item.ClientId, item.AmtId, longSize, createDate, updateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Artifact adding problem: " + item.ClientId + " / " + item.AmtId);
                            // The first failure is logged with both ids and rethrown, which stops
                            // the rest of the batch.
                            throw new ImportMappingsException("Add (ImportArtifactMapping) Artifact", ex);                            
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The keys are local ids, the values online ids. Only online ids not yet mapped are added,
        /// so running this twice adds nothing new.
        /// </summary>
        public void ImportRepositoryMapping(Dictionary<string, string> repoGidAMT, DateTime createDate, DateTime updateDate)
        {
            foreach (var item in repoGidAMT)
            {
                if (!string.IsNullOrEmpty(item.Value) && this.dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(item.Value) == 0)
                {
                    try
                    {
                        // A key that isn't numeric makes long.Parse throw. That is caught here and
                        // rethrown as an ImportMappingsException.
                        this.dataProvider.SyncRepositoryProvider.AddRepository(long.Parse(item.Key), item.Value, createDate, updateDate);
                    }
                    catch (Exception ex)
                    {
                        SyncLog.AddLogEntry("Repository adding problem: " + item.Key + " / " + item.Value);
                        throw new ImportMappingsException("Add (ImportRepositoryMapping) Repository", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as ImportRepositoryMapping, applied to master sources.
        /// </summary>
        public void ImportSourceMapping(Dictionary<string, string> sourceGidAMT, DateTime createDate, DateTime updateDate)
        {
            foreach (var item in sourceGidAMT)
            {
                if (!string.IsNullOrEmpty(item.Value) && this.dataProvider.SyncSourceProvider.GetSourceFtmId(item.Value) == 0)
                {
                    try
                    {
                        this.dataProvider.SyncSourceProvider.AddSource(long.Parse(item.Key), item.Value, createDate, updateDate);
                    }
                    catch (Exception ex)
                    {
                        SyncLog.AddLogEntry("Source adding problem: " + item.Key + " / " + item.Value);
                        throw new ImportMappingsException("Add (ImportSourceMapping) Source", ex);
                    }
                }
            }
        }

        public void ImportCitationsMapping(Dictionary<string, string> personGidAMT, Dictionary<string, string> citationsGidAMT, DateTime createDate, DateTime updateDate)
        {
            //citation person links result in adding person into mapping table if not exists
            if ((personGidAMT?.Count ?? 0) > 0)
            {
                foreach (var item in personGidAMT)
                {
                    // Keys that aren't numeric, or are 0, are skipped, as are people who are
                    // already mapped.
                    var personIdLong = 0L;
                    if (long.TryParse(item.Key, out personIdLong) && personIdLong != 0 && this.dataProvider.SyncPersonProvider.GetPersonAmtId(personIdLong) == null)
                    {
                        try
                        {
                            this.dataProvider.SyncPersonProvider.AddPerson(personIdLong, item.Value, null, createDate, updateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Person adding problem: " + item.Key + " / " + item.Value);
                            throw new ImportMappingsException("Add (ImportCitationsMapping) Person", ex);
                        }
                    }
                }
            }

            // Unlike personGidAMT, a null citationsGidAMT throws here.
            foreach (var item in citationsGidAMT)
            {
                if ( !string.IsNullOrEmpty(item.Value) )
                {
                    var amtId = this.dataProvider.SyncCitationProvider.GetItemAmtId(item.Key);
                    var gid = this.dataProvider.SyncCitationProvider.GetItemFtmId(item.Value);
                    // A citation is added only when neither its composite key nor its online id is
                    // mapped yet, so neither side gets a duplicate row.
                    if (string.IsNullOrEmpty(amtId) && string.IsNullOrEmpty(gid))
                    {
                        var citeComp = new CitationComposite();
                        // The key is a composite. Its owner and citation ids must both parse as
                        // numbers before a row can be written.
                        citeComp.ParseCitation(item.Key);
                        var citeIdLong = 0L;
                        var ownerId = 0L;
                        if (long.TryParse(citeComp.OwnerId, out ownerId) && long.TryParse(citeComp.Id, out citeIdLong))
                        {
                            try
                            {
                                this.dataProvider.SyncCitationProvider.AddCitation(item.Key, item.Value, citeIdLong, ownerId, createDate, updateDate);
                            }
                            catch (Exception ex)
                            {
                                SyncLog.AddLogEntry("Citation adding problem: " + item.Key + " / " + item.Value);
                                throw new ImportMappingsException("Add (ImportCitationsMapping) Citation", ex);
                            }
                            // Skips the parse-failure log below, which is reached only when the
                            // key couldn't be parsed.
                            continue;
                        }
                        // A key that can't be parsed is logged and skipped rather than thrown, so
                        // the import goes on.
                        SyncLog.AddLogEntry("Citation adding problem (Can't parse Key): " + item.Key + " / " + item.Value);
                    }
                }
            }
        }

        public void ImportPersonAndFactMapping(Dictionary<string, string> personGidAMT, Dictionary<string, string> factGidAMT, DateTime createDate, DateTime updateDate)
        {
            // PERSON
            if (personGidAMT != null)
            {
                foreach (var item in personGidAMT)
                {
                    var personIdLong = 0L;
                    if (long.TryParse(item.Key, out personIdLong) && personIdLong != 0 && this.dataProvider.SyncPersonProvider.GetPersonAmtId(personIdLong) == null)
                    {
                        try
                        {
                            this.dataProvider.SyncPersonProvider.AddPerson(personIdLong, item.Value, null, createDate, updateDate);
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Person adding problem: " + item.Key + " / " + item.Value);
                            throw new ImportMappingsException("Add (ImportPersonAndFactMapping) Person", ex);
                        }
                    }
                }
            }
            //PERSON FACT
            if (factGidAMT != null)
            {
                foreach (var item in factGidAMT)
                {
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        var amtId = item.Value;
                        var fact = item.Key;
                        try
                        {
                            var fcomp = new FactComposite();
                            var personIdLong = 0L;
                            // Facts whose composite key has no numeric owner are skipped without a
                            // log entry.
                            if (fcomp.ParseFact(fact) && !string.IsNullOrEmpty(fcomp.Owner) && long.TryParse(fcomp.Owner, out personIdLong))
                            {
                                // First it tries to repair an existing row that has a bad local
                                // id. A new row is added only when that repairs nothing and the
                                // fact still has no online id, so an already-mapped fact is never
                                // added twice.
                                if (!this.dataProvider.SyncFactProvider.UpdateFactWithBadFtmId(fact, amtId, personIdLong, createDate, updateDate))
                                {
                                    if (string.IsNullOrEmpty(this.dataProvider.SyncFactProvider.GetFactAmtId(fact)))
                                    {
                                        this.dataProvider.SyncFactProvider.AddFact(fact, amtId, personIdLong, createDate, updateDate);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SyncLog.AddLogEntry("Person fact adding problem: " + item.Key + "/" + item.Value);
                            throw new ImportMappingsException("Add (ImportFactMapping) Fact", ex);
                        }
                    }
                }
            }
        }

        #endregion

        #region Current Db state - for restore in case of some issues



        /// <summary>
        /// Replaces the stored state with a single idle record, so the tree can be opened later
        /// without running another sync.
        /// </summary>
        public void SetSyncState(FtmSyncState bulkState, bool afterBulkOperation = true)
        {
            VerifyDatabase();

            //clear old state records
            this.dataProvider.SyncStateProvider.DeleteState();

            // After a bulk run, a hints state that is still None records the direction of that
            // run. One that is already set is kept.
            if (afterBulkOperation && bulkState.HintsSyncState == HintsSyncState.None)
            {
                if (bulkState.TaskType == SyncType.Upload) bulkState.HintsSyncState = HintsSyncState.HadBeenUploaded;
                if (bulkState.TaskType == SyncType.Download) bulkState.HintsSyncState = HintsSyncState.HadBeenDownloaded;
            }


            //state for project to be able to open without running update
            FTM.Data.DF.Sync.DataObjects.State state = new FTM.Data.DF.Sync.DataObjects.State()
            {
                IsSyncing = false,
                FileId = bulkState.FileId == Guid.Empty ? Guid.NewGuid() : bulkState.FileId,
                FtmId = bulkState.FtmId,
                SyncStatus = (int)SyncState.None,
                SyncStart = bulkState.SyncStart,
                SyncEnd = DateTime.UtcNow,
                SyncType = (int)SyncType.None,
                LocaleId = bulkState.LocaleId,
                LastSync = bulkState.LastSync,
                ErrorCode = (int)HatError.Success,
                ErrorMessage = string.Empty,
                TreeName = bulkState.TreeName,
                TreeId = bulkState.TreeId,
                TreeModified = bulkState.TreeModified,
                TreeRights = bulkState.TreeRights,
                HintsSyncState = (int)bulkState.HintsSyncState
            };
            this.dataProvider.SyncStateProvider.AddState(state);

            // reset SyncValidateState
            Settings.Default.SyncValidateSate = SyncValidateState.Success;

            // Updates the project list entry only after a bulk operation. A plain state reset
            // leaves it alone.
            if (afterBulkOperation)
            {
                using (var syncProjct = new Shared.SyncProjects(true, false))
                {
                    syncProjct.UpdateProject(bulkState);
                    syncProjct.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Writes a fresh "syncing" state for a new project. Unknown times are set to the Unix
        /// epoch in UTC, and TreeId is 0.
        /// </summary>
        public void UpdateSyncState(Guid projectId, string treeName, int treeRights, int localeId)
        {
            VerifyDatabase();

            //state for new project
            FTM.Data.DF.Sync.DataObjects.State state = new FTM.Data.DF.Sync.DataObjects.State()
            {
                IsSyncing = true,
                FileId = Guid.Empty,
                FtmId = projectId,
                SyncStatus = (int)SyncState.None,
                SyncStart = DateTime.UtcNow,
                SyncEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                SyncType = (int)SyncType.None,
                LocaleId = localeId,
                LastSync = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                ErrorCode = (int)HatError.Success,
                ErrorMessage = string.Empty,
                TreeName = treeName,
                TreeId = 0,
                TreeModified = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                TreeRights = treeRights,
                HintsSyncState = (int)HintsSyncState.None

            };
            // Old state is deleted right before the add, so there is at most one state record.
            this.dataProvider.SyncStateProvider.DeleteState();
            this.dataProvider.SyncStateProvider.AddState(state);
        }


        /// <summary>
        /// Returns last sate from SyncState table - no restore states
        /// </summary>
        /// <returns></returns>
        public FtmSyncState GetCurrentState()
        {
            return GetCurrentState(false);
        }

        /// <summary>
        /// Returns last sate from SyncState table
        /// </summary>
        /// <returns></returns>
        public FtmSyncState GetCurrentState(bool getRestoreEntry)
        {
            FtmSyncState currentLoggedInUserSyncState = null;
            // Returns null when the data isn't loaded or the sync tables don't exist yet, as well
            // as when no state row is found.
            if ((this.dataProvider?.IsDataAvailable ?? false) && this.dataProvider.IsDatabaseSyncTablesExist())
            {
                FTM.Data.DF.Sync.DataObjects.State state = this.dataProvider.SyncStateProvider.GetState(getRestoreEntry);
                if (state != null)
                {
                    currentLoggedInUserSyncState = new FtmSyncState
                    {
                        FileId = state.FileId,
                        FtmId = state.FtmId,
                        TreeId = state.TreeId,
                        TreeName = state.TreeName,
                        TreeRights = state.TreeRights,
                        LocaleId = state.LocaleId,
                        TreeModified = state.TreeModified,
                        Status = new SyncStatus() { State = (SyncState)state.SyncStatus, TreeId = state.TreeId, ErrorCode = state.ErrorCode, ErrorDetails = state.ErrorMessage },
                        SyncStart = DateTime.SpecifyKind(state.SyncStart, DateTimeKind.Utc),
                        SyncEnd = DateTime.SpecifyKind(state.SyncEnd, DateTimeKind.Utc),
                        LastSync = DateTime.SpecifyKind(state.LastSync, DateTimeKind.Utc),
                        IsSyncing = state.IsSyncing,
                        HintsSyncState = state.HintsSyncState < 0 ? HintsSyncState.None : (HintsSyncState)state.HintsSyncState
                    };
                }
            }
            return currentLoggedInUserSyncState;
        }
        #endregion
    }
}
