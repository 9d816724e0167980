/*
 * Media sync records: a full tracked entity with status and attempt count, two slimmer structs
 * holding only download or upload fields, and the status values.
 */
using System;
using System.Data.Common;

using FTM.Services;


namespace FTM.Sync.Media
{
	[System.Diagnostics.DebuggerDisplay("{Id}: {Status} -> {Path}")]
	public sealed class MediaEntity
	{
		public long Id { get; set; }
		public Endpoint Endpoint { get; set; }
		public string Path { get; set; }
		public MediaStatus Status { get; set; }
		public int Attempts { get; set; }
		public Guid? AMTId { get; set; }
		public DateTime? LastAttemptDate { get; set; }
		public string DownloadUrl { get; set; }
		public long? FtmMediaId { get; set; }
		public Guid? UserDocStoreFileId;
	}
	public struct LiteDownloadEntity {
		public string DownloadUrl;
		public string Path;
		public Guid? AmtId;
		public long? FtmMediaId;
		public Endpoint Endpoint;
	}

	public struct LiteUploadEntity {
		public string Path;
		public Guid? AmtId;
		public long? FtmMediaId;
	}

	/// <summary>
	/// NeedsUpload is 0, so an unset MediaStatus reads as NeedsUpload, not Undefined.
	/// </summary>
	public enum MediaStatus {
		NeedsUpload,
		Uploading,
		NeedsDownload,
		Downloading,
		Done,
		DownloadError,
		UploadError,
		Ignore,
		LocalMediaMissing,
		/// <summary>
		/// Earlier members take 0 through 8 implicitly, so 9 is pinned even if members are inserted
		/// above.
		/// </summary>
		Undefined = 9
	}
}
