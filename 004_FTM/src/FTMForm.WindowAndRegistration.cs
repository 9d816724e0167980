/*
 * Runs the main window's life cycle: it restores and saves its size and position, applies fonts
 * and colours, and handles the sign-in and registration dialogs. On load it restores the window
 * bounds and attaches a connection-state handler. On first show it closes the splash screen,
 * installs the login dialog factories and picks which registration or welcome dialog to show. On
 * closing it can refuse the close while a download, sync or upload is running, or wait for local
 * changes to be copied. Otherwise it detaches handlers, cancels `_formClosingCts`, saves the
 * bounds, runs a last auto-sync, closes the open database and executes the exit command. The
 * Veldania and FamilySearch dialog methods all marshal onto the UI thread through `Invoke` and use
 * flags so that only one such dialog runs at a time.
 */
namespace FTM
{
    using FTM.Connectivity;
    using FTM.Data;
    using FTM.Data.DB;
    using FTM.Data.DF;
    using FTM.Data.NextDB;
    using FTM.NotifyIcon;
    using FTM.Shared;
    using FTM.Shared.Controls;
    using FTM.Shared.Services;
using static FTM.Shared.Utils;
    using FTM.Sync.Manager;
    using FTM.Sync.Shared;
    using FTM.TreeVault;
    using FTM.UI;
    using FTM.UI.Common;
    using FTM.UI.Common.Services;
    using FTM.UI.CustomMessageBoxes;
    using FTM.UI.Extra;
    using FTM.UI.Extra.FSLogin;
    using FTM.UI.Extra.Registration;
    using FTM.UI.Extra.Registration.Views;
    using FTM.UI.PlanModule.Properties;
    using FTM.WNotifier;
    using FTM.WPFControls;
    using InstallerLib;
    using InstallerLib.Registration;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.UIElements;
    using Microsoft.Practices.CompositeUI.WinForms;
    using Microsoft.Practices.EnterpriseLibrary.Caching;
    using TaldaTor.Shared.Interfaces;
    using Newtonsoft.Json;
    using global::Sync.JALTALOR;
    using global::Sync.SMK;
    using IJaltalorCloudTreeUploadService = global::Sync.SMK.ISmkCloudTreeUploadService;
    using IFileSyncJaltalorCloudService = global::Sync.SMK.IFileSyncSmkCloudService;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Automation;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using WebServiceProxies;
    using WebServiceProxies.API3.Authorization;
    using WebServiceProxies.API3.Exception;
    using WebServiceProxies.FamilySearch;
    using WebServiceProxies.FamilySearch.Authorization;
    using WebServiceProxies.TreeVault;

    public partial class FTMForm : Form
    {
        /// <summary>
        /// Refresh ToolStrips colors after a personnalisations change
        /// </summary>
        public void RefreshToolStrips()
        {
            // Invalidating both strips forces a repaint, so their renderers pick up the new colour
            // settings; the plain controls below are given the colour directly.
            _mainToolStrip.Invalidate();
            _mainMenuStrip.Invalidate();
            picSync.BackColor = FTM.Shared.Settings.Default.ControlColor;
            panelMediaProcessing.BackColor = FTM.Shared.Settings.Default.ControlColor;
            picFamSearch.BackColor = FTM.Shared.Settings.Default.ControlColor;
            _syncProgressPanel.BackColor = FTM.Shared.Settings.Default.ControlColor;
        }

        public void ShowStatusMessage(FtmStatusMessage message)
        {
            // Display is handed to `_statusMessage`, whose queue is started at the end of
            // `OnShown`.
            _statusMessage.ShowMessage(message);
        }

        #region WINDOW
        #region Size & Saves

        private void SaveWindowBounds()
        {
            // The maximized flag is saved on every call, but the bounds are written only in the
            // Normal state. A maximized or minimized window therefore keeps the restore rectangle
            // from before, and `LoadWindowBounds` can rebuild both.
            FTM.Shared.Settings.Default.WindowMaximized = _ThisForm.WindowState == FormWindowState.Maximized;

            if (_ThisForm.WindowState == FormWindowState.Normal)
            {
                // Stored as "X,Y,Width,Height", e.g. "100,50,1366,768", which is the exact
                // four-part form `LoadWindowBounds` splits on commas.
                FTM.Shared.Settings.Default.WindowBounds = string.Format("{0},{1},{2},{3}", new object[] { this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height });
            }
        }

