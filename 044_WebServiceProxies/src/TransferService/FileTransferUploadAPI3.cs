/*
 * Uploads one local file and blocks the caller until the work finishes. GetAuthorization asks the
 * transfer service to authorize the upload. Its callback stores the authorization and runs
 * OnDoWork, which sends the file through UploadMediaServiceProvider and records the returned
 * external media id. The _uploadComplete and _uploadSucceeded flags are shared between these
 * callbacks and the waiting thread, which polls them every 100 ms. After a successful upload the
 * file is finalized using the authorization's FileID.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using FTM.Services;
using FTM.Shared;
using WebServiceProxies.API3.ServiceProvider;
using Sync.BRATAVO.Model;
namespace WebServiceProxies.TransferService
{
	public class FileTransferUploadAPI3 : FileUploader
	{
		private FTM.Services.Authorization _authz;
		public  string        MimeType { get; set; }

		public bool GetAuthorization(Destination dest, FTM.Services.ITransferService svc)
		{
			if (svc == null)
			{
				return false;
			}

			// clear out last response for the batch of files
			ImageAMTGuid = string.Empty;
			_uploadComplete  = false;
			_uploadSucceeded = false;
	
			// authorize upload
			long lengthOfLocalFileBeingUploaded = new FileInfo(LocalFilePath).Length;
			// The file length is read before authorizing. FileInfo.Length throws if the file does
			// not exist.
			svc.AuthorizeUpload(dest, lengthOfLocalFileBeingUploaded, (bool success, FTM.Services.Authorization auth) =>
			{
				if (success)
				{
					this._authz = auth;
					// begin transfer
					this.OnDoWork(0);
				}
				else
				{
					_uploadComplete  = true;
					_uploadSucceeded = false;
				}

			});

			// This wait ends when a callback marks the upload complete, or when cancellation is
			// requested. After a cancellation, finalization is skipped and the current success
			// flag is returned.
			while (_uploadComplete == false && IsCancelling == false)
			{
				Thread.Sleep(100);
			}


			// finalize transfer
			if (_uploadSucceeded && _uploadComplete)
			{
				// The flag is cleared so that the second wait below blocks until the finalize
				// callback sets it again.
				_uploadComplete = false;
				if (dest == Destination.MEDIA || dest == Destination.VAULT)
				{
					svc.FinalizeUpload(_authz.FileID, MimeType, Path.GetFileName(LocalFilePath), dest, (bool succeed, Endpoint ep) =>
					{
						_uploadSucceeded = succeed;
						_uploadComplete = true;
					});
				}
				else
				{
					// For destinations other than MEDIA and VAULT, a successful finalize opens the
					// returned location in the browser and leaves the upload's success flag as it
					// was. A failed finalize clears the flag.
					svc.FinalizeUpload(_authz.FileID, MimeType, Path.GetFileName(LocalFilePath), dest, (bool succeed, Endpoint ep) =>
					{
						if (succeed)
						{
							// do not change this.
							Utils.OpenUrlInBrowser(ep.Location);
						}
						else
						{
							_uploadSucceeded = false;
						}
						_uploadComplete = true;
					});
				}

				// This wait does not check IsCancelling, so it lasts until the finalize callback
				// runs.
				while (_uploadComplete == false)
				{
					Thread.Sleep(100);
				}
			}

			return _uploadSucceeded;
		}

		public FTM.Services.Authorization AuthorizationInfo { get { return _authz; } }

		public string ImageAMTGuid     { get; protected set; }

		/// <summary>
		/// The whole file stream is sent in one request. A null response still counts as success
		/// but leaves ImageAMTGuid empty. Any exception during the send is swallowed and marks the
		/// upload as failed.
		/// </summary>
		private void OnDoWork(long offset)
		{
			bool success = true;
			_offset = offset;
			LocalFileName = Path.GetFileName(LocalFilePath);
			if (!File.Exists(LocalFilePath))
			{
				throw new Exception(string.Format(GlobalStrings.CouldNotFindTheFile, LocalFilePath));
			}
			//  This totals the file that is being uploaded, not a multiple files.
			long size = new FileInfo(LocalFilePath).Length;
			string total = CalcFileSize(size);
			byte[] buffer = new byte[ChunkSize];
			using (FileStream stream = new FileStream(LocalFilePath, FileMode.Open, FileAccess.Read))
			{
				try
				{
					UploadMediaServiceProvider ump = new UploadMediaServiceProvider(stream, MimeType, Path.GetExtension(LocalFilePath));
					
					UploadMediaResponse response = ump.SendRequest();
					if (response != null)
					{
						this.ImageAMTGuid = response.ExternalMediaId;
						OnTotalBytesTransfered();
					}
					string fileProgressValue = string.Format(GlobalStrings.Transferred, CalcFileSize(_offset), total);
				}
				catch (Exception)
				{
					stream.Close();
					success = false;
				}
			}
			_uploadSucceeded = success;
			// While cancellation is pending, completion stays false. In that case the wait in
			// GetAuthorization can exit only through IsCancelling.
			_uploadComplete  = !CancellationPending;

		}
	}

}
