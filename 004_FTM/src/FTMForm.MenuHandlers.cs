/*
 * Handlers for the main form's menus, toolbar and the two pop-up menus behind the sync and
 * FamilySearch icons. Most handlers first ask the IConnectionManager in WorkItem.Services whether
 * the connection is Active, then either run a named command from WorkItem.Commands, open a URL, or
 * show a no-network message. The sync icon opens contextMenuStrip1, and its Opening handler hides
 * and disables every item before showing only those that fit the data service, the current sync
 * state and the login state. Several handlers share the _currentSyncState field and read
 * Settings.Default.SyncValidateState, so each one overwrites the state the others saw last. The
 * welcome wizard can be requested from any thread and is shown on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FTM.Connectivity;
using FTM.Data;
using FTM.Properties;
using FTM.Services;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using FTM.UI;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Extra.TV2WelcomeWizard;
using global::FTM.UI.Common.CompanionGuide;
using global::FTM.UI.CustomMessageBoxes;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Sync.SMK;
using WebServiceProxies;
using WebServiceProxies.FamilySearch;
using Res = FTM.Properties.Resources;

namespace FTM
{
    public partial class FTMForm : Form
    {
        /// <summary>
        /// Picks the wizard's last step from the cloud account's profile and shows the wizard
        /// modally; returns early when there is no service or profile. Because it checks
        /// InvokeRequired, it may be called from a worker thread.
        /// </summary>
        internal void ShowTV2WelcomeWizardDialog(ICloudSyncService cloudSyncService)
        {
            IUserProfileService userProfileService = cloudSyncService?.GetUserProfileService();
            if (userProfileService == null)
                return;

            // The first matching branch wins. For example, a trial account with IsExpired true
            // gets TrialLastDay even if IsAboutToExpire is also true. The nullable flags are
            // compared with == true, so a null flag counts as false. Trial accounts never consult
            // IsMediaAllowed.
            TV2WelcomeWizardLastStep lastStep = TV2WelcomeWizardLastStep.None;
            if (userProfileService.IsTrialAccount && userProfileService.IsExpired == true)
                lastStep = TV2WelcomeWizardLastStep.TrialLastDay;
            else if (userProfileService.IsTrialAccount && userProfileService.IsAboutToExpire == true)
                lastStep = TV2WelcomeWizardLastStep.TrialSubscription;
            else if (userProfileService.IsTrialAccount && userProfileService.IsAboutToExpire != true)
                lastStep = TV2WelcomeWizardLastStep.TrialTransition;
            else if (!userProfileService.IsTrialAccount && userProfileService.IsMediaAllowed != true)
                lastStep = TV2WelcomeWizardLastStep.StartSyncing;
            else if (userProfileService.IsMediaAllowed == true)
                lastStep = TV2WelcomeWizardLastStep.None;
            else
                return;

            // Local function that captures lastStep and cloudSyncService. It must run on the UI
            // thread because it uses this form's Handle as the dialog owner.
            void DoUiThreadJob()
            {
                // ShowDialog blocks until the wizard closes, so the flags below are recorded only
                // after the user dismisses it.
                TV2WelcomeWizardDialog.CreateWithOwnerHandle(Handle, WorkItem, lastStep, false).ShowDialog();

                RegistrationTools.TV2WelcomeWizardShown = true;
                // Only the two trial-expiry steps also store a per-account flag keyed by
                // cloudSyncService.Id; every other step sets just the global shown flag.
                switch (lastStep)
                {
                    case TV2WelcomeWizardLastStep.TrialSubscription:
                        RegistrationTools.SetTVExpirationCardShownFlag(cloudSyncService.Id, TVExpirationCardShown.TrialSubscription);
                        break;
                    case TV2WelcomeWizardLastStep.TrialLastDay:
                        RegistrationTools.SetTVExpirationCardShownFlag(cloudSyncService.Id, TVExpirationCardShown.TrialLastDay);
                        break;
                }
            }
            // Invoke is synchronous, so a caller on another thread waits until the wizard has been
            // closed.
            if (InvokeRequired)
                Invoke(new Action(DoUiThreadJob));
            else
                DoUiThreadJob();
        }

        private void FormShell_OnCloseSplashscreen()
        {
            FTMApplication.splashForm.Close();
            FTMApplication.splashForm.SplashImage = null; // In case of some reason splash form thread gets stuck we need to allow GC be able to free splash resources.
        }

        #region menu items eventhandlers
        /// <summary>
        /// Start the about form.
        /// </summary>
        private void aboutFamilyTreeMakerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Records the menu use as an informational trace with event id 7, the same id the
            // other menu traces in this file use.
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.About");

            // The using block disposes the about box once its modal loop ends.
            using (FTMAboutBox aboutForm = new FTMAboutBox())
            {
                aboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Start the html help system.
        /// </summary>
        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.FtmHelp");

            // Opens the help file at its table of contents rather than at a specific topic.
            FTM.Shared.HelpUtility.ShowHelp(FTM.Shared.Utils.GetHelpFilePath(), HelpNavigator.TableOfContents);
        }

        /// <summary>
        /// Sets the show with privatization checkbox if the file was loaded privatized (IsPrivatized == true).
        /// </summary>
        /// <param name="privatized"></param>
        public void setPrivatizationFlag(bool privatized)
        {
            // The checkbox is re-enabled before its state is set, so a call to
            // SetPrivatizationDisabled is undone here.
            filePrivatize.Enabled = true;
            filePrivatize.Checked = privatized;
        }

        /// <summary>
        /// Also clears the check, so picSync_Click's privatization guard no longer blocks syncing.
        /// </summary>
        public void SetPrivatizationDisabled()
        {
            filePrivatize.Enabled = false;
            filePrivatize.Checked = false;
        }

        /// <summary>
        /// Opens the select plan form.  If the plan was successfully opened, it closes this form.
        /// </summary>
        private void openTreeInANewWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The chosen file is started in a separate process; this window and its open tree stay
            // as they are, and cancelling the dialog does nothing.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.DefaultExt = FTM.Shared.Settings.Default.ProjectExtension;
                openFileDialog.Filter = GlobalStrings.PlanOpenDialogFileFilter;
                openFileDialog.FileName = string.Empty;
                openFileDialog.InitialDirectory = FTM.Shared.Settings.Default.ProjectFolder;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Utils.StartFTMFileInNewProcess(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Styles each item as it is added to the main tool strip. A ToolStripDropDownButton does
        /// not derive from ToolStripButton, so the button block and the drop-down block below never
        /// both apply to one item.
        /// </summary>
        private void _mainToolStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            e.Item.ImageAlign = ContentAlignment.MiddleLeft;
            e.Item.ImageScaling = ToolStripItemImageScaling.None;
            e.Item.ImageTransparentColor = Color.Magenta;
            e.Item.TextImageRelation = TextImageRelation.TextBeforeImage;

            // Separators keep the shared settings above and only get a wider right margin.
            if (e.Item is ToolStripSeparator)
            {
                e.Item.Margin = new Padding(2, 0, 5, 0);
            }


            if (e.Item is ToolStripButton)
            {
                e.Item.Margin = new Padding(1, 0, 1, 0);
                e.Item.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                e.Item.Padding = new Padding(5, 0, 5, 0);
                e.Item.TextAlign = ContentAlignment.MiddleRight;
            }

            if (e.Item is ToolStripDropDownButton)
            {
                e.Item.Margin = new Padding(1, 0, 1, 0);
                // AutoSize is turned off so that the fixed 140-pixel width set below is kept
                // instead of being recomputed from the text.
                e.Item.AutoSize = false;
                e.Item.AutoToolTip = true;
                e.Item.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                e.Item.TextAlign = ContentAlignment.MiddleLeft;
                e.Item.Width = 140;
            }

            // Both button kinds get the hover handlers, which are attached once per addition of an
            // item.
            if (e.Item is ToolStripButton || e.Item is ToolStripDropDownButton)
            {
                ToolStripItem toolStripButton = e.Item;
                toolStripButton.MouseEnter += _toolStripButton_MouseEnter;
                toolStripButton.MouseLeave += _toolStripButton_MouseLeave;
            }
        }

        /// <summary>
        /// Opens the online TV companion guide when a URL is configured and the connection is
        /// Active. Otherwise it falls back to a local copy, and does nothing if that file is
        /// absent. A missing connection manager also takes the local path.
        /// </summary>
        private void tvCompanionGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string executableFilePath = null;

            var connectionManager = WorkItem.Services.Get<IConnectionManager>();

            Uri downloadUri = LocationProvider.Current.TVCompanionGuideWinURL;
            if (downloadUri != null && connectionManager?.ConnectionState == ConnectionState.Active)
            {
                Utils.OpenUrlInBrowser(downloadUri.AbsoluteUri);
                return;
            }

            // No Internet, so run local version
            string localGuidePath = Utils.GetTVCompanionGuideFilePath();
            if (File.Exists(localGuidePath))
            {
                // The trace is written only when the local guide exists, not for the online path.
                Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CompanionGuide");
                executableFilePath = localGuidePath;
            }

            if (executableFilePath != null)
            {
                // A failure to start the local guide is caught and the click ends without any
                // message.
                try
                {
                    Process process = new Process();
                    process.StartInfo.FileName = executableFilePath;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    process.Start();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Defaults to Download when the user has opted out of the offer dialog. Otherwise the
        /// dialog's choice is used. A null or false dialog result is treated the same as cancel and
        /// returns.
        /// </summary>
        private void companionGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CompanionGuideActions action = CompanionGuideActions.Download;
            if (!FTM.Shared.Settings.Default.DoNotShowCompanionGuideOffer)
            {
                var dialog = new CompanionGuideDialog(Handle);
                if (!dialog.ShowDialog().GetValueOrDefault())
                    return;

                action = dialog.Action;
            }

            if (action == CompanionGuideActions.GoToStore)
            {
                Utils.OpenUrlInBrowser(LocationProvider.Current.CompanionGuideGoToStoreURL.AbsoluteUri);
            }
            else if (action == CompanionGuideActions.Download)
            {
                // Same online-then-local fallback as the TV guide handler, but using the regular
                // guide's URL and local file path.
                var connectionManager = WorkItem.Services.Get<IConnectionManager>();
                string executableFilePath = null;
                Uri downloadUri = LocationProvider.Current.CompanionGuideWinURL;
                if (downloadUri != null && connectionManager?.ConnectionState == ConnectionState.Active)
                {
                    Utils.OpenUrlInBrowser(downloadUri.AbsoluteUri);
                    return;
                }

                // No Internet, so run local version
                string localGuidePath = Utils.GetCompanionGuideFilePath();
                if (File.Exists(localGuidePath))
                {
                    Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CompanionGuide");
                    executableFilePath = localGuidePath;
                }

                if (executableFilePath != null)
                {
                    try
                    {
                        Process process = new Process();
                        process.StartInfo.FileName = executableFilePath;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        process.Start();
                    }
                    catch (Exception)
                    {
                    }
                }

            }
        }
        #endregion menu items event handlers

        /// <summary>
        /// Wires the login and logout items of the sync pop-up and makes every item in
        /// contextMenuStrip1 visible and enabled. contextMenuStrip1_Opening resets them again each
        /// time the menu opens.
        /// </summary>
        private void InitFenberaSearchItem()
        {
            // Login first enables the login prompt and then shows it. Logout reverses the prompt
            // setting before logging the user out.
            logInFenberaStripMenuItem.Click += delegate (object sender, EventArgs e) {
                //Set variable to display login prompt
                FTMSecurity.EnableLoginDialog();
                //Prompt user to log-in- using built-in Ancesty dialog
                FTMSecurity.Login(false);
            };
            logOutFenberaStripMenuItem.Click += delegate (object sender, EventArgs e) {
                //Set variable back to no login prompt
                FTMSecurity.DisableLoginDialog();
                //Logout user from Fenbera site
                FTMSecurity.Logout();
            };

            // Entries that are not ToolStripItem instances are skipped by the as-cast.
            foreach (var i in contextMenuStrip1.Items)
            {
                ToolStripItem item = i as ToolStripItem;
                if (item != null)
                {
                    item.Visible = true;
                    item.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the sync pop-up under the sync icon. A privatized file blocks it first; when
        /// offline, the no-network alert is shown instead of the menu.
        /// </summary>
        private void picSync_Click(object sender, EventArgs e)
        {
            if (filePrivatize.Checked)
            {
                MessageBox.Show(FTMApplicationContext.Instance.MainForm, GlobalStrings.YouCannotSyncYourTreeBecausePrivatizeFileOptionHasBeenSelected, GlobalStrings.PrivatizeFile);
                return;
            }

            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Active)
            {
                if (FTMSecurity.IsLoggedIn)
                {
                    string userName = FTMSecurity.GetCredentials()?.UserName?.UserName;
                    if (!string.IsNullOrEmpty(userName))
                    {
                        // When a logged-in user's sync must be restored and validation is Invalid,
                        // the invalid-sync dialog replaces the menu entirely.
                        if (Settings.Default.SyncNeedstoBeRestored && Settings.Default.SyncValidateState == SyncValidateState.Invalid)
                        {
                            // At this point,  always show the Sync Is Invalid dialog
                            WorkItem.Commands["ShowSyncIsInvalidDialog"].Execute();
                            return;
                        }

                        // The logout caption is filled with the account user name only when one is
                        // present; otherwise it keeps its previous text.
                        logOutFenberaStripMenuItem.Text = string.Format(Res.FSLogOutText, FTMSecurity.GetCredentials().UserName.UserName);
                    }
                }

                // Right-aligns the menu with the icon, directly below it. For example,
                // picSync.Right 500 and a menu width of 180 give x = 320 in form coordinates,
                // which is then converted to screen coordinates.
                var location = _ThisForm.PointToScreen(new Point(picSync.Right - contextMenuStrip1.Width,
                    picSync.Bottom));
                contextMenuStrip1.Show(location);
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// Returns silently while validation is in progress, and sends an invalid sync to the
        /// invalid-sync dialog.
        /// </summary>
        private void syncNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Settings.Default.SyncValidateState == SyncValidateState.Validating)
                return;

            if (!Settings.Default.SyncIsValid)
            {
                WorkItem.Commands["ShowSyncIsInvalidDialog"].Execute();
                return;
            }

            var syncService = WorkItem.RootWorkItem.Services.Get<ISyncService>();
            // Availability is read only from a SyncManager, so a null service or another
            // ISyncService implementation counts as unavailable and shows the warning.
            var syncManager = syncService as SyncManager;

            if (!(syncManager?.IsSyncAvailable ?? false))
            {
                MessageBox.Show(Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SetPicSync();
                return;
            }

            // The wait cursor covers the fetch of the online state, which blocks the UI thread.
            // The result is kept in the shared _currentSyncState field.
            Cursor = Cursors.WaitCursor;
            _currentSyncState = syncService.GetOnlineState();
            Cursor = Cursors.Default;

            if (_currentSyncState != null)
            {
                SetPicSync();

                // Only an Undefined or Valid validation state goes on to the change check. Any other
                // state broadcasts the fetched online state and hands off to the invalid-sync dialog
                // instead.
                if (Settings.Default.SyncValidateState != SyncValidateState.Undefined && Settings.Default.SyncValidateState != SyncValidateState.Valid)
                {
                    SyncOnlineChanged.Raise(this, new EventArgs<FtmSyncState>(_currentSyncState));
                    WorkItem.Commands["ShowSyncIsInvalidDialog"].Execute();
                    return;
                }

                // Both checks run before the OR is tested. If neither tree has changed, the user
                // is told they are in sync and no command runs.
                bool onlineTreeHasChanged = HasOnlineTreeChanged(_currentSyncState);
                bool localTreeHasChanged = HasLocalTreeChanged();
                if (localTreeHasChanged || onlineTreeHasChanged)
                {
                    // this simulates the pre-rewrite functionality toolbar in which the Sync was resumed 
                    // even for a completed sync and all the trees were compared; that code was in SyncManager.StartSync() method.
                    WorkItem.Commands["IncrementalSyncDown"].Execute();                 
                }
                else
                {
                    MessageBox.Show($"{GlobalStrings.TreesAreInSync}.", GlobalStrings.TreesAreInSync);
                }

                return;
            }

            // Reached only when no online state could be fetched.
            MessageBox.Show(GlobalStrings.ThereWasAnErrorConnectingToYourOnlineTree, GlobalStrings.SyncError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void syncOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sync options need an Active connection; offline it shows a plain message box rather
            // than the custom alert.
            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Active)
                WorkItem.Commands["SyncOptions"].Execute();
            else
                MessageBox.Show(FTMApplicationContext.Instance.MainForm, GlobalStrings.SyncNoInternetConnection, GlobalStrings.NoInternetConnection);
        }

        private void unlinkTreeOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlinking also needs an Active connection.
            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Active)
                WorkItem.Commands["UnlinkTrees"].Execute();
            else
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
        }

        private void viewOnlineTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Active)
            {
                // Looks up the SYNCTREES endpoint using the current state's tree id converted to
                // bytes with BitConverter. Nothing happens if there is no state or the endpoint
                // has no location.
                var syncService = WorkItem.RootWorkItem.Services.Get<ISyncService>();
                var locatorService = WorkItem.RootWorkItem.Services.Get<ILocatorService>(true);
                var state = syncService.GetCurrentState();
                if (state != null)
                {
                    var endpoint = locatorService.GetEndpoint(FTM.Services.Location.SYNCTREES, BitConverter.GetBytes(state.TreeId));
                    if (endpoint != null && !string.IsNullOrEmpty(endpoint.Location))
                    {
                        Utils.OpenUrlInBrowser(endpoint.Location);
                    }
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        private void aboutSybchronizingTreesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Active)
            {
                // The SYNCABOUT endpoint takes no tree argument; a missing endpoint or empty
                // location makes the click do nothing.
                var endpoint = WorkItem.RootWorkItem.Services.Get<ILocatorService>(true).GetEndpoint(FTM.Services.Location.SYNCABOUT, null);
                if (endpoint != null && !string.IsNullOrEmpty(endpoint.Location))
                {
                    Utils.OpenUrlInBrowser(endpoint.Location);
                }
            }
            else
            {
                MessageBox.Show(FTMApplicationContext.Instance.MainForm,
                    GlobalStrings.SyncNoInternetConnection,
                    GlobalStrings.NoInternetConnection);
            }
        }

        private void showHintsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Writes and saves the AutoSearch setting only when it differs, so setting Checked to
            // the stored value does not trigger a save.
            if (Settings.Default.AutoSearch != showHintsToolStripMenuItem.Checked)
            {
                Settings.Default.AutoSearch = showHintsToolStripMenuItem.Checked;
                Settings.Default.TrySave();
            }
        }

        /// <summary>
        /// Prompts for login when needed, then rechecks IsLoggedIn because the user may cancel the
        /// prompt. In that case, or without a SyncManager, nothing else happens.
        /// </summary>
        private void uploadtoAcomtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!FTMSecurity.IsLoggedIn)
            {
                FTMSecurity.EnableLoginDialog();
                FTMSecurity.Login(false);
            }

            var syncManager = WorkItem.RootWorkItem.Services.Get<ISyncService>() as SyncManager;

            if (FTMSecurity.IsLoggedIn && syncManager != null)
            {
                _currentSyncState = syncManager.GetCurrentState();

                // With no stored state and an Undefined validation, ValidateSyncState is called so
                // the upload command has a sync state to use.
                if (_currentSyncState == null && Settings.Default.SyncValidateState == SyncValidateState.Undefined)
                {
                    // sync state is not created yet, so create it because CreateFenbera usecase requires it.
                    syncManager.ValidateSyncState(new object());
                }

                // Only a Valid state proceeds to the upload. Any other state just refreshes the
                // sync icon through SetPicSync.
                if (Settings.Default.SyncValidateState == SyncValidateState.Valid)
                {
                    if (!syncManager.IsSyncAvailable)
                    {
                        MessageBox.Show(Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        SetPicSync();
                        return;
                    }

                    WorkItem.Commands["UploadToFenbera"].Execute();
                }
                else
                {
                    SetPicSync();
                }
            }
        }

        private void downloadFromAcomtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The availability check applies only to a writable DataManager. With no data service,
            // or a read-only one, the download event is raised directly.
            var dataService = WorkItem.Services.Get<IDataService>() as DataManager;
            if (dataService != null && !dataService.IsReadOnly)
            {
                var syncManager = WorkItem.Services.Get<ISyncService>() as SyncManager;
                if (!(syncManager?.IsSyncAvailable ?? false))
                {
                    MessageBox.Show(Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    SetPicSync();
                    return;
                }
            }

            // Raised with null event arguments; subscribers receive no payload.
            DownloadFromFenbera.Raise(this, null);
        }

        /// <summary>
        /// Enables or disables all items.
        /// </summary>
        /// <param name="items">
        /// The items to disable.
        /// </param>
        /// <param name="isEnabled">
        /// Whether to enable or disable.
        /// </param>
        private void SetItemsAvailability(IEnumerable items, bool isEnabled)
        {
            // A null collection is a no-op, and entries that are not ToolStripItem are ignored,
            // the same as in SetItemsVisibility.
            if (items == null)
            {
                return;
            }

            // Enable or disable all menu items.
            foreach (var item in items)
            {
                ToolStripItem tsItem = item as ToolStripItem;

                if (tsItem != null)
                {
                    tsItem.Enabled = isEnabled;
                }
            }
        }

        /// <summary>
        /// Shows or hides all items.
        /// </summary>
        /// <param name="items">
        /// The items to show or hide.
        /// </param>
        /// <param name="isVisible">
        /// Whether to show or hide.
        /// </param>
        private void SetItemsVisibility(IEnumerable items, bool isVisible)
        {
            if (items == null)
            {
                return;
            }

            // Show or hide all menu items.
            foreach (var item in items)
            {
                ToolStripItem tsItem = item as ToolStripItem;

                if (tsItem != null)
                {
                    tsItem.Visible = isVisible;
                }
            }
        }

        /// <summary>
        /// Toggles the login/logout items.
        /// </summary>
        /// <param name="isLoggedIn">
        /// Determines which state to switch to.
        /// </param>
        private void SetLoginLogoutState(bool isLoggedIn)
        {
            // Login and logout items are always shown and enabled as opposites, following
            // FTMSecurity.IsLoggedIn at the time of the call.
            this.logInFenberaStripMenuItem.Enabled = !FTMSecurity.IsLoggedIn;
            this.logInFenberaStripMenuItem.Visible = !FTMSecurity.IsLoggedIn;
            this.logOutFenberaStripMenuItem.Enabled = FTMSecurity.IsLoggedIn;
            this.logOutFenberaStripMenuItem.Visible = FTMSecurity.IsLoggedIn;
        }

        /// <summary>
        /// Starts from an all-hidden, all-disabled menu and reveals one set of items. The branches
        /// are tried in order: no sync state, a sync running under a Valid validation, then logged
        /// in. A tree with a state but no login shows only the login item.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Resetting every item first keeps items from an earlier opening from staying visible.
            SetItemsAvailability(contextMenuStrip1.Items, false);
            SetItemsVisibility(contextMenuStrip1.Items, false);
            SetLoginLogoutState(FTMSecurity.IsLoggedIn);

            var dataService = WorkItem.Services.Get<IDataService>() as DataManager;
            if (dataService != null && !dataService.IsReadOnly)
            {
                // Don't open the menu context if we dont have a DataManager yet
                if (WorkItem.Services.Get<IDataService>() != null)
                {
                    // A sync that must be restored while validation is Invalid cancels the
                    // opening, so no menu appears.
                    if (Settings.Default.SyncNeedstoBeRestored && Settings.Default.SyncValidateState == SyncValidateState.Invalid)
                    {
                        e.Cancel = true;
                        return;
                    }

                    var syncManager = WorkItem.RootWorkItem.Services.Get<ISyncService>() as SyncManager;
                    // Refreshes the shared _currentSyncState each time the menu opens.
                    _currentSyncState = syncManager.GetCurrentState();

                    if (_currentSyncState == null)
                    {
                        // tree is not synchronized yet: show "Upload to", "Download from" and "Log in"/"Log out" items

                        this.uploadtoAcomtoolStripMenuItem.Visible = true;
                        this.downloadFromFenberaToolStripMenuItem.Visible = true;
                        this.toolStripSeparatorTwo.Visible = true;

                        this.uploadtoAcomtoolStripMenuItem.Enabled = true;
                        this.downloadFromFenberaToolStripMenuItem.Enabled = true;
                        this.toolStripSeparatorTwo.Enabled = true;
                    }
                    else if (_currentSyncState != null && _currentSyncState.IsSyncing && Settings.Default.SyncValidateState == SyncValidateState.Valid)
                    {
                        // synchronization is in progress: show "Cancel sync" and "Log out" items

                        this.cancelSyncToolStripMenuItem.Visible = true;
                        // While a sync runs, logout is hidden even though SetLoginLogoutState
                        // showed it for a logged-in user.
                        this.logOutFenberaStripMenuItem.Visible = false;

                        this.cancelSyncToolStripMenuItem.Enabled = true;
                        this.logOutFenberaStripMenuItem.Enabled = false;
                    }
                    else if (FTMSecurity.IsLoggedIn)
                    {
                        // user has logged into Fenbera - show Sync options
                        this.toolStripSeparatorThree.Visible = true;
                        this.toolStripSeparatorOne.Visible = true;
                        this.syncNowToolStripMenuItem.Visible = true;
                        this.toolStripSeparatorTwo.Visible = true;
                        this.showHintsToolStripMenuItem.Visible = true;
                        this.syncOptionsToolStripMenuItem.Visible = true;
                        this.unlinkTreeOptionsToolStripMenuItem.Visible = true;
                        this.viewOnlineTreeToolStripMenuItem.Visible = true;

                        this.toolStripSeparatorThree.Enabled = true;
                        this.syncNowToolStripMenuItem.Enabled = true;
                        this.toolStripSeparatorTwo.Enabled = true;
                        this.showHintsToolStripMenuItem.Enabled = true;
                        this.syncOptionsToolStripMenuItem.Enabled = true;
                        this.unlinkTreeOptionsToolStripMenuItem.Enabled = true;
                        this.viewOnlineTreeToolStripMenuItem.Enabled = true;
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Without a writable DataManager, only login or logout and, when logged in, the
                // download item are offered.
                SetLoginLogoutState(FTMSecurity.IsLoggedIn);
                this.downloadFromFenberaToolStripMenuItem.Enabled = FTMSecurity.IsLoggedIn;
                this.downloadFromFenberaToolStripMenuItem.Visible = FTMSecurity.IsLoggedIn;
                this.toolStripSeparatorThree.Visible = FTMSecurity.IsLoggedIn;
            }
        }

        private void FTMForm_Move(object sender, EventArgs e)
        {
            // Get rid of the balloon help when we move
            if (_balloonTip != null)
                _balloonTip.Close();
        }

        private void filePrivatize_Click(object sender, EventArgs e)
        {
            // Toggling privatization refreshes the sync icon, since a privatized file cannot be
            // synced.
            SetPicSync();
        }

        private void customerExperienceToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        #region GoogleAnalytics

        #region Feedback/Bugs Menu

        /// <summary>
        /// Starts the Browser for the Uri
        /// </summary>
        private void OpenLinkInBrowser(Uri link)
        {
            // A null link or an empty absolute URI does nothing.
            if (!string.IsNullOrEmpty(link?.AbsoluteUri))
                Utils.OpenUrlInBrowser(link.AbsoluteUri);
        }

        private void provideFamilyTreeMakerFeedbackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The feedback URL is built from the build, the product id and the OS version recorded
            // by RegistrationTools.
            OpenLinkInBrowser(LocationProvider.Current.GetOnlineFeedbackWinURL(RegistrationTools.FTMBuild, RegistrationTools.FTMProductID, RegistrationTools.OSVersion));
        }

        private void testDriveBugReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the test-drive bug report link; the shared helper skips a null link.
            OpenLinkInBrowser(Utils.GetTestDriveBugReportUri());
        }


        #endregion Feedback/Bugs Menu
        #endregion GoogleAnalytics


        #region Family Search
        /// <summary>
        /// Chooses the FamilySearch icon from the login state at the time of this call only.
        /// Logging in requires an Active connection, while logging out does not.
        /// </summary>
        private void InitFamSearchItem()
        {
            picFamSearch.Image = FamilySearchSecurity.IsLoggedIn
                ? Shared.GlobalResources.FS_logo_win
                : Shared.GlobalResources.FS_logout_win;

            logInToolStripMenuItem.Click += delegate (object sender, EventArgs e) {
                var connectionManager = WorkItem.Services.Get<IConnectionManager>();
                if (connectionManager.ConnectionState == ConnectionState.Active)
                    FamilySearchSecurity.Login();
                else
                    FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
            };
            logOutToolStripMenuItem.Click += delegate (object sender, EventArgs e) {
                // Logout user from FamilySearch site
                FamilySearchSecurity.Logout();
            };
        }


        /// <summary>
        /// Recomputes every item of the FamilySearch pop-up on each click and positions it like the
        /// sync menu, right-aligned under the icon.
        /// </summary>
        private void picFamSearch_Click(object sender, EventArgs e)
        {
            var location = _ThisForm.PointToScreen(new Point(picFamSearch.Right - contextMenuStripFamSearch.Width, picFamSearch.Bottom));
            logInToolStripMenuItem.Visible = !FamilySearchSecurity.IsLoggedIn;
            logOutToolStripMenuItem.Visible = FamilySearchSecurity.IsLoggedIn;
            // This item is always visible but can only be used while logged in.
            sToolStripMenuItem.Enabled = FamilySearchSecurity.IsLoggedIn;
            sToolStripMenuItem.Visible = true;

            // matching a person
            IDataService dataService = WorkItem.Services.Get<IDataService>();
            // A missing data service or current person leaves person null, which disables
            // matching.
            IPerson person = dataService?.People.Get(dataService.CurrentPerson);

            fsMatchToolStripMenuItem.Enabled = FamilySearchSecurity.IsLoggedIn && person != null;
            // A preferred fact of the PidFs type marks the person as already matched, so the item
            // offers unmatching instead.
            var id = person?.Facts.GetPreferred((FactTypeID)TaldaTor.Shared.FactType.PidFs);
            fsMatchToolStripMenuItem.Text = id == null
                ? GlobalStrings.MatchPersonWithFamilySearch
                : GlobalStrings.UnmatchPersonFromFamilySearch;

            if (FamilySearchSecurity.IsLoggedIn)
            {
                string userName = FamilySearchSecurity.GetCredentials()?.UserName?.UserName;
                if (!string.IsNullOrEmpty(userName))
                {
                    logOutToolStripMenuItem.Text = string.Format(Res.FSLogOutText, FamilySearchSecurity.GetCredentials().UserName.UserName);
                    // The possible-matches check is refreshed only when the credentials carry a
                    // non-empty user name.
                    sToolStripMenuItem.Checked = Settings.Default.ShowFamilySearchPossibleMatches;
                }
            }

            contextMenuStripFamSearch.Show(location);
        }

        #endregion Family Search
    }
}