        private void LoadDefaultWindowBounds()
        {
            // The default is 1366x768, shrunk to the screen's working area. A 1280x720 working
            // area gives 1280x720, while a 1920x1040 one keeps 1366x768.
            int myWidth = 1366;
            int myHeight = 768;

            // Get the screen properties from the main form to see if it is too large for the screen
            Screen currentScreen = Screen.FromControl(this);
            if (currentScreen.WorkingArea.Width < myWidth) myWidth = currentScreen.WorkingArea.Width;
            if (currentScreen.WorkingArea.Height < myHeight) myHeight = currentScreen.WorkingArea.Height;

            this.Size = new Size(myWidth, myHeight);
            this.CenterToScreen();
            // The default is saved straight away, so the next start finds valid bounds even if the
            // window is never resized.
            SaveWindowBounds();
        }

        private void LoadWindowBounds()
        {
            // Falls back to the default size whenever the setting is empty, does not have exactly
            // four comma-separated parts, or does not fit the screen that holds its top-left
            // corner.
            string bounds = FTM.Shared.Settings.Default.WindowBounds;
            if (string.IsNullOrEmpty(bounds))
            {
                LoadDefaultWindowBounds();
                return;
            }
            string[] split = bounds.Split(',');
            if (split != null && split.Length == 4)
            {
                int currentFormLocationX = Convert.ToInt32(split[0]);
                int currentFormLocationY = Convert.ToInt32(split[1]);
                int currentFormSizeW = Convert.ToInt32(split[2]);
                int currentFormSizeH = Convert.ToInt32(split[3]);
                int allowedOffscreenW, allowedOffscreenH;
                // The allowance is the window frame outside the client area. A width that exceeds
                // the screen by no more than the frame is still accepted.
                GetAllowedOffscreen(out allowedOffscreenW, out allowedOffscreenH);
                Screen currentScreen = Screen.FromPoint(new Point(currentFormLocationX, currentFormLocationY));
                // Example: a saved width of 1940 with a 16 px frame allowance on a 1920 px screen
                // gives 1924 > 1920, so the defaults are used. A corner that lies on no connected
                // screen (e.g. a monitor that was unplugged) also resets the window.
                if (currentFormSizeW - allowedOffscreenW > currentScreen.Bounds.Width
                    || currentFormSizeH - allowedOffscreenH > currentScreen.Bounds.Height
                    || !FTMForm.ThisPointIsOnOneOfTheConnectedScreens(new Point(currentFormLocationX, currentFormLocationY)))
                {
                    LoadDefaultWindowBounds();
                    return;
                }
                else
                {
                    this.Location = new Point(currentFormLocationX, currentFormLocationY);
                    this.Size = new Size(currentFormSizeW, currentFormSizeH);
                }
            }
            else
            {
                LoadDefaultWindowBounds();
                return;
            }

            // Reached only on the restored-bounds path; each default path has already returned
            // without maximizing, activating or bringing the window to front.
            if (FTM.Shared.Settings.Default.WindowMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            this.Activate();
            this.BringToFront();
        }

        private void GetAllowedOffscreen(out int allowedOffscreenW, out int allowedOffscreenH)
        {
            // Both values are frame sizes of the current window. The caption height is taken off
            // the vertical value so the title bar is not counted as allowed offscreen space.
            allowedOffscreenW = (this.Bounds.Width - this.ClientRectangle.Width);
            // Example: Bounds 1382x807 with client 1366x768 and a 23 px caption gives 16 and 16.
            allowedOffscreenH = (this.Bounds.Height - this.ClientRectangle.Height
                - SystemInformation.CaptionHeight);

            // Clamped to zero so that an odd frame measure can never make the size check in
            // `LoadWindowBounds` stricter than the screen size.
            allowedOffscreenW = Math.Max(allowedOffscreenW, 0);
            allowedOffscreenH = Math.Max(allowedOffscreenH, 0);
        }

        public static bool ThisPointIsOnOneOfTheConnectedScreens(Point thePoint)
        {
            bool currentRso = false;

            // Every screen is checked with no early exit; the result is true if any screen's full
            // bounds (not its working area) contain the point.
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                if (Screen.AllScreens[i].Bounds.Contains(thePoint))
                {
                    currentRso = true;
                }
            }

            return currentRso;
        }
        #endregion
        #region Font

        public void setApplicationFonts()
        {
            // if the software is in large fonts, we launch it with a bigger default font
            if (FTM.Shared.Settings.Default.LargeFonts)
            {
                // Large fonts use 9.75 pt, the normal setting 8.25 pt. Only the main workspace
                // gets the font, and child controls inherit it unless they set their own.
                this._mainWorkspace.Font = new Font("MS Sans Serif", 9.75f);
            }
            else
            {
                this._mainWorkspace.Font = new Font("MS Sans Serif", 8.25f);
            }
            this.Invalidate();
        }
        #endregion

