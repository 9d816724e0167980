using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services.MessageBoxService;
using FTM.UI.Common.Services;
using Microsoft.Practices.CompositeUI;
using Sync.JALTALOR.Utils;
using Sync.SMK;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel
{
    /// <summary>
    /// The new cloud copy (backup) of a tree.
    /// </summary>
    public class NewBackupVM
    {
        /// <summary>
        /// The dispatcher of the view showing this model (set by EmergencyTreeRestoreView).
        /// </summary>
        public System.Windows.Threading.Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Deletes the account's tree syncId (named docName) on the server, after the user agrees
        /// when askConfirmation is set. keepGuests and resetSNPersonIDs go to the server as
        /// IDocumentsCloudService.DeleteDocument says. True when the tree was deleted; a failure is
        /// told to the user.
        /// </summary>
        public static async Task<bool> DeleteFromTreeVault(WorkItem workItem, string syncId, bool askConfirmation, string docName,
            bool? keepGuests, IList<long> resetSNPersonIDs)
        {
            var documents = workItem.Services.Get<ICloudSyncService>()?.Documents;
            if (documents == null)
                return false;

            if (askConfirmation)
            {
                var deleteButton = MessageBoxPredefinedButtonInfoFactory.CreateDelete();
                var cancelButton = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
                var answer = workItem.Services.Get<IFTMMessageBoxService>().CreateStandardDialog(GlobalStrings.FTMDeleteTree, docName, null,
                    Image.TreeVaultAlert, new[] { deleteButton, cancelButton }, cancelButton, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
                if (answer != 0)
                    return false;
            }

            try
            {
                await documents.DeleteDocument(syncId, keepGuests, resetSNPersonIDs);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionToUserMessageAdapter.Process(ex);
                return false;
            }
        }
    }
}
