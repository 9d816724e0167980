/*
 * Sends a local genealogy project to a remote tree service in one ordered pass, then brings the
 * resulting id mappings back into local storage. UploadProject runs PrepareData, PushChanges,
 * PrepareImport, ImportMappings and UploadComplete in that order, and each of them moves
 * uploadState forward; any exception aborts the sync through syncManager. PushChanges does most of
 * the work. It uploads media files and creates placeholder people in parallel, then deletes, adds
 * and modifies media, repositories, sources, citations and people in packages. Each stage feeds
 * the id maps it gets back into the next, so syncState, projectData and the shared
 * AP3TreesDataWriter carry state from stage to stage.
 */
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using FTM.Sync.Shared.API3;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3;
using BRATAVO = Sync.BRATAVO;
using GidHelper = Sync.BRATAVO.GidHelper;
using API3UpdateContainerRequest = Sync.BRATAVO.JSON.API3UpdateContainerRequest;
using API3AddPersonsRequest = Sync.BRATAVO.JSON.API3AddPersonsRequest;
using UpdateContainerResponse = Sync.BRATAVO.Model.UpdateContainerResponse;
using AddPersonsResponse = Sync.BRATAVO.Model.AddPersonsResponse;

namespace FTM.Sync.Manager
{
    internal class ProjectUpload : ProjectBase
    {
        /// <summary>
        /// Stage marker for the upload run. PrepareData, PushChanges, ImportMappings and
        /// UploadComplete assign it as they progress.
        /// </summary>
        protected enum UploadState
        {
            None,
            Transform,
            Upload,
            Finalize,
            Process,
            Download,
            Import,
            Complete
        }

        protected UploadState uploadState;
        protected SchemaType schemaType;
        protected Project projectData;
        protected string extraDataZipFilePath;
        /// <summary>
        /// Stays null unless DoUpload receives a SyncImportOptions instance. It is passed into both
        /// tree update requests that PushChanges sends.
        /// </summary>
        protected SyncImportOptions importOptions;
        /// <summary>
        /// Maps a media id to its local file path. A null or empty dictionary skips the file upload
        /// step and leaves mediaToUpload null in PushChanges; it also supplies the path stored with
        /// each media error.
        /// </summary>
        protected Dictionary<int, string> _mediasLocalPathes;
        /// <summary>
        /// Handed to the media file uploader together with MAX_TASK_COUNT.
        /// </summary>
        const int MAX_FAIL_COUNT = 3;
        /// <summary>
        /// Upper bound on parallel workers. It applies to the media uploader and to the person
        /// create and update workers, whose count is people / 500 + 1 before this cap.
        /// </summary>
        private const int MAX_TASK_COUNT = 10;

        /// <summary>
        /// Identifies the run to AbortProcess when UploadProject fails. Derived types can override
        /// it; here it is the current sync id.
        /// </summary>
        protected virtual Guid MonitorId
        {
            get { return syncState.SyncId; }
        }

        /// <summary>
        /// Set to true only at the end of ImportMappings. UploadComplete marks the sync complete
        /// only when it is set.
        /// </summary>
        internal bool MappingsImported { get; set; }

        /// <summary>
        /// Holds one entry per failed media id: the upload exception and that media's local path.
        /// PushChanges clears it before each file upload, and the first error recorded for an id is
        /// the one kept.
        /// </summary>
        private readonly Dictionary<int, Tuple<Exception, string>> _mediaFilesErrors = new Dictionary<int, Tuple<Exception, string>>();
        public Dictionary<int, Tuple<Exception, string>> MediaFilesErrors => _mediaFilesErrors;

        /// <summary>
        /// Only stores the inputs, fixes the schema to API3, resets the stage and marks the task as
        /// a desktop upload; nothing is sent until DoUpload or UploadProject runs.
        /// </summary>
        internal ProjectUpload(Project project, string extraDataZipFile, Dictionary<int, string> mediasLocalPathes)
        {
            projectData = project;
            extraDataZipFilePath = extraDataZipFile;
            _mediasLocalPathes = mediasLocalPathes;
            schemaType = SchemaType.API3;
            uploadState = UploadState.None;
            syncState.TaskType = SyncType.DesktopUpload;
        }

        /// <summary>
        /// Any argument that is not a SyncImportOptions is ignored, and importOptions then keeps
        /// its current value. OnUploadComplete is reached after both success and failure, because
        /// UploadProject catches every exception.
        /// </summary>
        internal void DoUpload(object data)
        {
            if (data != null && data is SyncImportOptions)
            {
                importOptions = data as SyncImportOptions;
            }

            UploadProject();
            syncManager.OnUploadComplete(syncState);
        }

        /// <summary>
        /// A failure in any stage skips all later stages. The result is syncState as it stood when
        /// the run stopped.
        /// </summary>
        internal FtmSyncState UploadProject()
        {
            try
            {
                PrepareData();
                PushChanges();
                PrepareImport();
                ImportMappings();
                UploadComplete();
            }
            catch (Exception e)
            {
                // AbortSync and AbortProcess run in their own try block, so a failure while
                // aborting is swallowed as well and the method still returns normally.
                try
                {
                    syncManager.AbortSync();
                    AbortProcess(e, MonitorId);
                }
                catch { }
            }

            return syncState;
        }

        /// <summary>
        /// Derives the sync identity and tree name from the project and writes the project to a
        /// file before anything is sent.
        /// </summary>
        protected virtual void PrepareData()
        {
            uploadState = UploadState.Transform;

            // A TreeId of zero or less means no remote tree is known yet, so AmtId becomes null.
            // For example, a TreeId of 4711 gives the AmtId "4711".
            projectData.AmtId = syncState.TreeId > 0 ? syncState.TreeId.ToString() : null;

            syncState.ProjectFile = CreateFile(projectData.Id);

            // new Guid throws FormatException when the project Id is not in a GUID format;
            // UploadProject then aborts the run.
            syncState.FtmId = new Guid(projectData.Id);           

            // A tree name already present in syncState is kept. Only an empty or null name falls
            // back to the project name.
            if (string.IsNullOrEmpty(syncState.TreeName))
            {
                syncState.TreeName = projectData.Name;
            }

            syncManager.WriteProject(projectData, schemaType, syncState.ProjectFile);

            // Archives the written file in the sync log under a time-stamped name. A run at
            // 14:30:15 yields "143015_UploadPrepare".
            SyncLog.SaveToZip(syncState.ProjectFile, DateTime.Now.ToString("HHmmss") + "_UploadPrepare");
        }

        /// <summary>
        /// Each of these four handlers passes the values of a ProcessEventArgs to the matching
        /// syncManager notification: counted progress, a block bar with a total, or an
        /// indeterminate bar.
        /// </summary>
        private void ProgressManagerOnShowProgressChanged(ProcessEventArgs e)
        {
            syncManager.OnNotifyProcessChanged(e.ProcessText, e.ProcessedCount, e.TotalCount);
        }

        private void ProgressManagerOnResetProgress(ProcessEventArgs e)
        {
            syncManager.OnCurrentProgressIsBlock(e.ProcessText, e.TotalCount);
        }

        private void ProgressManagerOnSetIndeterminateProgress(ProcessEventArgs e)
        {
            syncManager.OnCurrentProgressIsMargee(e.ProcessText);
        }

        /// <summary>
        /// Passes the same text and counts as the show-progress handler, with no thresholding of
        /// its own.
        /// </summary>
        private void ProgressManagerOnProgressChangedWithoutThreshold(ProcessEventArgs e)
        {
            syncManager.OnNotifyProcessChanged(e.ProcessText, e.ProcessedCount, e.TotalCount);
        }

        /// <summary>
        /// Returns the singular word for totals of 0 or 1 and the plural word otherwise, so a total
        /// of 0 reads as singular.
        /// </summary>
        string GetIndividualString(int total)
        {
            if (total <= 1)
            {
                return GlobalStrings.PersonStringSmall;
            }

            return GlobalStrings.PeopleStringSmall;
        }

