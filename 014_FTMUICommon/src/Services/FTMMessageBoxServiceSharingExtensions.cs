using System;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.TreeVault;
using MessageBoxImage = FTM.Shared.Services.MessageBoxService.Image;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The Connect workspace's confirmations before a guest loses access to the shared tree.
    /// Each is true when the user confirmed.
    /// </summary>
    public static class FTMMessageBoxServiceSharingExtensions
    {
        /// <summary>
        /// Stopping the invitations of one of a guest's addresses (personName: the guest's name,
        /// or the address when the guest has none).
        /// </summary>
        public static bool ShowStopSharingForPersonEmailSharingTreeDialog(this IFTMMessageBoxService messageBoxService, string personName, IntPtr ownerHandle)
        {
            return Confirm(messageBoxService, GlobalStrings.StopSharingAntennaForSelectedPersonTreeDialogHeader, personName,
                GlobalStrings.StopSharingAntennaTreeDialogStopSharing, ownerHandle);
        }

        /// <summary>
        /// Deleting a guest; a guest who was invited also stops sharing.
        /// </summary>
        public static bool ShowDeleteForPersonSharingTreeDialog(this IFTMMessageBoxService messageBoxService, string personName,
            ViewerDocument.StatusEnum status, IntPtr ownerHandle)
        {
            string header = status == ViewerDocument.StatusEnum.Unknown
                ? GlobalStrings.DeleteGuestList
                : GlobalStrings.DeleteAndStopSharingAntennaForSelectedPersonTreeDialogHeader;
            return Confirm(messageBoxService, header, personName, GlobalStrings.Delete, ownerHandle);
        }

        /// <summary>
        /// Stopping the sharing with a guest, the last one of the tree when it is the only one
        /// left (personName: the guest's name).
        /// </summary>
        public static bool ShowStopSharingForLastPersonSharingTreeDialog(this IFTMMessageBoxService messageBoxService, string personName, IntPtr ownerHandle)
        {
            return Confirm(messageBoxService, GlobalStrings.StopSharingAntennaForSelectedPersonTreeDialogHeader, personName,
                GlobalStrings.StopSharingAntennaTreeDialogStopSharing, ownerHandle);
        }

        /// <summary>
        /// Stopping the sharing of the tree (treeName) with the selected guests.
        /// </summary>
        public static bool ShowStopSharingForPersonSharingTreeDialog(this IFTMMessageBoxService messageBoxService, string treeName, IntPtr ownerHandle)
        {
            return Confirm(messageBoxService, GlobalStrings.StopSharingAntennaTreeDialogHeader, treeName,
                GlobalStrings.StopSharingAntennaTreeDialogStopSharing, ownerHandle);
        }

        /// <summary>
        /// A privatized tree file can't be shared: no invitation goes out.
        /// </summary>
        public static void ShowSharingPrivitizedWarning(this IFTMMessageBoxService messageBoxService, IntPtr ownerHandle)
        {
            var okButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.OK);
            messageBoxService.CreateStandardDialog(GlobalStrings.ProductName, GlobalStrings.FilePrivatizedTitle, GlobalStrings.PrivatizeFile,
                MessageBoxImage.Warning, new[] { okButton }, okButton, ownerHandle).ShowDialog();
        }

        private static bool Confirm(IFTMMessageBoxService messageBoxService, string header, string personName, string confirmText, IntPtr ownerHandle)
        {
            var cancelButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Cancel);
            var confirmButton = MessageBoxButtonFactory.CreateClosingButton(confirmText);
            // The buttons are Cancel, then the confirming one: a result of 1 confirms.
            int? result = messageBoxService.CreateStandardDialog(GlobalStrings.ProductName, header, personName,
                MessageBoxImage.Question, new[] { cancelButton, confirmButton }, cancelButton, ownerHandle).ShowDialog();
            return result == 1;
        }
    }
}
