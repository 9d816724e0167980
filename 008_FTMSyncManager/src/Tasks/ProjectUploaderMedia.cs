/*
 * Pushes a project's media artifacts to the online tree in three passes: deletions, then
 * additions, then modifications, each sent as container update requests through
 * UpdateContainerProvider. Upload runs the passes in that order. Delete also sets the total that
 * all three passes report progress against, and it returns the add list that Add uses. Before each
 * request, an active API3 throttle triggers the caller's wait callback, and a changed online tree
 * aborts with TreeWasModifiedException. A 429 error lowers the caller's task count and resends the
 * same request. Failed bulk additions fall back to sending media one at a time.
 */
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using System;
using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;
using Container = Sync.BRATAVO.Model.Container;
using Media = Sync.BRATAVO.Model.Media;

namespace FTM.Sync.Manager.Tasks
{
    internal class ProjectUploaderMedia
	{
		private readonly Project _project;

		private readonly SyncManager _syncManager;

		private readonly AP3TreesDataWriter _writer;

		/// <summary>
		/// Invoked whenever API3ThrottleManager reports an active throttle, before a request is
		/// sent.
		/// </summary>
		private Action _onWaitingFenbera429Response;

		/// <summary>
		/// Checked right after the throttle callback; returning true aborts the whole upload with
		/// TreeWasModifiedException.
		/// </summary>
		private Func<bool> _wasOnlineTreeChangedSinceThrottleStart;

		public ProjectUploaderMedia(Project project, SyncManager syncManager, AP3TreesDataWriter writer, Action onWaitingFenbera429Response, Func<bool> wasOnlineTreeChangedSinceThrottleStart)
		{
			_project = project;
			_syncManager = syncManager;
			_writer = writer;
			_onWaitingFenbera429Response = onWaitingFenbera429Response;
			_wasOnlineTreeChangedSinceThrottleStart = wasOnlineTreeChangedSinceThrottleStart;
		}

		/// <summary>
		/// Only the count of mediaLocalPathes is used: when it is null or empty, the add pass is
		/// skipped and add artifacts are left out of the progress total. syncedMedia is passed from
		/// Delete through Add into Update so progress keeps rising across the passes.
		/// </summary>
		internal void Upload(List<MediaUploaded> mediaLocalPathes, int numberItemsInRequest, Action decreaseTaskCount)
		{
			FtmSyncState value = _syncManager.GetCurrentState();
			var mediaUploadedCount = mediaLocalPathes?.Count ?? 0;
			List<Artifact> projectArtifactsToChange;
			var syncedMedia = 0;
			var totalSyncMedia = 0;
			List<Artifact> projectArtifactsToAdd = Delete(mediaUploadedCount, numberItemsInRequest, value, decreaseTaskCount, out projectArtifactsToChange, out totalSyncMedia, out syncedMedia);
			syncedMedia = Add(mediaUploadedCount, projectArtifactsToAdd, syncedMedia, totalSyncMedia, decreaseTaskCount);
			Update(projectArtifactsToChange, syncedMedia, totalSyncMedia, decreaseTaskCount);
			var mediaIDAmt = new Dictionary<string, string>();
			// Maps each non-blank ClientId to its AmtId for the writer; when a ClientId repeats,
			// the first artifact's AmtId is kept.
			foreach (var artifact in this._project.Artifacts)
			{
				if (!string.IsNullOrWhiteSpace(artifact.ClientId) && !mediaIDAmt.ContainsKey(artifact.ClientId))
				{
					mediaIDAmt.Add(artifact.ClientId, artifact.AmtId);
				}
			}
			_writer.MediaIDAmt = mediaIDAmt;

			var message = GlobalStrings.UploadingDataToFenbera;
			this._syncManager.OnCurrentProgressIsMargee(message);
		}

