/*
 * Handles media-file uploads on top of the project upload flow: the schema and task type are set
 * to media, most upload hooks are emptied and PushChanges throws. The sync id passed to
 * SaveIdentity becomes the monitor id and is used to end the media sync once changes are uploaded.
 * RemoveTempMediaByAmtID writes the project through a media-schema writer and sends a request
 * removing one media item, and DownloadCitations fetches citations for a list of ids.
 */
using FTM.Data.NextDB;
using FTM.Data.NextDB.AIS;
using FTM.Shared;
using FTM.Shared.Logger;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Sync.Mapping;
using System;
using System.Collections.Generic;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using Citation = Sync.BRATAVO.Model.Citation;
using Gid = Sync.BRATAVO.Model.Gid;

namespace FTM.Sync.Manager
{
    internal class ProjectMediaUpload : ProjectUpload
    {
        // Monitoring ID for mediafile services
        private Guid monitorId;

        /// <summary>
        /// Returns the id saved by SaveIdentity; it is the empty Guid until then.
        /// </summary>
        protected override Guid MonitorId { get { return monitorId; } }

        private readonly List<Guid> _successListGUID = new List<Guid>();

        public ProjectMediaUpload(Data.Project project) :
            base(project, null, null)
        {
            this.schemaType = SchemaType.MediaFile;
            syncState.TaskType = FTM.Shared.SyncType.MediaFile;
        }

        protected override void PrepareData()
        {
            uploadState = UploadState.Transform;

            // A tree id of zero or less leaves the project's AMT id null; the project's id, which
            // must parse as a Guid, names the temp file and becomes FtmId.
            projectData.AmtId = syncState.TreeId > 0 ? syncState.TreeId.ToString() : null;
            syncState.ProjectFile = CreateFile(projectData.Id);
            syncState.FtmId = new Guid(projectData.Id);
            syncState.TreeName = projectData.Name;
            // Clears the success list so each prepare starts a fresh one.
            _successListGUID.Clear();
        }

        protected override void PushChanges()
        {
            throw new NotImplementedException("This function should not be use!");
        }

        public Guid[] GetSuccessMediaGUIDs()
        {
            return _successListGUID.ToArray();
        }

        protected override void SaveIdentity(Guid syncId)
        {
            this.monitorId = syncId;
        }

        protected override void ChangesUploaded()
        {
            syncManager.EndMediaSync(this.monitorId);
        }

        protected override void PrepareImport()
        { }

        protected override void ImportMappings()
        { }

        protected override void UploadComplete()
        {
        }

        internal bool RemoveTempMediaByAmtID(string tempMediaAMTId)
        {
            // Runs PrepareData first so the project ids and temp file are set before writing.
            this.PrepareData();

            AP3TreesDataWriter writer = new AP3TreesDataWriter(Shared.SchemaType.MediaFile);

            //Use current synchronization information
            syncManager.GetCurrentState();
            writer.Project = this.projectData;

            IProvideData dataProvider = ProvideDataCreator.Create(this.projectData, String.Empty);
            writer.WriteData(dataProvider);
            writer.ClearIndex();

            UpdateContainerProvider updateContainerProvider = new UpdateContainerProvider(writer.UpdatePersonMediaRemoveMedia(tempMediaAMTId));
            var response = updateContainerProvider.SendRequest();

            // Success means the response's error code is zero.
            return response.ErrorCode == 0;
        }

        private static Dictionary<string, Citation> DownloadCitations(List<Gid> downloadCitationsList)
        {
            Dictionary<string, Citation> citations = new Dictionary<string, Citation>();

            API3PostRequest getCitationsRequest = new API3PostRequest("/btas/person/getcitations");
            GetCitationsRequest citationsRequest = new GetCitationsRequest(downloadCitationsList);
            BaseServiceProvider<GetCitationsRequest, GetCitationsResponse> getCitationsProvider =
                new BaseServiceProvider<GetCitationsRequest, GetCitationsResponse>(getCitationsRequest, citationsRequest);

            GetCitationsResponse citationsResponse;
            try
            {
                citationsResponse = getCitationsProvider.SendRequest();
            }
            catch (API3ResponseException<GetCitationsRequest, GetCitationsResponse> ex)
            {
                SyncLog.AddLogEntry(ex, "ProjectMediaUpload getCitationsProvider.SendRequest(): result response contains error(s)");
                citationsResponse = ex.Response;
            }

            // A failed request still yields the response carried by the exception, so any
            // citations it holds are kept; for duplicate identifiers the first citation wins, and
            // a null or empty list gives an empty dictionary.
            if (citationsResponse?.Container?.Citations != null && citationsResponse.Container.Citations.Count > 0)
            {
                foreach (Citation citation in citationsResponse.Container.Citations)
                {
                    string identifier = GidHelper.GetIdentifier(citation.Gid);
                    if (!citations.ContainsKey(identifier))
                        citations.Add(identifier, citation);
                }
            }

            return citations;
        }
    }
}
