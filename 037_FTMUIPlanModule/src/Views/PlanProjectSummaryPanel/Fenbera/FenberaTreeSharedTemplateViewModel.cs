/*
 * Holds the display state of a linked online tree's sync and sharing panel: status text, sync
 * icon, dates, invitee list and sync button enablement, all kept in the base class property store
 * for binding. Commands and most queries go to the IFenberaWidget, which supplies sync state,
 * invitees and change dates. OnlineStateChanged is the main entry point: it refreshes name and
 * sync date through UpdateUIComponentsState, maps a SyncUIStates value onto the properties, and
 * refreshes the invitee panel for several states. Connection and login changes arrive through
 * OnConnectivityChanged and OnUserLoggedIn and are cached in fields that later calls read. The
 * constructor attaches to the uploader singleton's MediaFileProcessed event, and Dispose must be
 * called to detach it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Connectivity;
using FTM.Data.DB;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Controls.WPFConverters;
using FTM.Shared.ViewModels;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Common.Services;
using FTM.WPFControls;
using WebServiceProxies;
using WebServiceProxies.API3;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    /// <summary>
    /// A view model for the shared tree state.
    /// </summary>
    public class FenberaTreeSharedTemplateViewModel : ViewModelBase, IDisposable, IFenberaSharingViewModel
    {
        /// <summary>
        /// Optional; PreferencesChanged uses a null-conditional call, so it may stay unset.
        /// </summary>
        public SyncIconControl SyncIconControl { get; set; }

        /// <summary>
        /// Sets the starting UI: invitees hidden, the sync split button shown and enabled, and
        /// login state copied from FTMSecurity until OnUserLoggedIn updates it.
        /// </summary>
        public FenberaTreeSharedTemplateViewModel(IFenberaWidget fenberaWidget, WorkItem workItem)
        {
            this._fenberaWidget = fenberaWidget;
            WorkItem = workItem;

            if (_fenberaWidget == null)
            {
                throw new ArgumentNullException("fenberaWidget can't be null");
            }

            if (workItem == null)
            {
                throw new ArgumentNullException("workItem can't be null");
            }

            _isUserLoggedIn = FTMSecurity.IsLoggedIn;

            ShowInvitees = false;
            IsSplitButtonEnabled = true;
            ShowSplitButton = true;

            // The uploader singleton keeps a reference to this instance through this handler until
            // Dispose removes it.
            API3MediaFilesUploader.Instance.MediaFileProcessed += UploadingMediaFileProcessed;
        }

        private IFenberaWidget _fenberaWidget;
        /// <summary>
        /// Starts as Online, so SyncNowExecute tries a download before any ConnectivityChanged
        /// event has arrived.
        /// </summary>
        private ConnectionState _connectionState = ConnectionState.Online;
        private bool _isUserLoggedIn;
        /// <summary>
        /// Once set by the ErrorRestartNeeded case, every later OnlineStateChanged call is forced
        /// into that state; no shown code clears it.
        /// </summary>
        private bool _restartNeeded;
        /// <summary>
        /// Captured on the constructing thread, so the instance must be built on the UI thread for
        /// the marshalling in UpdateMediaStatus and UpdateMediaDetailsLink to reach it.
        /// </summary>
        private readonly Dispatcher _uiDispatcher = Dispatcher.CurrentDispatcher;

        #region Event Channels Handling

        public WorkItem WorkItem { get; }


        /// <summary>
        /// Subscriptions are made by method name, so the strings must match the public handlers
        /// below; ThreadOption.UserInterface delivers them on the UI thread.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (WorkItem == null)
            {
                return;
            }

            WorkItem.EventTopics["ConnectivityChanged"].AddSubscription(this, "OnConnectivityChanged", WorkItem, ThreadOption.UserInterface);
            WorkItem.EventTopics["UserLoggedIn"].AddSubscription(this, "OnUserLoggedIn", WorkItem, ThreadOption.UserInterface);
        }

        /// <summary>
        /// Removes the same topic and handler-name pairs that SubscribeToEvents added.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (WorkItem == null)
            {
                return;
            }

            WorkItem.EventTopics["ConnectivityChanged"].RemoveSubscription(this, "OnConnectivityChanged");
            WorkItem.EventTopics["UserLoggedIn"].RemoveSubscription(this, "OnUserLoggedIn");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property below reads and writes through the base class Get/Set store.
        /// </summary>
        public string MainStatus
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SyncStatusDetails
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string TreeName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ShareStatus
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ShareDetails
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public Bitmap SyncIcon
        {
            get { return Get<Bitmap>(); }
            set { Set(value); }
        }

        public string SyncIconTooltip
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SyncDate
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string OnlineTreeChangedDate
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LocalTreeChangedDate
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool ShowMediaStatus
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowChangeDates
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowInvitees
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowInviteTools
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool CanInvite
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowMediaDownloadingProgress
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Whole percent from 0 to 100, computed in UpdateMediaStatus.
        /// </summary>
        public int MediaDownloadingProgress
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        public string MediaDownloadingStatus
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Hidden only by the ErrorRestartNeeded case; DisableSyncButton changes
        /// IsSplitButtonEnabled and leaves this alone.
        /// </summary>
        public bool ShowSplitButton
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsSplitButtonEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ObservableCollection<InviteeViewModel> Invitees
        {
            get { return Get<ObservableCollection<InviteeViewModel>>(); }
            set { Set(value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// When the store has no command yet, CreateCommand builds one around the matching Execute
        /// method; the other command properties follow the same pattern.
        /// </summary>
        public RelayCommand SyncNowCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(SyncNowExecute);
            }
        }

        public RelayCommand ShowSyncOptionsCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(ShowSyncOptionsExecute);
            }
        }

        public RelayCommand UnlinkTreeCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(UnlinkTreeExecute);
            }
        }

        public RelayCommand ManageFenberaTreePrivacyCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(ManageFenberaTreePrivacyExecute);
            }
        }

        public RelayCommand ManageFenberaTreeInviteesCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(ManageFenberaTreeInviteesExecute);
            }
        }

        public RelayCommand ViewLinkedFenberaTreeCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(ViewLinkedFenberaTreeExecute);
            }
        }

        public RelayCommand LogOutCommand
        {
            get
            {
                return Get<RelayCommand>() ??
                       CreateCommand(LogOutExecute);
            }
        }

        /// <summary>
        /// Checks run in order: sync availability, then sync validity, then connection state. An
        /// unavailable sync therefore reports an error even when offline, and a download starts
        /// only when all three pass.
        /// </summary>
        private void SyncNowExecute()
        {
            if (!_fenberaWidget.IsSyncAvailable)
            {
                MessageBox.Show(Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Error changes only the icon and tooltip, unless _restartNeeded turns it into the
                // restart state.
                OnlineStateChanged(SyncUIStates.Error);
                return;
            }

            if (!Settings.Default.SyncIsValid)
            {
                _fenberaWidget.ShowSyncIsInvalid();
                return;
            }

            if (_connectionState == ConnectionState.Online)
            {
                _fenberaWidget.DoIncrementalSyncDownload();
            }
            else
            {
                // Needs an IFTMMessageBoxService registered in the WorkItem's services.
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// This and the following handlers forward straight to the widget without checks of their
        /// own.
        /// </summary>
        private void ShowSyncOptionsExecute()
        {
            _fenberaWidget.ShowSyncOptions();
        }

        private void UnlinkTreeExecute()
        {
            _fenberaWidget.UnlinkTree();
        }

        private void ManageFenberaTreePrivacyExecute()
        {
            _fenberaWidget.NavigateToTreePrivacy();
        }

        private void ManageFenberaTreeInviteesExecute()
        {
            _fenberaWidget.ShowInviteManager();
        }

        private void ViewLinkedFenberaTreeExecute()
        {
            _fenberaWidget.NavigateToOnlineTree();
        }

        private void LogOutExecute()
        {
            _fenberaWidget.Logout();
        }

        #endregion

        /// <summary>
        /// Builds the update as a closure and runs it on the UI dispatcher. Offline takes
        /// precedence over the counts. A remaining count of zero, or one above the total, is
        /// reported as complete. For example, a total of 0 with 0 remaining is reported as complete
        /// before any division happens.
        /// </summary>
        public void UpdateMediaStatus(int remainingItems, int totalMediaItems)
        {
            Action update = () =>
                {
                    // Set first and cleared again in both early-return branches, so the progress
                    // bar stays visible only in the processing case.
                    ShowMediaDownloadingProgress = true;

                    if (_connectionState == ConnectionState.Offline)
                    {
                        MediaDownloadingStatus = string.Format("{0}: {1}", GlobalStrings.MediaLabel, GlobalStrings.Offline);
                        ShowMediaDownloadingProgress = false;
                        return;
                    }

                    if (remainingItems == 0 || remainingItems > totalMediaItems)
                    {
                        MediaDownloadingStatus = string.Format("{0}: {1}", GlobalStrings.MediaLabel, GlobalStrings.TaskStatusComplete);
                        ShowMediaDownloadingProgress = false;
                        return;
                    }

                    MediaDownloadingStatus = string.Format("{0}: {1}", GlobalStrings.MediaLabel, GlobalStrings.Processing);

                    // Percent of items done, rounded down: a total of 7 with 3 remaining gives 4 /
                    // 7 * 100 = 57.14, shown as 57.
                    var processed = Math.Floor((Convert.ToDouble(totalMediaItems - remainingItems) / totalMediaItems) * 100);
                    MediaDownloadingProgress = Convert.ToInt32(processed);
                };

            if (!_uiDispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the calling thread waits until the UI thread has
                // applied the update.
                _uiDispatcher.Invoke(update);
            }
            else
            {
                update();
            }
        }

        /// <summary>
        /// Reacts only when the processed count reaches the uploader's total; intermediate counts
        /// are ignored. In that case the remaining count passed on is 0, which shows complete
        /// unless offline.
        /// </summary>
        private void UploadingMediaFileProcessed(int processedCount)
        {
            int totalMediaItems = API3MediaFilesUploader.Instance.MediaToUploadCout;
            if (processedCount == totalMediaItems)
            {
                UpdateMediaStatus(totalMediaItems - processedCount, totalMediaItems);
            }
        }

        /// <summary>
        /// Calls itself again on the UI dispatcher when needed, then shows the given text after the
        /// media label.
        /// </summary>
        public void UpdateMediaDetailsLink(string linkText, bool errorEncountered)
        {
            if (!_uiDispatcher.CheckAccess())
            {
                _uiDispatcher.Invoke((Action)(() => UpdateMediaDetailsLink(linkText, errorEncountered)));
                return;
            }

            MediaDownloadingStatus = string.Format("{0}: {1}", GlobalStrings.MediaLabel, linkText);
        }

        /// <summary>
        /// An empty list, or a list holding only one placeholder entry (see IsNotRealData), means
        /// not shared. Invite tools are then shown, and inviting depends on the cached login state.
        /// </summary>
        public void UpdateInvitePanel(List<TreeInvitee> treeInvitees)
        {
            if (treeInvitees.Count == 0 || treeInvitees.Count == 1 && treeInvitees[0].IsNotRealData())
            {
                ShareStatus = GlobalStrings.NotShared;
                ShareDetails = GlobalStrings.NoOneIsInvitedOnline;
                ShowInvitees = false;
                CanInvite = _isUserLoggedIn;
                ShowInviteTools = true;
                return;
            }

            ShowInviteTools = false;

            // Placeholder entries are dropped; the ObservableCollection constructor enumerates the
            // deferred query once.
            var inviteeList = treeInvitees.Where(x => !x.IsNotRealData()).Select(x => new InviteeViewModel(x));
            Invitees = new ObservableCollection<InviteeViewModel>(inviteeList);
            ShowInvitees = true;
            ShareStatus = $"{GlobalStrings.SharedWith}{Invitees.Count}";
            // The number comes from the filtered Invitees, while the singular or plural word is
            // chosen from the size of the unfiltered list.
            ShareDetails = GlobalStrings.OnlineTreeHas + Invitees.Count + (treeInvitees.Count == 1 ? GlobalStrings.Invitee : GlobalStrings.Invitees);
        }

        public void HideMediaStatus()
        {
            ShowMediaStatus = false;
        }

        /// <summary>
        /// Does nothing while a sync is running or when the widget has no sync state.
        /// TimeZone.ToLocalTime treats LastSync as UTC unless its Kind is already Local.
        /// </summary>
        public void UpdateUIComponentsState()
        {
            if (_fenberaWidget.SyncIsInProgress)
            {
                return;
            }

            var syncState = _fenberaWidget.CurrentSyncState;
            if (syncState == null)
            {
                return;
            }

            SyncDate = GlobalDateTimeFormatConverter.ConvertToString(TimeZone.CurrentTimeZone.ToLocalTime(syncState.LastSync));
            TreeName = GlobalStrings.FenberaTree + " " + syncState.TreeName;

            // Reads FTMSecurity directly, not the cached _isUserLoggedIn. Logged out or read-only
            // disables the sync button.
            DisableSyncButton(!FTMSecurity.IsLoggedIn || _fenberaWidget.IsReadOnly());
        }

        /// <summary>
        /// Only caches the state; the UI is not refreshed here, and later SyncNowExecute or
        /// UpdateMediaStatus calls read the new value.
        /// </summary>
        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            _connectionState = e.CurrentState;
        }

        /// <summary>
        /// Applies the new login state at once to both the sync button and the invite permission.
        /// </summary>
        public void OnUserLoggedIn(object sender, EventArgs<bool> e)
        {
            _isUserLoggedIn = e.Data;
            DisableSyncButton(!_isUserLoggedIn || _fenberaWidget.IsReadOnly());
            CanInvite = _isUserLoggedIn;
        }

        /// <summary>
        /// Inverted flag: true disables the split button.
        /// </summary>
        public void DisableSyncButton(bool bDisable)
        {
            IsSplitButtonEnabled = !bDisable;
        }

        /// <summary>
        /// Order matters. Name and date are refreshed first, and unavailable sync ends the method
        /// with an error icon. A pending restart then overrides the requested state, and the switch
        /// sets the properties. The privatized check comes last, so its icon wins over any case.
        /// States with no case leave the properties unchanged, and some cases touch only the icon
        /// and tooltip, keeping earlier status text.
        /// </summary>
        public void OnlineStateChanged(SyncUIStates syncUiState)
        {
            if (!Dispatcher.CurrentDispatcher.CheckAccess())
            {
                Dispatcher.CurrentDispatcher.Invoke((Action)(() => OnlineStateChanged(syncUiState)));
                return;
            }

            UpdateUIComponentsState();

            if (!_fenberaWidget.IsSyncAvailable)
            {
                SyncIcon = GlobalResources.link_error;
                SyncIconTooltip = Settings.Default.SyncNotAvailableMessage;
                return;
            }

            if (_restartNeeded)
            {
                syncUiState = SyncUIStates.ErrorRestartNeeded;
            }

            switch (syncUiState)
            {
                case SyncUIStates.ErrorRestartNeeded:
                    _restartNeeded = true;
                    SyncIcon = GlobalResources.link_error;
                    MainStatus = GlobalStrings.SyncError;
                    SyncStatusDetails = GlobalStrings.RestartFTMAndTryAgain;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeSyncError;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    // Nothing in this class shows the split button again afterwards.
                    IsSplitButtonEnabled = false;
                    ShowSplitButton = false;
                    break;
                // Keeps the previous MainStatus and SyncStatusDetails, changing only the icon and
                // tooltip.
                case SyncUIStates.Error:
                    SyncIcon = GlobalResources.link_error;
                    SyncIconTooltip = GlobalStrings.SyncError;
                    break;
                case SyncUIStates.IsValidating:
                    SyncIcon = GlobalResources.link_validating;
                    MainStatus = GlobalStrings.ValidatingSync;
                    SyncStatusDetails = GlobalStrings.ValidatingSyncDetail;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeValidating;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    break;
                case SyncUIStates.ValidateError:
                    SyncIcon = GlobalResources.link_error;
                    MainStatus = GlobalStrings.SyncError;
                    SyncStatusDetails = GlobalStrings.ValidateSyncErrorDetail;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeValidateFail;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    // Unlike the other error states, this one also hides the change dates and
                    // refreshes the invitee panel.
                    ShowChangeDates = false;
                    UpdateInvitePanel(_fenberaWidget.GetInvitees());
                    break;
                case SyncUIStates.InSync:
                    // Without a sync state only the invitee panel is updated, and the status
                    // fields keep their earlier values.
                    if (_fenberaWidget.CurrentSyncState != null)
                    {
                        InSyncUIUpdate(_fenberaWidget.CurrentSyncState);
                    }
                    UpdateInvitePanel(_fenberaWidget.GetInvitees());
                    break;
                case SyncUIStates.Syncing:
                    SyncIcon = GlobalResources.link_syncing;
                    SyncIconTooltip = GlobalStrings.TreesAreSynchronizing;
                    break;
                // All three states are handled alike; OutOfSyncUIUpdate works out which side
                // changed from the dates and the widget, not from which state was passed.
                case SyncUIStates.AMTChanges:
                case SyncUIStates.FTMChanges:
                case SyncUIStates.BothChanges:
                    if (_fenberaWidget.CurrentSyncState != null)
                    {
                        OutOfSyncUIUpdate(_fenberaWidget.CurrentSyncState);
                    }
                    UpdateInvitePanel(_fenberaWidget.GetInvitees());
                    break;
                case SyncUIStates.NetworkOffline:
                    SyncIcon = GlobalResources.link_noconnection;
                    MainStatus = GlobalStrings.NoConnection;
                    SyncStatusDetails = GlobalStrings.NoInternetConnection;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeNoInternetConnection;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    break;
                case SyncUIStates.FtmOffline:
                    SyncIcon = GlobalResources.link_noconnection;
                    MainStatus = GlobalStrings.NoConnection;
                    SyncStatusDetails = GlobalStrings.FTMIsOffline;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeFTMIsOffline;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    break;
                case SyncUIStates.LoggedOut:
                    SyncIcon = GlobalResources.link_noconnection;
                    MainStatus = GlobalStrings.NoConnection;
                    IsSplitButtonEnabled = false;
                    SyncStatusDetails = GlobalStrings.NotCurrentlyLoggedIn;
                    SyncIconTooltip = GlobalStrings.FenberaLinkedTreeNotCurrentlyLoggedIn;
                    OnlineTreeChangedDate = GlobalStrings.Unknown;
                    break;
            }

            if (_fenberaWidget.IsPrivatized())
            {
                SyncIcon = GlobalResources.link_noconnection_disabled;
                SyncIconTooltip = GlobalStrings.FenberaLinkedTreePrivatizeFileSelected;
            }
        }

        /// <summary>
        /// Nothing has changed since the last sync, so online, local and sync dates all show the
        /// LastSync time.
        /// </summary>
        private void InSyncUIUpdate(FtmSyncState syncState)
        {
            MainStatus = GlobalStrings.InSync;
            SyncIcon = GlobalResources.link_syncd;
            SyncIconTooltip = GlobalStrings.TreesAreInSync;
            SyncStatusDetails = GlobalStrings.OnlineAndLocalTreesAreInSync;

            SyncDate = GlobalDateTimeFormatConverter.ConvertToString(TimeZone.CurrentTimeZone.ToLocalTime(syncState.LastSync));
            OnlineTreeChangedDate = LocalTreeChangedDate = SyncDate;
            ShowChangeDates = true;

        }

        /// <summary>
        /// The local side has changed when the widget's last local change is later than LastSync;
        /// the online side comes from GetLastAtmChange. If neither has changed, the icon and
        /// MainStatus are set but the details and tooltip keep earlier values.
        /// </summary>
        private void OutOfSyncUIUpdate(FtmSyncState syncState)
        {
            MainStatus = GlobalStrings.SyncNeeded;
            SyncIcon = GlobalResources.link_syncd;

            var changedDate = syncState.TreeModified;

            var localTreeChangedDate = syncState.LastSync;
            var localAtmChangedDate = _fenberaWidget.GetLastFtmChange();

            bool bOnlineHasChange = _fenberaWidget.GetLastAtmChange(syncState);

            bool bLocalHasChanged = false;
            // Compares raw ticks, so DateTimeKind is ignored and both values must be on the same
            // clock basis.
            if (localAtmChangedDate.Ticks > localTreeChangedDate.Ticks)
            {
                bLocalHasChanged = true;
            }

            if (bLocalHasChanged && bOnlineHasChange)
            {
                SyncStatusDetails = GlobalStrings.OnlineAndLocalTreeChanges;
                SyncIcon = GlobalResources.link_updownavail;
                SyncIconTooltip = GlobalStrings.ThereAreChangesInFTMAndOnFenberaToSync;
            }
            else if (bLocalHasChanged)
            {
                SyncStatusDetails = GlobalStrings.LocalTreeHasChanged;
                SyncIcon = GlobalResources.link_upavail;
                SyncIconTooltip = GlobalStrings.FTMHasChangesToSync;
            }
            else if (bOnlineHasChange)
            {
                SyncStatusDetails = GlobalStrings.OnlineTreeHasChanged;
                SyncIcon = GlobalResources.link_downavail;
                SyncIconTooltip = GlobalStrings.FenberaHasChangesToSync;
            }

            SyncDate = GlobalDateTimeFormatConverter.ConvertToString(TimeZone.CurrentTimeZone.ToLocalTime(syncState.LastSync));
            ShowChangeDates = true;

            // The online date stays syncState.TreeModified unless the online side changed and the
            // widget returns a date.
            if (bOnlineHasChange)
            {
                var date = _fenberaWidget.GetOnlineTreeModificationDate(syncState);
                if (date != null)
                {
                    changedDate = date.Value;
                }
            }

            OnlineTreeChangedDate = GlobalDateTimeFormatConverter.ConvertToString(TimeZone.CurrentTimeZone.ToLocalTime(changedDate));

            // DateTime equality compares ticks only, so a 1970-01-01 midnight value of any Kind
            // matches and is replaced by LastSync for display.
            DateTime minDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (localAtmChangedDate == minDate)
            {
                localAtmChangedDate = syncState.LastSync;
            }
            LocalTreeChangedDate = GlobalDateTimeFormatConverter.ConvertToString(TimeZone.CurrentTimeZone.ToLocalTime(localAtmChangedDate));
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches the uploader handler added in the constructor.
            API3MediaFilesUploader.Instance.MediaFileProcessed -= UploadingMediaFileProcessed;
        }

        #endregion

        #region Implementation of IFenberaSharingViewModel

        /// <summary>
        /// The button is first disabled only for read-only trees. UpdateUIComponentsState may then
        /// also disable it for logged-out users, unless a sync is running or no sync state exists.
        /// </summary>
        public void PreferencesChanged(Common.ProgramSettingsInfoChanged.SettingsChanged settings)
        {
            DisableSyncButton(_fenberaWidget.IsReadOnly());
            SyncIconControl?.UpdateSettingsValues();
            UpdateUIComponentsState();
            ShowPrivatizedPic();
        }

        /// <summary>
        /// Shows the disabled icon for a privatized tree; otherwise asks the widget to check the
        /// online state again.
        /// </summary>
        private void ShowPrivatizedPic()
        {
            if (_fenberaWidget.IsPrivatized())
            {
                SyncIcon = GlobalResources.link_noconnection_disabled;
                SyncIconTooltip = GlobalStrings.FenberaLinkedTreePrivatizeFileSelected;
                return;
            }

            _fenberaWidget.CheckOnlieStateChanged();
        }

        #endregion
    }


    public static class TreeInviteeExtensions
    {
        /// <summary>
        /// An entry counts as a placeholder only when email and nickname are both null or empty and
        /// the request date is exactly 1970-01-01 midnight, compared by ticks.
        /// </summary>
        public static bool IsNotRealData(this TreeInvitee treeInvitee)
        {
            var fakeData = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return string.IsNullOrEmpty(treeInvitee.Email)
                && string.IsNullOrEmpty(treeInvitee.Nickname)
                && treeInvitee.RequestDate == fakeData;
        }
    }
}
