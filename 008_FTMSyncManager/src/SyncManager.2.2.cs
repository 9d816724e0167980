using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Ionic.Zip;
using WebServiceProxies;
using WebServiceProxies.SyncService;

using FTM.Services;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Data.DF.Sync;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        #region Multi Databases

        public string GetMultiSyncDatabaseAlias(string path)
        {
            // Returns null when there is no path or no attached databases, just as it does when
            // nothing matches.
            if (string.IsNullOrEmpty(path) ||
                this.attachedDatabases == null ||
                this.attachedDatabases.Count == 0)
            {
                return null;
            }

            string alias = null;
            // The lookup is case-insensitive only if the stored values are already lowercase,
            // because the incoming path is lowercased and then compared exactly.
            path = path.ToLower();
            if (this.attachedDatabases.ContainsValue(path))
            {
                // When several aliases share the same path, the first one the enumeration reaches
                // wins.
                foreach (var item in this.attachedDatabases)
                {
                    if (item.Value == path)
                    {
                        alias = item.Key;
                        break;
                    }
                }
            }

            return alias;
        }

        #endregion Multi Databases

        #region Database Management

        public virtual void CloseDatabase()
        {
            if (this.dataProvider != null)
            {
                this.dataProvider.DF_CloseDatabase();
            }
			
            DataProvider = null;
            this.isInitialized = false;
        }

        public void DeleteDatabase(string ftmFilePath, Guid projectId, FtmSyncState syncStateToDelete)
        {
            DeleteDatabase(ftmFilePath, projectId, syncStateToDelete, true);
        }

        public void DeleteDatabase(string ftmFilePath, Guid projectId, FtmSyncState syncStateToDelete, bool removeSync)
        {
            // Whether the local file exists decides both whether the local sync tables are deleted
            // and whether the current state can be read.
            bool ftmFileExists = !String.IsNullOrEmpty(ftmFilePath) && File.Exists(ftmFilePath);

            // The remote sync link is removed first, and only if the caller asked for it, a state
            // was given, a service exists and the user is logged in. Otherwise only local data is
            // cleared.
            if (removeSync && syncStateToDelete != null && this.syncService != null && FTMSecurity.IsLoggedIn)
            {
                RemoveSync(syncStateToDelete.SyncId, syncStateToDelete.TreeId);
            }

            // The current state has to be read before the provider deletes the database, because
            // after that there is nothing left to read it from.
            FtmSyncState currentSyncState = (this.dataProvider != null && ftmFileExists) ? GetCurrentState() : null;

            // With no explicit state, the cleanup below works from the database's own current
            // state. If the file is missing too, the cleanup is skipped entirely.
            if (syncStateToDelete == null && ftmFileExists)
            {
                syncStateToDelete = currentSyncState;
            }

            bool isActiveDatabase = false;
            string msg = null;

            if (ftmFileExists)
            {
                if (this.dataProvider != null)
                {
                    this.dataProvider.DeleteDatabase();
                }

                databaseName = null;
            }

            // Errors are swallowed here. A failure in one pattern skips the rest of this block but
            // does not stop the project-list cleanup below.
            if (syncStateToDelete != null)
            {
                // remove downloaded files.
                try
                {
                    // remove Xml files
                    DeleteTempXmlFiles(syncStateToDelete);

                    // any downloaded data
                    string searchPattern = String.Format("{0}*.zip", syncStateToDelete.FtmId);
                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                    // any downloaded data named by the sync id
                    searchPattern = String.Format("{0}*.zip", syncStateToDelete.SyncId);
                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                    // downloaded files named by the tree id
                    searchPattern = String.Format("{0}_*.zip", syncStateToDelete.TreeId);
                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);
                }
                catch { }
            }

            // Project entries are keyed by tree id, so a state with no positive tree id has
            // nothing to remove there.
            if (syncStateToDelete != null && syncStateToDelete.TreeId > 0)
            {
                //delete from projects
                try
                {
                    // The project is removed from two separate project lists. Each list is
                    // searched, removed from and saved on its own, so a miss in one does not
                    // affect the other.
                    using (SyncProjects savedProjectsDB = new SyncProjects(true, false))
                    {
                        FtmSyncState syncState = savedProjectsDB.FindProject(syncStateToDelete.TreeId);
                        if (syncState != null)
                        {
                            savedProjectsDB.RemoveProject(syncState);
                            savedProjectsDB.SaveChanges();
                        }
                    }

                    using (SyncProjects openedProjectsDB = new SyncProjects(false, false))
                    {
                        FtmSyncState syncState = openedProjectsDB.FindProject(syncStateToDelete.TreeId);
                        if (syncState != null)
                        {
                            openedProjectsDB.RemoveProject(syncState);
                            openedProjectsDB.SaveChanges();
                        }
                    }
                }
                catch { }
            }

            if (isActiveDatabase)
            {
                OnFtmRestartRequired(msg);
            }
        }

        public virtual void OnFtmRestartRequired(string msg)
        {
        }

        public void DeleteTempXmlFiles(FtmSyncState syncStateToDelete)
        {
            try
            {
                string searchPattern = string.Format("{0}*.xml", syncStateToDelete.FtmId);
                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                searchPattern = string.Format("{0}*.xml", syncStateToDelete.SyncId);
                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                searchPattern = string.Format("{0}_*.xml", syncStateToDelete.TreeId);
                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                // These two patterns are not tied to the given state. They delete matching files
                // for every project in the shared temp directory.
                searchPattern = "*_ftmdata.zip";
                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);

                searchPattern = "*ExtraData*.zip";
                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, searchPattern);
            }
            catch { }
        }

        protected virtual void InitializeSupportingComponents() {}

        #endregion Database Management

        #region Error Management

        public Exception GetLastError()
        {
            return Error;
        }

        #endregion Error Management

        #region Event Management

        public virtual void OnUploadFileStarted(FtmSyncState state)
        {
            if (UploadFileStarted != null)
            {
                UploadFileStarted(this, new EventArgs<FtmSyncState>(state));
            }
        }

        public virtual void OnUploadFileCompleted(FtmSyncState state)
        {
            if (UploadFileCompleted != null)
            {
                UploadFileCompleted(this, new EventArgs<FtmSyncState>(state));
            }
        }

        public virtual void OnUploadComplete(FtmSyncState state)
        {
            if (UploadComplete != null)
            {
                UploadComplete(this, new EventArgs<FtmSyncState>(state));
            }
        }

        public virtual void OnSyncStarted(FtmSyncState state)
        {
            if (SyncStarted != null)
            {
                SyncStarted(this, new EventArgs<FtmSyncState>(state));
            }
        }


        public virtual void OnDownloadStarting(FtmSyncState state)
        {
            if (DownloadStarting != null)
            {
                DownloadStarting(this, new EventArgs<FtmSyncState>(state));
            }
        }

        public virtual void OnDownloadComplete(FtmSyncProject project)
        {
            if (DownloadComplete != null)
            {
                DownloadComplete(this, new EventArgs<FtmSyncProject>(project));
            }
        }

        public virtual void OnMediaUploaded(FtmSyncProject project)
        {
            if (MediaUploaded != null)
            {
                MediaUploaded(this, new EventArgs<FtmSyncProject>(project));
            }
        }

        public virtual void OnStatusChanged(FtmSyncStatus status)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, new EventArgs<FtmSyncStatus>(status));
            }
        }

        /// <summary>
        /// Raises the <see cref="TreeChanged"/> event.
        /// </summary>
        /// <param name="state">The updated synchronization state.</param>
        public virtual void OnTreeChanged(FtmSyncState state)
        {
            if (TreeChanged != null)
            {
                TreeChanged(this, new EventArgs<FtmSyncState>(state));
            }
        }

        internal void OnProcessingChanged(long total, long changed)
        {
            if (ProcessingChanged != null)
            {
                ProcessingChanged(this, new EventArgs<Tuple<long, long>>(Tuple.Create(total, changed)));
            }
        }

        public void OnAmtRequestProcessingChanged(SyncStatus syncStatus)
        {
            if (this.AmtRequestProcessingChanged != null)
            {
                AmtRequestProcessingChanged(this, new EventArgs<SyncStatus>(syncStatus));
            }
        }

        public void OnMappingsFileDownloadStarting(FtmSyncState state)
        {
            if (this.MappingsFileDownloadStarting != null)
            {
                MappingsFileDownloadStarting(this, new EventArgs<FtmSyncState>(state));
            }
        }

        /// <summary>
        /// The return value tells the caller whether any handler received the downloaded mappings.
        /// </summary>
        public bool OnMappingsFileDownloaded(Project project)
        {
            if (this.MappingsFileDownloaded != null)
            {
                MappingsFileDownloaded(this, new EventArgs<Project>(project));
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnMappingsImportStarting(FtmSyncState state)
        {
            if (this.MappingsImportStarting != null)
            {
                MappingsImportStarting(this, new EventArgs<FtmSyncState>(state));
            }
        }

        public void OnMappingsImportProgress(int progress)
        {
            if (this.MappingsImportProgress != null)
            {
                MappingsImportProgress(this, new EventArgs<int>(progress));
            }
        }


        public void OnNotifyProcessChanged(string progressText, int processed = -1, int total = -1)
        {
            // -1 for processed or total means the count was not supplied.
            NotifyProcessChanged?.Invoke(this, new ProcessEventArgs(progressText, processed, total));
        }

        public void OnCurrentProgressChanged(string progressTextValue, int value = -1)
        {
            if (this.CurrentProgressTextChanged != null)
            {
                CurrentProgressTextChanged(this, new EventArgs<Tuple<string, int>>(new Tuple<string, int>(progressTextValue, value)));
            }
        }

        public void OnCurrentProgressIsMargee(string progressTextValue)
        {
            if (this.CurrentProgressIsMargee != null)
            {
                CurrentProgressIsMargee(this, new EventArgs<string>(progressTextValue));
            }
        }


        public void OnCurrentProgressIsBlock(string progressTextValue, int maxValue = 100)
        {
            // A block progress with a maximum of 0 is never raised, so handlers never see a zero
            // range.
            if (this.CurrentProgressIsBlock != null && maxValue != 0)
            {
                CurrentProgressIsBlock(this, new EventArgs<Tuple<string, int>>(new Tuple<string, int>(progressTextValue, maxValue)));
            }
        }

        #endregion Event Management

        #region Synchronization Service Initialization

        /// <summary>
        /// The availability flag is captured once, when the proxy is created.
        /// </summary>
        void InitializeService()
        {
            this.syncService = new SyncServiceAPI3Proxy();
            IsSyncAvailable = this.syncService.IsSyncAvailable;
        }

        void UninitializeService()
        {
            // The field is cleared after disposal, so a second call does nothing.
            if (this.syncService != null)
            {
                ((IDisposable)this.syncService).Dispose();
                this.syncService = null;
            }
        }

        public bool IsSyncDataBaseExists()
        {
            // Every mapping call below is gated on this: with no provider or no sync tables it
            // reports false.
            return dataProvider == null ? false : dataProvider.IsDatabaseSyncTablesExist();
        }

        #endregion Synchronization Service Initialization

        #region Mapping Management

        /// <summary>
        /// A non-numeric or out-of-range id makes long.Parse throw, but only once the sync tables
        /// exist.
        /// </summary>
        public string GetPersonAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return GetPersonAmtId(long.Parse(ftmId));
        }

        public string GetPersonAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return this.dataProvider.SyncPersonProvider.GetPersonAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// 0 means no mapping.
        /// </summary>
        public long GetPersonFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return 0;
            }
            return this.dataProvider.SyncPersonProvider.GetPersonFtmId(amtId);
        }

        public string GetPersonFtmIdString(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            long ftmId = GetPersonFtmId(amtId);
            // An unmapped person yields an empty string rather than "0".
            if (ftmId == 0)
            {
                return string.Empty;
            }
            return ftmId.ToString();
        }

        public FTM.Data.DF.Sync.DataObjects.Relationship GetRelationship(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }
            return this.dataProvider.SyncRelationshipProvider.GetRelationshipForFtmID(ftmId);
        }

        public void DeleteRelationship(string relationshipAmtId, string relationshipFtmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            // With no online id nothing is deleted. The relationship's notes are removed only when
            // the local id parses as a number.
            if (!string.IsNullOrEmpty(relationshipAmtId))
            {
                long ftmId;
                if (long.TryParse(relationshipFtmId, out ftmId))
                {
                    this.dataProvider.SyncNoteProvider.DeleteNoteBy(ftmId, (int)NoteOwnerType.Relationship);
                }
                this.dataProvider.SyncRelationshipProvider.DeleteRelationshipByAmtID(relationshipAmtId);
            }
        }

        public bool IsRelationshipChanged(Relationship relationship)
        {
            if (!IsSyncDataBaseExists())
            {
                return false;
            }
            // Defaults to changed, so a relationship with no stored mapping is always treated as
            // changed.
            bool res = true;
            var ftmRel = this.dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(relationship.AmtId);
            if (ftmRel != null)
            {
                var amtRel = new RelationshipComposite();
                // The client id is a composite whose source, target and id parts must be numeric,
                // or long.Parse throws.
                amtRel.ParseFtmRelationship(relationship.ClientId);
                if (ftmRel.FtmID == relationship.ClientId &&
                    ftmRel.Type == (int)relationship.Role &&
                    ftmRel.PersonID == long.Parse(amtRel.Source) &&
                    ftmRel.OtherID == long.Parse(amtRel.Target) &&
                    ftmRel.OwnerID == long.Parse(amtRel.Id))
                {
                    res = false;
                }
            }
            return res;
        }

        public int GetRelationshipOwner(Relationship relationship)
        {
            int ownerId = 0;
            if (!IsSyncDataBaseExists())
            {
                return ownerId;
            }
            var ftmRel = this.dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(relationship.AmtId);
            if (ftmRel != null)
            {
                ownerId = (int)ftmRel.OwnerID;
            }
            return ownerId;
        }

        public string GetRelationshipAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            var rel = GetRelationship(ftmId);
            if (rel != null)
            {
                return rel.AmtID;
            }
            return string.Empty;
        }

        public string GetFactAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            string factAmtId = this.dataProvider.SyncFactProvider.GetFactAmtId(ftmId);
            if (factAmtId != null)
            {
                return factAmtId;
            }
            return string.Empty;
        }

        public async Task<string> GetFactAmtIdAsync(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            string factAmtId = await this.dataProvider.SyncFactProvider.GetFactAmtIdAsync(ftmId);
            if (factAmtId != null)
            {
                return factAmtId;
            }
            return string.Empty;
        }

        public string GetFactFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            string factFtmId = this.dataProvider.SyncFactProvider.GetFactFtmId(amtId);
            if (factFtmId != null)
            {
                return factFtmId;
            }
            return string.Empty;
        }

        public void DeleteFact(string amtId, bool addToDeleteTable = false)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            // The delete record is written from the stored fact's ids before the mapping row is
            // removed, since they cannot be read afterwards.
            var fact = this.dataProvider.SyncFactProvider.GetFactForAmtId(amtId);
            if (fact != null)
            {
                if (addToDeleteTable)
                {
                    this.dataProvider.SyncFactDeleteProvider.AddFact(fact.FtmID, fact.AmtID, fact.OwnerID);
                }
                DeleteFact(fact);
            }
        }

        public void DeleteFact(FTM.Data.DF.Sync.DataObjects.Fact entry)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            if (entry != null)
            {
                var ftmFact = new FactComposite();
                // The stored local id is a composite. Notes, citation references and media links
                // are keyed by its numeric id part, and if that part does not parse, only the fact
                // row itself is deleted.
                ftmFact.ParseFact(entry.FtmID);
                long ftmId;
                if (long.TryParse(ftmFact.Id, out ftmId))
                {
                    this.dataProvider.SyncNoteProvider.DeleteNoteBy(ftmId, (int)NoteOwnerType.Fact);
                    this.dataProvider.SyncCitationReferenceProvider.DeleteByFactId(ftmId);
                    this.dataProvider.SyncArtifactReferenceProvider.DeleteByOwnerOfType(ftmId, 2);
                }
                this.dataProvider.SyncFactProvider.DeleteFactByFtmID(entry.FtmID);
            }
        }

        public List<string> GetFactAmtIdByFtmFactId(int ftmFactId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }
            // Returns null rather than an empty list when there are no sync tables.
            return this.dataProvider.SyncFactProvider.GetFactAmtIdByFtmFactId(ftmFactId);
        }

        public string GetNoteFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return ((ISyncProvider)this.dataProvider.SyncNoteProvider).GetItemFtmId(amtId) ?? string.Empty;
        }

        public string GetNoteAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return ((ISyncProvider)this.dataProvider.SyncNoteProvider).GetItemAmtId(ftmId) ?? string.Empty;
        }

        public FTM.Data.DF.Sync.DataObjects.Note GetNote(long ownerId, NoteOwnerType ownerType = 0, bool isResearchNote = false)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }
            return this.dataProvider.SyncNoteProvider.GetNote(ownerId, (int)ownerType, isResearchNote);
        }

        public string GetRepositoryFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            var ftmId = this.dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(amtId);
            // A repository id of 0 means unmapped and becomes an empty string.
            return ftmId == 0 ? string.Empty : ftmId.ToString();
        }

        public string GetRepositoryAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return this.dataProvider.SyncRepositoryProvider.GetRepositoryAmtId(ftmId) ?? string.Empty;
        }

        /// <summary>
        /// List getters here return an empty list without sync tables, while the relationship, fact
        /// and citation getters below return null, so callers must check for both.
        /// </summary>
        public List<FTM.Data.DF.Sync.DataObjects.Repository> GetRepositories()
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<FTM.Data.DF.Sync.DataObjects.Repository>();
            }
            return this.dataProvider.SyncRepositoryProvider.GetAllRepositories();
        }

        public void DeleteRepository(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncRepositoryProvider.DeleteRepository(amtId);
        }

        public string GetSourceFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            var ftmId = this.dataProvider.SyncSourceProvider.GetSourceFtmId(amtId);
            // A source id of 0 means unmapped and becomes an empty string.
            return ftmId == 0 ? string.Empty : ftmId.ToString();
        }

        public string GetSourceAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return this.dataProvider.SyncSourceProvider.GetSourceAmtId(ftmId) ?? string.Empty;
        }

        public List<FTM.Data.DF.Sync.DataObjects.Source> GetSources()
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<FTM.Data.DF.Sync.DataObjects.Source>();
            }
            return this.dataProvider.SyncSourceProvider.GetAllSources();
        }

        public void DeleteSource(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncSourceProvider.DeleteSource(amtId);
        }
        #endregion Mapping Management

        #region FTM Sync

        public List<FTM.Data.DF.Sync.DataObjects.Relationship> GetFtmRelationships(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncRelationshipProvider.GetRelationshipsForPersonID(personId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.Fact> GetFtmFacts(long ownerId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncFactProvider.GetFactsForOwner(ownerId);
        }

        public async Task<List<FTM.Data.DF.Sync.DataObjects.Fact>> GetFtmFactsAsync(long ownerId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return await this.dataProvider.SyncFactProvider.GetFactsForOwnerAsync(ownerId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationReferences(long citationId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForCitationId(citationId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationReferences(long citationId, long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationReferenceProvider.GetCitationReferences(citationId, personId);
        }

        public FTM.Data.DF.Sync.DataObjects.CitationReference GetCitationReference(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationReferenceProvider.GetCitationReference(amtId);
        }



        public bool IsCitationReferenceToPersonOnlyOnAMT(string amtId)
        {
            // The AMT Citation only id explicity saved which contains one underscore in the end of it.
            return !string.IsNullOrEmpty(amtId) && amtId[amtId.Length - 1] == '_';
        }

        public void DeleteCitationReference(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }

            this.dataProvider.SyncCitationReferenceProvider.DeleteByAmtId(amtId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.Citation> GetCitations(long citationId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationProvider.GetCitations(citationId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.Citation> GetCitationsByPerson(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationProvider.GetCitationsForOwner(personId);
        }

        public List<string> GetCitationAmtIdsByPerson(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationProvider.GetCitationAmtIdsForOwner(personId);
        }

        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationsNotLinkedToAFact()
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            // A fact id of 0 marks citation references not linked to any fact.
            return this.dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForFactId(0);
        }

        public List<FTM.Data.DF.Sync.DataObjects.CitationReference> GetCitationsNotLinkedToAFact(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }

            return this.dataProvider.SyncCitationReferenceProvider.GetCitationReferencesForFactIdAndPersonId(0, personId);
        }

        public string GetCitationAmtId(string ftmId)
        {

            if (!IsSyncDataBaseExists())
            {
                return string.Empty;
            }
            return ((ISyncProvider)this.dataProvider.SyncCitationProvider).GetItemAmtId(ftmId) ?? string.Empty;
        }

        public long GetCitationCitationId(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return 0;
            }
            long ftmCitationId = this.dataProvider.SyncCitationProvider.GetCitationId(amtId);
            // Any non-positive id from the provider is reported as 0, meaning no mapping.
            if (ftmCitationId > 0)
            {
                return ftmCitationId;
            }
            return 0;
        }

        public void DeleteCitation(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }

            // A missing citation yields null, which the overload below ignores.
            var ftmCitation = this.dataProvider.SyncCitationProvider.GetCitation(amtId);
            DeleteCitation(ftmCitation);
        }

        public void DeleteCitation(FTM.Data.DF.Sync.DataObjects.Citation entry)
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            if (entry != null)
            {
                var ftmCitationId = entry.FtmID;

                // Notes are removed only when the citation's local id is numeric. References,
                // media links and the citation row are removed regardless, with the citation row
                // last.
                long cooperative;
                if (long.TryParse(ftmCitationId, out cooperative))
                {
                    this.dataProvider.SyncNoteProvider.DeleteNoteBy(cooperative, (int)NoteOwnerType.Citation);
                }
                this.dataProvider.SyncCitationReferenceProvider.DeleteByCitationIdAndPersonId(entry.CitationID, entry.OwnerID);
                this.dataProvider.SyncArtifactReferenceProvider.DeleteByPersonAndOwnerOfType(entry.OwnerID, entry.CitationID, (int)NoteOwnerType.Citation);
                this.dataProvider.SyncCitationProvider.DeleteCitationByAmtId(entry.AmtID);
            }
        }

        public List<FTM.Data.DF.Sync.DataObjects.Person> GetPeople()
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<FTM.Data.DF.Sync.DataObjects.Person>();
            }

            return this.dataProvider.SyncPersonProvider.GetAllPersons();
        }

        public Person GetPerson(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return null;
            }
            var dbPerson = this.dataProvider.SyncPersonProvider.GetDataPerson(personId);
            if (dbPerson != null)
            {
                // Only the online id and the stored flag come from the database, and the note is
                // always left empty.
                var person = new Person()
                {
                    Id = personId.ToString(),
                    AmtId = dbPerson.Item1,
                    FamilySearchStored = dbPerson.Item2,
                    Note = null
                };
                return person;
            }

            return null;
        }


        /// <summary>
        /// Never returns null: with no sync tables or no rows it returns an empty list. Every
        /// relationship is reported as biological.
        /// </summary>
        public List<Relationship> GetRelationships(long personId)
        {
            List<Relationship> relations = new List<Relationship>();
            var ftmRelationships = GetFtmRelationships(personId);
            if (ftmRelationships != null)
            {
                foreach (var item in ftmRelationships)
                {
                    relations.Add(new Relationship()
                    {
                        Id = item.ID.ToString(),
                        AmtId = item.AmtID,
                        ClientId = item.FtmID,
                        Nature = RelationshipNature.Biological,
                        Role = (Role)item.Type,
                        Source = item.PersonID.ToString(),
                        Target = item.OtherID.ToString()
                    });
                }
            }

            return relations;
        }

        /// <summary>
        /// Creates a temporary index on person id for bulk relationship lookups. The two methods
        /// below remove or drop it again.
        /// </summary>
        public void ImprovePerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncRelationshipProvider.CreateTemporaryIndexForPersonId();
        }

        public void DisablePerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncRelationshipProvider.DeleteTemporaryIndexForPersonId();
        }

        public void DropPerformanceOfGetRelationships()
        {
            if (!IsSyncDataBaseExists())
            {
                return;
            }
            this.dataProvider.SyncRelationshipProvider.DropTemporaryIndexForPersonId();
        }

        public List<ArtifactReference> GetArtifactReferences(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<ArtifactReference>();
            }

            List<FTM.Data.DF.Sync.DataObjects.ArtifactReference> dbList = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtId(amtId);
            return BuildArtifactReferences(dbList);
        }

        public List<ArtifactReference> GetArtifactReferences(string amtId, long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<ArtifactReference>();
            }

            List<FTM.Data.DF.Sync.DataObjects.ArtifactReference> dbList = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtIdAndPersonId(amtId, personId);
            return BuildArtifactReferences(dbList);
        }

        public int GetArtifactReferencesCount(string amtId)
        {
            if (!IsSyncDataBaseExists())
            {
                return 0;
            }
            var dbList = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByAmtId(amtId);
            // Counts by loading the full reference list.
            return dbList.Count;
        }

        public List<ArtifactReference> GetMediaReferences(long personId)
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<ArtifactReference>();
            }

            List<FTM.Data.DF.Sync.DataObjects.ArtifactReference> dbList = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByPersonId(personId);
            return BuildArtifactReferences(dbList);
        }

        public List<ArtifactReference> GetMediaReferences(string ftmClientId, long ownerId, int ownerType)
        {
            if (!IsSyncDataBaseExists())
            {
                return new List<ArtifactReference>();
            }

            List<FTM.Data.DF.Sync.DataObjects.ArtifactReference> dbList = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferencesByFtmIdAndOwnerIdOfType(ftmClientId, ownerId, ownerType);
            return BuildArtifactReferences(dbList);
        }

        public bool ExistsMediaReferenceMapping(string amtId, string ftmClientId, long ownerId, int ownerType)
        {
            if (!IsSyncDataBaseExists())
            {
                return false;
            }
            return this.dataProvider.SyncArtifactReferenceProvider.Exists(amtId, ftmClientId, ownerId, ownerType);
        }
        #endregion FTM Sync
    }
}
