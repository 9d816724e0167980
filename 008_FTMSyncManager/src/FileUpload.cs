/*
 * Uploads a project file for sync. After checking the file and the tree name, it gets upload
 * authorization with retries and zips the project with an optional extra data archive. It then
 * sends the zip to the authorized endpoint while reporting progress and calls the SyncManager
 * finalize method that matches the task type. The returned id is the existing SyncId for
 * incremental tasks and the id from the finalize call otherwise, and failures surface as
 * UploadException.
 */
using System;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Shared;
using Ionic.Zip;
using System.IO;
using System.Threading;

namespace FTM.Sync.Manager
{
	public class FileUpload : FileProcessor
	{
		private FileUploader fileUploader;

		public FileUpload()
		{
		}

		public Guid UploadData(FtmSyncState state, string extraDataZipFile, SyncImportOptions options = null)
		{
			try
			{
				if(!File.Exists(state.ProjectFile))
				{
					throw new FileNotFoundException("Upload file not found.", state.ProjectFile);
				}
				if(String.IsNullOrEmpty(state.TreeName))
				{
					throw new ArgumentException("Tree name cannot be empty.", "FtmSyncState.TreeName");
				}

				AuthorizationType authorizationInfo = null;
				Guid taskId = Guid.Empty;
				// Makes three attempts, waiting 10 seconds after the first failure and 60 after
				// the second; the third failure throws an UploadException tagged SyncService.
				for(var i = 0; i < 3; i++)
				{
					try
					{
						authorizationInfo = syncService.GetUploadAuthorization();
						break;
					}
					catch(Exception ex)
					{
						if(i == 0)
						{
							Thread.Sleep(10 * 1000);
						}
						else if(i == 1)
						{
							Thread.Sleep(60 * 1000);
						}
						else 
						{
							throw new UploadException(ServiceType.SyncService, ex, "Authorize upload failed.");
						}
					}
				}

				var uploadFile = string.Empty;
				try
				{
					uploadFile = CompressFile(state.ProjectFile, extraDataZipFile);
					if (state.TaskType == SyncType.MediaUploadMapping)
					{
						MediaSyncLog.SaveToZip(uploadFile, DateTime.Now.ToString("HHmmss") + "_FileUpload");
					}
					else
					{
						SyncLog.SaveToZip(uploadFile, DateTime.Now.ToString("HHmmss") + "_FileUpload");
					}
					fileUploader = new FileUploader();
					fileUploader.TotalBytesTransfered += BytesUploaded;
					fileUploader.UploadFile(uploadFile, authorizationInfo.Endpoint.Location);
					FileUtils.Delete(uploadFile);
				}
				catch (Exception ex)
				{
					// Compression, logging and transfer errors are all reported against the
					// FileUpload service, together with the endpoint and the project path.
					throw new UploadException(ServiceType.FileUpload, ex, authorizationInfo.Endpoint.Location, state.ProjectFile);
				}

				if (state.TaskType == SyncType.IncrementalValidate)
				{
					syncManager.FinalizeIncrementalValidate(state.SyncId, authorizationInfo.FileID);
					taskId = state.SyncId;
				}
				else if (state.TaskType == SyncType.Incremental)
				{
					syncManager.FinalizeIncrementalSync(state.SyncId, state.FileId, uploadFile, authorizationInfo.FileID);
					taskId = state.SyncId;
				}
				else if (state.TaskType == SyncType.MediaUploadMapping)
				{
					taskId = syncManager.FinalizeMediaSync(authorizationInfo.FileID, uploadFile, state.TreeId);
				}
				else
				{
					// This branch handles every other task type, so options must be non-null here.
					// BulkDataImported passes FtmFilename as the first name argument, and the rest
					// pass TreeName.
					taskId = syncManager.FinalizeSyncImport(
					authorizationInfo.FileID,
					uploadFile,
					state.TaskType == SyncType.BulkDataImported ? options.FtmFilename : options.TreeName,
					options.TreeName,
					options.TreeRights,
					options.ExcludeInSearch);
				}
				return taskId;
			}
			catch(Exception ex)
			{
				if(ex is UploadException)
					throw;
				throw new UploadException(ServiceType.Unknown, ex);
			}
		}

		/// <summary>
		/// Builds a temp zip that holds the project file at the archive root and, when the extra
		/// file exists, that file renamed to ftmdata.zip inside the archive.
		/// </summary>
		string CompressFile(string filePath, string extraDataFile)
		{
			var zipFileName = FileUtils.CreateTempFile(Path.GetFileNameWithoutExtension(filePath), "zip", false);
			using(var zf = new ZipFile(zipFileName))
			{
				zf.AddFile(filePath, "");
				// add data file
				if (!string.IsNullOrEmpty(extraDataFile) && File.Exists(extraDataFile))
				{
					var dataEntry = zf.AddFile(extraDataFile, "");
					dataEntry.FileName = "ftmdata.zip";
				}
				zf.Save();
			}

			return zipFileName;
		}

		/// <summary>
		/// Forwards each transfer event from the uploader, as FileSize and Offset, to the throttled
		/// progress report.
		/// </summary>
		void BytesUploaded(object sender, EventArgs arguments)
		{
			OnProgressChanged(fileUploader.FileSize, fileUploader.Offset);
		}
	}
}
