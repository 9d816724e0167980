using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.CustomMessageBoxes;

namespace WebServiceProxies.FamilySearch
{
	/// <summary>
	/// Each helper blocks on ShowDialog until the user closes the dialog, so call these from the UI
	/// thread.
	/// </summary>
	public class FamilySearchMessageBoxHelper
	{
		public static void ShowErrorMessagePersonNotFound(IMessageBoxService messageBoxService, string rootId)
		{
		    // rootId fills the single placeholder in the title format.
		    CustomMessageBoxHelper.CreateSimpleDialog(messageBoxService,
                string.Format(GlobalStrings.CannotFindFormatter1, rootId),
		        GlobalStrings.FamilySearchIDNotFoundDescr).ShowDialog();
        }

		public static void ShowErrorMessage(IMessageBoxService messageBoxService)
		{
			CustomMessageBoxHelper.CreateSimpleDialog(
                messageBoxService, GlobalStrings.SafeConnectionFailOnDownloadMessage, GlobalStrings.FamilySearchSafeConnectionFailOnUploadDetailedMessage).ShowDialog();
        }

		public static void ShowFSServerIsBusyMessage(IMessageBoxService messageBoxService)
		{
			CustomMessageBoxHelper.CreateSimpleDialog(
                messageBoxService, GlobalStrings.FamilySearchServersAreBusyRightNow,
                GlobalStrings.TheOperationYouAreTryingToPerformCannotBeProcessed).ShowDialog();
        }

	    /// <summary>
	    /// Asks user whether he really wants to run FS import after FS download failed with exception
	    /// </summary>
	    /// <param name="messageBoxService"></param>
	    /// <returns>True if user wants to run FS import</returns>
	    public static bool ShowIncompleteDownloadDialog( IMessageBoxService messageBoxService )
	    {
	        var importBtn = FTM.Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton( GlobalStrings.ButtonImport );
	        var cancelBtn = FTM.Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton( GlobalStrings.Cancel );

	        // Cancel is listed first and passed as the default and the cancel button, so Enter or
	        // Escape declines. Only Import (the button at index 1) counts as true; a null result counts
	        // as false.
	        return CustomMessageBoxHelper.CreateStandardDialog(
	            messageBoxService,
	            GlobalStrings.ProductName,
	            GlobalStrings.IncompleteDownloadFromFamilySearch,
	            GlobalStrings.AnErrorOccurredSomePartsOfTheTreeHaveNotBeenDownloaded,
	            FTM.Shared.Services.MessageBoxService.Image.Warning,
	            new[] { cancelBtn, importBtn },
	            cancelBtn, cancelButton: cancelBtn ).ShowDialog() == 1;
	    }
	}
}
