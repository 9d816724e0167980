/*
 * TreeVault status texts, numbered implicitly from NotLoggedIn = 0 to MediaToBeUpdated = 20, so
 * inserting a member shifts every later value.
 */
namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault
{
	//Do not reorder
	public enum TreeVaultTextStatus
	{
		NotLoggedIn,
		NotCopied,
		Copying,
		InitialUploadWaiting, //Waiting
		Updated,
		CopyingChanges,
		UploadingMedia,
		UploadingServiceData,
		Failure,
		IncrementalUpdateFailedFirstTime,
		IncrementalUpdateFailedSecondTime,
		NoConnection,
		ToBeUpdated,
		Autodetect,
		OriginalTreeNotFound,
        ConnectingToTreeVault,
        SubscriptionExpired,
        NoSubscription,
        ServerMaintenance,
        ClientOutOfDate,
        MediaToBeUpdated
    }
}
