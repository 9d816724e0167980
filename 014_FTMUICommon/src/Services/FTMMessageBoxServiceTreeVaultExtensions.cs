using System;
using System.Diagnostics;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services.MessageBoxService;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The program's questions about replacing the tree of a full cloud account.
    /// </summary>
    public static class FTMMessageBoxServiceTreeVaultExtensions
    {
        /// <summary>
        /// The account holds as many trees as it may: true when the user agrees to replace its tree
        /// with this one.
        /// </summary>
        public static bool ShowReplaceDialog(this IFTMMessageBoxService messageBoxService)
        {
            var replaceButton = MessageBoxPredefinedButtonInfoFactory.CreateReplace();
            var cancelButton = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
            var result = messageBoxService.CreateStandardDialog(GlobalStrings.ReplaceTreeVaultTreeTitle,
                    GlobalStrings.AntennaTreeConfirmReplacement,
                    GlobalStrings.AntennaTreeConfirmReplacementText,
                    Image.TreeVaultAlert,
                    new[] { replaceButton, cancelButton },
                    cancelButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
            return result == 0;
        }

        /// <summary>
        /// The account's tree has guests or sticky notes: it can't be replaced.
        /// </summary>
        public static void ShowCannotReplaceDialog(this IFTMMessageBoxService messageBoxService)
        {
            var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
            messageBoxService.CreateStandardDialog(GlobalStrings.ReplaceTreeVaultTreeTitle,
                    GlobalStrings.AntennaTreeCannotBeDeletedOrReplaced,
                    GlobalStrings.AntennaTreeCannotBeDeletedOrReplacedText,
                    Image.TreeVaultAlert,
                    new[] { closeButton },
                    closeButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
        }

        /// <summary>
        /// The account holds as many trees as it may: offers to delete its tree. True when the user
        /// chose to and deleteTree (run off the UI thread) deleted it.
        /// </summary>
        public static bool ShowDeleteTreeDialog(this IFTMMessageBoxService messageBoxService, Func<Task<bool>> deleteTree)
        {
            var deleteButton = MessageBoxPredefinedButtonInfoFactory.CreateDelete();
            var cancelButton = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
            var result = messageBoxService.CreateStandardDialog(GlobalStrings.FTMDeleteTree,
                    GlobalStrings.TreeVaultAccountReached,
                    null,
                    Image.TreeVaultAlert,
                    new[] { deleteButton, cancelButton },
                    cancelButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
            return result == 0 && Task.Run(deleteTree).Result;
        }

        /// <summary>
        /// The replaced tree had invited guests: true when the user keeps their invitations.
        /// </summary>
        public static bool ShowSaveInvitationsStickyNotesDialog(this IFTMMessageBoxService messageBoxService)
        {
            var keepButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.KeepAccessButtonContent);
            var noButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.No);
            var result = messageBoxService.CreateStandardDialog(GlobalStrings.ReplaceTreeVaultTreeTitle,
                    GlobalStrings.Invitations,
                    null,
                    Image.TreeVaultAlert,
                    new[] { keepButton, noButton },
                    keepButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
            return result == 0;
        }
    }
}
