using System;
using FTM.Shared;
using FTM.Shared.Helpers;
using MessageBoxImage = FTM.Shared.Services.MessageBoxService.Image;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The Plan workspace's notices about tree files.
    /// </summary>
    public static class FTMMessageBoxServicePlanExtensions
    {
        /// <summary>
        /// The tree file to delete is not there any more.
        /// </summary>
        public static void ShowCannotFindTreeFileForDeleteMessage(this IFTMMessageBoxService messageBoxService, string fileName)
        {
            var okButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.OK);
            messageBoxService.CreateStandardDialog(GlobalStrings.CannotFindTreeFileTitle, GlobalStrings.CannotFindTreeFileMessage,
                fileName + Environment.NewLine + GlobalStrings.CannotFindTreeFileForDeleteDescription,
                MessageBoxImage.Warning, new[] { okButton }, okButton, IntPtr.Zero).ShowDialog();
        }
    }
}