        /// <summary>
        /// Performs every remote write for the upload in a fixed order: tree settings, media files,
        /// placeholder people, media records, repositories, sources, citations, person deletes and
        /// updates, root person and a final tree update. The order matters because later stages use
        /// ids returned by earlier ones. Sources receive repository ids and citations receive
        /// source ids, for example.
        /// </summary>
        protected virtual void PushChanges()
        {
            syncManager.OnUploadFileStarted(syncState);

            // Set by MakeEmptyPersonItemsFenberaTree when a batch create failed and had to be
            // retried one person at a time. It triggers a second placeholder cleanup near the end
            // of this method.
            bool needClean = false;

            uploadState = UploadState.Upload;
            
            // One writer builds every request below. It keeps state between stages, such as the
            // tree id, MapGid, MediaIDAmt and the citation maps, and for a given list it returns
            // successive packages until it returns null.
            var writer = new AP3TreesDataWriter(SchemaType.Json);
            var syncCurrentState = syncManager.GetCurrentState();
            writer.Project = projectData;
            writer.SetTreeID(syncCurrentState.TreeId);

            // The writer fills these dictionaries through ref parameters, and later stages then
            // read them. successAbbreviations ends up holding repository ids, successArtifacts
            // source ids, and the citation maps go to the writer for facts.
            Dictionary<string, string> successAbbreviations = new Dictionary<string, string>();
            Dictionary<string, string> successArtifacts = new Dictionary<string, string>();
            Dictionary<string, string> successCitationIds = new Dictionary<string, string>();
            Dictionary<string, List<Tuple<string, string, int>>> successCitations = new Dictionary<string, List<Tuple<string, string, int>>>();
            Dictionary<string, List<string>> successCitationfToDelete = new Dictionary<string, List<string>>();
            Dictionary<string, string> images = new Dictionary<string, string>();

            // The first tree update is sent with true as its last argument. A null response or any
            // reported error throws here, before any entity data is written.
            var updateTreeOffRequest = writer.GetUpdateTreeOffRequest(projectData, importOptions, true);
            var updateContainerResponse = new UpdateContainerProvider(updateTreeOffRequest).SendRequest();
            // When the response has a top-level Errors list, its Any() decides. Only when that
            // list is null does the nested UpdateTreesResponse error list decide, and a missing
            // nested list counts as no error.
            if (updateContainerResponse == null || (updateContainerResponse.Errors?.Any() ?? updateContainerResponse.UpdateTreesResponse?.Errors?.Any() == true))
            {
                // The same random id prefixes the request log line and the response log line, so
                // the two can be matched in the log; every error branch below follows this
                // pattern.
                var guid = Guid.NewGuid();
                SyncLog.AddLogEntry(guid + " Error updating tree service request: " + updateTreeOffRequest.ToJson());

                SyncLog.AddLogEntry(guid + " Error updating tree service response: " +
                                     (updateContainerResponse?.UpdateTreesResponse?.ToJson() ?? updateContainerResponse?.ToJson() ?? string.Empty));
                throw new API3ResponseException(updateContainerResponse);
            }

            // Largest number of entities placed in one delete package in the loops below; for
            // example, 120 deletions become packages of 50, 50 and 20. itemInRequest counts the
            // items in the package being filled.
            int iItemsInRequests = 50;
            int itemInRequest = 0;

            // Files are uploaded only when local paths were supplied. A failed file becomes a
            // MediaFilesErrors entry and does not stop the upload.
            if (_mediasLocalPathes?.Count > 0)
            {
                _mediaFilesErrors.Clear();

                Dictionary<string, string> successMediaIDs = new Dictionary<string, string>();
                List<Tuple<int, Exception>> failedMediaIDs = new List<Tuple<int, Exception>>();
                ProcessUploadMediaToFenbera(ref projectData, _mediasLocalPathes, failedMediaIDs, successMediaIDs);

                if (failedMediaIDs.Count > 0)
                {
                    foreach (Tuple<int, Exception> mediaID in failedMediaIDs)
                    {
                        // Ids that are missing from the local path map are skipped, and a repeated
                        // id keeps its first error.
                        if (_mediasLocalPathes.ContainsKey(mediaID.Item1) && !_mediaFilesErrors.ContainsKey(mediaID.Item1))
                        {
                            _mediaFilesErrors.Add(mediaID.Item1, new Tuple<Exception, string>(mediaID.Item2, _mediasLocalPathes[mediaID.Item1]));
                        }
                    }
                }
            }

            syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);
            // Deletes remote people who carry the placeholder given name and have no local
            // mapping, before any new placeholders are created.
            DeleteFailedEmptyPersons(syncCurrentState.TreeId, iItemsInRequests);
            writer.ClearIndex();
            // People still to be created are inserts without a remote id. Their count sizes the
            // progress bar.
            var peopleToUpload = projectData.People.Where(x => x.Operation == OperationType.Insert && string.IsNullOrEmpty(x.AmtId)).ToList();

            syncManager.OnCurrentProgressIsBlock(GlobalStrings.UploadingDataToFenbera, peopleToUpload.Count);
            // Creates one placeholder per new person in parallel and returns a person gid map and
            // an attribute id map. needClean reports whether any batch had to be retried.
            var mapGidPeopleTuple = MakeEmptyPersonItemsFenberaTree(peopleToUpload, writer, ref needClean);

            // Both keys and values are reduced to plain identifiers, so that they can be looked up
            // by local person Id in the loop below.
            Dictionary<string, string> mapGidPeople = mapGidPeopleTuple.Item1.ToDictionary(a => GidHelper.GetIdentifier(new BRATAVO.Model.Gid(a.Key)), a => GidHelper.GetIdentifier(a.Value));
            Dictionary<string, string> mapFacts = new Dictionary<string, string>();
            Dictionary<string, string> mapFacts2 = new Dictionary<string, string>();

            // Each created person switches from Insert to Update and takes its new remote id, so
            // the later person update stage sends its full data.
            foreach (var person in peopleToUpload)
            {
                if (string.IsNullOrEmpty(person.AmtId) && mapGidPeople.ContainsKey(person.Id))
                {
                    person.AmtId = mapGidPeople[person.Id];
                    person.Operation = OperationType.Update;
                    
                    // The placeholder attribute gid for this person is rebuilt from the person Id,
                    // the literal "1" and the tree id, and is then looked up in the attribute map.
                    string emptyAttributeGid = GidHelper.GenerateGID(person.Id, "1", syncCurrentState.TreeId.ToString()).V;
                    if (mapGidPeopleTuple.Item2.ContainsKey(emptyAttributeGid))
                    {
                        // A preferred birth fact takes over the remote id of the placeholder
                        // attribute and becomes an update. Without such a fact the attribute id
                        // goes into mapFacts2, which the writer receives as
                        // MapAtrributEmptyToClean.
                        var f = person.Facts
                            .FirstOrDefault(x => x.Token == FactTokenName.Birth && x.Preferred);
                        if (f != null)
                        {
                            f.AmtId = mapGidPeopleTuple.Item2[emptyAttributeGid];
                            mapFacts[f.Id] = mapGidPeopleTuple.Item2[emptyAttributeGid];
                            f.Operation = OperationType.Update;
                        }
                        else
                        {
                            mapFacts2[emptyAttributeGid] = mapGidPeopleTuple.Item2[emptyAttributeGid];
                        }
                    }
                }
            }

            // Both timestamps passed here are the current UTC time. Only persons matched above,
            // and birth facts that took a placeholder attribute id, are in these maps.
            syncManager.ImportPersonAndFactMapping(mapGidPeople, mapFacts, DateTime.UtcNow, DateTime.UtcNow);
            // The writer keeps the raw gid map and the attribute ids without a matching birth
            // fact, for the requests it builds later.
            writer.MapGid = mapGidPeopleTuple.Item1;
            writer.MapAtrributEmptyToClean = mapFacts2;

            //upload other
            syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);

            //upload media, if any
            List<Artifact> mediaToUpload = null;

            // Artifacts are split by operation. Deletes and updates are always processed;
            // attaching new media happens only when local media paths exist.
            List<Artifact> mediaToDelete = projectData.Artifacts.Where(x => x.Operation == OperationType.Delete).ToList();
            List<Artifact> mediaToModify = projectData.Artifacts.Where(x => x.Operation == OperationType.Update).ToList();

            // check if media is uploaded
            if (_mediasLocalPathes?.Count > 0)
            {
                // Only inserted artifacts whose AmtId is non-empty and differs from the text of
                // Guid.Empty are attached to the tree.
                mediaToUpload = projectData.Artifacts.Where(x => x.Operation == OperationType.Insert && 
                          !string.IsNullOrEmpty(x.AmtId) &&
                          !x.AmtId.Equals(Guid.Empty.ToString())).ToList();
            }

            // prepare empty media container
            List<API3UpdateContainerRequest> mediaPackages = new List<API3UpdateContainerRequest>();
            API3UpdateContainerRequest mediaPackage = new API3UpdateContainerRequest
            {
                Container = new BRATAVO.Model.Container
                {
                    Media = new List<BRATAVO.Model.Media>()
                }
            };

