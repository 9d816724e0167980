/*
 * Implements the sync library's login UI callbacks on top of the work item's services. It covers
 * logout with guards against running transfers, sign-in through the registration dialog, and error
 * dialogs for locked or guest accounts. UI work is moved onto the main form's thread, either
 * through Invoke or by starting tasks on the form's TaskScheduler, so callers on other threads get
 * a Task to await. Every method looks up its services from the work item when it runs instead of
 * caching them.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using FTM.UI;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Extra.Registration;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;
using SMK = Sync.SMK;
using InstallerLib.Registration;

namespace FTM.TreeVault
{
    public class SydeNorSyncLoginUiService : SMK.ICloudSyncLoginUiService
    {
        private readonly WorkItem _workItem;
        /// <summary>
        /// Runs after the first-sign-in check in the registration flow succeeds; it may be null.
        /// </summary>
        private readonly Action _initTreeVaultForDocument;
        private readonly Func<CancellationToken, Task> _tryLoginWithSavedCredentials;

        public SydeNorSyncLoginUiService(WorkItem workItem, Action initTreeVaultForDocument, Func<CancellationToken, Task> tryLoginWithSavedCredentials)
        {
            _workItem = workItem;
            _initTreeVaultForDocument = initTreeVaultForDocument;
            _tryLoginWithSavedCredentials = tryLoginWithSavedCredentials;
        }

        /// <summary>
        /// Refuses to log out while a tree download or upload is running and shows an explanation
        /// instead. Downloads are checked first, so when both are active only the download message
        /// appears. Errors from sign-out are swallowed, so the returned task still completes
        /// normally.
        /// </summary>
        public async Task LogoutTreeVault()
        {
            if (_workItem.Services.Get<SMK.Services.ITreeDownloadAggregatorService>().HasAnyDownloads)
            {
                DisplayLogoutWhileDownloadMessageBox();
                return;
            }

            if (_workItem.Services.Get<SMK.ISmkCloudTreeUploadService>().IsUploading)
            {
                DisplayLogoutWhileUploadMessageBox();
                return;
            }

            var cloudSyncService = _workItem.Services.Get<SMK.ICloudSyncService>();
            try
            {
                await cloudSyncService.SSOLogoutAsync();
            }
            catch { }
        }

        /// <summary>
        /// A modal error dialog owned by the process main window; it blocks until the user
        /// dismisses it. The upload variant below follows the same pattern.
        /// </summary>
        private void DisplayLogoutWhileDownloadMessageBox()
        {
            CustomMessageBoxHelper
                .CreateStandardDialog(
                    _workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>(),
                    GlobalStrings.TreeVaultCloudServices,
                    GlobalStrings.DownloadingTreeFromTreeVault,
                    GlobalStrings.TreeVault_LogoutWhileDownload,
                    Image.Error,
                    Process.GetCurrentProcess().MainWindowHandle
                ).ShowDialog();
        }

        private void DisplayLogoutWhileUploadMessageBox()
        {
            CustomMessageBoxHelper
                .CreateStandardDialog(
                    _workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>(),
                    GlobalStrings.TreeVaultCloudServices,
                    GlobalStrings.UploadingTreeToTreeVault,
                    GlobalStrings.TreeVault_LogoutWhileUpload,
                    Image.Error,
                    Process.GetCurrentProcess().MainWindowHandle
                ).ShowDialog();
        }

        /// <summary>
        /// Runs the dialog on the main form's thread. From another thread, Invoke blocks until the
        /// dialog closes; on the UI thread it is called directly.
        /// </summary>
        public void LoginWindowTreeVault()
        {
            if (FTMForm.Instance.InvokeRequired)
                FTMForm.Instance.Invoke((Action)(() => LoginWindowTreeVaultInternal()));
            else
                LoginWindowTreeVaultInternal();
        }

        private void LoginWindowTreeVaultInternal()
        {
            LoginWindowTreeVaultInternalImpl();
        }

        private void LoginWindowTreeVaultInternalImpl(SMK.ILoginDelegate loginDelegate = null)
        {
            var cloudService = _workItem.Services.Get<SMK.ICloudSyncService>();
            if (cloudService == null)
                return;

            // Expiry notifications stay suppressed while the dialog is open. The finally block
            // turns them back on even when the dialog throws, and that exception is swallowed.
            cloudService.SuppressIsExpiredNotification = true;
            try
            {
                RegistrationDialog.CreateWithOwnerHandle(FTMForm.Instance.Handle, _workItem, false, true).ShowDialog();
                // This follow-up runs only when the about-view setting is still on, the user ended
                // up logged in and the welcome wizard has not been shown. The setting is cleared
                // and saved before the callback, so it runs at most once.
                if (Settings.Default.ShowAboutTVWebView && cloudService.IsLoggedIn && !RegistrationTools.TV2WelcomeWizardShown)
                {
                    Settings.Default.ShowAboutTVWebView = false;
                    Settings.Default.Save();
                    _initTreeVaultForDocument?.Invoke();
                }
            }
            catch { }
            finally
            {
                cloudService.SuppressIsExpiredNotification = false;
            }
        }

        public Task Login(SMK.ILoginDelegate loginDelegate)
        {
            // Queues the dialog on the main form's TaskScheduler so it runs on the UI thread, and
            // the returned task completes when the modal dialog closes. LongRunning does not move
            // the work off that scheduler.
            return Task.Factory.StartNew(() => LoginWindowTreeVaultInternalImpl(loginDelegate),
                CancellationToken.None, TaskCreationOptions.LongRunning, FTMForm.Instance.TaskScheduler);
        }

        /// <summary>
        /// For a locked account: passes the email, the live-chat label and the live-chat URL, in
        /// that order, as format arguments to the message. It offers an assistance link button,
        /// which is the default, and Cancel. The dialog is owned by the currently active window
        /// rather than the main window.
        /// </summary>
        public Task ProcessUserHasBeenLockedByNOKError(string email)
        {
            return Task.Factory.StartNew(() =>
            {
                var button1 = MessageBoxPredefinedButtonInfoFactory.CreateOpenUriButton(GlobalStrings.GetSyncAssistance, LocationProvider.Current.TreeVaultNOKCannotLoginGetAssistance, FTM.Shared.Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Left);
                var button2 = MessageBoxPredefinedButtonInfoFactory.CreateCancel(alignment: FTM.Shared.Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Left);

                _workItem.Services.Get<FTM.UI.Common.Services.IFTMMessageBoxService>().CreateStandardDialog(
                    GlobalStrings.TreeVaultCloudServices, GlobalStrings.CannotLoginToTVAccount,
                    string.Format(GlobalStrings.UserHasBeenLockedByNOKMessage, email, GlobalStrings.TreeVaultLiveChat, LocationProvider.Current.TreeVaultNOKCannotLoginLiveChat.AbsoluteUri),
                    FTM.Shared.Services.MessageBoxService.Image.Exclamation,
                    new[] { button1, button2 },
                    button1,
                    Win32API.GetActiveWindow()
                ).ShowDialog();
            }, CancellationToken.None, TaskCreationOptions.LongRunning, FTMForm.Instance.TaskScheduler);
        }

        /// <summary>
        /// For a guest login: explains that an owner account is required and offers a default
        /// button that opens the verify address, plus OK. Like the other dialogs, it runs on the
        /// main form's scheduler.
        /// </summary>
        public Task ProcessGuestUserLogin()
        {
            return Task.Factory.StartNew(() =>
            {
                var button1 = MessageBoxPredefinedButtonInfoFactory.CreateOpenUriButton(GlobalStrings.ObtainFTM, LocationProvider.Current.TreeVaultVerify, FTM.Shared.Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Left);
                var button2 = MessageBoxPredefinedButtonInfoFactory.CreateOk(alignment: FTM.Shared.Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Left);

                _workItem.Services.Get<FTM.UI.Common.Services.IFTMMessageBoxService>().CreateStandardDialog(
                    GlobalStrings.TreeVaultCloudServices, GlobalStrings.OwnerAccountRequired, GlobalStrings.OwnerAccountRequiredDesciption,
                    Image.Error,
                    new[] { button1, button2 },
                    button1,
                    Process.GetCurrentProcess().MainWindowHandle
                ).ShowDialog();
            }, CancellationToken.None, TaskCreationOptions.LongRunning, FTMForm.Instance.TaskScheduler);
        }
    }
}
