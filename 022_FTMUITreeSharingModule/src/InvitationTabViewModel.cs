/*
 * Drives an embedded web page that composes invitation emails for tree guests. Compose data goes
 * to the page through a weakly held script invoker (setComposeData, getComposeData, getSendData),
 * and the page reports back through the public lowercase members, whose ctx argument is parsed as
 * the same guest key that setComposeData passes. Drafts are cached per guest key in two
 * dictionaries: one holds the latest state known from the page and the other holds what was last
 * loaded from or written to the sharing service. SaveGuestInvitationData compares these to decide
 * whether to write. Saves run when the selection changes, when the tab or work item deactivates,
 * on focus loss and before sending.
 */
using FTM.Data;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.MediaModule;
using FTM.Shared.Interfaces;
using FTM.UI.TreeSharingModule.Views.InvitationTab;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using static FTM.UI.TreeSharingModule.Views.InvitationTab.InvitationTabView;
using TaldaTor.Shared.LocationConfiguration;
using Sync.SMK;
using Sync.SMK.SSO.Client;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using TaldaTor.Shared.Interfaces;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using StatusEnum = FTM.Shared.TreeVault.ViewerDocument.StatusEnum;
using System.Timers;
using Timer = System.Timers.Timer;
using DateTime = System.DateTime;
using TaldaTor.Shared;
using System.Globalization;
using System.IO;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Guests;
using FTM.Data.NextDB;
using FTM.Data.DB;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// View model for the invitation tab. It extends the grouped guest list with draft caching,
    /// send and reset commands and button-panel callbacks, and it answers script calls from the
    /// compose page.
    /// </summary>
    public class InvitationTabViewModel : GroupedGuestListViewModel, ITreeSharingTabViewModel, IDisposable, ITreeSharingButtonPanelSubscriber, IComposeCallback, IInvokeScriptHost
    {
        /// <summary>
        /// Set at the end of Dispose. Handlers that can still fire afterwards check it, such as the
        /// async work-item deactivation save and selection changes.
        /// </summary>
        private bool _disposed;
        private readonly DataManager _dataManager;
        private readonly ICloudSyncManagementService _cloudSyncManagementService;
        private ISmkCloudTreeUploadService _cloudTreeUploadService;
        private ICloudSyncService _cloudSyncService;
        private ITreeSharingButtonPanel _treeSharingButtonPanel;
        private IConnectWorkspaceView _connectWorkspaceView;
        /// <summary>
        /// True between the upload service's UploadStarted and UploadFinished events. While it is
        /// set, AnyCommandCanExecute returns false, which disables the panel commands.
        /// </summary>
        private bool _treeIsUploading;
        private bool _isActive;
        /// <summary>
        /// Created lazily by getComposeData as a 200 ms one-shot timer. When it fires, the cached
        /// draft for the selected guest is pushed back to the page.
        /// </summary>
        private Timer _afterGetComposeDataTimer;

        /// <summary>
        /// Holds the page's script invoker without keeping it alive. Every script call first
        /// resolves it through TryGetTarget and quietly does nothing when it is null or its target
        /// has been collected.
        /// </summary>
        private WeakReference<ICanInvokeScript> _scriptInvokerRef;
        /// <summary>
        /// Filter used by ShowOnlyReadyToInvite. It keeps only groups that have an email, are not
        /// the owner and are linked to a person. A null group fails the first test and is filtered
        /// out.
        /// </summary>
        private readonly Predicate<GuestGroupViewModel<long>> _notEmptyEmailNotInvitedFilter =
                    c => c?.HaveEmail == true &&
                         c?.IsOwner != true &&
                         c?.PersonID != null;
        /// <summary>
        /// Raised with a script name and arguments. The constructor subscribes this instance to it,
        /// so raising it ends in InvokeScripAsync on the registered invoker.
        /// </summary>
        public event EventHandler<InvokeScriptEventArgs> InvokeScriptRequested;

        /// <summary>
        /// Latest known compose state per guest key. It is filled from page callbacks, from stored
        /// drafts and from what was last sent to the page. A null value stands for an empty or
        /// cleared draft.
        /// </summary>
        private readonly IDictionary<long, ComposeData> _savedComposeDictionary =
            new ConcurrentDictionary<long, ComposeData>();

        /// <summary>
        /// Baseline of each guest's draft as last loaded from or saved to the sharing service.
        /// SaveGuestInvitationData writes only when this entry exists and differs from the page's
        /// current state.
        /// </summary>
        private readonly IDictionary<long, ComposeData> _realSavedComposeDictionary =
            new ConcurrentDictionary<long, ComposeData>();

        /// <summary>
        /// Key of the guest whose compose data the page last reported as initialised. The starting
        /// value of -1 matches no guest, so SaveGuestInvitationDataAsync stores nothing until
        /// composeDataDidInit runs. This also stops the page's contents from being saved under a
        /// different guest's key.
        /// </summary>
        long _lastInitiedKey = -1;

        /// <summary>
        /// Gives the base list a compose-specific antenna issue view model. Each handler subscribed
        /// here is removed again in Dispose. Initialize reads TreeVaultSharingService, so the
        /// service subscriptions are made before it runs.
        /// </summary>
        public InvitationTabViewModel(WorkItem wi, IConnectWorkspaceView connectWorkspaceView) :
            base(wi, false, new ComposeAntennaTreeIssueViewModel(wi, true, true))
        {
            _connectWorkspaceView = connectWorkspaceView;

            // When the work item deactivates, the selected guest's draft is saved.
            _workItem.Deactivated += OnWorkItemDeactivated;

            // The cast yields null when the data service is not a DataManager, and most later uses
            // go through null-conditional access.
            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;

            _cloudSyncManagementService = _workItem.Services.Get<ICloudSyncManagementService>();

            // The cloud sync service comes from the root work item, while the management service
            // comes from this work item.
            _cloudSyncService = _workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (_cloudSyncService != null)
                _cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;

            // A self-subscription: anything that raises InvokeScriptRequested, such as
            // _tokenIsReady, is forwarded to the page.
            InvokeScriptRequested += this.ComposeDialogViewModel_InvokeScriptReqested;

            if (TreeVaultSharingService != null)
            {
                TreeVaultSharingService.GuestCollectionChanged += _treeVaultSharingService_GuestCollectionChanged;
                TreeVaultSharingService.YourselfPersonIdChanged += _treeVaultSharingService_YourselfPersonIdChanged;
                TreeVaultSharingService.UndoRedoApply += TreeVaultSharingService_UndoRedoApply;
                TreeVaultSharingService.EditedSelectionPersonChanged += EditedSelectionPersonChanged;
                TreeVaultSharingService.PersonDeleted += OnPersonDeleted;
                TreeVaultSharingService.SharingOperationCompleted += SharingOperationCompleted;
            }

            // The panel is only subscribed to while IsActive is true.
            _treeSharingButtonPanel = _workItem.Services.Get<ITreeSharingButtonPanel>();

            // Upload start and finish toggle _treeIsUploading and refresh panel button state.
            _cloudTreeUploadService = _workItem?.RootWorkItem.Services.Get<ISmkCloudTreeUploadService>();
            if (_cloudTreeUploadService != null)
            {
                _cloudTreeUploadService.UploadStarted += _cloudTreeUploadService_UploadStarted;
                _cloudTreeUploadService.UploadFinished += _cloudTreeUploadService_UploadFinished;
            }

            // Resolves the compose web app path against the HTTP base path using the usual Uri
            // rules. If the base path has no trailing slash, its last segment is replaced rather
            // than extended.
            ComposeEndpoint = new Uri(
                new Uri(HttpConfiguration.Default.BasePath),
                LocationProvider.Current.TreeVaultComposeEmailWebApp).AbsoluteUri;

            // Initialize leaves IsBusy true and CanSend false. The busy state is cleared later by
            // isReadyToSendInvitation or by the selection-change handler's finally block.
            Initialize();

            // Changes to the list view refresh the filter labels and panel button state.
            if (Guests.View != null)
                Guests.View.CollectionChanged += Guests_CollectionChanged;

            AntennaTreeIssue.SetActiveView();
            RaiseFiltersLabels();
        }

        /// <summary>
        /// Computed once in the constructor and never changed.
        /// </summary>
        public string ComposeEndpoint { get; }

        public override string GuestsSectionHeader => GlobalStrings.GuestsToInviteHeader ?? "";

        /// <summary>
        /// Running it a second time does nothing because of _disposed. It reverses every
        /// subscription made in the constructor and in IsActive, then drops the service and view
        /// references.
        /// </summary>
        public override void Dispose()
        {
            if (_disposed)
                return;

            if (TreeVaultSharingService != null)
            {
                TreeVaultSharingService.YourselfPersonIdChanged -= _treeVaultSharingService_YourselfPersonIdChanged;
                TreeVaultSharingService.GuestCollectionChanged -= _treeVaultSharingService_GuestCollectionChanged;
                TreeVaultSharingService.UndoRedoApply -= TreeVaultSharingService_UndoRedoApply;
                TreeVaultSharingService.EditedSelectionPersonChanged -= EditedSelectionPersonChanged;
                TreeVaultSharingService.PersonDeleted -= OnPersonDeleted;
                TreeVaultSharingService.SharingOperationCompleted -= SharingOperationCompleted;
            }

            if (Guests?.View != null)
                Guests.View.CollectionChanged -= Guests_CollectionChanged;

            if (_cloudSyncService != null)
                _cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;
            _cloudSyncService = null;

            if (_cloudTreeUploadService != null)
            {
                _cloudTreeUploadService.UploadStarted -= _cloudTreeUploadService_UploadStarted;
                _cloudTreeUploadService.UploadFinished -= _cloudTreeUploadService_UploadFinished;
            }
            _cloudTreeUploadService = null;

            _treeSharingButtonPanel?.Unsubscribe(this);
            _treeSharingButtonPanel = null;

            _workItem.Deactivated -= OnWorkItemDeactivated;
            _connectWorkspaceView = null;

            base.Dispose();

            _disposed = true;
        }

        /// <summary>
        /// Async void handler. Any exception is swallowed because no caller exists to observe it.
        /// The save itself is skipped unless the selected guest is the one the page last
        /// initialised.
        /// </summary>
        private async void OnWorkItemDeactivated(object sender, EventArgs e)
        {
            try
            {
                if (_disposed)
                    return;
                await SaveGuestInvitationDataAsync(SelectedGuest);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Set by the host when the tab gains or loses focus. Deactivating saves the draft and then
        /// clears both caches. Activating loads the selected guest's compose data. The panel
        /// subscription follows the same flag.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;
                if (!_isActive)
                {
                    // Fire-and-forget call. The cache reset waits for the save to finish and is
                    // skipped if the tab was reactivated in the meantime.
                    SaveAndResetInvitationCacheAsync();
                }
                else
                {
                    // Passes the load to the base Execute helper instead of awaiting it from the
                    // property setter.
                    Execute(LoadComposeForSelectedGuestAsync);
                }

                if (_treeSharingButtonPanel != null)
                {
                    if (_isActive)
                        _treeSharingButtonPanel.Subscribe(this);
                    else
                        _treeSharingButtonPanel.Unsubscribe(this);

                    // Runs on both transitions so the panel re-queries button availability.
                    RaisePanelButtonCanExecuteChanged();
                }
            }
        }


        /// <summary>
        /// Stored in the base property bag. Set returns true only on a real change, and only then
        /// are the dependent button text and caption re-raised.
        /// </summary>
        public bool IsPreviewMode
        {
            get => Get<bool>(nameof(IsPreviewMode));
            set
            {
                if (Set(value, nameof(IsPreviewMode)))
                {
                    RaisePropertyChanged(nameof(PreviewButtonText));
                    RaisePropertyChanged(nameof(InvitationPanelCaption));
                }
            }
        }

        public string InvitationPanelCaption => GlobalStrings.ConnectWorkspace_ComposeInvitationEmail;

        /// <summary>
        /// Shows the mode the button switches to: the preview caption while composing and the
        /// compose caption while previewing.
        /// </summary>
        public string PreviewButtonText => !this.IsPreviewMode ? GlobalStrings.PreviewCaption : GlobalStrings.Compose;

        public RelayCommand SwitchPreviewCommand => this.Get<RelayCommand>(nameof(SwitchPreviewCommand)) ??
            this.CreateCommand(SwitchPreviewExecute, SwitchPreviewCanExecute, nameof(SwitchPreviewCommand));

        /// <summary>
        /// Asks the page to switch its preview state through setComposePreviewModal, passing the
        /// value IsPreviewMode held before the flip. The flag is toggled only if the script call
        /// completes. A missing invoker or an exception leaves the flag unchanged, and IsBusy is
        /// cleared in finally either way.
        /// </summary>
        private async void SwitchPreviewExecute()
        {
            try
            {
                this.IsBusy = true;
                ICanInvokeScript registeredInvoker = null;
                if (this._scriptInvokerRef?.TryGetTarget(out registeredInvoker) != true || registeredInvoker == null)
                    return;
                await registeredInvoker.InvokeScriptAsync("setComposePreviewModal", new object[] { this.IsPreviewMode });
                this.IsPreviewMode = !this.IsPreviewMode;
            }
            catch
            {
                return;
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// The preview toggle is always enabled, even when no invoker is registered. In that case
        /// execution simply returns.
        /// </summary>
        private bool SwitchPreviewCanExecute()
        {
            return true;

        }

        /// <summary>
        /// Changing it swaps the filter predicate and refreshes the view. Setting the same value
        /// again does nothing.
        /// </summary>
        public bool ShowOnlyReadyToInvite
        {
            get => Get<bool>(nameof(ShowOnlyReadyToInvite));
            set
            {
                if (Set(value, nameof(ShowOnlyReadyToInvite)))
                {
                    UpdateGuestsFilter();
                    Guests.View.Refresh();
                }
            }
        }

        /// <summary>
        /// Sets the base _filterPredicate, where null means no filtering, and then rebuilds the
        /// guest collection.
        /// </summary>
        private void UpdateGuestsFilter()
        {
            if (ShowOnlyReadyToInvite)
                _filterPredicate = _notEmptyEmailNotInvitedFilter;
            else
                _filterPredicate = null;

            RefreshGuestsCollection();
            // A deferred LINQ query, so Guests.View is read again and re-sorted by PersonName each
            // time the search enumerates it.
            _orderedCollectionForSearch = Guests.View.Cast<GuestGroupViewModel<long>>().OrderBy(g => g.PersonName);
        }

        public RelayCommand ShowTipCommand => this.Get<RelayCommand>(nameof(ShowTipCommand)) ??
            this.CreateCommand(ShowTipExecute, nameof(ShowTipCommand));

        /// <summary>
        /// Does something only when the panel is the concrete TreeSharingButtonPanel and its
        /// ShowTips delegate is set.
        /// </summary>
        void ShowTipExecute()
        {
            var panel = this._treeSharingButtonPanel as TreeSharingButtonPanel;
            panel?.ShowTips?.Invoke();
        }

        private async void SaveAndResetInvitationCacheAsync()
        {
            try
            {
                await SaveGuestInvitationDataAsync(SelectedGuest);
            }
            catch
            {
                // ignored
            }

            if (!_isActive)
                ResetSavedInvitationCache();
        }

        /// <summary>
        /// Clears both caches, so the next activation reloads every draft from the sharing service.
        /// </summary>
        void ResetSavedInvitationCache()
        {
            _realSavedComposeDictionary.Clear();
            _savedComposeDictionary.Clear();
        }

        /// <summary>
        /// False when no guest functions are available.
        /// </summary>
        public bool IsDatabaseWritable => GuestFunctions?.IsDatabaseWritable() ?? false;

        /// <summary>
        /// Selects the production tree-sharing URL only when the service id is Prod. Any other id
        /// gets the stage URL.
        /// </summary>
        public Uri Url
        {
            get
            {
                if (Utils.GetSydeNorServiceId() == Utils.SydeNorServiceId.Prod)
                    return LocationProvider.Current.TreeVaultTreeSharingURL;
                return LocationProvider.Current.TreeVaultTreeSharingStageURL;
            }
        }

        /// <summary>
        /// Returns the version of the assembly that contains this view model.
        /// </summary>
        public string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Returns null when the management service is unavailable.
        /// </summary>
        public string GetToken()
        {
            return _cloudSyncManagementService?.GetToken();
        }

        /// <summary>
        /// Refreshes the session token and then tells the page through window.tokenIsReady. If the
        /// refresh throws, the method returns without notifying the page.
        /// </summary>
        public async void NeedRefreshToken()
        {
            if (_cloudSyncManagementService == null)
                return;

            try
            {
                await _cloudSyncManagementService.UpdateSessionToken(default(CancellationToken));
            }
            catch
            {
                return;
            }

            if (System.Windows.Threading.Dispatcher.CurrentDispatcher.CheckAccess())
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(_tokenIsReady);
            }
            else
            {
                _tokenIsReady();
            }
        }

        /// <summary>
        /// Raises InvokeScriptRequested with no arguments, which the self-subscription forwards to
        /// the page. Exceptions from handlers are ignored.
        /// </summary>
        void _tokenIsReady()
        {
            try
            {
                InvokeScriptRequested?.Invoke(this, new InvokeScriptEventArgs { ScriptName = "window.tokenIsReady" });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The script result is discarded, and InvokeScripAsync always yields null in any case.
        /// </summary>
        private async void ComposeDialogViewModel_InvokeScriptReqested(object sender, InvokeScriptEventArgs e)
        {
            await InvokeScripAsync(e.ScriptName, e.Arguments);
        }

        /// <summary>
        /// Only an update to the currently selected group affects panel button state.
        /// </summary>
        protected override void OnGroupUpdated(GuestGroupViewModel<long> group)
        {
            if (SelectedGuest?.Key == group.Key)
                RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// After a sharing operation, recomputes send availability and the button caption. The
        /// caption reads Resend when the guest's status is still Unknown but an invitation was
        /// already sent.
        /// </summary>
        private void SharingOperationCompleted(object sender, TreeSharingOperationCompletedEventArgs e)
        {
            // Update send button
            CanSend = SelectedGuest != null && IsAcceptedForCompose(SelectedGuest);
            SendEmailButtonText = SelectedGuest?.Status == StatusEnum.Unknown && SelectedGuest.InvitationSent
                ? GlobalStrings.TreeSharing_ResendInvitation
                : GlobalStrings.SendInvitation;
            SendCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Selection priority: a single PersonViewModel stored under SelectedGuestToCompose in root
        /// state, otherwise the first of a stored sequence, otherwise just a view refresh. A
        /// contact id from the manage tab filter is applied last, so it wins over either stored
        /// value.
        /// </summary>
        public void OnActivated()
        {
            if (Guests == null)
                return;

            if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is PersonViewModel guest)
            {
                SelectGuestByContactDetailRecordId(guest.ContactDetailRecordId);
            }
            else if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is IEnumerable<PersonViewModel> guests &&
                     guests.Any())
            {
                SelectGuestByContactDetailRecordId(guests.First().ContactDetailRecordId);
            }
            else
            {
                Guests.View.Refresh();
            }

            var selection = _connectWorkspaceView.GetManageTabFilter();
            if (selection.Item2.HasValue)
                SelectGuestByContactDetailRecordId(selection.Item2.Value);

            RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// Starts busy with sending disabled, and resolves the sender from the service's yourself
        /// id.
        /// </summary>
        private void Initialize()
        {
            IsBusy = true;
            CanSend = false;

            UpdateSenderPerson(TreeVaultSharingService.YourselfPersonId);
        }

        private void _cloudTreeUploadService_UploadStarted()
        {
            // Blocks panel commands during upload and lets the antenna issue view re-evaluate
            // which view to show.
            _treeIsUploading = true;
            RaisePanelButtonCanExecuteChanged();
            AntennaTreeIssue.SetActiveView();
        }

        private void _cloudTreeUploadService_UploadFinished(UploadFinishedArgs obj)
        {
            _treeIsUploading = false;
            RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// Login state affects which panel commands may run, and the details pane reacts to it as
        /// well.
        /// </summary>
        private void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            RaisePanelButtonCanExecuteChanged();
            SelectedGuestDetails?.CloudSyncServ_LoginStateChanged();
        }

        /// <summary>
        /// Rebuilds the list and then restores the selection. A current guest is reselected by
        /// GuestId if it is still present. With no selection, the first guest accepted for compose
        /// is chosen. If the current guest vanished, nothing is reselected.
        /// </summary>
        private void _treeVaultSharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            RefreshGuestsCollection();

            PersonViewModel personToSelect = null;
            if (SelectedGuest == null)
                personToSelect = TreeVaultSharingService.Guests.FirstOrDefault(g => IsAcceptedForCompose(g));
            else
                personToSelect = TreeVaultSharingService.Guests.FirstOrDefault(g => g.GuestId == SelectedGuest.GuestId);

            if (personToSelect != null)
                SelectGuestByContactDetailRecordId(personToSelect.ContactDetailRecordId);

            // Refreshes the details pane from the selection as it stands after reselection.
            if (SelectedGuestDetails != null)
                SelectedGuestDetails.RefreshGuestInfo(SelectedGuest.FirstPersonViewModel);

            RaisePanelButtonCanExecuteChanged();

            SelectedGuestDetails?.Refresh();
        }

        /// <summary>
        /// The grouping depends on who is yourself, and the compose data is re-pushed if the sender
        /// actually changed.
        /// </summary>
        private void _treeVaultSharingService_YourselfPersonIdChanged()
        {
            UpdateGroups();
            CheckUpdateYourSelf();
        }

        /// <summary>
        /// After undo or redo, each cached draft is reloaded from the service. Keys with no stored
        /// draft left are removed from both caches, and the rest set both caches to the same value
        /// so no pending difference remains. The compose data for the selected guest is then
        /// re-pushed to the page.
        /// </summary>
        private void TreeVaultSharingService_UndoRedoApply()
        {
            List<long> remove = new List<long>();
            // The fields are ConcurrentDictionary instances, so writing to existing keys during
            // enumeration is allowed. Removals are still gathered first and applied after the
            // loop.
            foreach (var pair in _realSavedComposeDictionary)
            {
                var q = LoadGuestInvitationDataByKey(pair.Key);
                if (q == null)
                    remove.Add(pair.Key);
                else
                {
                    _realSavedComposeDictionary[pair.Key] = q;
                    _savedComposeDictionary[pair.Key] = q;
                }
            }
            foreach (var key in remove)
            {
                _realSavedComposeDictionary.Remove(key);
                _savedComposeDictionary.Remove(key);
            }

            Execute(SetComposeDataAsync);
            UpdateGroups();
            SelectedGuestDetails?.Refresh();
        }

        /// <summary>
        /// Regroups only when the deleted person is the selected guest's first person.
        /// </summary>
        private void OnPersonDeleted(long personId)
        {
            if (SelectedGuest?.FirstPersonViewModel?.PersonId == personId)
                UpdateGroups();
        }

        /// <summary>
        /// Contact ids of zero or below are ignored.
        /// </summary>
        private void EditedSelectionPersonChanged(long contactId)
        {
            if (contactId > 0)
                SelectGuestByContactDetailRecordId(contactId);
        }

        /// <summary>
        /// A guest can be composed for when it has a valid email and its status is Unknown or
        /// Invited. Joined or any other status is excluded.
        /// </summary>
        private static bool IsAcceptedForCompose(PersonViewModel guest)
        {
            return IsValidEmailForInvitationStatic(guest?.PersonEmail) &&
                   (guest.Status == StatusEnum.Unknown || guest.Status == StatusEnum.Invited);
        }

        /// <summary>
        /// Same rule as the person overload, applied to a group's main email and status.
        /// </summary>
        private static bool IsAcceptedForCompose(GuestGroupViewModel<long> group)
        {
            return IsValidEmailForInvitationStatic(group?.PersonMainEmail) &&
                   (group.Status == StatusEnum.Unknown || group.Status == StatusEnum.Invited);
        }

        /// <summary>
        /// Compares case-insensitively and returns false when the tree info or owner email is
        /// unknown.
        /// </summary>
        private bool IsTreeOwnerEmail(string email)
        {
            var ownerEmail = TreeVaultSharingService?.TreeInfo?.OwnerEmail;
            return ownerEmail != null && ownerEmail.Equals(email, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Re-pushes compose data only when UpdateSenderPerson reports a real change of sender.
        /// </summary>
        private void CheckUpdateYourSelf()
        {
            if (!UpdateSenderPerson(TreeVaultSharingService.YourselfPersonId))
                return;

            Execute(SetComposeDataAsync);
        }

        /// <summary>
        /// An id of zero or below means no sender. Returns false when the new sender is the same
        /// instance or has the same ID. For example, a different object with ID 5 replacing one
        /// with ID 5 keeps the old object and returns false. Both sides being null also counts as
        /// unchanged.
        /// </summary>
        private bool UpdateSenderPerson(int senderPersonId)
        {
            var senderPerson = senderPersonId > 0 ? _dataManager?.People.Get(senderPersonId) : null;
            if (SenderPerson == senderPerson)
                return false;

            if (SenderPerson?.ID == senderPerson?.ID)
                return false;

            SenderPerson = senderPerson;
            return true;
        }

        /// <summary>
        /// Opens the find-person dialog in the active work item, preset with currentPerson and an
        /// optional title. It returns the controller's Person once Run returns, or null if the
        /// activation service is missing or anything throws.
        /// </summary>
        private IPerson ChangePerson(IPerson currentPerson, string dialogTitle = null)
        {
            try
            {
                if (_workItem.Services.Get<IWorkItemActivationService>(true) is WorkItemActivationService wias)
                {
                    var c1 = wias.ActiveWorkItem.WorkItems
                        .AddNew<ControlledWorkItem<FindPersonDialogController>>();

                    c1.Controller.Person = currentPerson;
                    //set custom title
                    if (!string.IsNullOrEmpty(dialogTitle))
                        c1.Controller.Title = dialogTitle;

                    c1.Run();

                    return c1.Controller.Person;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread. The push is therefore passed
        /// through Execute rather than run directly.
        /// </summary>
        private void _aferGetComposeDataTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Execute(() => { SetComposeDataAsync(); });
        }

        /// <summary>
        /// Saves the old guest's draft only when the key really changes, and leaves preview mode
        /// before loading the new guest's compose data. Without an invoker the method does nothing
        /// at all.
        /// </summary>
        private async Task OnSelectedGuestChanged(GuestGroupViewModel<long> oldSelectedGuest,
            GuestGroupViewModel<long> newSelectedGuest)
        {
            if (!(_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) ?? false))
                return;

            if (!ReferenceEquals(oldSelectedGuest, null))
            {
                if (oldSelectedGuest.Key != newSelectedGuest?.Key)
                {
                    await SaveGuestInvitationDataAsync(oldSelectedGuest);
                    if (IsPreviewMode)
                        SwitchPreviewCommand.Execute(null);
                }
            }

            await LoadComposeForGuest(newSelectedGuest);
        }

        /// <summary>
        /// Async void wrapper that lets Execute run a load for the current selection.
        /// </summary>
        private async void LoadComposeForSelectedGuestAsync()
        {
            await LoadComposeForGuest(SelectedGuest);
        }

        /// <summary>
        /// Loads the stored draft and seeds both caches only when it is non-empty. The page then
        /// receives compose data built from the current selection, with the key as context. If no
        /// cache entry exists afterwards, the parsed JSON that was sent becomes the latest-state
        /// entry. The baseline stays empty until composeDataDidInit supplies it.
        /// </summary>
        private async Task LoadComposeForGuest(GuestGroupViewModel<long> newSelectedGuest)
        {
            if (!(_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) ?? false))
                return;

            // Key is a long, so this is null only when the group itself is null.
            if (newSelectedGuest?.Key is not null)
            {
                var key = newSelectedGuest.Key;
                var fromLocalData = LoadGuestInvitationData(newSelectedGuest);
                if (fromLocalData?.IsEmpty() == false)
                {
                    _savedComposeDictionary[key] = fromLocalData;
                    _realSavedComposeDictionary[key] = fromLocalData;
                }

                // MakeComposeDataWithoutImage reads SelectedGuest rather than this parameter,
                // while the stored draft comes from newSelectedGuest.
                var composeInitData = MakeComposeDataWithoutImage(fromLocalData);
                var json = composeInitData.ToJson();

                try
                {
                    await (registeredInvoker?.InvokeScriptAsync("setComposeData", json, key));
                }
                catch (Exception)
                {
                    //ignored
                }

                // Only the latest-state cache is seeded here. SaveGuestInvitationData returns
                // early until the baseline entry exists too.
                if (!_savedComposeDictionary.ContainsKey(key))
                    _savedComposeDictionary[key] = ParseComposeData(json);
            }
        }

        /// <summary>
        /// Returns null for a null group.
        /// </summary>
        private ComposeData LoadGuestInvitationData(GuestGroupViewModel<long> group)
        {
            if (group == null)
                return null;
            return LoadGuestInvitationDataByKey(group.Key);
        }

        /// <summary>
        /// Returns null when nothing is stored, when the stored string is empty, or when loading or
        /// parsing throws.
        /// </summary>
        private ComposeData LoadGuestInvitationDataByKey(long key)
        {
            try
            {
                var serializedComposeData = TreeVaultSharingService.LoadInvitationData(key);
                if (string.IsNullOrEmpty(serializedComposeData))
                    return null;

                return ParseComposeData(serializedComposeData);
            }
            catch (Exception)
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// Fire-and-forget variant for callers that cannot await, such as LostFocusOccured.
        /// </summary>
        private async void SaveGuestInvitationDataAsync()
        {
            try
            {
                await SaveGuestInvitationDataAsync(SelectedGuest);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Requirements: the view model is not disposed, the group is non-null, and its key equals
        /// _lastInitiedKey, meaning the page currently shows this guest's draft. The page's current
        /// state is read through getComposeData, and an empty string is treated as a cleared draft.
        /// </summary>
        private async Task SaveGuestInvitationDataAsync(GuestGroupViewModel<long> group)
        {
            if (_disposed || ReferenceEquals(group, null) || group.Key != _lastInitiedKey)
                return;

            ICanInvokeScript registeredInvoker = null;
            if (!(_scriptInvokerRef?.TryGetTarget(out registeredInvoker) ?? false) || registeredInvoker == null)
                return;

            string composeDataStr = await registeredInvoker?.InvokeScriptAsync("getComposeData");

            ComposeData composeData = string.IsNullOrEmpty(composeDataStr) ? null : ParseComposeData(composeDataStr);

            SaveGuestInvitationData(group, composeData);
        }

        /// <summary>
        /// Writes the draft only when it differs from the baseline. Example for key 7 where both
        /// caches hold A: a page state of A writes nothing. A state of B sets the latest-state
        /// cache to B, stores B's JSON, then sets the baseline to B. If the baseline, the latest
        /// state and the current state are all null, both entries are removed.
        /// </summary>
        private void SaveGuestInvitationData(GuestGroupViewModel<long> group, ComposeData currentComposeState)
        {
            // Skip
            if (ReferenceEquals(group, null))
                return;

            var invitedPersonKey = group.Key;

            // Variant that the user clicked on the guest without starting to enter data
            if (!_savedComposeDictionary.TryGetValue(invitedPersonKey, out var prevSavedComposeData) ||
                !_realSavedComposeDictionary.TryGetValue(invitedPersonKey, out var prevRealSavedComposeData))
            {
                // Both caches must already know the key, which normally means the page reported
                // this guest's compose data as initialised.
                return;
            }

            if (prevRealSavedComposeData == null && prevSavedComposeData == null && currentComposeState == null)
            {
                _savedComposeDictionary.Remove(invitedPersonKey);
                _realSavedComposeDictionary.Remove(invitedPersonKey);
                return;
            }

            // The compose data isn't empty
            // Check the difference
            if (prevRealSavedComposeData != null && prevRealSavedComposeData.Equals(currentComposeState))
                return;

            // Save the compose state to the buffer
            _savedComposeDictionary[invitedPersonKey] = currentComposeState;
            // A disposable command from GuestsCommandCreator spans the write. Its type depends on
            // whether the draft is being cleared (null) or edited.
            using (currentComposeState == null
                ? GuestsCommandCreator.Create<CommandResetGuestInvitationData>()
                : GuestsCommandCreator.Create<CommandEditGuestInvitation>())
            {
                try
                {
                    TreeVaultSharingService.SaveInvitationData(invitedPersonKey, currentComposeState?.ToJson());
                    // The baseline moves only after a successful write. On failure the
                    // latest-state cache already holds the new state while the baseline keeps the
                    // old one, so the next save still sees a difference.
                    _realSavedComposeDictionary[invitedPersonKey] = currentComposeState;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Re-sends the cached draft of the selected guest to the page. Nothing is sent without a
        /// cache entry or an invoker. Any exception, including one from having no selection, ends
        /// the method silently.
        /// </summary>
        private async void SetComposeDataAsync()
        {
            try
            {
                var personToInvite = SelectedGuest;
                var personKey = personToInvite.Key;
                if (!_savedComposeDictionary.TryGetValue(personKey, out var composeInitState))
                    return;

                var composeInitData = MakeComposeDataWithoutImage(composeInitState);

                if (!(_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) ?? false))
                    return;

                var json = composeInitData.ToJson();
                await (registeredInvoker?.InvokeScriptAsync("setComposeData", json, personKey));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the page payload from SelectedGuest, SenderPerson and the optional initial draft,
        /// leaving both image slots null. Without a selection, only the sender fields and the draft
        /// are filled.
        /// </summary>
        private FTMComposeData MakeComposeDataWithoutImage(ComposeData composeInitState = null)
        {
            MatchContact.MatchName guestName = null;
            string tkName = string.Empty;
            string tiName = string.Empty;
            InvitationRelationMapping ftName = InvitationRelationMapping.Empty;
            InvitationRelationMapping fkInversedName = InvitationRelationMapping.Empty;
            List<string> sEmails = new List<string>();
            string preferredEmail = String.Empty;

            if (SelectedGuest != null)
            {
                try
                {
                    // A name that fails to parse becomes an empty MatchName, so the guest name
                    // fields fall back to empty strings.
                    guestName = new MatchContact.MatchName(SelectedGuest.PersonName ?? string.Empty);
                }
                catch
                {
                    guestName = new MatchContact.MatchName();
                }

                if (SelectedGuest.PersonID != null && SenderPerson != null)
                {
                    // Kinship is computed only when both the guest's person and the sender are
                    // known. Empty and "I" roles are ignored. The inverse kinship is then computed
                    // from guest to sender.
                    var kinship = _dataManager.KinshipManager?.CalculateKinship(SenderPerson.ID, (PersonID)SelectedGuest.PersonID.Value);

                    if (kinship != null && kinship.Role != "" && kinship.Role != "I")
                    {
                        tkName = kinship.ToString();
                        ftName = InvitationRelationshipMappingHelper.GetInvitationRelationMapping(kinship);

                        var kinshipInverse = _dataManager.KinshipManager.CalculateKinship((PersonID)SelectedGuest.PersonID.Value, SenderPerson.ID);
                        tiName = kinshipInverse.ToString();
                        fkInversedName = InvitationRelationshipMappingHelper.GetInvitationRelationMapping(kinshipInverse);
                    }
                }

                // Fetches the same data service as _dataManager again, through the same
                // DataManager cast.
                var nextDbManager = _workItem.Services.Get<IDataService>() as DataManager;

                // Email list: the guest's main email first, followed by its email and combined
                // invitation sources, each filtered to exclude the main email. The two source
                // lists are not deduplicated against each other. A blank main email yields a
                // single empty string, and with no contact manager the list stays empty and
                // becomes a null array.
                if (nextDbManager?.NextDB?.DbContactManager != null)
                {
                    preferredEmail = SelectedGuest.PersonMainEmail; // temporall decission because of the webview API;
                    if (!string.IsNullOrWhiteSpace(preferredEmail))
                    {
                        sEmails.Add(preferredEmail);

                        sEmails.AddRange(nextDbManager.NextDB.DbContactManager
                            .GetInvitationSourcesByGroupAndStatus(SelectedGuest.GuestId, null, InvitationSourcesType.Email)
                            .Where(x => !x.Equals(preferredEmail)));

                        sEmails.AddRange(nextDbManager.NextDB.DbContactManager
                            .GetInvitationSourcesByGroupAndStatus(SelectedGuest.GuestId, null, InvitationSourcesType.Combined)
                            .Where(x => !x.Equals(preferredEmail)));
                    }
                    else
                        sEmails.Add(string.Empty);
                }
            }


            // Sender names come from SenderPerson, and the email is the text of its first
            // preferred Email fact. Without a sender, only the given name is set, taken from the
            // tree owner.
            string senderName, senderLastName, senderNameSuffix, senderEmail;
            senderName = senderLastName = senderNameSuffix = senderEmail = null;

            if (SenderPerson != null)
            {
                senderName = SenderPerson.Name.GivenName;
                senderLastName = SenderPerson.Name.FamilyName;
                senderNameSuffix = SenderPerson.Name.NameSuffix;

                var emails = SenderPerson
                    .Facts.FindAll(FactTypeID.Email)
                    ?.Where(x => x.IsPreferred)
                    ?.FirstOrDefault()?.Text;

                senderEmail = emails;
            }
            else
            {
                senderName = TreeVaultSharingService?.TreeInfo?.Owner ?? string.Empty;
            }

            // A missing or empty sender email falls back to the tree owner's email.
            if(string.IsNullOrEmpty(senderEmail))
                senderEmail = TreeVaultSharingService?.TreeInfo?.OwnerEmail;

            // The relation text prefers the mapping's RelationForInvitation and falls back to the
            // raw kinship text only when that value is null. The mappings start as
            // InvitationRelationMapping.Empty rather than null.
            var composeData = new FTMComposeData(
                senderName,
                senderLastName,
                senderNameSuffix,
                senderEmail,
                null,//senderImage,
                guestName ? .GivenName ?? string.Empty,
                guestName ? .FamilyName ?? string.Empty,
                guestName?.Suffix ?? string.Empty,
                null,//guestImage,
                null,//sType,
                ftName ? .RelationForInvitation ?? tkName,
                fkInversedName ? .RelationForInvitation ?? tiName,
                sEmails.Any() ? sEmails.ToArray() : null,
                composeInitState);

            return composeData;
        }

        /// <summary>
        /// Antenna tree issues block both send and reset, so both commands re-query when the issue
        /// state changes.
        /// </summary>
        protected override void AntennaTreeIssue_HasAntennaTreeIssueChanged(bool hasIssue)
        {
            SendCommand.RaiseCanExecuteChanged();
            this.ResetCommand.RaiseCanExecuteChanged();

            base.AntennaTreeIssue_HasAntennaTreeIssueChanged(hasIssue);
        }

        /// <summary>
        /// Changed only through UpdateSenderPerson, and null when no yourself person is set.
        /// </summary>
        private IPerson SenderPerson
        {
            get;
            set;
        }

        /// <summary>
        /// Runs on every selection notification. If the cached draft for the new key holds an email
        /// that differs from the guest's current person email, the compose data is reloaded. Send
        /// state and caption are then recomputed. An unchanged selection only re-raises
        /// SelectedGuest. A real change saves and loads through the private overload. IsBusy is
        /// cleared in finally on every path.
        /// </summary>
        protected override async void OnSelectedGuestChanged(bool changed, GuestGroupViewModel<long> oldValue,
            GuestGroupViewModel<long> newValue)
        {
            try
            {
                if (_disposed)
                    return;

                if (newValue?.Key is {} newKey)
                {
                    if (_savedComposeDictionary.TryGetValue(newKey, out var data))
                    {
                        if (data != null && !string.Equals(data.Email, newValue.FirstPersonViewModel?.PersonEmail))
                            await LoadComposeForGuest(newValue);
                    }
                }

                CanSend = newValue != null && IsAcceptedForCompose(newValue);

                SendEmailButtonText = newValue?.Status == StatusEnum.Unknown && newValue.InvitationSent
                    ? GlobalStrings.TreeSharing_ResendInvitation
                    : GlobalStrings.SendInvitation;

                RaisePanelButtonCanExecuteChanged();
                SendCommand.RaiseCanExecuteChanged();

                if (!changed)
                {
                    RaisePropertyChanged(nameof(SelectedGuest));
                    return;
                }

                IsBusy = true;
                await OnSelectedGuestChanged(oldValue, newValue);
            }
            catch
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        public string SendEmailButtonText
        {
            get => Get<string>(nameof(SendEmailButtonText));
            private set => Set(value, nameof(SendEmailButtonText));
        }

        /// <summary>
        /// The setter raises CanExecuteChanged for send and reset on every assignment, even when
        /// the value did not change.
        /// </summary>
        public bool IsBusy
        {
            get => Get<bool>(nameof(IsBusy));
            private set
            {
                Set(value, nameof(IsBusy));

                SendCommand.RaiseCanExecuteChanged();
                ResetCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Every assignment re-queries SendCommand. isReadyToSendInvitation and
        /// composeDataDidChange also set it from the page's email validity.
        /// </summary>
        public bool CanSend
        {
            get => Get<bool>(nameof(CanSend));
            private set
            {
                Set(value, nameof(CanSend));

                SendCommand.RaiseCanExecuteChanged();
            }
        }

        public RelayCommand SendCommand => this.Get<RelayCommand>(nameof(SendCommand)) ??
                                           this.CreateCommand(SendExecute, SendCanExecute, nameof(SendCommand));

        /// <summary>
        /// Refuses with a warning when the file is privatized. Otherwise it saves the current
        /// draft, reads the send fields from the page through getSendData and sends them as a
        /// personalized invitation. Busy flags on both the view model and the guest are reset in
        /// finally. With no invoker nothing happens, and exceptions are swallowed.
        /// </summary>
        private async void SendExecute()
        {
            if (SelectedGuest == null)
                return;
            try
            {
                if (_dataManager?.Settings.FilePrivitized == true)
                {
                    var frameHandle = FTMApplicationContext.Instance.MainForm.Handle;
                    _workItem.Services.Get<IFTMMessageBoxService>().ShowSharingPrivitizedWarning(frameHandle);
                    return;
                }

                if (_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) is true && registeredInvoker != null)
                {
                    var personToInvite = SelectedGuest;
                    try
                    {
                        IsBusy = true;
                        personToInvite.IsBusy = true;
                        SendCommand.RaiseCanExecuteChanged(); // To start the visibility animation

                        // Persists the draft first, so the stored invitation matches what is about
                        // to be sent.
                        await SaveGuestInvitationDataAsync(SelectedGuest);

                        var sData = SendData.FromJson(await registeredInvoker?.InvokeScriptAsync("getSendData"));

                        var pInvite =
                            new global::Sync.SMK.SydeNor.Model.PersonalizedInvitation(sData.Email, sData.GuestName, sData.Title,
                                sData.Template,
                                sData.Signature);

                        await TreeVaultSharingService.SendInvitation(pInvite);
                    }
                    finally
                    {
                        IsBusy = false;
                        personToInvite.IsBusy = false;
                        RaisePropertyChanged(nameof(CanSend));
                        SendCommand.RaiseCanExecuteChanged();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Send needs CanSend, no busy state, no antenna issue, a live script invoker, and a
        /// selected guest that has not already Joined.
        /// </summary>
        private bool SendCanExecute()
        {
            if (!CanSend)
                return false;
            if (IsBusy)
                return false;
            if (AntennaTreeIssue?.HasAntennaTreeIssue == true)
                return false;
            if (_scriptInvokerRef == null || !_scriptInvokerRef.TryGetTarget(out var registeredInvoker))
                return false;
            if (SelectedGuest?.Status == StatusEnum.Joined)
                return false;

            return true;
        }

        public RelayCommand ResetCommand => this.Get<RelayCommand>(nameof(ResetCommand)) ?? this.CreateCommand(
            ResetExecute, ResetCanExecute, nameof(ResetCommand));

        /// <summary>
        /// Clears the stored draft by saving null, which skips the _lastInitiedKey check, and then
        /// re-sends whatever the latest-state cache holds. After a cleared save that entry is null,
        /// so the page receives fresh data built only from guest and sender. If the entry was
        /// removed, nothing is sent.
        /// </summary>
        private async void ResetExecute()
        {
            try
            {
                this.IsBusy = true;
                SaveGuestInvitationData(SelectedGuest, null);
                ICanInvokeScript registeredInvoker = null;
                // A null reference makes the null-conditional yield null, and ?? true then
                // returns. A collected target returns as well.
                if (!this._scriptInvokerRef?.TryGetTarget(out registeredInvoker) ?? true)
                    return;

                var selectedGuest = SelectedGuest;
                var key = selectedGuest.Key;
                if (this._savedComposeDictionary.TryGetValue(key, out ComposeData composeData))
                {
                    string strComposeData = MakeComposeDataWithoutImage(composeData).ToJson();
                    await registeredInvoker?.InvokeScriptAsync("setComposeData", strComposeData, key);
                }
            }
            catch
            {
                return;
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Reset stays available while a guest is not selectable, but it is blocked while busy or
        /// during an antenna tree issue.
        /// </summary>
        private bool ResetCanExecute()
        {
            if (IsBusy)
                return false;
            if (AntennaTreeIssue?.HasAntennaTreeIssue == true)
                return false;
            return true;
        }

        /// <summary>
        /// Replaces any earlier invoker, and passing null clears it.
        /// </summary>
        public void RegisterScriptInvoker(ICanInvokeScript invoker)
        {
            if (invoker != null)
                _scriptInvokerRef = new WeakReference<ICanInvokeScript>(invoker);
            else
                _scriptInvokerRef = null;
        }

        /// <summary>
        /// Clears the reference only when the same invoker is still registered, so a newer
        /// registration is not dropped by an older view.
        /// </summary>
        public void UnregisterScriptInvoker(ICanInvokeScript invoker)
        {
            if (_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) == true &&
                registeredInvoker == invoker)
            {
                _scriptInvokerRef = null;
            }
        }

        /// <summary>
        /// The script's result is discarded and null is always returned.
        /// </summary>
        private async Task<string> InvokeScripAsync(string name, object[] args)
        {
            if (_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) == true && registeredInvoker != null)
                await registeredInvoker.InvokeScriptAsync(name, args);
            return null;
        }

        /// <summary>
        /// Returns fresh compose data with no draft as JSON, and restarts the one-shot timer. Each
        /// call within 200 ms disables and re-enables it, so the cached draft is pushed 200 ms
        /// after the last call.
        /// </summary>
        public string getComposeData()
        {
            if (_afterGetComposeDataTimer != null)
                _afterGetComposeDataTimer.Enabled = false;

            var composeData = MakeComposeDataWithoutImage();

            if (_afterGetComposeDataTimer == null)
            {
                _afterGetComposeDataTimer = new Timer();
                _afterGetComposeDataTimer.AutoReset = false;
                _afterGetComposeDataTimer.Interval = 200;
                _afterGetComposeDataTimer.Elapsed += _aferGetComposeDataTimer_Elapsed;
            }

            _afterGetComposeDataTimer.Enabled = true;

            return composeData.ToJson();
        }

        /// <summary>
        /// Returns null at once. The media dialog and the later push run through Execute.
        /// </summary>
        public string getChooseMediaDialog()
        {
            Execute(ChooseMediaDialog);
            return null;
        }

        /// <summary>
        /// Reads the page's current draft, lets the user pick an image and sends the draft back
        /// with the image. Here the key is passed as an invariant-culture string rather than as a
        /// long.
        /// </summary>
        private async void ChooseMediaDialog()
        {
            try
            {
                if (_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) != true || registeredInvoker is null)
                    return;

                string strComposeDataFromWeb = await registeredInvoker?.InvokeScriptAsync("getComposeData");

                ComposeData composeData = OpenMediaDialogResult(strComposeDataFromWeb);
                if (composeData != null)
                {
                    string strComposeData = MakeComposeDataWithoutImage(composeData).ToJson();
                    await (registeredInvoker?.InvokeScriptAsync("setComposeData",
                        strComposeData, SelectedGuest?.Key.ToString(CultureInfo.InvariantCulture)));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the parsed draft with Image set when a medium is picked, and otherwise
        /// unchanged. The limits are 512000 bytes, 400 px per side and JPEG quality 90. Without an
        /// active work item, no dialog is shown.
        /// </summary>
        ComposeData OpenMediaDialogResult(string composeDataFromWebstr)
        {
            ComposeData composeData = ParseComposeData(composeDataFromWebstr);

            int imageMaxSize = 512000;
            int imageMaxSideLength = 400;
            int imageMaxQuality = 90;

            var composerWi = (_workItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService)
                ?.ActiveWorkItem;
            if (composerWi == null)
                return composeData;

            // The dialog is configured entirely through work-item state and commands inside a
            // VolatileState scope. The choice is read back from SelectedMedia, and only its first
            // item is used.
            using (new VolatileState(composerWi.State))
            {
                composerWi.State["SelectedMedia"] = null;
                composerWi.State["SelectedPerson"] = this.SelectedGuest.FirstPersonViewModel.Person;
                composerWi.State["MediaSupressWarnings"] = true;
                composerWi.State["FindMediaDialogAddMediaEnabled"] = true;
                composerWi.State["MediaImagesOnly"] = true;
                composerWi.State["FindMediaDialogHideTapFiles"] = true;
                composerWi.State["SelectedCategories"] = MediaListFilterType.All;
                composerWi.RootWorkItem.State["MediaViewByObject"] = (int)MediaListFilterType.LinkedPerson;
                composerWi.Commands["MediaNewMedia"].Status = CommandStatus.Enabled;
                composerWi.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                composerWi.Commands["MediaFindMedia"].Execute();

                var media = (composerWi.State["SelectedMedia"] as IList<IMedia>)?.FirstOrDefault();
                if (media != null)
                {
                    if (File.Exists(media.Filename))
                    {
                        try
                        {
                            int id = 0;

                            // Works on a temp copy named with the comp_ prefix, so the user's
                            // media file is never converted in place. The copy is deleted in
                            // finally.
                            var dest = FileUtils.CreateNextTempFile("comp_", FileUtils.GetExtension(media.Filename),
                                ref id, false);
                            FileUtils.Copy(media.Filename, dest);

                            try
                            {
                                ImageUtils.ConvertImageToJpg(dest);
                                var fileInfo = new FileInfo(dest);
                                var resultInfo = fileInfo;

                                // Only oversized files are optimized. A 700000-byte JPEG exceeds
                                // 512000 and is shrunk to fit a 400 by 400 box. If the optimizer
                                // returns null, the converted file is used as it is.
                                if (fileInfo != null && fileInfo.Length > imageMaxSize)
                                {
                                    resultInfo = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetOptimizedImageFile(fileInfo,
                                        imageMaxSize, new System.Drawing.Size(imageMaxSideLength, imageMaxSideLength),
                                        imageMaxQuality,
                                        noJpegConvert: false);

                                    resultInfo ??= fileInfo;
                                }

                                var bytes = File.ReadAllBytes(resultInfo.FullName);
                                composeData.Image =
                                    $"data:image/jpg;base64,{ImageUtils.GetBase64FromByteArray(bytes, false)}";
                                return composeData;
                            }
                            finally
                            {
                                try
                                {
                                    FileUtils.Delete(dest);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    //Fallback.
                    if (media.Thumbnail != null)
                    {
                        // When the file is missing or copying or conversion fails, the medium's
                        // thumbnail is used instead as a PNG data URI.
                        composeData.Image = $"data:image/png;base64,{ImageUtils.GetBase64Image(media.Thumbnail, false)}";
                        return composeData;
                    }
                }
            }

            return composeData;
        }

        /// <summary>
        /// CanSend becomes true only when the page is ready, a guest is selected and its cached
        /// draft holds a valid email. The caption is refreshed, and any busy state, including the
        /// one from Initialize, is cleared in finally.
        /// </summary>
        public void isReadyToSendInvitation(bool ready)
        {
            try
            {
                CanSend = false;
                if (ready && SelectedGuest != null)
                {
                    var key = SelectedGuest.Key;
                    if (_savedComposeDictionary.TryGetValue(key, out ComposeData composeData) && composeData != null)
                    {
                        CanSend = IsValidEmailForInvitationStatic(composeData?.Email);
                    }
                }

                SendEmailButtonText = SelectedGuest?.Status == StatusEnum.Unknown && SelectedGuest.InvitationSent
                    ? GlobalStrings.TreeSharing_ResendInvitation
                    : GlobalStrings.SendInvitation;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (IsBusy)
                    IsBusy = false;
            }
        }

        /// <summary>
        /// Runs the person picker through Execute and returns its result. The value is null if the
        /// delegate has not run by the time Execute returns.
        /// </summary>
        private IPerson ChooseYourself()
        {
            IPerson senderPerson = null;
            Execute(() =>
            {
                senderPerson =
                    ChangePerson(this.SenderPerson, GlobalStrings.ChooseYourselfInTheTree);
            });
            return senderPerson;
        }

        /// <summary>
        /// Non-numeric context is ignored. A parsed key becomes _lastInitiedKey, which enables
        /// saving for that guest, and the reported data becomes its latest state. If the guest has
        /// no baseline yet, the page's current data is fetched and stored as the baseline, so only
        /// later edits cause a write.
        /// </summary>
        public async void composeDataDidInit(string composeData, string ctx)
        {
            try
            {
                if (long.TryParse(ctx, out var personKey))
                {
                    _lastInitiedKey = personKey;
                    var parsedComposeData = ParseComposeData(composeData);
                    _savedComposeDictionary[personKey] = parsedComposeData;
                    if (!_realSavedComposeDictionary.ContainsKey(personKey))
                    {
                        _realSavedComposeDictionary[personKey] = await getRealComposeData();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when no invoker is available or the page returns an empty string.
        /// </summary>
        private async Task<ComposeData> getRealComposeData()
        {
            if (_scriptInvokerRef?.TryGetTarget(out var registeredInvoker) != true || registeredInvoker == null)
                return null;

            var composeDataStr = await registeredInvoker?.InvokeScriptAsync("getComposeData");

            return string.IsNullOrEmpty(composeDataStr) ? null : ParseComposeData(composeDataStr);
        }

        /// <summary>
        /// Records each change under its key. For the selected guest, a valid email that matches
        /// none of the guest's invitation sources, compared case-insensitively, replaces the
        /// person's email and saves the guests inside an edit command. CanSend then follows the new
        /// email's validity.
        /// </summary>
        public void composeDataDidChange(string composeData, string ctx)
        {
            var currentComposeState = ParseComposeData(composeData);

            if (long.TryParse(ctx, out var key))
                _savedComposeDictionary[key] = currentComposeState;

            if (SelectedGuest?.Key == key)
            {
                var person = SelectedGuest.FirstPersonViewModel;
                var prevEmail = person.PersonEmail;

                var newEmailWillBeValid = IsValidEmailForInvitationStatic(currentComposeState?.Email);

                if (!string.IsNullOrWhiteSpace(currentComposeState.Email) &&
                    !SelectedGuest.Contacts.Any(c =>
                        string.Equals(currentComposeState.Email, c.InvitationSource, StringComparison.OrdinalIgnoreCase)))
                {
                    if (newEmailWillBeValid)
                    {
                        person.PersonEmail = currentComposeState.Email;
                        using (GuestsCommandCreator.Create<CommandEditGuestEmail>())
                        {
                            TreeVaultSharingService.SaveGuests(person, prevEmail, true);
                        }
                    }
                }

                CanSend = newEmailWillBeValid;
            }
        }

        /// <summary>
        /// Delegates to Utils.IsValidMail. The instance method below exposes the same check.
        /// </summary>
        public static bool IsValidEmailForInvitationStatic(string emailAddress)
        {
            return Utils.IsValidMail(emailAddress);
        }

        public bool isValidEmailForInvitation(string emailAddress)
        {
            return IsValidEmailForInvitationStatic(emailAddress);
        }

        /// <summary>
        /// Called by the view on focus loss, and saves without awaiting.
        /// </summary>
        internal void LostFocusOccured()
        {
            SaveGuestInvitationDataAsync();
        }

        /// <summary>
        /// Null when the antenna issue view model is of another type.
        /// </summary>
        private ComposeAntennaTreeIssueViewModel ComposeAntennaTreeIssue => this.AntennaTreeIssue as ComposeAntennaTreeIssueViewModel;

        void Guests_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaiseFiltersLabels();
            RaisePanelButtonCanExecuteChanged();
        }

        #region ICommandViewModel Members

        /// <summary>
        /// Each getter returns the command stored in the property bag, or calls CreateCommand when
        /// none is stored.
        /// </summary>
        public override RelayCommand DeleteCommand => Get<RelayCommand>(nameof(DeleteCommand)) ?? CreateCommand(DeleteExecute, DeleteCanExecute, nameof(DeleteCommand));
        public override RelayCommand StopAccessCommand => Get<RelayCommand>(nameof(StopAccessCommand)) ?? CreateCommand(StopAccessExecute, StopAccessCanExecute, nameof(StopAccessCommand));

        /// <summary>
        /// Raised through RaisePanelButtonCanExecuteChanged whenever panel button availability may
        /// have changed.
        /// </summary>
        public event Action CanExecuteChanged;

        private void RaisePanelButtonCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke();
        }

        public void AddExecute()
        {
            // Do nothing
        }

        /// <summary>
        /// Panel commands are blocked by a critical issue, by an upload in progress, or when the
        /// owner is selected. A null selection does not block them.
        /// </summary>
        public bool AnyCommandCanExecute()
        {
            return AntennaTreeIssue?.HasCriticalIssue != true && !_treeIsUploading && SelectedGuest?.IsOwner != true;
        }

        public bool AddCanExecute()
        {
            return false;
        }

        public void EditExecute()
        {
        }

        public bool EditCanExecute()
        {
            return false;
        }

        /// <summary>
        /// Removes the selected guest together with stopping sharing, and does nothing when the
        /// guest has no first person.
        /// </summary>
        public void DeleteExecute()
        {

            if (SelectedGuest?.FirstPersonViewModel == null)
                return;
            GuestFunctions?.RemoveGuestWithStopSharing
            (
                SelectedGuest.FirstPersonViewModel
            );
        }


        public bool DeleteCanExecute()
        {
            return SelectedGuest != null && AnyCommandCanExecute();
        }

        public void StopAccessExecute()
        {
            if (SelectedGuest?.FirstPersonViewModel == null)
                return;

            GuestFunctions?.StopShareByEmail(
                SelectedGuest.FirstPersonViewModel,
                SelectedGuest.PersonName
            );
        }

        /// <summary>
        /// Stopping access applies only to guests that already received an invitation, and only
        /// while logged in.
        /// </summary>
        public bool StopAccessCanExecute()
        {
            if (SelectedGuest is { InvitationSent: true } &&
                (GuestFunctions?.IsLoggedIn() ?? false))
                return AnyCommandCanExecute();
            return false;
        }

        #endregion

        #region IConnectWorkspaceViewModel Members

        /// <summary>
        /// The fact, note, relation and panel-send actions are not offered on this tab: each
        /// Execute does nothing and each CanExecute returns false. Sending goes through SendCommand
        /// instead.
        /// </summary>
        public void AddFactExecute(int factTypeId)
        {
            // Do nothing
        }

        public void AddMoreFactExecute()
        {

        }

        public void AddNoteExecute()
        {

        }

        public void DeleteRHExecute()
        {
            // Do nothing
        }

        public bool AddFactCanExecute()
        {
            return false;
        }

        public bool AddNoteCanExecute()
        {
            return false;
        }

        public bool DeleteRHCanExecute()
        {
            return false;
        }

        public bool ChangeRelationCanExecute()
        {
            return false;
        }

        public void ChangeRelationExecute()
        {
            // Do nothing
        }

        public bool SendInvitationCanExecute()
        {
            return false;
        }

        public bool ResendInvitationCanExecute()
        {
            return false;
        }

        public void SendInvitationExecute()
        {
            // Do nothing
        }

        /// <summary>
        /// Tips are unavailable while offline or while there is a connection error.
        /// </summary>
        public bool TipsCanExecute()
        {
            return AntennaTreeIssue.ActiveIssue != AntennaTreeIssues.Offline && AntennaTreeIssue.ActiveIssue != AntennaTreeIssues.HasConnectionError;
        }

        /// <summary>
        /// Stats are available when there is no antenna issue, or when the only issue is NoData.
        /// </summary>
        public bool StatsCanExecute()
        {
            return !AntennaTreeIssue.HasAntennaTreeIssue || AntennaTreeIssue.ActiveIssue == AntennaTreeIssues.NoData;
        }

        #endregion
    }
}
