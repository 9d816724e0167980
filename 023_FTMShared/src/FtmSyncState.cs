/*
 * Carries the state of one tree sync as a data contract: three Guid identifiers, tree metadata and
 * rights, locale, timestamps, status and task type, a problem payload, flags, and the file paths
 * used during the sync. FtmSyncLog and FtmSyncStatus both embed it, so it is serialized along with
 * them.
 */
using FTM.Services;
using System;
using System.Runtime.Serialization;

namespace FTM.Shared
{
	[DataContract(Name = "FtmSyncState", Namespace = "http://www.treeapp.example")]
	public class FtmSyncState
	{
		[DataMember]
		public Guid SyncId { get; set; }
		[DataMember]
		public Guid FtmId { get; set; }
		[DataMember]
		public Guid FileId { get; set; }

		[DataMember]
		public long TreeId { get; set; }
		[DataMember]
		public string TreeName { get; set; }
		[DataMember]
		public int TreeRights { get; set; }
		[DataMember]
		public int LocaleId { get; set; }

		[DataMember]
		public DateTime TreeModified { get; set; }
		[DataMember]
		public DateTime LastSync { get; set; }
		[DataMember]
		public DateTime SyncStart { get; set; }
		[DataMember]
		public DateTime SyncEnd { get; set; }
		[DataMember]
		public FTM.Services.SyncStatus Status { get; set; }
		[DataMember]
		public SyncType TaskType { get; set; }
		[DataMember]
		public string ProjectFile { get; set; }
		[DataMember]
		public string DownloadFile { get; set; }
		/// <summary>
		/// Typed as object, so DataContractSerializer can only write or read it when the runtime
		/// type is a known type for this contract.
		/// </summary>
		[DataMember]
		public object Problem { get; set; }
		[DataMember]
		public bool IsSyncing { get; set; }
		[DataMember]
		public int State { get; set; }

		/// <summary>
		/// The members marked IsRequired = false may be absent from incoming data without
		/// deserialization failing, and they are then left at their defaults.
		/// </summary>
		[DataMember(IsRequired = false)]
		public HintsSyncState HintsSyncState { get; set; }

		[DataMember(IsRequired = false)]
		public string ExtraDataZipFile { get; set; }

		[DataMember(IsRequired = false)]
		public string FtmFilePath { get; set; }
		[DataMember(IsRequired = false)]
		public string BackupFtmFilePath { get; set; }
		[DataMember(IsRequired = false)]
		public string BackupSyncFilePath { get; set; }
	}
}
