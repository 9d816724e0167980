/*
 * Reports sync progress as a data contract. It holds an operation kind, a progress kind, a numeric
 * progress value, the current FtmSyncState and an untyped payload in SyncData.
 */
using System.Runtime.Serialization;

namespace FTM.Shared
{
	[DataContract(Name = "FtmSyncStatus", Namespace = "http://www.treeapp.example")]
	public class FtmSyncStatus
	{
		[DataMember]
		public SyncOperationType OperationType { get; set; }

		[DataMember]
		public SyncProgressType ProgressType { get; set; }

		[DataMember]
		public FtmSyncState SyncState { get; set; }

		[DataMember]
		public int ProgressValue { get; set; }

		[DataMember]
		public object SyncData { get; set; }
	}
}