            // Counts uploads, deletes and updates together and drives one progress bar for all
            // three media passes. imd accumulates over those passes.
            int itemsMediaToDelete = ((mediaToUpload?.Count ?? 0) + mediaToDelete.Count + mediaToModify.Count);
            int imd = 0;
            syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncMediaFormatter, imd, itemsMediaToDelete), itemsMediaToDelete);

            // Deletions refer to the media by its remote id within the current tree. A package is
            // queued each time the counter reaches 50, and a fresh package replaces it.
            foreach (Artifact media in mediaToDelete)
            {
                BRATAVO.Model.Media mediaItem = new BRATAVO.Model.Media
                {
                    Us = BRATAVO.Model.EntityBase.UsEnum.Delete,
                    Tgid = GidHelper.GenerateTreeGID(syncCurrentState.TreeId),
                    Mid = media.AmtId
                };

                mediaPackage.Container.Media.Add(mediaItem);

                itemInRequest++;
                if (itemInRequest == iItemsInRequests)
                {
                    mediaPackages.Add(mediaPackage);
                    itemInRequest = 0;
                    mediaPackage = new API3UpdateContainerRequest
                    {
                        Container = new BRATAVO.Model.Container
                        {
                            Media = new List<BRATAVO.Model.Media>()
                        }
                    };
                }
            }

            // The final, partly filled package is queued only if it holds items, so no empty
            // request is sent.
            if (mediaPackage.Container.Media.Count > 0)
            {
                mediaPackages.Add(mediaPackage);
            }

            // Progress advances by the size of each package before it is sent.
            foreach (API3UpdateContainerRequest request in mediaPackages)
            {
                UpdateContainerProvider provider = new UpdateContainerProvider(request);
                imd += request.Container.Media.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncMediaFormatter, imd, itemsMediaToDelete), imd);
                UpdateContainerResponse resultResponse = provider.SendRequest();
            }

            // mediaToUpload is non-null whenever local paths existed, even when the filter above
            // found nothing; the loop then simply gets no package.
            if (mediaToUpload != null)
            {
                writer.ClearIndex();
                var mediaUploadRequestPackage = writer.CreateOrModifyMediaRequest(mediaToUpload);
                bool errorAttachingMedia = false;
                // A package fails when sending throws, when no AddMediaResponse comes back, or
                // when its ErrorCode is nonzero. A failed package is retried item by item in
                // OnErrorAttachingMedia.
                while (mediaUploadRequestPackage != null)
                {
                    UpdateContainerProvider provider = new UpdateContainerProvider(mediaUploadRequestPackage);
                    imd += mediaUploadRequestPackage.Container.Media.Count;
                    syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncMediaFormatter, imd, itemsMediaToDelete), imd);

                    UpdateContainerResponse resultResponse = null;
                    try
                    {
                        resultResponse = provider.SendRequest();
                    }
                    catch (Exception)
                    {
                        if (!(resultResponse?.AddMediaResponse != null && resultResponse.AddMediaResponse.ErrorCode == 0))
                        {
                            var invokeId = Guid.NewGuid();
                            SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree request : " + mediaUploadRequestPackage?.ToJson());
                            SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree response : " + resultResponse?.ToJson());
                        }
                        // Clearing the response sends a thrown request down the failure path
                        // below.
                        resultResponse = null;
                    }

                    if (!(resultResponse?.AddMediaResponse != null && resultResponse.AddMediaResponse.ErrorCode == 0))
                    {
                        // Only an explicit nonzero error code is logged here. A missing response
                        // goes straight to the per-item retry.
                        if ((resultResponse?.AddMediaResponse?.ErrorCode ?? 0) != 0)
                        {
                            var invokeId = Guid.NewGuid();
                            SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree request : " + mediaUploadRequestPackage?.ToJson());
                            SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree response : " + resultResponse?.ToJson());
                        }

                        // A true result means that even the forced delete of a failed item did not
                        // succeed. The loop stops, and the exception below aborts the upload.
                        errorAttachingMedia = OnErrorAttachingMedia(mediaUploadRequestPackage);
                        if (errorAttachingMedia)
                        {
                            break;
                        }
                    }

                    mediaUploadRequestPackage = writer.CreateOrModifyMediaRequest(mediaToUpload);
                }

                if (errorAttachingMedia)
                {
                    throw new Exception("Media attach to Tree Error");
                }

                SyncLog.AddLogEntry("Start importing Artifact mapping data");

                // The artifact mapping is stored only after every package has been attached or
                // cleaned up.
                syncManager.ImportArtifactMapping(mediaToUpload, DateTime.UtcNow, DateTime.UtcNow);

                SyncLog.AddLogEntry($"Finish importing Artifact mapping data total items: {mediaToUpload.Count}");
            }

            // Updated artifacts go out in packages built by the writer. Failures are logged and do
            // not stop the upload.
            writer.ClearIndex();
            //Media that need Edit
            var mediaUpdateRequestPackage = writer.CreateOrModifyMediaRequest(mediaToModify);
            while (mediaUpdateRequestPackage != null)
            {
                UpdateContainerProvider provider = new UpdateContainerProvider(mediaUpdateRequestPackage);
                imd += mediaUpdateRequestPackage.Container.Media.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncMediaFormatter, imd, itemsMediaToDelete), imd);
                var response = provider.SendRequest();
                if (response == null || response.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error updating Media request : " + mediaUpdateRequestPackage?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error updating Media response : " + response?.ToJson());
                }

                mediaUpdateRequestPackage = writer.CreateOrModifyMediaRequest(mediaToModify);
            }

            // Maps ClientId to remote id for every artifact with a non-blank ClientId; when
            // ClientIds repeat, the first artifact wins. The writer uses this as MediaIDAmt in
            // later requests.
            foreach (Artifact a in projectData.Artifacts)
            {
                if (!string.IsNullOrWhiteSpace(a.ClientId) && !images.ContainsKey(a.ClientId))
                {
                    images.Add(a.ClientId, a.AmtId);
                }
            }
            
            writer.MediaIDAmt = images;

            syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);

            //Repositories
            var repsToDelete = projectData.Repositories.Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId)).ToList();
            // The delete list also takes private repositories that still have a remote id, and the
            // modify list leaves private ones out. Making a repository private therefore removes
            // it remotely, while inserts are taken with no privacy filter.
            var repsToAdd = projectData.Repositories.Where(x => x.Operation == OperationType.Insert).ToList();
            var repsToModify = projectData.Repositories.Where(x => x.Operation == OperationType.Update && !x.IsPrivate).ToList();

            int ir = 0;
            // One progress total covers deletes, adds and modifies, and ir accumulates over all
            // three passes.
            int effectiveRepCount = (repsToDelete.Count) + repsToAdd.Count + repsToModify.Count;
            syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncRepositoriesFormatter, ir, effectiveRepCount), effectiveRepCount);

            List<API3UpdateContainerRequest> repPackages = new List<API3UpdateContainerRequest>();
            API3UpdateContainerRequest repPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Repositories = new List<BRATAVO.Model.CitationRepository>() } };
            // Each deletion builds the repository gid from its remote id, a fixed type code and
            // the tree id.
            foreach (Repository rep in repsToDelete)
            {
                BRATAVO.Model.CitationRepository repItem = new BRATAVO.Model.CitationRepository
                {
                   Us = BRATAVO.Model.EntityBase.UsEnum.Delete,
                   Gid = GidHelper.GenerateGID(rep.AmtId, "9002", syncCurrentState.TreeId.ToString())
                };

                repPackage.Container.Repositories.Add(repItem);

                itemInRequest++;
                if (itemInRequest == iItemsInRequests)
                {
                    repPackages.Add(repPackage);
                    itemInRequest = 0;
                    repPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Repositories = new List<BRATAVO.Model.CitationRepository>() } };
                }
            }

            if (repPackage.Container.Repositories.Count > 0)
            {
                repPackages.Add(repPackage);
            }

            // Deletion failures are logged and the upload continues.
            foreach (var request in repPackages)
            {
                var provider = new UpdateContainerProvider(request);
                ir += request.Container.Repositories.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, ir, effectiveRepCount), ir);
                var response = provider.SendRequest();
                if (response == null || response.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error deleting Repo request : " + request?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error deleting Repo response : " + response?.ToJson());
                }
            }

            //Adding Repositories
            writer.ClearIndex();
            // Collects the GidMap of every add response. The writer then applies the whole map to
            // the project and fills successAbbreviations.
            var gidMap = new Dictionary<string, BRATAVO.Model.Gid>();
            var req = writer.CreateRepositories(repsToAdd);
            while (req != null)
            {
                var providerAddReps = new UpdateContainerProvider(req);
                ir += req.Container.Repositories.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, ir, effectiveRepCount), ir);
                var responseAddReps = providerAddReps.SendRequest();
                var repsAddResponse = responseAddReps?.AddCitationRepositoriesResponse;
                // Errors can appear at the top level or inside AddCitationRepositoriesResponse,
                // and either one is logged. A GidMap in the same response is still collected.
                if (responseAddReps?.Errors?.Any() == true || repsAddResponse?.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error adding Repo request : " + req?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error adding Repo response : " + responseAddReps?.ToJson());
                }
                if (repsAddResponse?.GidMap != null)
                {
                    foreach (KeyValuePair<string, BRATAVO.Model.Gid> kvp in repsAddResponse.GidMap)
                    {
                        gidMap.Add(kvp.Key, kvp.Value);
                    }
                }
                req = writer.CreateRepositories(repsToAdd);
            }

            // projectData and successAbbreviations are passed by ref, so the writer may replace
            // them as well as change them.
            writer.UpdateProjectRepositories(gidMap, ref projectData, ref successAbbreviations);

            SyncLog.AddLogEntry("Start importing Repository mapping data");

            syncManager.ImportRepositoryMapping(successAbbreviations, DateTime.UtcNow, DateTime.UtcNow);

            SyncLog.AddLogEntry($"Finish importing Repository mapping data total items: {successAbbreviations.Count}");

            writer.ClearIndex();
            //Modify Repos
            req = writer.ModifyRepositories(repsToModify);
            while (req != null)
            {
                var providerModifyReps = new UpdateContainerProvider(req);
                ir += req.Container.Repositories.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, ir, effectiveRepCount), ir);
                var responseModifyReps = providerModifyReps.SendRequest();
                if (responseModifyReps == null || responseModifyReps.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error updating Repo request : " + req?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error updating Repo response : " + responseModifyReps?.ToJson());
                }
                req = writer.ModifyRepositories(repsToModify);
            }

            // Adds every repository that the add step did not map, with its current AmtId, so the
            // source requests get an entry for each repository. Existing entries are left as they
            // are.
            foreach (Repository r in projectData.Repositories)
            {
                if (!successAbbreviations.ContainsKey(r.Id))
                {
                    successAbbreviations.Add(r.Id, r.AmtId);
                }
            }

            //save sources mapping
            syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);

            // Sources follow the same rules as repositories. Private or deleted sources that have
            // a remote id are deleted, and private ones are not modified.
            var sourcesToDelete = projectData.Sources.Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId)).ToList();
            var sourcesToAdd = projectData.Sources.Where(x => x.Operation == OperationType.Insert).ToList();
            var sourcesToModify = projectData.Sources.Where(x => x.Operation == OperationType.Update && !x.IsPrivate).ToList();

            int isrc = 0;
            // One progress total for source deletes, adds and modifies, accumulated in isrc.
            int effectiveSrcCount = sourcesToDelete.Count + sourcesToAdd.Count + sourcesToModify.Count;
            syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncSourcesFormatter, isrc, effectiveSrcCount), effectiveSrcCount);

            // The package counter restarts before the source deletions.
            itemInRequest = 0;
            List<API3UpdateContainerRequest> srcPackages = new List<API3UpdateContainerRequest>();
            API3UpdateContainerRequest srcPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Sources = new List<BRATAVO.Model.CitationSource>() } };
            foreach (Source rep in sourcesToDelete)
            {
                BRATAVO.Model.CitationSource srcItem = new BRATAVO.Model.CitationSource
                {
                    Gid = GidHelper.GenerateGID(rep.AmtId, "9001", syncCurrentState.TreeId.ToString()),
                    Us = BRATAVO.Model.EntityBase.UsEnum.Delete
                };

                srcPackage.Container.Sources.Add(srcItem);

                itemInRequest++;
                if (itemInRequest == iItemsInRequests)
                {
                    srcPackages.Add(srcPackage);
                    itemInRequest = 0;
                    srcPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Sources = new List<BRATAVO.Model.CitationSource>() } };
                }
            }

            if (srcPackage.Container.Sources.Count > 0)
            {
                srcPackages.Add(srcPackage);
            }

            foreach (var request in srcPackages)
            {
                var provider = new UpdateContainerProvider(request);
                isrc += request.Container.Sources.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, isrc, effectiveSrcCount), isrc);
                var response = provider.SendRequest();
                if (response == null || response.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error delete Source request : " + request?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error delete Source response : " + response?.ToJson());
                }
            }

            //Adding Sources
            var gidMapSrc = new Dictionary<string, BRATAVO.Model.Gid>();
            writer.ClearIndex();
            // Source requests receive successAbbreviations, so the writer can resolve repository
            // ids to their remote ids.
            var reqSrc = writer.CreateSources(sourcesToAdd, successAbbreviations);
            while (reqSrc != null)
            {
                var providerAddSrc = new UpdateContainerProvider(reqSrc);
                isrc += reqSrc.Container.Sources.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, isrc, effectiveSrcCount), isrc);
                var responseAddSrc = providerAddSrc.SendRequest();
                var srcAddResponse = responseAddSrc?.AddCitationSourcesResponse;
                if (responseAddSrc?.Errors?.Any() == true || srcAddResponse?.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error add Source request : " + reqSrc?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error add Source response : " + responseAddSrc?.ToJson());
                }
                if (srcAddResponse?.GidMap != null)
                {
                    foreach (KeyValuePair<string, BRATAVO.Model.Gid> kvp in srcAddResponse.GidMap)
                    {
                        gidMapSrc.Add(kvp.Key, kvp.Value);
                    }
                }
                reqSrc = writer.CreateSources(sourcesToAdd, successAbbreviations);
            }
            // Here successArtifacts receives source id to remote id entries. The citation requests
            // below are built from them.
            writer.UpdateProjectSources(gidMapSrc, ref projectData, ref successArtifacts);

            SyncLog.AddLogEntry("Start importing Source mapping data");

            syncManager.ImportSourceMapping(successArtifacts, DateTime.UtcNow, DateTime.UtcNow);

            SyncLog.AddLogEntry($"Finish importing Source mapping data total items: {successArtifacts.Count}"); 
            
            writer.ClearIndex();
            //Edit Sources
            reqSrc = writer.ModifySources(sourcesToModify, successAbbreviations);
            while (reqSrc != null)
            {
                var providerModifySrc = new UpdateContainerProvider(reqSrc);
                isrc += reqSrc.Container.Sources.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, isrc, effectiveSrcCount), isrc);
                var responseModifySrc = providerModifySrc.SendRequest();
                if (responseModifySrc == null || responseModifySrc.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error update Source request : " + reqSrc?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error update Source response : " + responseModifySrc?.ToJson());
                }
                reqSrc = writer.ModifySources(sourcesToModify, successAbbreviations);
            }
            // Every source not mapped by the add step is added with its current AmtId, and
            // existing entries are kept.
            foreach (Source s in projectData.Sources)
            {
                if (!successArtifacts.ContainsKey(s.Id))
                {
                    successArtifacts.Add(s.Id, s.AmtId);
                }
            }

            //save citations mapping
            var citationsToDelete = new List<Citation>();
            int citationsToModifyCount = 0;
            int citationsToAddCount = 0;
            // Counts work for the progress bar only. Deletes are collected as objects, while adds
            // and modifies are tallied as numbers.
            foreach (var person in projectData.People.Where(x => x.Citations != null && x.Citations.Count > 0).ToList())
            {
                var personCitationsToDelete = person.Citations
                    .Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId))
                    .ToList();
                if (!string.IsNullOrEmpty(person.AmtId))
                {
                    // If any artifact of the person has a citation reference whose operation is
                    // neither Nothing nor Duplicate, every citation of that person counts as
                    // modified; otherwise only Update citations count. For example, 4 citations
                    // with 1 Update and one changed reference count as 4. Persons without a remote
                    // id add nothing to the modify count.
                    var hasChangesInArtifactReferences = person.Artifacts
                        .Count(a => a.CitationReferences.FirstOrDefault(cr => cr.Operation != OperationType.Nothing && cr.Operation != OperationType.Duplicate) != null) > 0;
                    citationsToModifyCount += person.Citations.Count(x => x.Operation == OperationType.Update || hasChangesInArtifactReferences);
                }
                citationsToAddCount += person.Citations.Count(c => c.Operation == OperationType.Insert);

                if (personCitationsToDelete != null && personCitationsToDelete.Count > 0)
                {
                    citationsToDelete.AddRange(personCitationsToDelete);
                }
            }

            // Sum of deletes, adds and modifies, accumulated in ict across the delete, add and
            // modify passes.
            int effectiveCitCount = citationsToDelete.Count + citationsToAddCount + citationsToModifyCount;
            int ict = 0;
            syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncCitationsFormatter, ict, effectiveCitCount), effectiveCitCount);

            itemInRequest = 0;
            List<API3UpdateContainerRequest> citPackages = new List<API3UpdateContainerRequest>();
            API3UpdateContainerRequest citPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Citations = new List<BRATAVO.Model.Citation>() } };
            // Citation deletions use the citation's remote id, a fixed type code and the tree id,
            // 50 per package.
            foreach (Citation rep in citationsToDelete)
            {
                BRATAVO.Model.Citation citItem = new BRATAVO.Model.Citation
                {
                    Gid = GidHelper.GenerateGID(rep.AmtId, "9000", syncCurrentState.TreeId.ToString()),
                    Us = BRATAVO.Model.EntityBase.UsEnum.Delete
                };

                citPackage.Container.Citations.Add(citItem);

                itemInRequest++;
                if (itemInRequest == iItemsInRequests)
                {
                    citPackages.Add(citPackage);
                    itemInRequest = 0;
                    citPackage = new API3UpdateContainerRequest { Container = new BRATAVO.Model.Container { Citations = new List<BRATAVO.Model.Citation>() } };
                }
            }

            if (citPackage.Container.Citations.Count > 0)
            {
                citPackages.Add(citPackage);
            }

            foreach (var request in citPackages)
            {
                var provider = new UpdateContainerProvider(request);
                ict += request.Container.Citations.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, ict, effectiveCitCount), ict);
                var response = provider.SendRequest();
                if (response == null || response.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error delete Citation request : " + request?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error delete Citation response : " + response?.ToJson());
                }
            }

            writer.ClearIndex();
            var gidMapCit = new Dictionary<string, BRATAVO.Model.Gid>();

            //Modifying Persons with Citations

            var idListMapCit = new Dictionary<string, string>();
            var idMapCit = new Dictionary<string, string>();
            // Each queue entry pairs a citation add request with a follow-up request. The
            // follow-up refers to the new citations by their request gids until the add response
            // maps them to returned gids.
            var citToPersPackages = new Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>>();

            // the end result is a chain of requests that use the gidmap to
            // fill in the gids of the package
            API3UpdateContainerRequest preReq = null;
            // The writer sets preReq for the package it returns, and the loop resets it to null
            // before the next call, so a follow-up is never paired twice.
            API3UpdateContainerRequest reqCit = writer.CreatePersonCitations(projectData.People, successArtifacts, ref idMapCit, ref preReq, ref idListMapCit);
            while (reqCit != null)
            {
                citToPersPackages.Enqueue(new Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>(reqCit, preReq));
                preReq = null;
                reqCit = writer.CreatePersonCitations(projectData.People, successArtifacts, ref idMapCit, ref preReq, ref idListMapCit);
            }

            // For each pair, the add request is sent and its GidMap is merged into gidMapCit,
            // where the first key wins. The follow-up request is then rewritten with the returned
            // gids and sent. When no GidMap comes back, the follow-up is skipped.
            foreach (var reqPair in citToPersPackages.ToList())
            {
                var providerCitPersonsAdd = new UpdateContainerProvider(reqPair.Item1);
                ict += reqPair.Item1.Container.Citations.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, ict, effectiveCitCount), ict);
                var responseCitPersonsGids = providerCitPersonsAdd.SendRequest();
                if (responseCitPersonsGids == null || responseCitPersonsGids.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error add Citation 1request : " + reqPair?.Item1?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error add Citation 1response : " + responseCitPersonsGids?.ToJson());
                }

                var gidMapPairs = responseCitPersonsGids?.AddCitationsResponse;
                if (gidMapPairs?.GidMap != null)
                {
                    foreach (KeyValuePair<string, BRATAVO.Model.Gid> kvp in gidMapPairs.GidMap)
                    {
                        if (!gidMapCit.ContainsKey(kvp.Key))
                        {
                            gidMapCit.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // Citations whose gid appears in this response's map get the returned gid; the
                    // others keep theirs.
                    foreach (var citation in reqPair.Item2.Container.Citations)
                    {
                        if (gidMapPairs.GidMap.ContainsKey(citation.Gid.V))
                        {
                            citation.Gid = gidMapPairs.GidMap[citation.Gid.V];
                        }
                    }

                    var persProv2 = new UpdateContainerProvider(reqPair.Item2);
                    var resPersProv2 = persProv2.SendRequest();

                    if (resPersProv2 == null || resPersProv2.Errors?.Any() == true)
                    {
                        var invokeId = Guid.NewGuid();
                        SyncLog.AddLogEntry(invokeId + " Error add Citation 2request : " + reqPair?.Item2?.ToJson());
                        SyncLog.AddLogEntry(invokeId + " Error add Citation 2response : " + resPersProv2?.ToJson());
                    }
                }
            }

            // The writer turns the merged gid map and idMapCit into citation id maps and
            // fact-to-citation lists. It keeps the fact lists for the person updates it builds
            // later.
            writer.UpdateProjectCitations(gidMapCit, idMapCit, ref projectData, ref successCitationIds, ref successCitations, ref successCitationfToDelete);
            writer.FactToCitations = successCitations;
            writer.FactToCitationsDeleted = successCitationfToDelete;

            SyncLog.AddLogEntry("Start importing Citations mapping data");

            // The mapping is stored from idListMapCit and successCitationIds, and the same list
            // map is then passed to RemoveFromEmptyNames.
            syncManager.ImportCitationsMapping(idListMapCit, successCitationIds, DateTime.UtcNow, DateTime.UtcNow);

            writer.RemoveFromEmptyNames(idListMapCit);

            SyncLog.AddLogEntry($"Finish importing Citations mapping data total items: {successCitationIds.Count}");

            writer.ClearIndex();
            //Edit Persons with Citations
            reqCit = writer.ModifyPersonCitations(projectData.People, successArtifacts);
            while (reqCit != null)
            {
                var providerCitPersonsMod = new UpdateContainerProvider(reqCit);
                ict += reqCit.Container.Citations.Count;
                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, ict, effectiveCitCount), ict);
                var responseCitPersonsModGids = providerCitPersonsMod.SendRequest();
                if (responseCitPersonsModGids == null || responseCitPersonsModGids.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error update Citation request : " + reqCit?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error update Citation response : " + responseCitPersonsModGids?.ToJson());
                }

                reqCit = writer.ModifyPersonCitations(projectData.People, successArtifacts);
            }

            //save people mapping
            var peopleToDelete = projectData.People.Where(x => x.Operation == OperationType.Delete).ToList();
            // People are split into deletes and updates. The updates include the placeholders
            // switched from Insert earlier in this method.
            var peopleToModify = projectData.People.Where(x => x.Operation == OperationType.Update).ToList();

            int itemsCount = peopleToDelete.Count + peopleToModify.Count;
            // Progress counts the distinct person gids already sent for deletion, so a gid
            // repeated across packages is counted once.
            HashSet<BRATAVO.Model.Gid> peopleGids = new HashSet<BRATAVO.Model.Gid>();
            string peopleString = GetIndividualString(itemsCount);

            if (itemsCount > 0)
            {
                syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncPeopleFormatter, peopleGids.Count, itemsCount, peopleString), itemsCount);
            }

            // One provider serves every delete package, and its PersonsRequest is replaced before
            // each send; the sends are therefore sequential.
            var providerPerDel = new DeletePersonsServiceProvider();

            List<BRATAVO.JSON.API3DeletePersonsRequest> perPackages = new List<BRATAVO.JSON.API3DeletePersonsRequest>();
            itemInRequest = 0;
            BRATAVO.JSON.API3DeletePersonsRequest perPackage = new BRATAVO.JSON.API3DeletePersonsRequest();
            foreach (Person per in peopleToDelete)
            {
                // The person gid comes from the remote id, a fixed type code and the tree id, and
                // is wrapped as a member tree person gid.
                BRATAVO.Model.Gid perGid = GidHelper.GenerateGID(per.AmtId, "1030", syncCurrentState.TreeId.ToString());
                perPackage.PersonGids.Add(new BRATAVO.Model.MemberTreePersonGid(perGid.V));   

                itemInRequest++;
                if (itemInRequest == iItemsInRequests)
                {
                    perPackages.Add(perPackage);
                    itemInRequest = 0;
                    perPackage = new BRATAVO.JSON.API3DeletePersonsRequest();
                }
            }

            if (perPackage.PersonGids.Count > 0)
            {
                perPackages.Add(perPackage);
            }

            foreach (var request in perPackages)
            {
                var provider = providerPerDel;

                providerPerDel.PersonsRequest = request;

                peopleGids.UnionWith(request.PersonGids);

                syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncPeopleFormatter, peopleGids.Count, itemsCount, peopleString), peopleGids.Count);

                var response = provider.SendRequest();
                if (response == null || response.Errors?.Any() == true)
                {
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error delete Person request : " + request?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error delete Person response : " + response?.ToJson());
                }
            }

            // The writer index is cleared before the parallel person updates. Their merged
            // attribute id map is later given to UpdateProject.
            writer.ClearIndex();

            //update person items
            var mapemptygid = MakeUpdatePersonItemsFenberaTree(peopleToModify, writer);

            // The second cleanup runs only after a batch create had to be retried and the writer
            // holds a non-empty person map.
            if (needClean)
            {
                if(writer?.MapGid?.Count > 0)
                {
                    DeleteFailedEmptyPersons(syncCurrentState.TreeId, iItemsInRequests);
                }
            }

            // The root person is sent only when the project names one and the writer has a nonzero
            // tree id. The writer may still return no request.
            if (!string.IsNullOrWhiteSpace(projectData.RootPerson) && writer.TreeID != 0)
            {
                var rootPersonAmtId = syncManager.GetPersonAmtId(projectData.RootPerson);
                // The local root person id and its stored remote id are both passed, with 0 as the
                // second argument.
                var rootPersonRequest = writer.GetUpdateRootPersonRequst(projectData.RootPerson, 0, rootPersonAmtId);
                if (rootPersonRequest != null)
                {
                    var rootPersonResponse = new UpdateContainerProvider(rootPersonRequest).SendRequest();
                    if (rootPersonResponse == null || rootPersonResponse.Errors?.Any() == true)
                    {
                        var invokeId = Guid.NewGuid();
                        SyncLog.AddLogEntry(invokeId + " Error update RootPerson request* : " + rootPersonRequest?.ToJson());
                        SyncLog.AddLogEntry(invokeId + " Error update RootPerson response* : " + rootPersonResponse?.ToJson());
                    }
                }
            }

            // The project is updated from the attribute id map before the final tree update is
            // built from it.
            writer.UpdateProject(mapemptygid, ref projectData);

            var updateRequest = writer.GetUpdateTreeOffRequest(projectData, importOptions, false);

            var updateRequestResponse = new UpdateContainerProvider(updateRequest).SendRequest();
            // The same error test as the first tree update. A failure here throws after all entity
            // data has already been sent.
            if (updateRequestResponse == null || (updateRequestResponse.Errors?.Any() ?? updateRequestResponse.UpdateTreesResponse?.Errors?.Any() == true))
            {
                var invokeId = Guid.NewGuid();
                SyncLog.AddLogEntry(invokeId + " Error updating tree service request: " + updateRequest.ToJson());

                SyncLog.AddLogEntry(invokeId + " Error updating tree service response: " +
                                     (updateRequestResponse?.UpdateTreesResponse?.ToJson() ?? updateRequestResponse?.ToJson() ?? string.Empty));

                throw new API3ResponseException(updateRequestResponse);
            }

            // Completion is reported before ChangesUploaded ends the sync import and stores the
            // returned tree id and status, which UploadComplete later updates.
            syncManager.OnUploadFileCompleted(syncState);

            uploadState = UploadState.Process;
            ChangesUploaded();

            syncManager.OnMappingsFileDownloadStarting(syncState);
        }

        /// <summary>
        /// Retries a failed media package one item at a time. Each item that still fails is
        /// force-deleted. Returns true only when such a delete fails too, which stops the loop.
        /// </summary>
        private bool OnErrorAttachingMedia(API3UpdateContainerRequest updateMediaRequest)
        {
            var invokeId = Guid.NewGuid();
            SyncLog.AddLogEntry(invokeId + " Start attaching Media to Tree one by one.");
            var errorAttachingMedia = false;
            foreach (var mediaItem in updateMediaRequest.Container.Media)
            {
                // Each retry request holds a single media item from the failed package.
                var requestPerMedia = new API3UpdateContainerRequest()
                {
                    Container = new BRATAVO.Model.Container()
                    {
                        Media = new List<BRATAVO.Model.Media>
                        {
                            mediaItem
                        }
                    }
                };

                UpdateContainerProvider provider = new UpdateContainerProvider(requestPerMedia);
                UpdateContainerResponse resultResponse = null;
                try
                {
                    resultResponse = provider.SendRequest();
                }
                catch (Exception)
                {
                    resultResponse = null;
                }


                // An item counts as attached only when AddMediaResponse is present with ErrorCode
                // 0.
                if (resultResponse?.AddMediaResponse != null && resultResponse.AddMediaResponse.ErrorCode == 0)
                {
                    continue;
                }

                // The Media object taken from the original package is changed in place to
                // ForcedDelete and sent again on its own.
                mediaItem.Us = BRATAVO.Model.EntityBase.UsEnum.ForcedDelete;     

                API3UpdateContainerRequest mediaPackage = new API3UpdateContainerRequest
                {
                    Container = new BRATAVO.Model.Container
                    {
                        Media = new List<BRATAVO.Model.Media>
                        {
                            mediaItem
                        }
                    }
                };

                var deleteErrorMedia = new UpdateContainerProvider(mediaPackage).SendRequest();

                // The top-level ErrorCode decides here, not AddMediaResponse. A null or nonzero
                // result makes the caller abort the upload.
                if (deleteErrorMedia == null || deleteErrorMedia.ErrorCode != 0)
                {
                    SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree request : " + mediaPackage?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error attaching Media to Tree response : " + deleteErrorMedia?.ToJson());
                    errorAttachingMedia = true;
                    break;
                }
            }

            return errorAttachingMedia;
        }

        /// <summary>
        /// Creates placeholder people on the remote tree in windows of kItemsCount, with parallel
        /// workers pulling window starts from a shared queue. A window that fails as a batch is
        /// retried person by person. The result merges every person gid map and attribute id map,
        /// and needClean tells whether any retry happened.
        /// </summary>
        private Tuple<Dictionary<string, BRATAVO.Model.Gid>, Dictionary<string, string>> MakeEmptyPersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer, ref bool needClean)
        {
            var intervals = new Queue<int>();
            var intervalsBlocker = new object();
            int personsCount = people.Count;
            int kCount = AP3TreesDataWriter.kItemsCount;
            // Worker count grows by one per 500 people and is capped at MAX_TASK_COUNT. For
            // example, 1200 people give 3 workers and 6000 give 13, which the cap limits to 10.
            int taskCount = people.Count / 500 + 1;
            if (taskCount > MAX_TASK_COUNT)
            {
                taskCount = MAX_TASK_COUNT;
            }

            // Enqueues the start of each window. With 230 people and a kItemsCount of 100 the
            // queue holds 0, 100 and 200, and GetEndItem later supplies the end of each window.
            for (int start = 0; start < personsCount; start += kCount)
            {
                intervals.Enqueue(start);
            }

            // Fallback that sends each person of a window in a separate request, with the caller's
            // tree id. It keeps the first gid and the first attribute pair of each response, and
            // it returns null when no person was mapped.
            var addPersonOneByOne = new Func<List<Person>, long, int, int, AddPersonsResponse>((people_in, treeId_in, startItem_in, endItem_in) =>
            {
                AddPersonsResponse mapResult_in = new AddPersonsResponse();
                mapResult_in.GidMap = new Dictionary<string, BRATAVO.Model.Gid>();
                mapResult_in.AttributeIdMap = new Dictionary<string, string>();

                CreatePersonsServiceProvider addProvider = new CreatePersonsServiceProvider();

                for (int i = startItem_in; i < endItem_in; i++)
                {
                    API3AddPersonsRequest request = writer.CreatePersonsRequest(people_in, treeId_in, i, i + 1);
                    if (request == null)
                    {
                        break;
                    }

                    addProvider.PersonsRequest = request;
                    var resultResponse = addProvider.SendRequest();
                    // An error, or an empty GidMap, for a single person throws
                    // API3ResponseException. That ends this worker and makes the whole upload
                    // fail.
                    if (resultResponse?.Errors?.Any() == true || (resultResponse?.GidMap?.Count ?? 0) == 0)
                    {
                        var invokeId = Guid.NewGuid();
                        SyncLog.AddLogEntry(invokeId + " Error making empty person OneByOne items request: " + request.ToJson());
                        SyncLog.AddLogEntry(invokeId + " Error making empty person OneByOne items response: " + (resultResponse?.ToJson() ?? string.Empty));
                        throw new API3ResponseException(resultResponse);
                    }

                    //add Persons Gids
                    var person = resultResponse.GidMap.First();
                    // The first entry of a response is added only if its key is not already
                    // present.
                    if (!mapResult_in.GidMap.ContainsKey(person.Key))
                    {
                        mapResult_in.GidMap.Add(person.Key, person.Value);
                    }

                    //add Attributes Gids
                    var pair = resultResponse.AttributeIdMap.First();
                    if (!mapResult_in.AttributeIdMap.ContainsKey(pair.Key))
                    {
                        mapResult_in.AttributeIdMap.Add(pair.Key, pair.Value);
                    }
                }

                if (mapResult_in.GidMap.Count > 0)
                {
                    return mapResult_in;
                }

                return null;
            });

            var mapResultList = new List<Tuple<Dictionary<string, BRATAVO.Model.Gid>, Dictionary<string, string>>>();
            var mapResultListLocker = new object();
            bool isNeedClean = false;
            int createdPeople = 0;
            object lockCreatedPeople = new object();
            var peopleString = GetIndividualString(people.Count);
            // Each worker repeatedly takes a window start under intervalsBlocker. An empty queue
            // ends the worker, and so does a window for which the writer builds no request.
            Action action = new Action(() =>
            {
                int i = -1;
                var addProvider = new CreatePersonsServiceProvider();

                do
                {
                    lock (intervalsBlocker)
                    {
                        if (intervals.Count != 0)
                        {
                            i = intervals.Dequeue();
                        }
                        else
                        {
                            i = -1;
                        }
                    }

                    if (i == -1)
                    {
                        return;
                    }

                    int j = FTM.Shared.Utils.GetEndItem(i, kCount, people.Count);
                    // The batch request is built with 0 as its tree id argument. The one-by-one
                    // fallback below passes 0 as well.
                    var request = writer.CreatePersonsRequest(people, 0, i, j);
                    if (request == null)
                    {
                        break;
                    }

                    addProvider.PersonsRequest = request;

                    // The created count grows before the request is sent, under its own lock, so
                    // concurrent workers report a consistent running total.
                    lock (lockCreatedPeople)
                    {
                        createdPeople += request.Persons.Count;
                        syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.ProgressCreateNewPeopleOnFenberaFormatter, createdPeople, people.Count), createdPeople);
                    }

                    var resultResponse = addProvider.SendRequest();
                    if (resultResponse == null || resultResponse.Errors?.Any() == true)
                    {
                        // A failed batch sets the flag that triggers the second placeholder
                        // cleanup in PushChanges. The window is then retried person by person, and
                        // if that also fails the worker throws.
                        isNeedClean = true;

                        var invokeId = Guid.NewGuid();
                        SyncLog.AddLogEntry(invokeId + " Error making empty person items request: " + request.ToJson());
                        SyncLog.AddLogEntry(invokeId + " Error making empty person items response: " + (resultResponse?.ToJson() ?? string.Empty));

                        // fail safe code, retrieve empty person items one by one
                        resultResponse = addPersonOneByOne(people, 0, i, j);

                        if (resultResponse == null || resultResponse.Errors?.Any() == true)
                        {
                            SyncLog.AddLogEntry(invokeId + " Error making empty person One By One - aborting");
                            throw new API3ResponseException(resultResponse);
                        }
                    }

                    // Workers append to a shared list, so the append happens under
                    // mapResultListLocker.
                    lock (mapResultListLocker)
                    {
                        mapResultList.Add(new Tuple<Dictionary<string, BRATAVO.Model.Gid>, Dictionary<string, string>>(resultResponse.GidMap, resultResponse.AttributeIdMap));
                    }

                } while (i > -1);
            });

            // Blocks until every worker finishes. An exception in any worker surfaces from
            // Task.WaitAll as an AggregateException and aborts the upload.
            Task.WaitAll(FTM.Shared.Utils.RunParallelTasksWithAction(action, taskCount));

            var ret = new Dictionary<string, BRATAVO.Model.Gid>();
            var ret2 = new Dictionary<string, string>();
            // Merges the per-window maps. When windows share a key, the first window added to the
            // list wins.
            foreach (var res in mapResultList)
            {
                foreach (var kvp in res.Item1)
                {
                    if (!ret.ContainsKey(kvp.Key))
                    {
                        ret.Add(kvp.Key, kvp.Value);
                    }
                }

                foreach (var kvp in res.Item2)
                {
                    if (!ret2.ContainsKey(kvp.Key))
                    {
                        ret2.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            var mapTuple =
                new Tuple<Dictionary<string, BRATAVO.Model.Gid>, Dictionary<string, string>>(ret, ret2);

            needClean = isNeedClean;
            return mapTuple;
        }

        /// <summary>
        /// Sends full data for the given people in parallel, with window starts taken from a queue
        /// as in placeholder creation. Each window's update requests are sent in turn and their
        /// fact mappings are imported. Gender ids in the follow-up gender request are then
        /// rewritten and that request is sent. Returns the merged AttributeIdMap of all responses.
        /// </summary>
        Dictionary<string, string> MakeUpdatePersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer)
        {
            var mapResultList = new List<Dictionary<string, string>>();
            var mapResultListLocker = new object();
            var intervals = new Queue<int>();
            var intervalsBlocker = new object();
            int totalPeopleCount = people.Count;
            int taskCount = people.Count / 500 + 1;
            if (taskCount > MAX_TASK_COUNT)
            {
                taskCount = MAX_TASK_COUNT;
            }
            int kCount = AP3TreesDataWriter.kItemsCount;

            for (int start = 0; start < totalPeopleCount; start += kCount)
            {
                intervals.Enqueue(start);
            }

            var peopleGids = new HashSet<BRATAVO.Model.Gid>();
            var uploadingLocker = new object();
            var peopleString = GetIndividualString(totalPeopleCount);

            var action = new Action(() =>
                     {
                         int i = -1;
                         var provider = new UpdatePersonsServiceProvider();

                         do
                         {
                             lock (intervalsBlocker)
                             {
                                 if (intervals.Count != 0)
                                 {
                                     i = intervals.Dequeue();
                                     // Progress counts every person not still waiting in the
                                     // queue. With 250 people and a kItemsCount of 100, the first
                                     // dequeue leaves 2 starts and reports 250 - 200 = 50.
                                     int cnt = totalPeopleCount - intervals.Count * kCount;
                                     syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncPeopleFormatter, cnt, totalPeopleCount, peopleString), cnt);
                                 }
                                 else
                                 {
                                     i = -1;
                                 }
                             }

                             if (i == -1)
                             {
                                 break;
                             }

                             int j = FTM.Shared.Utils.GetEndItem(i, kCount, people.Count);

                             Dictionary<string, string> mapResultAttributes = new Dictionary<string, string>();
                             
                             API3UpdateContainerRequest modGenderPersonRequest = null;

                             // The writer returns the update requests for this window and, through
                             // ref, a gender request and the attribute map that the fact mapping
                             // import uses.
                             var requests = writer.UpdatePersonsRequestContainer(people, ref modGenderPersonRequest, ref mapResultAttributes, i, j);
                             if (requests != null)
                             {
                                 foreach(var request in requests)
                                 {
                                     UpdateContainerProvider updateProvider = new UpdateContainerProvider(request);
                                     // The gid set is shared by all workers, so the union happens
                                     // under uploadingLocker.
                                     lock (uploadingLocker)
                                     {
                                         if(request.Container.Persons != null)
                                         {
                                             peopleGids.UnionWith(request.Container.Persons.Select(p => p.Gid));
                                         }
                                     }
                                     var updateResponse = updateProvider.SendRequest();
                                     // A null response is logged and thrown. That ends the worker,
                                     // and through Task.WaitAll the whole upload.
                                     if (updateResponse == null)
                                     {
                                         var invokeId = Guid.NewGuid();
                                         SyncLog.AddLogEntry(invokeId + " Error updating person items request * :" + (request?.ToJson() ?? string.Empty));
                                         SyncLog.AddLogEntry(invokeId + " Error updating person items response* : Empty responsePersons");
                                         throw new API3ResponseException(updateResponse);
                                     }

                                     // Errors at the top level or in UpdatePersonsResponse also
                                     // abort, after both request and response are logged.
                                     if (updateResponse?.UpdatePersonsResponse?.Errors?.Any() == true || updateResponse?.Errors?.Any() == true)
                                     {
                                         var invokeId = Guid.NewGuid();
                                         SyncLog.AddLogEntry(invokeId + " Error updating person items request : " + request?.ToJson() ?? string.Empty);
                                         SyncLog.AddLogEntry(invokeId + " Error updating person items response: " + (updateResponse.ToJson() ?? string.Empty));
                                         throw new API3ResponseException(updateResponse);
                                     }

                                     var invokeId2 = Guid.NewGuid();
                                     SyncLog.AddLogEntry(invokeId2 + " : Start importing Person Facts mapping data");
                                     
                                     // The mapping is imported after each request, pairing the
                                     // writer's attribute map with the attribute ids this response
                                     // returned.
                                     syncManager.ImportPersonAndFactMapping(mapResultAttributes,
                                            updateResponse?.UpdatePersonsResponse?.AttributeIdMap,
                                            DateTime.UtcNow,
                                            DateTime.UtcNow);

                                     SyncLog.AddLogEntry($"{invokeId2} : Finish importing Person Facts mapping data total items: {mapResultAttributes?.Count ?? 0} / {updateResponse?.UpdatePersonsResponse?.AttributeIdMap?.Count ?? 0}");

                                     if (updateResponse.UpdatePersonsResponse != null &&
                                        updateResponse.UpdatePersonsResponse.AttributeIdMap != null)
                                     {
                                         lock (mapResultListLocker)
                                         {
                                             mapResultList.Add(updateResponse.UpdatePersonsResponse.AttributeIdMap);
                                         }

                                         // Gender entries whose id appears in the returned
                                         // attribute map take the remote id, so the gender request
                                         // sent after this window refers to the created
                                         // attributes.
                                         if(modGenderPersonRequest?.Container?.Persons != null)
                                         {
                                             foreach(var p in modGenderPersonRequest.Container.Persons)
                                             {
                                                 foreach(var g in p.Genders)
                                                 {
                                                     if (updateResponse.UpdatePersonsResponse.AttributeIdMap.ContainsKey(g.Id))
                                                     {
                                                         g.Id = updateResponse.UpdatePersonsResponse.AttributeIdMap[g.Id];
                                                     }
                                                 }
                                             }
                                         }
                                     }
                                 }
                             }

                             // The gender request goes out once, after all of the window's
                             // requests. Success continues with the next window, and failure
                             // throws.
                             if (modGenderPersonRequest?.Container?.Persons != null)
                             {
                                 var updateProviderGender = new UpdateContainerProvider(modGenderPersonRequest);
                                 var responseUpdateGender = updateProviderGender.SendRequest();
                                 if (responseUpdateGender != null && responseUpdateGender.UpdatePersonsResponse?.Errors?.Any() != true)
                                 {
                                     continue;
                                 }
                                 var invokeId = Guid.NewGuid();
                                 SyncLog.AddLogEntry(invokeId + " Error update gender media request : " + modGenderPersonRequest.ToJson());
                                 SyncLog.AddLogEntry(invokeId + " Error update gender media response: " + (responseUpdateGender?.ToJson() ?? string.Empty));
                                 throw new API3ResponseException(responseUpdateGender);
                             }

                         } while (i > -1);
                     });

            // ClearRtfControl runs after all workers finish, including when one of them threw.
            try
            {
                Task.WaitAll(FTM.Shared.Utils.RunParallelTasksWithAction(action, taskCount));
            }
            finally
            {
                FTM.Sync.Shared.SyncHelper.ClearRtfControl();
            }

            // Merges the collected attribute maps. When responses share a key, the first response
            // added wins.
            var ret = new Dictionary<string, string>();
            foreach (var res in mapResultList)
            {
                foreach (var kvp in res)
                {
                    if (!ret.ContainsKey(kvp.Key))
                    {
                        ret.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Pages through remote people whose given name matches the placeholder prefix. It collects
        /// those whose name equals the prefix exactly and that have no local mapping, then deletes
        /// them in packages of iItemsInRequests.
        /// </summary>
        private void DeleteFailedEmptyPersons(long treeID, int iItemsInRequests)
        {
            int page = 1;
            int totalplaceholders = 0;
            int rows = iItemsInRequests;

            var requestPeople = new BRATAVO.JSON.API3ListPersonsRequest();
            requestPeople.TreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeID));
            // Living people are included, and rows sets the page size, the same 50 that
            // PushChanges uses for packages.
            requestPeople.Options = new BRATAVO.Model.ListPersonOptions { IncludeLiving = true, GivenName = GlobalStrings.UploadingPersonFakePrefix };
            requestPeople.Rows = rows.ToString();
            HashSet<BRATAVO.Model.Gid> faliedLeftEmptyPersons = new HashSet<BRATAVO.Model.Gid>();
            do
            {
                // Paging stops at the first page that returns no people; a page whose people are
                // all skipped still counts as non-empty.
                totalplaceholders = 0;

                requestPeople.Page = page.ToString();

                GenericServiceProvider<BRATAVO.Model.ListPersonsRequest, BRATAVO.Model.ListPersonsResponse> provider = new BaseServiceProvider<BRATAVO.Model.ListPersonsRequest, BRATAVO.Model.ListPersonsResponse>(requestPeople, requestPeople);

                BRATAVO.Model.ListPersonsResponse response = null;
                try
                {
                    response = provider.SendRequest();
                }
                catch (Exception e)
                {
                    SyncLog.AddLogEntry(e, "DownloadFullTreeServiceProvider listPersonsProvider.SendRequest(): result response contains error(s)");
                    var invokeId = Guid.NewGuid();
                    if (requestPeople != null)
                    {
                        SyncLog.AddLogEntry(invokeId + " " + requestPeople.ToJson());
                    }
                    if (response != null)
                    {
                        SyncLog.AddLogEntry(invokeId + " " + response.ToJson());
                    }
                    return;
                }

                totalplaceholders += response?.Container?.Persons?.Count ?? 0;
                if (totalplaceholders > 0)
                {
                    var placeholders = response.Container.Persons;
                    foreach (var placeholder in placeholders)
                    {
                        if (!faliedLeftEmptyPersons.Contains(placeholder.Gid))
                        {
                            var givenName = placeholder.Names?.FirstOrDefault()?.G;
                            // A person is deleted only when its first given name equals the prefix
                            // exactly and GetPersonFtmId returns 0 for its identifier.
                            if (!string.IsNullOrEmpty(givenName) && givenName.Equals(GlobalStrings.UploadingPersonFakePrefix) &&
                                syncManager.GetPersonFtmId(GidHelper.GetIdentifier(placeholder.Gid)) == 0)
                            {
                                faliedLeftEmptyPersons.Add(placeholder.Gid);
                            }
                        }
                    }
                }
                // Pages are numbered from 1. With 120 matches and a page size of 50, pages 1 to 3
                // return people and page 4 returns none, which ends the loop.
                page++;
            } while (totalplaceholders != 0);

            if (faliedLeftEmptyPersons.Count > 0)
            {
                //delete them all
                DeletePersonsServiceProvider providerPerDel = new DeletePersonsServiceProvider();

                List<BRATAVO.JSON.API3DeletePersonsRequest> perPackages = new List<BRATAVO.JSON.API3DeletePersonsRequest>();
                int itemInRequest = 0;
                BRATAVO.JSON.API3DeletePersonsRequest perPackage = new BRATAVO.JSON.API3DeletePersonsRequest();
                // break it into separate requests if it contains more than the allowed number of items
                foreach (var item in faliedLeftEmptyPersons.ToList())
                {
                    perPackage.PersonGids.Add(new BRATAVO.Model.MemberTreePersonGid(item.V));
                    itemInRequest++;
                    // Packages close at rows items, so 120 people are deleted in packages of 50,
                    // 50 and 20.
                    if (itemInRequest == rows)
                    {
                        perPackages.Add(perPackage);
                        itemInRequest = 0;
                        perPackage = new BRATAVO.JSON.API3DeletePersonsRequest();
                    }
                }

                //add remaining items not yet added
                if (perPackage.PersonGids.Count > 0)
                {
                    perPackages.Add(perPackage);
                }

                foreach (var request in perPackages)
                {
                    var provider = providerPerDel;

                    providerPerDel.PersonsRequest = request;

                    var response = provider.SendRequest();

                    // A failed delete is logged and the next package is still sent.
                    if (response != null && response.Errors?.Any() != true)
                    {
                        continue;
                    }
                    var invokeId = Guid.NewGuid();
                    SyncLog.AddLogEntry(invokeId + " Error delete Person request : " + request?.ToJson());
                    SyncLog.AddLogEntry(invokeId + " Error delete Person response : " + response?.ToJson());
                }
            }
        }

        /// <summary>
        /// True at zero, at every multiple of the threshold, and at the total. With a threshold of
        /// 30 and a total of 95 it is true at 0, 30, 60, 90 and 95.
        /// </summary>
        private bool ReachedThreshold(int current, int total, int threshold = 10)
        {
            return current == 0 || (current % threshold) == 0 || current == total;
        }

        /// <summary>
        /// Stays -1 until the media uploader reports its total through
        /// NotifyTotalMediaCountToProcess. Until then, progress shows the generic uploading text.
        /// </summary>
        private int _totalMediaToUpload = -1;
        /// <summary>
        /// Allows one update outside the threshold steps. After that, only threshold steps are
        /// shown.
        /// </summary>
        private bool _showMediaProgressFromZero;
        /// <summary>
        /// Step size for media progress messages once the total is known.
        /// </summary>
        private int _thresholdMedia = 30;
        private int _minNotificationThresholdMedia = 50;

        /// <summary>
        /// Uploads the media files through the shared uploader. Progress events go to
        /// Instance_MediaFileProcessed, and the uploader fills failedMediaIDs and successMedias
        /// while it may change the project by ref.
        /// </summary>
        private void ProcessUploadMediaToFenbera(ref Project project, Dictionary<int, string> mediaToUpload, List<Tuple<int, Exception>> failedMediaIDs, Dictionary<string, string> successMedias)
        {
            syncManager.OnCurrentProgressIsBlock(GlobalStrings.UploadingMediaFiles, mediaToUpload?.Count ?? 0);

            // The progress handler is attached only for the duration of the upload call and is
            // detached after it returns.
            API3MediaFilesUploader.Instance.MediaFileProcessed += Instance_MediaFileProcessed;
            API3MediaFilesUploader.Instance.NotifyTotalMediaCountToProcess += (args) =>
            {
                _totalMediaToUpload = args.TotalCount;
            };

            // Reports zero processed files before the upload starts, so the bar begins at zero.
            Instance_MediaFileProcessed(0);

            API3MediaFilesUploader.Instance.ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs, successMedias, MAX_TASK_COUNT, MAX_FAIL_COUNT);

            API3MediaFilesUploader.Instance.MediaFileProcessed -= Instance_MediaFileProcessed;
        }

        /// <summary>
        /// With a known total, progress is shown at threshold steps plus once more outside them.
        /// For example, with a total of 95, counts 30, 60, 90 and 95 are shown, along with the
        /// first count that falls between steps. With no total yet, every count is shown under the
        /// generic text.
        /// </summary>
        private void Instance_MediaFileProcessed(int processedFilesCount)
        {
            if (_totalMediaToUpload > 0)
            {
                bool showProccesedFiled = false;
                if (ReachedThreshold(processedFilesCount, _totalMediaToUpload, _thresholdMedia))
                {
                    showProccesedFiled = true;
                }
                else if (!_showMediaProgressFromZero)
                {
                    _showMediaProgressFromZero = true;
                    showProccesedFiled = true;
                }

                if (showProccesedFiled)
                {
                    syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.UploadMediaFilesFormatter, processedFilesCount, _totalMediaToUpload), processedFilesCount);
                }
            }
            else
            {
                syncManager.OnCurrentProgressChanged(GlobalStrings.UploadingMediaFiles, processedFilesCount);
            }
        }

        /// <summary>
        /// The id is stored only for the API3 schema, which the constructor sets.
        /// </summary>
        protected virtual void SaveIdentity(Guid syncId)
        {
            if (schemaType != SchemaType.API3)
            {
                return;
            }

            syncState.SyncId = syncId;
        }

        /// <summary>
        /// Ends the remote sync import for the current sync id and takes both the tree id and the
        /// status from its result.
        /// </summary>
        protected virtual void ChangesUploaded()
        {
            var status = syncManager.EndSyncImport(syncState.SyncId);
            syncState.TreeId = status.TreeId;
            syncState.Status = status;
        }

        /// <summary>
        /// Clears the stored mappings before ImportMappings runs.
        /// </summary>
        protected virtual void PrepareImport()
        {
            syncManager.ClearMappings();
        }

        /// <summary>
        /// Converts the project's ids to FTM mappings and notifies listeners. Only when
        /// OnMappingsFileDownloaded returns false are the mappings imported from the project here.
        /// </summary>
        protected virtual void ImportMappings()
        {
            syncManager.OnMappingsImportStarting(syncState);
            uploadState = UploadState.Import;

            syncManager.ChangeToFtmMappings(projectData);
            if(!syncManager.OnMappingsFileDownloaded(projectData))
            {
                syncManager.ImportMappings(projectData, false);
            }

            MappingsImported = true;
        }

        /// <summary>
        /// Marks the sync complete only when mappings were imported, and saves the sync state in
        /// either case.
        /// </summary>
        protected virtual void UploadComplete()
        {
            if (MappingsImported)
            {
                uploadState = UploadState.Complete;
                syncState.Status.State = SyncState.SyncComplete;

                try
                {
                    var attributes = syncManager.GetSyncAttributes(syncState.TreeId, true);
                    // SpecifyKind only labels the date as UTC and leaves its value unchanged.
                    syncState.TreeModified = DateTime.SpecifyKind(attributes.DateModified, DateTimeKind.Utc);

                    // LastSync takes the project's modification date when the project has one, and
                    // the current UTC time otherwise.
                    syncState.LastSync =
                         projectData?.ProjectModificationDate ?? DateTime.UtcNow;
                }
                catch (Exception)
                {
                    // If reading the tree attributes fails, both timestamps fall back to the
                    // current UTC time.
                    syncState.LastSync = DateTime.UtcNow;
                    syncState.TreeModified = DateTime.UtcNow;
                }
            }

            // Runs whether or not mappings were imported, so an incomplete run also stores its
            // state.
            syncManager.SetSyncState(syncState, true);
        }
    }
}
