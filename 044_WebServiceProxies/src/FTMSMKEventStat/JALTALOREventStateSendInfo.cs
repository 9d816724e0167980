/*
 * Reports the outcome of one sync operation as a single fire-and-forget event-statistics record.
 * SendInfoAboutSync returns at once. A background task creates a provider and maps the error type
 * to a status and subtype string, and the operation to a name. It hashes the remote tree id with
 * SHA256 and sends one event. Every exception inside the task is swallowed, so callers get neither
 * a result nor an error.
 */
using System;
using System.Threading.Tasks;
using SharedFTMSecure;
using Sync.BRATAVO.FTMSMKEventStat.Model;
using System.Collections.Generic;

namespace WebServiceProxies.FTMSMKEventStat
{
	public class SMKEventStateSendInfo
	{
		/// <summary>
		/// The aliases share the numeric values of the first members, so OK equals NoError and each
		/// alias maps to the same status and subtype as its target.
		/// </summary>
		public enum ErrorType
		{ 
			NoError,
			NetworkErrorCritialForSync,
			NetworkErrorNonCritialForSync,
			MissingFTMData,
			OtherSyncError,
			// the names the sync controller reports under
			OK = NoError,
			NetworkFailedCritical = NetworkErrorCritialForSync,
			NetworkFailedNonCritical = NetworkErrorNonCritialForSync,
			OtherFailedCritical = OtherSyncError
		}

		public enum SyncOperation
		{
			Download,
			Upload,
			Sync
		}

		/// <summary>
		/// Sent as the event subtype; GetSubTypeFrom chooses one per ErrorType.
		/// </summary>
		public const string AncSyncInfoSuccess = "AncSyncInfo.Success";
		public const string AncSyncInfoNetworkCritical = "AncSyncInfo.NetworkCritical";
		public const string AncSyncInfoNetworkNoncritial = "AncSyncInfo.NetworkNoncritial";
		public const string AncSyncInfoMissingFTMData = "AncSyncInfo.MissingFTMData";
		public const string AncSyncInfoOtherError = "AncSyncInfo.OtherError";

		public const string AncSyncOperationDownload = "Download";
		public const string AncSyncOperationUpload = "Upload";
		public const string AncSyncOperationSync = "Sync";

		/// <summary>
		/// Keys of the ExtendedData dictionary attached to each event.
		/// </summary>
		const string keyErrorMessage = "ErrorMessage";
		const string keyFTMTreeID = "FTMTreeID";
		const string keyANCTreeID = "ANCTreeID";
		const string keySyncOperation = "SyncOperation";

		public static void SendInfoAboutSync(
			string version,
			string localization,
			ErrorType errorType,
			string errorMessage,
			SyncOperation syncOperation,
			string FTMTreeID,
			string ANCTreeID)
		{
			// The task is not awaited or returned, so the caller cannot observe completion or
			// failure.
			Task.Run(()=> 
			{
				try
				{
					JALTALOREventStatProvider provider = new JALTALOREventStatProvider(version, localization);
					
					// Only NoError (and its alias OK) gives Information status; every other value
					// gives Error. A null ANCTreeID is hashed as the empty string.
					EventStatDataRequestEvents @event = new EventStatDataRequestEvents()
					{
						Timestamp = DateTime.UtcNow,
						Status = errorType == ErrorType.NoError ? EventStatDataRequestEvents.StatusEnum.Information : EventStatDataRequestEvents.StatusEnum.Error,
						Type = EventStatDataRequestEvents.TypeEnum.Ancsyncinfo,
						Subtype = GetSubTypeFrom(errorType), 
						ExtendedData = new Dictionary<string, object>()
						{
							{ keyErrorMessage, errorMessage },
							{ keyFTMTreeID, FTMTreeID },
							{ keyANCTreeID, HashUtil.GetHash(ANCTreeID ?? string.Empty, HashUtil.HashType.SHA256) },
							{ keySyncOperation, GetSyncOperation(syncOperation) }
						}
					};

					provider.SetEvents(new EventStatDataRequestEvents[] {@event});

					provider.SendRequest();
				}
				catch
				{
				}

				return; 
			});
		}

		#region ErrorType to Subtype
		/// <summary>
		/// The discard arm also catches values cast from integers outside the enum, e.g.
		/// (SyncOperation)5 gives "Sync".
		/// </summary>
		private static object GetSyncOperation(SyncOperation syncOperation) => syncOperation switch
		{
			SyncOperation.Download => AncSyncOperationDownload,
			SyncOperation.Upload => AncSyncOperationUpload,
			SyncOperation.Sync => AncSyncOperationSync,
			_ => AncSyncOperationSync
		};

		/// <summary>
		/// An out-of-range value such as (ErrorType)9 falls to the discard arm and reports
		/// AncSyncInfoOtherError.
		/// </summary>
		private static string GetSubTypeFrom(ErrorType errorType) => errorType switch
		{
			ErrorType.NoError => AncSyncInfoSuccess,
			ErrorType.NetworkErrorCritialForSync => AncSyncInfoNetworkCritical,
			ErrorType.NetworkErrorNonCritialForSync => AncSyncInfoNetworkNoncritial,
			ErrorType.MissingFTMData => AncSyncInfoMissingFTMData,
			ErrorType.OtherSyncError => AncSyncInfoOtherError,
			_ => AncSyncInfoOtherError
		};
		#endregion
	}
}
