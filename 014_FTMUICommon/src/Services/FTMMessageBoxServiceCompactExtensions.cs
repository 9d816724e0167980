using System.Diagnostics;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services.MessageBoxService;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The program's message when a tree file cannot be compacted yet.
    /// </summary>
    public static class FTMMessageBoxServiceCompactExtensions
    {
        /// <summary>
        /// Tells the user the tree (fileName, without extension) is being uploaded to the cloud, so
        /// it cannot be compacted now.
        /// </summary>
        public static void ShowCompactWarningDuringUpload(this IFTMMessageBoxService messageBoxService, string fileName)
        {
            var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
            messageBoxService.CreateStandardDialog(GlobalStrings.CompactFileDialogTitle,
                    string.Format(GlobalStrings.TryToCompactWarningDuringTreeVaultUploadFormat, fileName),
                    null,
                    Image.Warning,
                    new[] { closeButton },
                    closeButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
        }
    }
}