		/// <summary>
		/// Although it sends only deletions, it also selects the modify and add lists, fixes
		/// totalSyncMedia and resets syncedMedia to zero, so it must run before Add and Update.
		/// </summary>
		private List<Artifact> Delete(int mediaUploadedCount, int numberItemsInRequest, FtmSyncState state, Action decreaseTaskCount, out List<Artifact> projectArtifactsToChange, out int totalSyncMedia, out int syncedMedia)
		{
			int index = 0;
			this._syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);
			List<Artifact> projectArtifactsToUpsert = null;
			List<Artifact> list = _project.Artifacts.Where((Artifact x) => x.Operation == OperationType.Delete).ToList();
			projectArtifactsToChange = _project.Artifacts.Where((Artifact x) => x.Operation == OperationType.Modify).ToList();
			if (mediaUploadedCount > 0)
			{
				// Add artifacts qualify only with an AmtId that is neither empty nor the text of
				// Guid.Empty. The list stays null when no media was uploaded, which Add tolerates
				// because it checks the same count.
				projectArtifactsToUpsert = _project.Artifacts.Where(delegate (Artifact x)
				{
					if (x.Operation == OperationType.Add && !string.IsNullOrEmpty(x.AmtId))
					{
						var amtId = x.AmtId;
						var guid = Guid.Empty;
						return !amtId.Equals(guid.ToString());
					}

					return false;
				}).ToList();
			}
			var updateMediaRequestsList = new List<API3UpdateContainerRequest>();
			API3UpdateContainerRequest updateMediaRequest = new API3UpdateContainerRequest
			{
				Container = new Container
				{
					Media = new List<Media>()
				}
			};

