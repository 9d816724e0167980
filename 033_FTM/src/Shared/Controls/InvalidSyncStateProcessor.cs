/*
 * Acts on the stored sync validation state. It warns while validation is pending. It shows a
 * specific message for known validation errors, and otherwise calls the caller's action to show
 * the invalid-sync dialog. The returned state is re-read from the service at the end, or is null
 * without a service.
 */
using System;
using FTM.Shared.Services;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    public class InvalidSyncStateProcessor
    {
        /// <summary>
        /// Checks sync status for validation to show SyncIsInvalidDialog.
        /// </summary>
        /// <returns>Returns current sync state.</returns>
        public static FtmSyncState ShowSyncIsNotValidDialog(ISyncService syncService, Action showInvalidDialogAction = null)
        {
            // Read here only to put the tree name into the wrong-account message.
            FtmSyncState currentSyncState = null;
            bool showDialog = false;

            // Validating states only warn and return; RestoreSyncError defers to the caller's
            // dialog; Invalid and Error may show a specific error message instead of that
            // dialog.
            switch (Settings.Default.SyncValidateState)
            {
                case SyncValidateState.Validating:
                case SyncValidateState.RequireValidation:
                    System.Windows.Forms.MessageBox.Show(GlobalStrings.ValidatingSyncMessage, GlobalStrings.ValidatingSync, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case SyncValidateState.RestoreSyncError:
                    showDialog = true;
                    break;
                case SyncValidateState.Invalid:
                case SyncValidateState.Error:
                    currentSyncState = syncService?.GetCurrentState();
                    showDialog = true;

                    string errorMessage = null;
                    if (Settings.Default.SyncValidateError == SyncValidateErrorType.ApiCallExceptionOrTimeout)
                    {
                        errorMessage = GlobalStrings.SyncValidateErrorApiException;
                    }
                    else if (Settings.Default.SyncValidateError == SyncValidateErrorType.WrongFenberaAccount)
                    {
                        // With no service TreeName is null, which string.Format inserts as empty
                        // text.
                        errorMessage = string.Format(GlobalStrings.SyncValidateErrorWrongAccountFormatted, currentSyncState?.TreeName);
                    }
                    if (errorMessage != null)
                    {
                        showDialog = false;
                        // Needs at least one open form, which becomes the message box owner.
                        MessageBox.Show(Application.OpenForms[0], errorMessage, GlobalStrings.SyncValidateErrorCaption);
                    }

                    break;

            }

            // With no action supplied, no dialog is shown.
            if (showDialog && showInvalidDialogAction != null)
                showInvalidDialogAction();

            return syncService?.GetCurrentState();
        }
    }
}
