/*
 * Manages the main form's status area and a few menu and window handlers. Sync and DNA match
 * progress are shown as WPF controls inside element hosts, placed in panels to the left of the
 * media processing panel. Each show call widens the main tool strip's right padding to make room,
 * and each hide call restores it through UpdateToolStripPadding. That method saves the tool strip
 * padding once and always computes from it, so the padding reflects only the most recent call and
 * never grows over repeated extends. Window state changes are detected on client resize and
 * published as a global event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using FTM;
using FTM.Data;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Commands;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.Sync.Shared;
using FTM.UI.Extra.DnaMatchProgress;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM
{
    public partial class FTMForm : Form
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch all.")]
        private void famSearch_sToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the menu item's check state into the shared setting and saves it at once.
            Settings.Default.ShowFamilySearchPossibleMatches = sToolStripMenuItem.Checked;
            Settings.Default.TrySave();
        }

        /// <summary>
        /// Raised with the form as sender; when nothing is subscribed the click does nothing.
        /// </summary>
        public event EventHandler SyncCancelBtnClicked;

        private void SyncCancelBtn_Click(object sender, EventArgs e)
        {
            SyncCancelBtnClicked?.Invoke(this, new EventArgs());
        }

        public void ShowSyncProgressStatus(UploadProgressViewModel uploadProgressVM)
        {
            // The hosted control is created on the first show and reused afterwards; only its
            // DataContext changes per call.
            if (_elementHost.Child == null)
            {
                _elementHost.Child = new ShortSyncInfoControl();
            }

            // Set the data context of the control in the host
            ((FrameworkElement)_elementHost.Child).DataContext = uploadProgressVM;

            // Places the panel 70 pixels left of and 1 pixel below the top of the media processing
            // panel, then brings it to the front of its siblings.
            _syncProgressPanel.Left = panelMediaProcessing.Left - 70;
            _syncProgressPanel.Top = panelMediaProcessing.Top + 1;
            _syncProgressPanel.SendToBack();
            _syncProgressPanel.BringToFront();
            _syncProgressPanel.Visible = true;
            // The report-a-bug button stays hidden while the progress panel occupies its area.
            reportABugButton.Visible = false;
            UpdateToolStripPadding(true, _syncProgressPanel.Width);
        }

        private void ChangeMediaProcessingPanelVisibility(bool isVisible)
        {
            // Padding changes only when visibility actually flips, so repeated calls with the same
            // value neither extend the padding twice nor reset padding reserved by another panel.
            if (panelMediaProcessing.Visible != isVisible)
            {
                UpdateToolStripPadding(isVisible, panelMediaProcessing.Width);
            }            
            panelMediaProcessing.Visible = isVisible;
            reportABugButton.Visible = false;
        }

        #region Custom Layout Handling

        public void UpdateToolStripPadding(bool extend, int controlWidth)
        {
            // Captured once, on first use; every later call starts from this saved value.
            if (!OriginalPadding.HasValue)
            {
                OriginalPadding = _mainToolStrip.Padding; // Save the original padding on first use
            }

            if (extend)
            {
                Padding paddingExtender = OriginalPadding.Value;
                // With a saved right padding of 5 and a 120-wide control, the right padding
                // becomes 125 plus RightMargin.
                paddingExtender.Right += controlWidth + RightMargin; // Reserve space for the control
                _mainToolStrip.Padding = paddingExtender;
            }
            else if (OriginalPadding != null)
            {
                _mainToolStrip.Padding = OriginalPadding.Value; // Restore original padding
            }
        }

        #endregion


        public void HideSyncProgressStatus()
        {
            // Reset the DataContext and hide the control
            if (_elementHost?.Child is FrameworkElement control)
            {
                control.DataContext = null;
            }


            // Hide the panel and remove reserved space
            _syncProgressPanel.Visible = false;
            // The width is ignored when restoring, so 0 is passed.
            UpdateToolStripPadding(false, 0);
        }

        private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Sync counts as active if the form holds a sync state or, failing that, the sync
            // service reports a current state.
            bool isSyncing = this._currentSyncState != null;
            if (!isSyncing)
            {
                isSyncing = WorkItem.Services.Get<ISyncService>()?.GetCurrentState() != null;
            }
            bool syncLogsExist = false;
            if (isSyncing)
            {
                // An empty project id means there is no project whose logs could be checked.
                if (!FileUtils.FtmProjectId.Equals(Guid.Empty))
                {
                    syncLogsExist = ErrorReportingHelper.DoSyncLogsExist(FileUtils.FtmProjectId);
                }
            }
            // The menu item is enabled only while syncing and when logs for the current project
            // exist.
            sendSyncErrorReportToolStripMenuItem.Enabled = syncLogsExist;

            this.testDriveBugReportToolStripMenuItem.Visible = false;

            // Register/Manage TreeVault
            var tv = WorkItem.Services.Get<global::Sync.SMK.ICloudSyncService>();
            // Shows the manage text only when the cloud sync service exists and is logged in;
            // otherwise shows the register text.
            this.manageTreeVaultToolStripMenuItem.Text =
                tv != null && tv.IsLoggedIn
                ? GlobalStrings.TVManage
                : GlobalStrings.TVRegister;
        }

        private void FsMatchToolStripMenuItemOnClick(object sender, EventArgs e)
        {
            var ds = WorkItem.Services.Get<IDataService>();
            // Falls back to a new PersonID when there is no data service or current person. A null
            // person or a missing preferred FamilySearch id fact both lead to the hint command.
            var curPersonId = ds?.CurrentPerson ?? new PersonID();
            var curPerson = ds?.People.Get(curPersonId);
            var fsPidFact = curPerson?.Facts.GetPreferred((FactTypeID)FactType.PidFs);
            if (fsPidFact == null)
            {
                // Not matched, so show quick reference
                WorkItem.Commands["ViewFamilySearchPersonHint"].Execute();
            }
            else
            {
                // Matched, so UNMATCH is the correct command
                WorkItem.Commands["UnMatchPerson"].Execute();
            }
        }

        private void fenberaOffersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var diag = new UI.Common.FenberaOffersDialog.FenberaOffersView();
            diag.ShowDialog();
        }

        [EventSubscription("FullscreenModeClicked", ThreadOption.UserInterface)]
        public void HandleFullscreenModeClicked(object sender, EventArgs e)
        {
            // Hides both strips and both icons. Window mode restores them, but the DNA match icon
            // goes through UpdateDnaMatchIcons.
            _mainMenuStrip.Hide();
            _mainToolStrip.Hide();
            picFamSearch.Hide();
            picDnaMatch.Hide();
        }

        [EventSubscription("WindowModeClicked", ThreadOption.UserInterface)]
        public void HandleWindowModeClicked(object sender, EventArgs e)
        {
            _mainMenuStrip.Show();
            _mainToolStrip.Show();
            picFamSearch.Show();
            // UpdateDnaMatchIcons hides the DNA match icon, so it stays hidden after leaving
            // fullscreen.
            UpdateDnaMatchIcons();
        }

        private void picDnaMatch_Click(object sender, EventArgs e)
        {
        }

        void InitDnaMatchItem()
        {
            picDnaMatch.Hide();
            UpdateDnaMatchIcons();
        }

        void UpdateDnaMatchIcons()
        {
            picDnaMatch.Hide();
        }

        public void ShowDnaMatchProgressStatus()
        {
            if (_dnaMatchElementHost.Child == null)
            {
                // On the first show, the view model starts visible and indeterminate, and the
                // control is bound to it.
                DnaMatchInfoViewModel dnaMatchProgressVM = new DnaMatchInfoViewModel(WorkItem) { IsVisible = true, IsIndeterminate = true, StepDescription = "Test description of step" };
                DnaMatchShortInfoControl matchControl = new DnaMatchShortInfoControl() { DataContext = dnaMatchProgressVM };
                _dnaMatchElementHost.Child = matchControl;
            }
            else
            {
                // If element host is Visible = False, we mark VM as not visible for the case it's visible ! (close messages after process say good etc)
                DnaMatchInfoViewModel dnaMatchProgessVM = ((FrameworkElement) _dnaMatchElementHost.Child).DataContext as DnaMatchInfoViewModel;
                // Later shows reuse the existing view model and only mark it visible again, since
                // the hide method sets it invisible.
                if (dnaMatchProgessVM != null)
                {
                    dnaMatchProgessVM.IsVisible = true;
                }
            }

            // Placed 150 pixels left of the media processing panel, further left than the sync
            // panel.
            _dnaMatchProgressPanel.Left = panelMediaProcessing.Left - 150;
            _dnaMatchProgressPanel.Top = panelMediaProcessing.Top + 1;
            _dnaMatchProgressPanel.SendToBack();
            _dnaMatchProgressPanel.BringToFront();
            _dnaMatchProgressPanel.Visible = true;
            UpdateToolStripPadding(true, _dnaMatchProgressPanel.Width);
        }


        public void HideDnaMatchProgressStatus()
        {
            // Restores the saved padding; the width argument has no effect when not extending.
            UpdateToolStripPadding(false, _dnaMatchProgressPanel.Width);
            // The null-conditional covers a host that has no child yet. The view model is kept, so
            // the next show reuses it.
            DnaMatchInfoViewModel dnaMatchProgessVM = ((FrameworkElement)_dnaMatchElementHost.Child)?.DataContext as DnaMatchInfoViewModel;
            if (dnaMatchProgessVM != null)
            {
                dnaMatchProgessVM.IsVisible = false;
            }
            _dnaMatchProgressPanel.Visible = false;
        }

        private void reportABugButton_Click(object sender, EventArgs e)
        {
            // Open new issue URL in default browser
            FTM.Shared.Utils.OpenUrlInBrowser(LocationProvider.Current.ReportABugURL.ToString());
            // Returns keyboard focus to the main workspace after the URL is handed to the browser.
            _mainWorkspace.Focus();
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            // Window state changes are detected here by comparing the current state with the last
            // recorded one.
            if (this.WindowState != this._lastWindowState)
            {
                // Updated before raising the event because OnWindowStateChanged publishes
                // _lastWindowState.
                this._lastWindowState = this.WindowState;
                OnWindowStateChanged(e);
            }

            base.OnClientSizeChanged(e);
        }

        protected void OnWindowStateChanged(EventArgs e)
        {
            // Publishes the new window state to every subscriber in global scope.
            WorkItem.EventTopics["AppWindowStateChanged"].Fire(this,
                new FTM.Shared.EventArgs<FormWindowState>(this._lastWindowState), WorkItem, PublicationScope.Global);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on explicit disposal, not when called from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