			// Example: 3 additions, 2 deletions and 4 modifications give a total of 9, which
			// becomes the progress maximum.
			totalSyncMedia = (projectArtifactsToUpsert?.Count ?? 0) + list.Count + projectArtifactsToChange.Count;
			syncedMedia = 0;
			_syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncMediaFormatter, syncedMedia, totalSyncMedia), totalSyncMedia);
			foreach (var item in list)
			{
                // A deletion is sent as a media entry marked StopUsing, keyed by the artifact's
                // AmtId and the tree GID generated from the current state's TreeId.
                Media media = new Media
                {
                    Us = EntityBase.UsEnum.StopUsing,
                    Tgid = GidHelper.GenerateTreeGID(state.TreeId),
                    Mid = item.AmtId
                };
				updateMediaRequest.Container.Media.Add(media);
				index++;

				// Batches are cut at numberItemsInRequest: 5 deletions with a size of 2 give
				// requests of 2, 2 and 1. Because index is incremented before the test, a size of
				// 0 or less never matches and every deletion lands in one request.
				if (index == numberItemsInRequest)
				{
					updateMediaRequestsList.Add(updateMediaRequest);
					index = 0;
					updateMediaRequest = new API3UpdateContainerRequest
					{
						Container = new Container
						{
							Media = new List<Media>()
						}
					};
				}
			}

			// Sends the partial last batch; an empty delete list yields no requests at all.
			if (updateMediaRequest.Container.Media.Count > 0)
			{
				updateMediaRequestsList.Add(updateMediaRequest);
			}

			foreach (API3UpdateContainerRequest updateMediaRequestBulk in updateMediaRequestsList)
			{
				var updateMediaProvider = new UpdateContainerProvider(updateMediaRequestBulk);
				bool retry;
				do
				{
					retry = false;
					TimeSpan timeTillThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeTillThrottle))
					{
						this._onWaitingFenbera429Response();
						if (this._wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}
					// Only a 429 is retried, after lowering the caller's task count; the same
					// request object is resent, and any other error propagates out of Upload.
					try
					{
						updateMediaProvider.SendRequest();
					}
					catch (Exception ex)
					{
						// CM-7383
						if (ex.Is429TooManyRequestsError())
						{
							decreaseTaskCount();
							retry = true;
						}
						else throw;
					}
				}
				while (retry);

				// Progress advances by the batch size only after the batch was sent without an
				// exception.
				syncedMedia += updateMediaRequestBulk.Container.Media.Count;
				_syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncMediaFormatter, syncedMedia, totalSyncMedia), syncedMedia);
			}

			return projectArtifactsToUpsert;
		}

		/// <summary>
		/// Runs only when media was uploaded. Requests come from the writer until it returns null;
		/// ClearIndex is called first, as in Update, before walking a list.
		/// </summary>
		private int Add(int mediaUploadedCount, List<Artifact> projectArtifactsToAdd, int syncedMedia, int totalSyncMedia, Action decreaseTaskCount)
		{
			if (mediaUploadedCount > 0)
			{
				_writer.ClearIndex();
				var updateMediaRequest = this._writer.CreateOrModifyMediaRequest(projectArtifactsToAdd);

				var addMedia429 = false;

				for (; updateMediaRequest != null; updateMediaRequest = this._writer.CreateOrModifyMediaRequest(projectArtifactsToAdd))
				{
					bool retry = false;
					UpdateContainerResponse response = null;
					do
					{
						retry = false;

						TimeSpan timeTillThrottle = TimeSpan.Zero;
						if (API3ThrottleManager.Instance.IsInThrottle(ref timeTillThrottle))
						{
							this._onWaitingFenbera429Response();

							if (this._wasOnlineTreeChangedSinceThrottleStart())
							{
								throw new TreeWasModifiedException();
							}
						}

						var attachMediaProvider = new UpdateContainerProvider(updateMediaRequest);
						try
						{
							response = attachMediaProvider.SendRequest();
						}
						catch (Exception ex)
						{
							// CM-7383
							if (ex.Is429TooManyRequestsError())
							{
								decreaseTaskCount();
								retry = true;
							}
							else
							{
                                // A non-429 failure is not rethrown: the batch is logged, response
                                // is left null, and the checks below route the batch to the
                                // one-by-one fallback.
                                if (response?.AddMediaResponse?.ErrorCode != 0)
                                {
                                    Log(updateMediaRequest, response, "Error attaching Media to Tree (1)");
                                }
                                response = null;
							}
						}
					}
					while (retry);

					// Progress counts the batch even when it failed and is about to go through the
					// fallback.
					syncedMedia += updateMediaRequest.Container.Media.Count;

					_syncManager.OnCurrentProgressChanged(
						string.Format(GlobalStrings.SyncMediaFormatter, syncedMedia, totalSyncMedia),
						syncedMedia);

					// An AddMediaResponse ErrorCode of 0 means success. A missing response or
					// AddMediaResponse also falls through to the fallback, but only a non-zero
					// code is logged here.
					if (response?.AddMediaResponse?.ErrorCode == 0)
					{
						continue;
					}

					if ((response?.AddMediaResponse?.ErrorCode ?? 0) != 0)
					{
						Log(updateMediaRequest, response, "Error attaching Media to Tree (2)");
					}

					// A true result means some media could not be attached even individually; the
					// remaining batches are skipped and an exception is thrown below.
					addMedia429 = OnErrorAttachingMedia(updateMediaRequest, decreaseTaskCount);

					if (addMedia429)
					{
						break;
					}
				}

				if (addMedia429)
				{
					throw new Exception("Media attach to Tree Error");
				}
				SyncLog.AddLogEntry("Start importing Artifact mapping data");
				// Mapping is imported for the whole add list, only after every batch succeeded or
				// was recovered by the fallback.
				_syncManager.ImportArtifactMapping(projectArtifactsToAdd, DateTime.UtcNow, DateTime.UtcNow);
				SyncLog.AddLogEntry($"Finish importing Artifact mapping data total items: {projectArtifactsToAdd.Count}");
			}

			return syncedMedia;
		}

		/// <summary>
		/// Unlike Add, errors reported in a response are only logged, with no fallback, and the
		/// pass goes on; only non-429 exceptions stop it.
		/// </summary>
		private void Update(List<Artifact> projectArtifactsToChange, int syncedMedia, int totalSyncMedia,  Action decreaseTaskCount)
		{
			this._writer.ClearIndex();
			var updateContainerRequest = this._writer.CreateOrModifyMediaRequest(projectArtifactsToChange);
			for (; updateContainerRequest != null; updateContainerRequest = this._writer.CreateOrModifyMediaRequest(projectArtifactsToChange))
			{
				UpdateContainerResponse response = null;

				bool retry;
				do
				{
					retry = false;

					TimeSpan timeTillThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeTillThrottle))
					{
						this._onWaitingFenbera429Response();

						if (this._wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var attachMediaProvider = new UpdateContainerProvider(updateContainerRequest);
					try
					{
						response = attachMediaProvider.SendRequest();
					}
					catch (Exception ex)
					{
						// CM-7383
						if (ex.Is429TooManyRequestsError())
						{
							decreaseTaskCount();
							retry = true;
						}
						else throw;
					}
				}
				while (retry);


				syncedMedia += updateContainerRequest.Container.Media.Count;
				
				_syncManager.OnCurrentProgressChanged(
					string.Format(GlobalStrings.SyncMediaFormatter, syncedMedia, totalSyncMedia),
					syncedMedia);

				// A batch counts as accepted only if a response came back with no errors;
				// otherwise it is logged and the next batch is sent.
				if (response != null && response.Errors?.Any() != true)
				{
					continue;
				}

				Log(updateContainerRequest, response, "Error updating Media");
			}
		}

		/// <summary>
		/// Resends a failed add batch with one media per request. A media that still fails is
		/// marked CreateNew and sent again alone. If that also fails, it is logged and true is
		/// returned at once, leaving the rest of the batch unsent.
		/// </summary>
		private bool OnErrorAttachingMedia(API3UpdateContainerRequest updateMediaRequest, Action decreaseTaskCount)
        {
	        int addMedia429;
			SyncLog.AddLogEntry($"{Guid.NewGuid().ToString()} Start attaching Media to Tree one by one.");
	        addMedia429 = 0;
	        foreach (var media in updateMediaRequest.Container.Media)
	        {
		        var attachBulkOneByOne = new API3UpdateContainerRequest
		        {
			        Container = new Container
			        {
				        Media = new List<Media>
				        {
					        media
				        }
			        }
		        };

				UpdateContainerResponse attachMediaOneByOneResponse = null;
				bool retry = false;
				do
				{
					retry = false;

					TimeSpan timeTillThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeTillThrottle))
					{
						this._onWaitingFenbera429Response();

						if (this._wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var attachMediaOneByOneProvider = new UpdateContainerProvider(attachBulkOneByOne);
					try
					{
						attachMediaOneByOneResponse = attachMediaOneByOneProvider.SendRequest();
					}
					catch (Exception ex)
					{
						 // CM-7383
						if (ex.Is429TooManyRequestsError())
						{
							decreaseTaskCount();
							retry = true;
						}
						else
						{
							// Non-429 errors on the first single attempt are swallowed so that the
							// CreateNew resend is still tried; errors on the resend propagate.
							attachMediaOneByOneResponse = null;
						}
					}
				}
				while (retry);

				if (attachMediaOneByOneResponse?.AddMediaResponse?.ErrorCode == 0)
				{
					continue;
				}

				// Changes the media object itself, which is the same instance held in the bulk
				// request's list.
				media.Us = EntityBase.UsEnum.CreateNew;

				var updateUsOneByOne = new API3UpdateContainerRequest
				{
					Container = new Container
					{
						Media = new List<Media>
						{
							media
						}
					}
				};

				UpdateContainerResponse updateUsOneByOneResponse = null;
				do
				{
					retry = false;

					TimeSpan timeTillThrottle = TimeSpan.Zero;
					if (API3ThrottleManager.Instance.IsInThrottle(ref timeTillThrottle))
					{
						this._onWaitingFenbera429Response();

						if (this._wasOnlineTreeChangedSinceThrottleStart())
						{
							throw new TreeWasModifiedException();
						}
					}

					var updateUsOneByOneProvider = new UpdateContainerProvider(updateUsOneByOne);
					try
					{
						updateUsOneByOneResponse = updateUsOneByOneProvider.SendRequest();
					}
					catch (Exception ex)
					{
						// CM-7383
						if (ex.Is429TooManyRequestsError())
						{
							decreaseTaskCount();
							retry = true;
						}
						else throw;
					}
				}
				while (retry);

				// The resend is judged by the response's own ErrorCode, not by AddMediaResponse; a
				// null response also counts as failure.
				if (updateUsOneByOneResponse == null || updateUsOneByOneResponse.ErrorCode != 0)
				{
					Log(updateUsOneByOne, updateUsOneByOneResponse, "Error attaching Media to Tree");
					addMedia429 = 1;
					break;
				}
			}

			return addMedia429 == 1;
		}

		/// <summary>
		/// Writes the request and the response as two JSON entries that share one new Guid, so they
		/// can be matched in the sync log; a null side is written as empty.
		/// </summary>
		private void Log(UpdateContainerRequest request, UpdateContainerResponse response, string message)
		{
			var uid = Guid.NewGuid();
			SyncLog.AddLogEntry($"{uid} {message} request: {request?.ToJson() ?? string.Empty}");
			SyncLog.AddLogEntry($"{uid} {message} response: {response?.ToJson() ?? string.Empty}");
		}
	}
}
