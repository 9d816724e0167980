/*
 * Shows a non-modal message saying an upload runs in the background, and lets the user pick new
 * auto-backup and media options while holding them until a running upload ends.
 * ShowUploadInBackground keeps at most one such box open and awaits a completion source that
 * MsgCustom_Closed completes. Options confirmed in TreeVaultUploadOptionsDialog are parked in
 * _defSettings. They are applied and committed at once when no upload runs, otherwise from the
 * UploadFinished handler, and they are dropped on UploadFailed. Applying starts SyncNow only when
 * an option changes from false to true.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Interop;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;
using Sync.SMK;
using SMK = global::Sync.SMK;

namespace FTM.TreeVault
{
    public class UploadInBackgroundController
    {
        private readonly WorkItem _workItem;
        private IMessageBox _msgCustom;
        /// <summary>
        /// Pending options: while both are null nothing is pending, and ApplyAndClearDefSettings
        /// does nothing unless both are set.
        /// </summary>
        private (bool? AutoBackup, bool? IncludeMedia) _defSettings;
        private readonly IUploadInBackgroundControllerServices _services;
        /// <summary>
        /// Recreated for each new message box and completed with true when that box closes.
        /// </summary>
        private TaskCompletionSource<bool?> _taskCompletionSource;

        public UploadInBackgroundController(WorkItem workItem, IUploadInBackgroundControllerServices services)
        {
            _workItem = workItem;
            _services = services;
        }


        public async Task ShowUploadInBackground()
        {
            // Off the UI thread the call re-enters on the main form through Invoke. This call
            // returns once the box is shown, without waiting for it to close.
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(new Action(() =>
                {
                    ShowUploadInBackground();

                })
                );
                return;
            }

            if (_msgCustom != null) // Move focus to the existing message box if it exists.
            {
                _msgCustom.Activate();
                return;
            }

            _taskCompletionSource = new TaskCompletionSource<bool?>();

            var buttonClose = MessageBoxPredefinedButtonInfoFactory.CreateClose(null);

            _msgCustom = _workItem.Services.Get<IFTMMessageBoxService>().CreateStandardDialog(GlobalStrings.TreeVaultCloudServices, GlobalStrings.UploadingInBackgroundTitleWindow, GlobalStrings.UploadingInBackgroundTVMessage, MessageBoxService.Image.Information, new[] { buttonClose }, buttonClose, Process.GetCurrentProcess().MainWindowHandle);

            _msgCustom.Closed += MsgCustom_Closed;
            _msgCustom.Show();

            // Completed from MsgCustom_Closed.
            await _taskCompletionSource.Task;
        }

        public void CloseUploadInBackground()
        {
            _msgCustom?.Close();
        }

        /// <summary>
        /// Drops any pending options, closes the given box, then opens the options dialog with the
        /// saved settings.
        /// </summary>
        private void OnOpenTreeVaultSettings(IMessageBox customMsgBox)
        {
            ClearDefSettings();
            customMsgBox?.Close();

            UpdateTreeVaultOptionAfterUploadDlg();
        }

        public void ClearDefSettings()
        {
            _defSettings.AutoBackup = null;
            _defSettings.IncludeMedia = null;

            if (_services.SmkCloudTreeUploadService == null)
                return;

            // Handlers are detached here, so a finished or failed upload applies or drops the
            // pending options only once.
            _services.SmkCloudTreeUploadService.UploadFinished -= CloudUploader_UploadFinished;
            _services.SmkCloudTreeUploadService.UploadFailed -= CloudUploader_UploadFailed;
        }

        private async void ApplyAndClearDefSettings()
        {
            if (!_defSettings.IncludeMedia.HasValue || !_defSettings.AutoBackup.HasValue)
            {
                return;
            }

            // A sync is needed only when an option that was off has been switched on.

            bool needToSaveResults = _services.TreeVaultSettings?.TreeVaultAutoBackup == false && _defSettings.AutoBackup == true
                || _services.TreeVaultSettings?.TreeVaultIncludeMedia == false && _defSettings.IncludeMedia == true;

            // needToSaveResults was computed from the old values above, so it must stay before
            // this overwrite. For example, saved AutoBackup false with pending true gives true,
            // which later starts SyncNow.
            if (_services.TreeVaultSettings != null)
            {
                _services.TreeVaultSettings.TreeVaultAutoBackup = _defSettings.AutoBackup;
                _services.TreeVaultSettings.TreeVaultIncludeMedia = _defSettings.IncludeMedia;
            }

            // The commit persists the new values before any sync is started.
            _services.DbSettingsManager.SettingsProvider.Commit();

            ClearDefSettings();

            if (needToSaveResults && _services.FileSyncSmkCloudService != null)
            {
                // Because the method is async void, its caller does not wait for this sync.
                await _services.FileSyncSmkCloudService.SyncNow();
            }
        }

        private void UpdateTreeVaultOptionAfterUploadDlg()
        {
            if (_services.TreeVaultSettings == null)
                return;

            // Unset saved options open the dialog as false.
            var autoBackup = _services.TreeVaultSettings.TreeVaultAutoBackup ?? false;
            var includeMedia = _services.TreeVaultSettings.TreeVaultIncludeMedia ?? false;
            var vm = new TreeVaultUploadOptionsViewModel(_services.TreeVaultJournalProvider, _services.ManageTreeVaultSubscription, autoBackup, includeMedia);

            var dlg = new TreeVaultUploadOptionsDialog() { DataContext = vm };

            var mainFormHandle = System.Windows.Forms.Application.OpenForms[0].Handle;

            var helper = new WindowInteropHelper(dlg);
            helper.EnsureHandle();    // This avoids the double-set Owner problem
            helper.Owner = mainFormHandle;

            // If the dialog is not confirmed, the saved settings stay untouched and nothing is
            // pending.
            if (dlg.ShowDialog() != true)
            {
                return;
            }

            _defSettings.AutoBackup = vm.AutoBackup;
            _defSettings.IncludeMedia = vm.IncludeMedia;

            var cloudUploader = _services.SmkCloudTreeUploadService;

            if (cloudUploader == null)
            {
                // With no upload service, the choice is discarded rather than applied.
                ClearDefSettings();
                return;
            }

            // During an upload, the choice waits until UploadFinished applies it or UploadFailed
            // discards it.
            if (cloudUploader.IsUploading)
            {
                cloudUploader.UploadFinished += CloudUploader_UploadFinished;
                cloudUploader.UploadFailed += CloudUploader_UploadFailed;
            }
            else
            {
                ApplyAndClearDefSettings();
            }
        }

        private void CloudUploader_UploadFailed(Exception obj)
        {
            ClearDefSettings();
        }

        private void CloudUploader_UploadFinished(UploadFinishedArgs e)
        {
            ApplyAndClearDefSettings();
        }

        private void MsgCustom_Closed(object sender, EventArgs e)
        {
            _taskCompletionSource.SetResult(true);
            _msgCustom.Closed -= MsgCustom_Closed;
            // Clearing _msgCustom lets the next ShowUploadInBackground create a new box and
            // completion source instead of activating this closed one.
            _msgCustom = null;
        }
    }
}