        private void _mainMenuStrip_Click(object sender, EventArgs e)
        {

        }

        #endregion

        private void FTMForm_ResizeEnd(object sender, EventArgs e)
        {
            // Runs once a move or resize drag ends, so the saved bounds follow the user without
            // writing on every intermediate size step.
            SaveWindowBounds();
        }

        private void FTMForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Calls that come in while this handler is already running return at once without
            // cancelling or repeating the shutdown steps.
            if (_isFormClosingInProgress)
            {
                return;
            }

            _isFormClosingInProgress = true;

            // The `finally` clears the flag on every exit, including the early cancel paths, so a
            // refused close can be tried again later.
            try
            {
                // A tree download is in progress, so closing is rejected.
                try
                {
                    // Any exception from the download check is swallowed, so a missing or failing
                    // service never blocks closing.
                    var downloadAggregatorService = WorkItem.Services.Get<global::Sync.SMK.Services.ITreeDownloadAggregatorService>();
                    if (downloadAggregatorService != null && downloadAggregatorService.HasAnyDownloads)
                    {
                        FTM.UI.CustomMessageBoxes.CustomMessageBoxHelper.CreateStandardDialog(
                            WorkItem.Services.Get<IFTMMessageBoxService>(),
                            GlobalStrings.TreeVaultCloudServices,
                            GlobalStrings.DownloadingTreeFromTreeVault,
                            GlobalStrings.DownloadingTreeVaultTreeAppCloseWarrning,
                            FTM.Shared.Services.MessageBoxService.Image.Warning,
                            Process.GetCurrentProcess().MainWindowHandle)
                            .ShowDialog();

                        // Setting `Cancel` keeps the window open; the early return skips all
                        // shutdown work below.
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }

                var syncService = WorkItem.Services.Get<IWorkingSyncService>(true);

                // A false result means the user chose not to stop the running sync, so the close
                // is refused.
                if (!CheckFileSyncState.CheckSyncAndAskUserToCancel(
                    WorkItem,
                    syncService,
                    $"{GlobalStrings.Close} {GlobalStrings.ProductName}",
                    string.Format(GlobalStrings.CancelUploading_CommonMessage, GlobalStrings.Fenbera, $"{GlobalStrings.AndString} {GlobalStrings.Close.ToLower()} {GlobalStrings.ProductName}"),
                    GlobalStrings.StopAndQuit))
                {
                    e.Cancel = true;
                    return;
                }

                // TV7: Stop Tree upload
                IJaltalorCloudTreeUploadService uploadService = WorkItem.Services.Get<IJaltalorCloudTreeUploadService>();

                // An interruptible upload is cancelled silently and then treated as not running,
                // so the user is asked only about uploads that cannot be interrupted.
                var isUploadSync = uploadService.IsUploading;

                // Cancel the upload if it can be interrupted
                if (isUploadSync && uploadService.CanBeInterrupted)
                {
                    uploadService.Cancel();
                    isUploadSync = false;
                }

                var fileSyncJaltalorCloudService = WorkItem.Services.Get<IFileSyncJaltalorCloudService>();

                ProgressDialog progressDialog = null;

                // One doubles as the "range not yet known" marker: the first progress report while
                // it is still 1 takes that report's total as the dialog's range.
                int progressMaxValue = 1;

                // The callback runs from the file-sync service's SyncProgress event. It does
                // nothing once the dialog has been disposed or before it has been created.
                var updateProgressAction = new Action<(int progress, int total)>((progress) =>
                {
                    if (progressDialog != null)
                    {
                        if (!progressDialog.IsDisposed)
                        {
                            progressDialog.SetPosition(progress.progress);

                            // If `IsSyncing` already supplied a real maximum below, the value is
                            // no longer 1, so the range given to the dialog's constructor is kept.
                            if (progressMaxValue == 1)
                            {
                                progressMaxValue = progress.total;
                                progressDialog.SetRange(0, progress.total);
                            }
                        }
                    }
                });

                if (isUploadSync)
                {
                    // TV7: Ask user if TV upload should be canceled
                    if (!WorkItem.Services.Get<IFTMMessageBoxService>().ShowStopTVUploadDuringAppClose(uploadService))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (fileSyncJaltalorCloudService != null)
                {
                    int progressValue = 0;

                    // When a sync is already running, its last reported progress seeds the dialog,
                    // so the bar does not start again from zero.
                    if (fileSyncJaltalorCloudService.IsSyncing)
                    {
                        progressMaxValue = fileSyncJaltalorCloudService.LastProgressValue.Item2;
                        progressValue = fileSyncJaltalorCloudService.LastProgressValue.Item1;
                    }

                    // A sync is started here (or joined) to copy pending changes before exit,
                    // whether or not one was already running.
                    var syncTask = fileSyncJaltalorCloudService.SyncNow(true);

                    // Created unstarted and passed to the dialog; when run, it blocks until
                    // `syncTask` completes.
                    Task dummyTask = new Task(() => syncTask.GetAwaiter().GetResult());

                    using (progressDialog = new ProgressDialog(
                        $"{GlobalStrings.Close} {GlobalStrings.ProductName}",
                        false,
                        progressMaxValue,
                        dummyTask,
                        $"|||{NewTreeVaultResources.CopyingChangesHint}"))
                    {
                        // Removing the control box leaves the dialog's cancel button as the only
                        // way to stop the wait.
                        progressDialog.ControlBox = false;

                        progressDialog.SetPosition(progressValue);

                        fileSyncJaltalorCloudService.SyncProgress += updateProgressAction;

                        progressDialog.CanCancel = true;

                        // The cancel button awaits `StopSyncAsync` rather than closing the form,
                        // so the sync has a chance to stop before the dialog returns.
                        progressDialog.SetCancelButtonAsyncHandler(async () =>
                        {
                            await fileSyncJaltalorCloudService.StopSyncAsync();
                        });

                        progressDialog.ShowDialog();
                    }
                }

                // Detach connection state handler
                if (WorkItem.Services.Get<IConnectionManager>() is ConnectionManager cMgr)
                {
                    // Unsubscribing before the services are torn down keeps
                    // `OnConnectionStateChangedEvent` from firing on a closing form.
                    cMgr.ConnectionStateChangedEvent -= OnConnectionStateChangedEvent;
                }

                // Dispose NotifyIcon object
                _notifyIconManager?.Dispose();

                WorkItem.Services.Get<ITreeVaultFinalizer>().Finalize();

                // Cancelling this token ends any pending `WaitForAuthorizeAsync` in
                // `ShowTV2WelcomeWizardDialogAfterLogin`, which then leaves through its
                // `OperationCanceledException` catch.
                _formClosingCts.Cancel();

                _mainMenuStrip.Focus();

                SaveWindowBounds();

                // `onShutdown` makes it run the "IncrementalSyncDownOnShutdown" command instead of
                // the normal incremental sync.
                RunAutoSync(true);

                #region close the current database if necessary
                DataManager data = WorkItem.Services.Get<IDataService>() as DataManager;
                if (data != null && data.NextDB != null && data.NextDB.IsOpen)
                {
                    // The close command may change CurrentProject. The value is saved and written
                    // back so the setting still names the project that was open.
                    string temp = FTM.Shared.Settings.Default.CurrentProject;
                    this.fileClose.PerformClick();
                    FTM.Shared.Settings.Default.CurrentProject = temp;
                }
                #endregion

                // Reached only when no step above cancelled the close.
                WorkItem.RootWorkItem.Commands["ExitApplication"].Execute();
            }
            finally
            {
                _isFormClosingInProgress = false;
            }
        }

        private void FTMForm_Load(object sender, EventArgs e)
        {
            // Store workspace name until loading is completed
            var workspace = WorkspaceSwitcher.GetDefaultWorkspace(WorkItem);

            try
            {
                // Failures here are ignored, so the form still loads when UI Automation or
                // touch-keyboard focus tracking is unavailable.
                AutomationElement.FromHandle(Handle);
                InputPanelConfiguration.EnableFocusTracking();
            }
            catch { }

            // Bounds and fonts are applied before the menu items are set up and before switching
            // to the stored workspace.
            LoadWindowBounds();
            setApplicationFonts();
            InitFamSearchItem();
            InitDnaMatchItem();
            InitFenberaSearchItem();

            // Switch to the stored default workspace
            WorkspaceSwitcher.TrySwitchWorkspaceTo(workspace, WorkItem);


            // Load the sync icon control
            _syncIconControl.SetWorkItem(WorkItem);

            // Set the sign in/out text on the FamilySearch tooltip
            SetFamilySearchToolTip();
            

            // Attach connection state handler
            if (WorkItem.Services.Get<IConnectionManager>() is ConnectionManager cMgr)
            {
                // The current state is recorded before subscribing, so the first change event has
                // a previous state to compare with.
                _prevState = cMgr.ConnectionState;

                cMgr.ConnectionStateChangedEvent += OnConnectionStateChangedEvent;
            }
        }

        /// <summary>
        /// Event-broker subscriptions delivered on the UI thread; both just forward to the sync
        /// icon control when it exists.
        /// </summary>
        [EventSubscription("WeatherStatusChanged", ThreadOption.UserInterface)]
        public void HandleWeatherStatusChanged(object sender, WeatherStateChangedEventArgs e)
        {
            _syncIconControl?.HandleWeatherStatusChanged(sender, e);
        }

        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            _syncIconControl?.OnConnectivityChanged(sender, e);
        }

