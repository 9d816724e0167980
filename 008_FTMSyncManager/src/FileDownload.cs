/*
 * Downloads a sync result file. It asks the sync service for a URL for the monitor id, streams the
 * body to disk while the base class reports progress, and unpacks a zip response so its XML entry
 * lands at the requested path. Plain XML is written straight to that path. Every failure is logged
 * to the media or the general sync log, depending on the task type, and surfaces as a
 * DownloadException.
 */
using System;
using System.IO;
using System.Net;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Shared;
using Ionic.Zip;

namespace FTM.Sync.Manager
{
	public class FileDownload : FileProcessor
	{
		public FileDownload()
		{
		}

		/// <summary>
		/// Builds a temp .xml name from the monitor id, or for media upload mappings from the FtmId
		/// plus a _MediaUpload_Mapping suffix, downloads into it and returns that path.
		/// </summary>
		public string DownloadDataFile(Guid monitorGuid, FtmSyncState syncState)
		{
			var filename = FileUtils.CreateTempFile(monitorGuid.ToString("D"), ".xml");
			if(syncState.TaskType == SyncType.MediaUploadMapping)
			{
				filename = FileUtils.CreateTempFile(string.Format("{0}_MediaUpload_Mapping", syncState.FtmId.ToString("D")), ".xml");
			}
			DownloadDataFile(monitorGuid, filename, string.Empty, syncState.TaskType);

			return filename;
		}

		public void DownloadDataFile(Guid monitorGuid, string fileName, string extraDataZipFileName = null,
			SyncType taskType = SyncType.None)
		{
			try
			{
				var fileUrl = string.Empty;
				try
				{
					// URL lookup failures become a DownloadException here, so the outer catch
					// rethrows them as they are instead of wrapping them as Unknown.
					fileUrl = syncService.GetDownloadUrl(monitorGuid);
				}
				catch (Exception ex)
				{
					throw new DownloadException(ServiceType.SyncService, monitorGuid, ex, "Failed to request download url.");
				}

				var compressed = false;
				string actualFileName = null;
				var request = WebRequest.Create(fileUrl);
				request.Method = "GET";
				request.Timeout = 30000;
				using(var response = request.GetResponse())
				{
					var contentType = response.ContentType;
					using(var responseStream = response.GetResponseStream())
					{
						if(contentType == "text/xml")
						{
							actualFileName = fileName;
						}
						else if (contentType == "application/zip" || contentType == "application/x-zip" ||
						         contentType == "application/x-zip-compressed" || contentType == " application/x-compress" ||
						         contentType == " application/x-compressed")
						{
							compressed = true;
							// The archive is saved beside the target and extracted later; for
							// example, result.xml becomes result.zip.
							actualFileName = Path.ChangeExtension(fileName, ".zip");
						}

						if (!string.IsNullOrEmpty(actualFileName))
						{
							using(var fs = File.Create(actualFileName))
							{
								// ContentLength is -1 when the server sends no length, and then
								// only the time interval in OnProgressChanged triggers reports.
								var totalLength = response.ContentLength;
								var totalBytes = 0L;
								byte[] buffer = null;
								int bufferSize = 4096;
								int currentBytes = 0;

								do
								{
									buffer = new byte[bufferSize];
									currentBytes = responseStream.Read(buffer, 0, buffer.Length);
									fs.Write(buffer, 0, currentBytes);
									totalBytes += currentBytes;
									OnProgressChanged(totalLength, totalBytes);
								} while(currentBytes > 0);
							}
						}
						else
						{
							throw new DownloadException(ServiceType.FileUpload, "ContentType is not xml or zip: " + contentType);
						}
					}
				}

				if(compressed)
				{
					using(var zipFile = new ZipFile(actualFileName))
					{
						if (taskType == SyncType.MediaUploadMapping)
						{
							MediaSyncLog.SaveToZip(actualFileName,
								DateTime.Now.ToString("HHmmss") + "_FileDownload");
						}
						else
						{
							SyncLog.SaveToZip(actualFileName,
								DateTime.Now.ToString("HHmmss") + "_FileDownload");
						}
						foreach (var entry in zipFile.Entries)
						{

							// Each non-directory .xml entry is extracted to fileName, so when
							// there are several such entries the last one written remains.
							if(!entry.IsDirectory && !string.IsNullOrEmpty(entry.FileName) &&
							    entry.FileName.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
							{
								using(var fs = new FileStream(fileName, FileMode.Create))
								{
									entry.Extract(fs);
								}
							}
						}
					}

					try
					{
						// This runs after the using block has disposed the ZipFile, which releases
						// the archive before deletion.
						File.Delete(actualFileName);
					}
					catch (Exception)
					{
						// delete temp zip file error occurs, failure here does not affect success
					}
				}
			}
			catch (Exception ex)
			{
				if (taskType == SyncType.MediaUploadMapping)
				{
					MediaSyncLog.AddLogEntry(ex, String.Format("Error. FileDownload.DownloadDataFile({0}, {1})", monitorGuid, fileName));
				}
				else
				{
					SyncLog.AddLogEntry(ex, String.Format("Error. FileDownload.DownloadDataFile({0}, {1})", monitorGuid, fileName));
				}
				if(ex is DownloadException)
					throw;
				throw new DownloadException(ServiceType.Unknown, ex);
			}
		}
	}
}