        private void RunAutoSync(bool onShutdown = false)
        {
            ISyncService syncSrv = WorkItem.Services.Get<ISyncService>(true);

            // Sync counts as available only when the service is a `SyncManager` reporting
            // `IsSyncAvailable`; any other implementation disables auto-sync.
            bool isSyncEnabled = (syncSrv is SyncManager scm ? scm.IsSyncAvailable : false);

            if (!FTM.Shared.Settings.Default.SyncIsValid)
                return;

            if (!isSyncEnabled)
                return;

            try
            {
                if (FTM.Shared.Settings.Default.SyncAuto)
                {
                    if (WorkItem.Services.Get<IDataService>() is DataManager dm)
                    {
                        // The open tree's project id must match a known sync project; otherwise
                        // nothing is synced.
                        Guid DBprojectId = new Guid(dm.NextDB.DbSettingsManager.ProjectId);

                        if (new SyncProjects(true, false).FindProject(DBprojectId) != null)
                        {
                            // Stops if the user is not logged in and the login attempt fails.
                            if (!FTMSecurity.IsLoggedIn && !FTMSecurity.Login())
                                return;

                            FtmSyncState stateOnline = syncSrv.GetOnlineState();
                            if (stateOnline != null)
                            {
                                // A sync command runs only when the local or the online tree has
                                // changed. Example: no local edits but an online change still
                                // triggers it.
                                if (HasLocalTreeChanged() || HasOnlineTreeChanged(stateOnline))
                                {
                                    if (onShutdown)
                                    {
                                        WorkItem.Commands["IncrementalSyncDownOnShutdown"].Execute();
                                    }
                                    else
                                    {
                                        WorkItem.Commands["IncrementalSyncDown"].Execute();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void _toolStripButton_MouseEnter(object sender, EventArgs e)
        {
            // Shows a hand cursor while the pointer is over a tool-strip button and restores the
            // default when it leaves.
            this.Cursor = Cursors.Hand;
        }

        private void _toolStripButton_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private event CloseSplashscreenDelegate OnCloseSplashscreen;

        protected override void OnShown(EventArgs e)
        {
            // `base.OnShown` runs first, so Shown subscribers are notified before the startup
            // dialogs below open.
            base.OnShown(e);

            OnCloseSplashscreen += FormShell_OnCloseSplashscreen;

            // These handlers let the security classes ask the form to show registration, login and
            // logout dialogs. They are attached only after the form is shown.
            FTMSecurity.OnDisplayRegistrationDialog += DisplayRegistrationDialog;
            FTMSecurity.OnDisplayLoginDialogOnly += DisplayVeldaniaLoginDialog;
            FTMSecurity.OnDisplayLogoutDialogOnly += DisplayVeldaniaLogoutDialog;

            FamilySearchSecurity.OnDisplayRegistrationDialog += DisplayFamilySearchRegistrationDialog;
            FamilySearchSecurity.OnDisplayLogoutDialogOnly += DisplayFamilySearchLogoutDialog;

            if (!FTMApplication.splashForm.IsFormClosed)
            {
                // The close request runs on the splash form's own thread through `Invoke`, and
                // only if that form is still open.
                FTMApplication.splashForm.Invoke(OnCloseSplashscreen);
            }

            // The factory builds the WebView2 login view on the UI thread, marshalling with
            // `Invoke` when called from another thread, then returns it to the caller. The view's
            // cache is cleared on start.
            FTMSecurity.InitializeUsingDialog(() =>
            {
                IOpenIDLoginDialog dlg = null;
                Action a = () =>
                {
                    var view = new WV2DialogWithContextView();
                    view.DocumentError += OnHtmlElementError;
                    view.ClearCacheOnStart();

                    dlg = view;
                };
                
                if (InvokeRequired)
                {
                    Invoke(a);
                }
                else
                {
                    a();
                }

                return dlg;
            } );

            // Same pattern for FamilySearch: the OAuth processor is created on the UI thread and
            // given this form's handle, so its dialog has the main window as owner.
            FamilySearchSecurity.InitializeUsingDialog(() =>
            {
                OAuthDialog.OAuthDialogProcessor dlgProcessor = null;
                Action a = () =>
                {
                    dlgProcessor = new OAuthDialog.OAuthDialogProcessor();

                    dlgProcessor.Handle = Handle;
                };

                if (InvokeRequired)
                {
                    Invoke(a);
                }
                else
                {
                    a();
                }

                return dlgProcessor;
            });

            if (FamilySearchSecurity.NeedLoginOnSetOpenIdDialog())
            {
                DisplayFamilySearchRegistrationDialog(RegistrationSteps.FamilySearch);
            }

            WV2LogoutProcessor.SetDispatcher(Dispatcher.CurrentDispatcher);

            // The productivity wizard is a candidate only on the first run after an update and
            // when product registration is not complete.
            bool showProductivityWizard = (FTMApplication.IsFirstRunAfterUpdate && RegistrationTools.SavedRegistrationResult != RegistrationResult.Registered);

            bool registrationDialogShown = false;

            // Registered or RegisteredFailed shows the registered step with the login dialog
            // disabled, and marks that no other registration dialog may show. Expired or error
            // states just resend the registration info in the background.
            switch (RegistrationTools.SavedRegistrationResult)
            {
                case RegistrationResult.Registered:
                case RegistrationResult.RegisteredFailed:
                    registrationDialogShown = true;
                    WebServiceProxies.FTMSecurity.DisableLoginDialog();
                    DisplayRegistrationDialog(RegistrationSteps.Registered);
                    WebServiceProxies.FTMSecurity.EnableLoginDialog();

                    if (RegistrationTools.TreeVaultRegistrationResult ==
                        TVRegistrationResult.Registered)
                    {
                        RegistrationTools.TV2WelcomeWizardShown = true;
                    }

                    break;

                case RegistrationResult.RegisteredExpired:
                case RegistrationResult.RegisteredWithError:
                    RegistrationTools.CheckRegistrationInfoAndSendIfNeedAsync();
                    break;
            }

            // The welcome wizard is wanted until it has been marked shown; a product that is also
            // wanted makes the productivity wizard require it too.
            bool showTV2Wizard = !RegistrationTools.TV2WelcomeWizardShown;

            showProductivityWizard &= showTV2Wizard;

            var cloudSyncService = WorkItem?.Services?.Get<ICloudSyncService>();

            if (!registrationDialogShown)
            {
                // The TreeVaultSync step is offered only when the cloud service exists, its user
                // is not logged in and the user has not skipped all TreeVault steps. Logging in
                // there shows the welcome wizard at once.
                if (showProductivityWizard &&
                    RegistrationTools.TreeVaultRegistrationResult != TVRegistrationResult.SkippedAll &&
                    cloudSyncService != null &&
                    !cloudSyncService.IsLoggedIn)
                {
                    DisplayRegistrationDialog(RegistrationSteps.TreeVaultSync);
                    if (cloudSyncService.IsLoggedIn)
                    {
                        ShowTV2WelcomeWizardDialogAfterLogin(cloudSyncService);
                        showTV2Wizard = false;
                    }
                }

                // No further sign-in prompt when registration ended with an error or as Mispelled.
                if (RegistrationTools.SavedRegistrationResult != RegistrationResult.RegisteredWithError &&
                    RegistrationTools.SavedRegistrationResult != RegistrationResult.Mispelled)
                {
                    var fenberaRegistrationResult = RegistrationTools.FenberaRegistrationResult;
                    var familyRegistrationResult = RegistrationTools.FamilySearchRegistrationResult;
                    var tvRegistrationResult = RegistrationTools.TreeVaultRegistrationResult;

                    // At most one of the TreeVault, Fenbera and FamilySearch dialogs is shown per
                    // start, in that order of priority.
                    if (tvRegistrationResult != TVRegistrationResult.SkippedTreeVaultSync &&
                        tvRegistrationResult != TVRegistrationResult.Registered &&
                        cloudSyncService != null &&
                        !cloudSyncService.IsLoggedIn)
                    {
                        DisplayRegistrationDialog(RegistrationSteps.TreeVault);
                        if (RegistrationTools.TreeVaultRegistrationResult ==
                            TVRegistrationResult.Registered)
                        {
                            RegistrationTools.TV2WelcomeWizardShown = true;
                            showTV2Wizard = false;
                        }
                    }
                    else if (fenberaRegistrationResult != FenberaRegistrationResult.Skipped &&
                             fenberaRegistrationResult != FenberaRegistrationResult.Registered &&
                             !FTMSecurity.IsLoggedIn)
                    {
                        // Login dialogs are disabled around these registration steps and enabled
                        // again afterwards, so the security classes do not open their own login
                        // dialog at the same time.
                        WebServiceProxies.FTMSecurity.DisableLoginDialog();
                        DisplayRegistrationDialog(RegistrationSteps.Fenbera);
                        WebServiceProxies.FTMSecurity.EnableLoginDialog();
                    }
                    else if (familyRegistrationResult != FSRegistrationResult.Skipped &&
                             familyRegistrationResult != FSRegistrationResult.Registered &&
                             !FamilySearchSecurity.IsLoggedIn)
                    {
                        WebServiceProxies.FTMSecurity.DisableLoginDialog();
                        DisplayRegistrationDialog(RegistrationSteps.FamilySearch);
                        WebServiceProxies.FTMSecurity.EnableLoginDialog();
                    }
                }
            }

            // Still true only if no path above showed the wizard or registered TreeVault; it then
            // waits for authorization before showing.
            if (showTV2Wizard)
            {
                ShowTV2WelcomeWizardDialogAfterLogin(cloudSyncService);
            }

            // Raised only after all startup dialogs have closed.
            SplashScreenClosed.Raise(this, EventArgs.Empty);

            if (FTM.Shared.Settings.Default.IsSearchFirstRun)
            {
                // On the search first run, the pending open-database action (if one is set) runs
                // now, once the splash screen is gone.
                OpenDbAfterSplashCloseAction?.Invoke();
            }

            RunAutoSync();

            FTM.Shared.Settings.Default.MRU.Refresh();
            // Force icons update
            WorkItem.EventTopics.Get("FileMruChanged")?.Fire(this, EventArgs.Empty, WorkItem, PublicationScope.Global);

            _statusMessage.RunMessageQueue();
        }

        #region Registration Commands

        [CommandHandler("Registration")]
        public void HandleRegistrationCommand(object sender, EventArgs e)
        {
            // Resets the dialog options to the startup defaults, then opens the dialog in manual
            // mode with no start step, so those defaults decide where it starts.
            RegistrationDialogOptions.Instance.CreateStartupDefaultOptions();
            FTMSecurity.DisableLoginDialog();
            DisplayRegistrationDialog(null, true);
            FTMSecurity.EnableLoginDialog();
        }

        /// <summary>
        /// Default dialog called at startup by Options
        /// </summary>
        /// <param name="startupOptions">What to show at startup is processing</param>
        public void DisplayRegistrationDialog(RegistrationSteps startupOptions)
        {
            DisplayRegistrationDialog(startupOptions, false);
        }

        /// <summary>
        /// If params is not set, it's use this function to display the registration dialog by manuel action
        /// </summary>
        /// <param name="startupOptions">What to show at startup is processing</param>
        /// <param name="manualRegistration">manuel action mode</param>
        public void DisplayRegistrationDialog(RegistrationSteps? startupOptions = default, bool manualRegistration = false)
        {
            // With a null step the options set earlier (e.g. by the Registration command) stay as
            // they are.
            if (startupOptions != null)
            {
                RegistrationDialogOptions.Instance.SetStartupOptions((RegistrationSteps)startupOptions);
                RegistrationDialogOptions.Instance.StartAtStep = (RegistrationSteps)startupOptions;
            }

            Action action = () =>
            {
                // The dialog is run on the UI thread with the main window's handle as owner; its
                // result and position are not used here.
                RCR registrationRunOnce = new RCR();

                registrationRunOnce.RegistrationDialog.ManuelRegistration = manualRegistration;

                Point pt;
                RegistrationDialog.DialogResults dialogResult = registrationRunOnce.DialogResults(true, Utils.GetHandleForDialogUsingMainFormWindow(), out pt);
            };


            if (InvokeRequired)
            {
                Invoke(new Action(action));
            }
            else
            {
                action();
            }
        }

        private void DisplayVeldaniaLoginDialog()
        {
            Action action = () =>
            {
                // The flag turns away a second Veldania login, Veldania logout or FamilySearch
                // logout while one of them is running. All exceptions are caught, so it is always
                // cleared.
                if (_displayingVeldaniaDialog)
                    return;
                _displayingVeldaniaDialog = true;
                try
                {
                    API3OpenID.Instance.MakeLogin();
                }
                catch (UserWorkFlowException workFlowEx)
                {
                    // A BadRequest from the login workflow is shown as a no-internet message;
                    // every other failure is ignored.
                    if (workFlowEx.Code == HttpStatusCode.BadRequest)
                    {
                        MessageBox.Show(GlobalStrings.SyncNoInternetConnection, GlobalStrings.NoInternetConnection, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (API3AuthorizationTokenException) { }
                catch { }

                _displayingVeldaniaDialog = false;
            };

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        private void DisplayVeldaniaLogoutDialog()
        {
            Action action = () =>
            {
                if (_displayingVeldaniaDialog)
                    return;
                _displayingVeldaniaDialog = true;

                var logoutProcessor = new WV2LogoutProcessor();
                try
                {
                    API3OpenID.Instance.MakeLogout(logoutProcessor);
                }
                catch (API3AuthorizationTokenException) { }
                catch { }

                _displayingVeldaniaDialog = false;
            };

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        private void DisplayFamilySearchRegistrationDialog(RegistrationSteps startupOptions)
        {
            Action action = () =>
            {
                // Uses its own flag, separate from the Veldania one, so a FamilySearch login can
                // start while a Veldania dialog runs.
                if (_displayingFsDialog)
                    return;
                _displayingFsDialog = true;

                bool loginSucceeded = false;
                // The login state is captured first so the auto-search dialog below appears only
                // when this call moves the user from logged out to logged in.
                bool isLogged = FamilySearchSecurity.IsLoggedIn;

                var view = new WV2DialogWithContextView();
                try
                {
                    FSOpenID.Instance.MakeLogin(view);
                    loginSucceeded = true;

                }
                catch (UserWorkFlowException workFlowEx)
                {
                    if (workFlowEx.Code == HttpStatusCode.BadRequest)
                    {
                        MessageBox.Show(FTM.Properties.Resources.NotConnectedMessage, FTM.Properties.Resources.NotConnectedCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (API3AuthorizationTokenException) { }
                catch { }
                finally
                {
                    // Every failed or cancelled login, whatever the exception, is traced as a
                    // business login error.
                    if (!loginSucceeded)
                    {
                        InstrumentationTracer.TraceEvent(TraceEventType.Error, FTM.Shared.EventId.BusinessLoginFailed, "FSHint.LogInError");
                    }
                }

                _displayingFsDialog = false;

                // True whenever a data service is registered; no check is made that a tree is
                // actually open.
                bool isDBOpen = (WorkItem?.Services?.Get<IDataService>() != null);

                if (FamilySearchSecurity.IsLoggedIn && !isLogged && isDBOpen)
                {
                    // Shown only after a fresh FamilySearch login with a data service present.
                    AutoSearchFSDialog.ShowDialogOnce(this);
                }
            };

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// This uses the same flag as the Fenbera login and logout, so none of these three starts
        /// while another is running.
        /// </summary>
        private void DisplayFamilySearchLogoutDialog()
        {
            Action action = () =>
            {
                if (_displayingVeldaniaDialog)
                    return;
                _displayingVeldaniaDialog = true;

                var logoutProcessor = new WV2LogoutProcessor();
                try
                {
                    FSOpenID.Instance.MakeLogout(logoutProcessor);
                }
                catch (API3AuthorizationTokenException) { }
                catch { }

                _displayingVeldaniaDialog = false;
            };

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        /// <summary>
        /// An async void method: its catches keep exceptions from escaping to the UI
        /// synchronization context.
        /// </summary>
        internal async void ShowTV2WelcomeWizardDialogAfterLogin(ICloudSyncService cloudSyncService)
        {
            cloudSyncService = cloudSyncService ?? WorkItem?.Services?.Get<ICloudSyncService>();

            if (cloudSyncService == null)
                return;

            // The scheduled event is raised before any waiting, even if the wizard is never shown.
            TV2WelcomeWizardScheduled.Raise(this);

            try
            {
                var token = _formClosingCts.Token;

                // Waits until authorized or until the form starts closing. On false it subscribes
                // to LoginStateChanged, so a later sign-in shows the wizard instead.
                if (!await cloudSyncService.WaitForAuthorizeAsync(token))
                {
                    // Removing before adding keeps exactly one subscription, however many times
                    // this path runs.
                    cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;
                    cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;

                    return;
                }

                ShowTV2WelcomeWizardDialog(cloudSyncService);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        private async void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            // Check for sign-in state changed event arguments
            if (!e.IsLoggedIn)
                return;

            // Ignored while login dialogs are disabled; the handler stays subscribed and reacts to
            // a later sign-in.
            if (!FTMSecurity.IsEnabledLoginDialog)
                return;

            var cloudSyncService = WorkItem?.Services?.Get<ICloudSyncService>();
            if (cloudSyncService == null)
                return;

            // Unsubscribes before showing, so the wizard appears once per subscription even if
            // more login events follow.
            cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;

            try
            {
                // Yielding lets the code raising the event finish before the wizard dialog opens.
                await Task.Yield();

                ShowTV2WelcomeWizardDialog(cloudSyncService);
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {

            }
        }


    }
}
