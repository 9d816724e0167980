/*
 * Backs the guest-management tab of tree sharing: it shows the grouped guest list from its base
 * class and keeps the selected guest in step with the match-with-person panel and the guest
 * details panel. It answers the shared button panel's enable and run queries, mostly by forwarding
 * to the details panel behind a common gate. Events from the sharing, cloud sync, upload and
 * sticky-note services and from work-item topics are subscribed in the constructor and removed
 * again in Dispose. CanExecuteChanged is raised whenever upload, login, selection or issue state
 * changes. A help-hint walkthrough disables the UI and awaits clicks through a shared
 * TaskCompletionSource.
 */
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ManageTab.MatchWithPerson;
using FTM.UI.TreeSharingModule.Views.Shared;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using TaldaTor.Shared;
using TaldaTor.Shared.Extensions;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace FTM.UI.TreeSharingModule
{
    internal class ManageTabViewModel : GroupedGuestListViewModel, ITreeSharingTabViewModel, IDisposable, ITreeSharingButtonPanelSubscriber
    {
        /// <summary>
        /// Set once by Dispose. It makes a second Dispose a no-op and makes OnActivated return
        /// early after disposal.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Set by the upload started and finished handlers. While it is true, AnyCommandCanExecute
        /// returns false, so every gated panel command is disabled during an upload.
        /// </summary>
        private bool _treeIsUploading;
        private ICloudSyncService _cloudSyncService;
        private StickyNoteManager _stickyNoteManager;
        private ITreeSharingButtonPanel _treeSharingButtonPanel;
        private ISmkCloudTreeUploadService _cloudTreeUploadService;
        /// <summary>
        /// Created lazily by RunHelpHintFlow and cancelled in Dispose. Cancelling it ends any hint
        /// wait still pending.
        /// </summary>
        private CancellationTokenSource _lifeTimeCts;
        /// <summary>
        /// Index of the selected guest in the current view when matching began, or -1 when it was
        /// not found. MatchCompleted reads it as the place to resume.
        /// </summary>
        private int _beforeMatchIndex = -1;
        /// <summary>
        /// The pending wait for a click on the disabled UI. It is shared so that a second wait
        /// reuses the same task instead of disabling the UI again. OnClickOnDisabledUI completes
        /// it, and DisableUIAndWaitForClickAsync clears it in its finally block.
        /// </summary>
        private TaskCompletionSource<bool> _tcs;
        private bool _isActive = false;
        private IConnectWorkspaceView _connectWorkspaceView;

        /// <summary>
        /// Wires every event source this view model reacts to. Dispose removes each of these
        /// subscriptions in turn, so any new subscription added here needs a matching removal
        /// there.
        /// </summary>
        public ManageTabViewModel(WorkItem workItem, IConnectWorkspaceView connectWorkspaceView) : base(workItem, true)
        {
            _connectWorkspaceView = connectWorkspaceView;

            // CloudSyncService
            _cloudSyncService = workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            _cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;

            // The sharing service comes from the base class. Its events are hooked only when it
            // exists, and Dispose checks the same condition before unhooking.
            if (TreeVaultSharingService != null)
            {
                TreeVaultSharingService.GuestCollectionChanged += OnGuestCollectionChanged;
                TreeVaultSharingService.EditedSelectionPersonChanged += EditedSelectionPersonChanged;
                TreeVaultSharingService.YourselfPersonIdChanged += YourselfPersonIdChanged;
                TreeVaultSharingService.PersonDeleted += OnPersonDeleted;
                TreeVaultSharingService.UndoRedoApply += OnUndoRedoApply;
                TreeVaultSharingService.MatchStarted += MatchStarted;
                TreeVaultSharingService.MatchCompleted += MatchCompleted;
            }

            _treeSharingButtonPanel = workItem?.Services.Get<ITreeSharingButtonPanel>();
            
            _cloudTreeUploadService = workItem?.RootWorkItem.Services.Get<ISmkCloudTreeUploadService>();
            // These two handlers toggle _treeIsUploading and re-notify the panel, so commands stay
            // blocked for the length of an upload.
            _cloudTreeUploadService.UploadStarted += _cloudTreeUploadService_UploadStarted;
            _cloudTreeUploadService.UploadFinished += _cloudTreeUploadService_UploadFinished;

            // The sticky-note manager is available only when the data service is a DataManager.
            // Otherwise it stays null and no StickyNotesUpdated subscription is made.
            _stickyNoteManager = (workItem?.RootWorkItem.Services.Get<IDataService>() as FTM.Data.DataManager)?.StickyNoteManager;
            if (_stickyNoteManager is not null)
            {
                _stickyNoteManager.StickyNotesUpdated += OnStickyNotesUpdated;
            }

            // The intro is shown when there are no guests. A missing sharing service counts as
            // zero guests.
            ShowIntro = (TreeVaultSharingService?.GuestCount ?? 0) == 0 ? true : false;
            DashboardViewModel = new StatisticDashboardViewModel(workItem);

            this.InviteGuestsViewModel = new InviteGuestsViewModel(workItem);
            RaiseFiltersLabels();

            if (workItem != null)
            {
                workItem.Activated += WorkItem_Activated;
                // These topic subscriptions are made by method name with
                // ThreadOption.UserInterface, so the named public handlers run on the UI thread.
                // Dispose removes them using the same names.
                workItem.EventTopics["StickyNoteUpdated"].AddSubscription(this, nameof(OnStickyNoteUpdated), workItem, ThreadOption.UserInterface);
                workItem.EventTopics["DeletedRelativeHintsRestored"].AddSubscription(this, nameof(OnDeletedRelativeHintsRestored), workItem, ThreadOption.UserInterface);
            }

            // The callback passed here refreshes the guest details panel after the match panel
            // acts, so the details reflect the new match.
            MatchWithPerson = new FTM.UI.TreeSharingModule.Views.ManageTab.MatchWithPerson.MatchWithPersonViewModel(workItem, () =>
            {
                SelectedGuestDetails?.Refresh();
            });


        }

        /// <summary>
        /// Records where the selected guest sits in the current filtered view so MatchCompleted can
        /// continue from that spot. For example, if the selection is the third visible entry,
        /// _beforeMatchIndex becomes 2; if it is not found, the value stays -1.
        /// </summary>
        private void MatchStarted(object sender, EventArgs e)
        {
            _beforeMatchIndex = -1;
            var guests = Guests.View.Cast<GuestGroupViewModel<long>>().ToList();
            for (int i = 0; i < guests.Count; i++)
            {
                if(SelectedGuest.GuestId == guests[i].GuestId)
                {
                    _beforeMatchIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// Selects the next guest that has no PersonID, searching forward from the saved index and
        /// then wrapping to the entries before it. For example, with five guests, a start index of
        /// 2, entries 2 to 4 matched and entry 0 unmatched, the forward pass finds nothing and the
        /// wrap selects entry 0. If every guest is matched, the selection is left unchanged.
        /// </summary>
        private void MatchCompleted(object sender, EventArgs e)
        {
            // try to select an unmatched guest, starting from the position where matching was triggered

            var guests = Guests.View.Cast<GuestGroupViewModel<long>>().ToList();

            // A value of -1 means the selected guest was not located, so the search starts from
            // the top of the list.
            if (_beforeMatchIndex <= -1)
            {
                _beforeMatchIndex = 0;
            }

            var changed = false;
            for (int i = _beforeMatchIndex; i < guests.Count; i++)
            {
                if(!guests[i].PersonID.HasValue)
                {
                    changed = true;
                    SelectedGuest = guests[i];
                    break;
                }
            }

            // no changes for change selected Guest because that is first record
            if (_beforeMatchIndex == 0) { return; }
            // Wrap-around pass: it searches only the entries before the start index, which the
            // forward loop skipped.
            if (!changed)
            {
                for (int i = 0; i < _beforeMatchIndex; i++)
                {
                    if (!guests[i].PersonID.HasValue)
                    {
                        changed = true;
                        SelectedGuest = guests[i];
                        break;
                    }
                }
            }
        }
        public override string GuestsSectionHeader => GlobalStrings.GuestsToMatchHeader ?? "";
        /// <summary>
        /// Marks the upload as running, disables gated commands, and updates the issue view's
        /// active state.
        /// </summary>
        private void _cloudTreeUploadService_UploadStarted()
        {
            _treeIsUploading = true;
            RaisePanelButtonCanExecuteChanged();
            AntennaTreeIssue.SetActiveView();
        }

        private void _cloudTreeUploadService_UploadFinished(UploadFinishedArgs obj)
        {
            _treeIsUploading = false;
            RaisePanelButtonCanExecuteChanged();
        }

        private void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            RaisePanelButtonCanExecuteChanged();
            SelectedGuestDetails?.CloudSyncServ_LoginStateChanged();
        }
        /// <summary>
        /// Filter used by ShowOnlyReadyToInvite. It keeps groups that have an email and are not the
        /// owner, and a null group is rejected.
        /// </summary>
        readonly Predicate<GuestGroupViewModel<long>> _notEmptyEmailNotInvitedFilter = (c) => c?.HaveEmail == true && c?.IsOwner != true;

        /// <summary>
        /// Re-filters and refreshes the view only when Set reports that the value actually changed.
        /// </summary>
        public bool ShowOnlyReadyToInvite
        {
            get => Get<bool>();
            set
            {
                if (Set(value))
                {
                    UpdateGuestsFilter();
                    Guests.View.Refresh();
                }
            }
        }

        public RelayCommand ListViewEnterCommand
        {
            // Created through CreateCommand on first access, when Get returns nothing stored.
            get => Get<RelayCommand>() ?? CreateCommand(ListViewEnterExecute);
        }

        /// <summary>
        /// Pressing Enter in the list runs a match only when a person is chosen in the match panel
        /// and the selected guest is not yet matched.
        /// </summary>
        void ListViewEnterExecute()
        {
            if (MatchWithPerson?.Person is not null && MatchWithPerson?.SelectedGuest?.IsMatched == false)
            {
                MatchWithPerson.MatchCommand.Execute(null);
            }
        }

        public RelayCommand ShowTipCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(ShowTipExecute);
        }

        /// <summary>
        /// Tips can be shown only when the panel is the concrete TreeSharingButtonPanel, whose
        /// ShowTips delegate may itself be null.
        /// </summary>
        void ShowTipExecute()
        {
            if (_treeSharingButtonPanel is TreeSharingButtonPanel local)
            {
                local.ShowTips?.Invoke();
            }
        }

        /// <summary>
        /// Rebuilds the guest list under the current filter. Afterwards it prepares a name-ordered
        /// sequence of the visible guests for searching. Because OrderBy is deferred, that sequence
        /// reads the view each time it is enumerated.
        /// </summary>
        void UpdateGuestsFilter()
        {
            if (ShowOnlyReadyToInvite)
                _filterPredicate = _notEmptyEmailNotInvitedFilter;
            else
                _filterPredicate = null;

            RefreshGuestsCollection();

            _orderedCollectionForSearch = Guests.View.Cast<GuestGroupViewModel<long>>()
                .OrderBy(g => g.PersonName);
        }

        /// <summary>
        /// Reacts only when the updated group is the selected one, because only that group affects
        /// the labels and button states.
        /// </summary>
        protected override void OnGroupUpdated(GuestGroupViewModel<long> group)
        {
            if (group.Key != SelectedGuest?.Key)
            {
                return;
            }
            RaiseFiltersLabels();
            RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// After the guest set changes, it rebuilds the list and shows the intro only when no
        /// groups remain. It then selects the first guest if nothing is selected; otherwise it
        /// pushes the selected guest's person to the match and details panels. Finally it
        /// re-notifies the panel and may start the help hints.
        /// </summary>
        void OnGuestCollectionChanged(object sender, EventArgs e)
        {
            RefreshGuestsCollection();
            ShowIntro = !HasGroups;
            RaiseFiltersLabels();

            if (SelectedGuest == null)
            {
                Guests.View.MoveCurrentToFirst();
            }
            else
            {
                MatchWithPerson.ChangeSelectedGuest(SelectedGuest.FirstPersonViewModel);
                SelectedGuestDetails.RefreshGuestInfo(SelectedGuest.FirstPersonViewModel);
            }
            RaisePanelButtonCanExecuteChanged();
            CheckAndRunHelpHintFlow();

            SelectedGuestDetails?.Refresh();
        }

        /// <summary>
        /// Hints are skipped while an issue is present or the issue view is missing. Step 1 is
        /// shown once while the intro is visible. Step 2 is shown once guests exist and also marks
        /// step 1 as done, so the intro hint never follows it.
        /// </summary>
        private void CheckAndRunHelpHintFlow()
        {
            if (this.AntennaTreeIssue == null || this.AntennaTreeIssue.HasAntennaTreeIssue)
            {
                return;
            }

            if (ShowIntro && !Settings.Default.ConnectWalkthroughHintsStep1)
            {
                Settings.Default.ConnectWalkthroughHintsStep1 = true;
                RunHelpHintFlow(true);
            }
            else if (!ShowIntro && !Settings.Default.ConnectWalkthroughHintsStep2)
            {
                Settings.Default.ConnectWalkthroughHintsStep2 = true;
                Settings.Default.ConnectWalkthroughHintsStep1 = true;
                RunHelpHintFlow(false);
            }
        }

        /// <summary>
        /// Marked async void, so every exception is caught here. A first hint shows step 0 and
        /// waits for a single click. Otherwise steps 1, 2 and 3 are shown in turn, each waiting for
        /// a click. The finally block always hides the hint, including after cancellation by
        /// Dispose.
        /// </summary>
        private async void RunHelpHintFlow(bool firstHint)
        {
            try
            {
                if (_lifeTimeCts == null)
                {
                    _lifeTimeCts = new CancellationTokenSource();
                }

                var ct = _lifeTimeCts.Token;

                if (firstHint)
                {
                    HelpHintFlowHelper.Instance.CurrentHelpHintStep = 0;
                    HelpHintFlowHelper.Instance.ShowHelpFlow = true;
                    await DisableUIAndWaitForClickAsync(ct);
                    return;
                }

                for (int no = 1; no < 4; no++)
                {
                    HelpHintFlowHelper.Instance.CurrentHelpHintStep = no;
                    HelpHintFlowHelper.Instance.ShowHelpFlow = true;
                    await DisableUIAndWaitForClickAsync(ct);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                HelpHintFlowHelper.Instance.ShowHelpFlow = false;
            }
        }
        public void OnStickyNoteUpdated(object sender, EventArgs e)
        {
            SelectedGuestDetails?.UpdateNotesCount();
        }

        public void OnDeletedRelativeHintsRestored(object sender, EventArgs e)
        {
            SelectedGuestDetails?.UpdateNotesCount();
        }

        /// <summary>
        /// This event may arrive off the UI thread, so the update is marshalled to the main form's
        /// thread with Invoke. Nothing happens when no details panel or main form exists.
        /// </summary>
        void OnStickyNotesUpdated(object sender, StickyNotesUpdatedEventArgs e)
        {
            if (SelectedGuestDetails == null) return;

            var form = FTMApplicationContext.Instance.MainForm;

            if (form == null) return;

            if (form.InvokeRequired)
            {
                form.Invoke(() => UpdateNotesCount());
                return;
            }
            UpdateNotesCount();
        }

        void UpdateNotesCount()
        {
            SelectedGuestDetails?.UpdateNotesCount();
        }

        void YourselfPersonIdChanged()
        {
            UpdateGroups();
        }

        /// <summary>
        /// Rebuilds the groups only when the deleted person belongs to the selected guest. Other
        /// deletions leave the list untouched.
        /// </summary>
        void OnPersonDeleted(long personId)
        {
            if(SelectedGuest?.FirstPersonViewModel?.PersonId == personId)
            {
                UpdateGroups();
            }
        }

        /// <summary>
        /// After undo or redo, the groups and the details panel are rebuilt so they reflect the
        /// restored data.
        /// </summary>
        void OnUndoRedoApply()
        {
            UpdateGroups();
            SelectedGuestDetails?.Refresh();
        }

        public bool ShowIntro
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsBusy
        {
            get => Get<bool>();
            set => Set(value);
        }

        public TreeInfoViewModel TreeInfo { get => TreeVaultSharingService.TreeInfo; }


        public InviteGuestsViewModel InviteGuestsViewModel { get; }

        /// <summary>
        /// Refreshes labels and panel states on every selection change. The match panel follows
        /// only when the new group has a person.
        /// </summary>
        protected override void OnSelectedGuestChanged(bool changed, GuestGroupViewModel<long> oldValue, GuestGroupViewModel<long> newValue)
        {
            RaiseFiltersLabels();
            RaisePanelButtonCanExecuteChanged();

            if (newValue?.FirstPersonViewModel != null)
            {
                MatchWithPerson.ChangeSelectedGuest(newValue.FirstPersonViewModel);
            }
        }

        public StatisticDashboardViewModel DashboardViewModel
        {
            get => Get<StatisticDashboardViewModel>();
            private set => Set(value);
        }

        public MatchWithPersonViewModel MatchWithPerson
        {
            get => Get<MatchWithPersonViewModel>();
            private set => Set(value);
        }

        /// <summary>
        /// Delegates to DeleteExecute and DeleteCanExecute, which forward to the details panel and
        /// apply the common gate.
        /// </summary>
        public override RelayCommand DeleteCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(DeleteExecute, DeleteCanExecute);
        }

        public override RelayCommand StopAccessCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(StopAccessExecute, StopAccessCanExecute);
        }

        public ICommand HelpCommand
        {
            get => Get<ICommand>() ?? CreateCommand(HelpCommandExecute);
        }

        /// <summary>
        /// While active, this view model is registered with the shared button panel; when inactive
        /// it is removed. The panel is then notified so it re-queries the can-execute methods.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;

                // Unsubscribe/Subscribe button panel
                if (_treeSharingButtonPanel is not null)
                {
                    if (_isActive)
                    {
                        _treeSharingButtonPanel.Subscribe(this);
                    }
                    else
                    {
                        _treeSharingButtonPanel.Unsubscribe(this);
                    }

                    RaisePanelButtonCanExecuteChanged();
                }
            }
        }

        public bool IsDatabaseWritable
        {
            get => GuestFunctions?.IsDatabaseWritable() ?? false;
        }
        /// <summary>
        /// Opens the help topic about inviting people. Failures to open help are swallowed.
        /// </summary>
        private void HelpCommandExecute()
        {
            try
            {
                HelpUtility.ShowHelp(FTM.Shared.Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic,
                    "c_Plan/Inviting_people_to_view_your_tree.htm");
            }
            catch (NullReferenceException)
            {
                // do nothing
            }
            catch (Exception)
            {
                // If the help file is not found or Windows help isn't installed, ignore.
            }
        }

        /// <summary>
        /// Raised by AddGuestCommand. Subscribers perform the actual add-guest flow.
        /// </summary>
        public event EventHandler AddGuest;

        public ICommand AddGuestCommand
        {
            get => Get<ICommand>() ?? CreateCommand(AddGuestCommandExecute, AddGuestCommandCanExecute);
        }

        private bool AddGuestCommandCanExecute()
        {
            return AddCanExecute();
        }

        private void AddGuestCommandExecute()
        {
            AddGuest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops sharing with every contact in the selected group after a confirmation dialog. The
        /// dialog names the guest when a person name exists and names the tree otherwise. It does
        /// nothing when no guest is selected, the guest is busy, the group is empty, or the dialog
        /// is declined.
        /// </summary>
        internal async void RemoveSelectedGuest()
        {
            if (SelectedGuest is null || SelectedGuest.IsBusy)
                return;

            var _messageBoxService = _workItem.Services.Get<IFTMMessageBoxService>();
            var wndHandle = FTMApplicationContext.Instance.MainForm.Handle;
            try
            {
                // The contacts are copied to an array before the dialog is shown, and that array
                // supplies the invitation sources passed to StopSharing.
                var contacts = SelectedGuest.Contacts.ToArray();

                var contactsIsEmpty = !EnumerateSelectedGuestGroup().Any();
                if (contactsIsEmpty)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(SelectedGuest.PersonName))
                {
                    if (!_messageBoxService.ShowStopSharingForLastPersonSharingTreeDialog(SelectedGuest.PersonName, wndHandle))
                        return;
                }

                else if (!_messageBoxService.ShowStopSharingForPersonSharingTreeDialog(TreeInfo.Name, wndHandle))
                    return;

                if (contacts.Length == 0)
                    return;

                await TreeVaultSharingService.StopSharing(contacts.Select(x => x.InvitationSource).ToArray());
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Only positive contact ids trigger a selection change.
        /// </summary>
        private void EditedSelectionPersonChanged(long contactId)
        {
            if (contactId > 0)
            {
                SelectGuestByContactDetailRecordId(contactId);
            }
        }
        public IDbContactManager ContactManager => (_workItem?.Services.Get<IDataService>() as FTM.Data.DataManager)?.NextDB?.DbContactManager;

        /// <summary>
        /// Runs when the tab is shown. It selects the first contact id that the tree view stored in
        /// root state, or the first guest if nothing is selected. The tab filter's contact id is
        /// applied afterwards, so it takes priority over the tree's selection. The method then
        /// re-notifies the panel and may start the hints.
        /// </summary>
        public void OnActivated()
        {
            if (_disposed)
                return;

            DashboardViewModel.OnActivated();

            var contactIdsFromTree = _workItem.RootWorkItem.State["SelectedContactDetailRecordIDs"] as IEnumerable<long>;
            if (contactIdsFromTree != null && contactIdsFromTree.Any())
            {
                var contactId = contactIdsFromTree.First();
                SelectGuestByContactDetailRecordId(contactId);
            }
            else if (SelectedGuest == null)
            {
                Guests.View.MoveCurrentToFirst();
            }
            var (_, contactIdFromTabFilter) = _connectWorkspaceView.GetInvitationTabFilter();
            if (contactIdFromTabFilter is long relativeId)
            {
                SelectGuestByContactDetailRecordId(relativeId);
            }

            RaisePanelButtonCanExecuteChanged();
            CheckAndRunHelpHintFlow();
        }

        /// <summary>
        /// When the work item is reactivated, it refreshes the issue view, the groups, the labels
        /// and the panel states.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            AntennaTreeIssue.SetActiveView();
            UpdateGroups();
            RaiseFiltersLabels();
            RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// The token is cancelled first so that a pending hint wait ends and its finally block
        /// re-enables the UI. Every handler attached in the constructor is then removed, and the
        /// button panel subscription is dropped before the base class is disposed.
        /// </summary>
        public override void Dispose()
        {
            if (_disposed == true) return;

            _lifeTimeCts?.Cancel();

            _disposed = true;

            // CloudSyncService
            if (_cloudSyncService is not null)
            {
                _cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;
            }
            _cloudSyncService = null;
            
            // CloudTreeUploadService
            if(_cloudTreeUploadService is not null)
            {
                _cloudTreeUploadService.UploadStarted -= _cloudTreeUploadService_UploadStarted;
                _cloudTreeUploadService.UploadFinished -= _cloudTreeUploadService_UploadFinished;
            }
            _cloudTreeUploadService = null;

            // TreeSharingButtonPanel
            _treeSharingButtonPanel?.Unsubscribe(this);

            if (_stickyNoteManager is not null)
            {
                _stickyNoteManager.StickyNotesUpdated -= OnStickyNotesUpdated;
                _stickyNoteManager = null;
            }

            if (_workItem is not null)
            {
                _workItem.Activated -= WorkItem_Activated;
                _workItem.EventTopics["DeletedRelativeHintsRestored"].RemoveSubscription(this, nameof(OnDeletedRelativeHintsRestored));
                _workItem.EventTopics["StickyNoteUpdated"].RemoveSubscription(this, nameof(OnStickyNoteUpdated));
            }

            if(TreeVaultSharingService is not null)
            {
                TreeVaultSharingService.GuestCollectionChanged -= OnGuestCollectionChanged;
                TreeVaultSharingService.EditedSelectionPersonChanged -= EditedSelectionPersonChanged;
                TreeVaultSharingService.YourselfPersonIdChanged -= YourselfPersonIdChanged;
                TreeVaultSharingService.PersonDeleted -= OnPersonDeleted;
                TreeVaultSharingService.UndoRedoApply -= OnUndoRedoApply;
                TreeVaultSharingService.MatchStarted -= MatchStarted;
                TreeVaultSharingService.MatchCompleted -= MatchCompleted;
            }

            DashboardViewModel?.Dispose();
            DashboardViewModel = null;
            _connectWorkspaceView = null;
            base.Dispose();
        }

        /// <summary>
        /// The button panel listens to this and re-queries the can-execute methods below.
        /// </summary>
        public event Action CanExecuteChanged;

        void RaisePanelButtonCanExecuteChanged() => CanExecuteChanged?.Invoke();

        /// <summary>
        /// Add, fact, note and relative-hint actions do nothing on this tab, and their can-execute
        /// methods return false.
        /// </summary>
        public void AddExecute()
        {
            // Do nothing
        }

        /// <summary>
        /// Common gate for panel commands. Commands are blocked by a critical issue, by a running
        /// upload, or when the selected guest is the owner. For example, an upload in progress
        /// makes this return false whatever the issue state is.
        /// </summary>
        public bool AnyCommandCanExecute()
        {
            return AntennaTreeIssue?.HasCriticalIssue != true && !_treeIsUploading && SelectedGuest?.IsOwner != true;
        }

        /// <summary>
        /// Adding also needs at least one existing guest, so with zero guests this returns false.
        /// </summary>
        public bool AddCanExecute()
        {
            return GuestCount > 0 && AnyCommandCanExecute();
        }

        public void EditExecute()
        {
            SelectedGuestDetails?.EditCommand?.Execute(null);
        }

        public bool EditCanExecute()
        {
            return SelectedGuestDetails?.EditCommand?.CanExecute(null) ?? false;
        }

        public void DeleteExecute()
        {
            SelectedGuestDetails?.DeleteCommand?.Execute(null);
        }

        /// <summary>
        /// The details panel must allow the delete and the common gate must pass. Stop access below
        /// follows the same rule.
        /// </summary>
        public bool DeleteCanExecute()
        {
            if (SelectedGuestDetails?.DeleteCommand?.CanExecute(null) == true)
                return AnyCommandCanExecute();

            return false;
        }

        public void StopAccessExecute()
        {
            SelectedGuestDetails?.StopAccessCommand?.Execute(null);
        }

        public bool StopAccessCanExecute()
        {
            if (SelectedGuestDetails?.StopAccessCommand?.CanExecute(null) == true)
                return AnyCommandCanExecute();

            return false;
        }

        public void AddFactExecute(int factTypeId)
        {
            // Do nothing
        }

        public void AddMoreFactExecute()
        {
            // Do nothing
        }

        public void AddNoteExecute()
        {
            // Do nothing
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

        /// <summary>
        /// Tips are disabled while offline or when a connection error is active.
        /// </summary>
        public bool TipsCanExecute()
        {
            return AntennaTreeIssue.ActiveIssue != AntennaTreeIssues.Offline && AntennaTreeIssue.ActiveIssue != AntennaTreeIssues.HasConnectionError;
        }

        /// <summary>
        /// Statistics are allowed when there is no issue, or when the only issue is NoData.
        /// </summary>
        public bool StatsCanExecute()
        {
            return !AntennaTreeIssue.HasAntennaTreeIssue || AntennaTreeIssue.ActiveIssue == AntennaTreeIssues.NoData;
        }

        public bool ChangeRelationCanExecute()
        {
            return SelectedGuestDetails?.MatchPersonCommand?.CanExecute(null) == true;
        }

        public void ChangeRelationExecute()
        {
            SelectedGuestDetails?.MatchPersonCommand?.Execute(null);
        }

        /// <summary>
        /// Send and resend differ only on InvitationSent. Both require an invitation that has not
        /// been accepted and a non-empty email.
        /// </summary>
        public bool SendInvitationCanExecute()
        {
            return SelectedGuestDetails?.InvitationAccepted == false && !SelectedGuestDetails.InvitationSent && !String.IsNullOrEmpty(SelectedGuestDetails.EmailText);
        }

        public bool ResendInvitationCanExecute()
        {
            return SelectedGuestDetails?.InvitationAccepted == false && SelectedGuestDetails.InvitationSent && !String.IsNullOrEmpty(SelectedGuestDetails.EmailText);
        }

        public void SendInvitationExecute()
        {
            SelectedGuestDetails?.ProcessSendInvitation?.Execute(null);
        }

        /// <summary>
        /// The panel is notified before the base class handles the issue change.
        /// </summary>
        protected override void AntennaTreeIssue_HasAntennaTreeIssueChanged(bool obj)
        {
            RaisePanelButtonCanExecuteChanged();
            base.AntennaTreeIssue_HasAntennaTreeIssueChanged(obj);
        }

        /// <summary>
        /// Subscribes to clicks on the disabled UI and disables the UI only if no wait is already
        /// pending. It then awaits the shared task. The finally block always re-enables the UI,
        /// unsubscribes and clears _tcs, whether the wait ends by a click, by cancellation or by an
        /// error.
        /// </summary>
        async Task DisableUIAndWaitForClickAsync(CancellationToken ct)
        {
            WorkItem wi = _workItem;
            if (wi is null) { return; }
            wi.EventTopics["ClickOnDisabledUI"].AddSubscription(this, nameof(OnClickOnDisabledUI), wi, ThreadOption.UserInterface);
            try
            {
                if(_tcs is null)
                {
                    wi.Commands["DisableUI"].Execute();

                    _tcs = new TaskCompletionSource<bool>();
                }

                var tcs = _tcs;

                // Cancelling the token cancels the task, and the await then throws an
                // OperationCanceledException, which the catch handles. The registration is
                // disposed after the await so the callback cannot fire later.
                using (ct.Register(() => tcs.SetCanceled()))
                {
                    var result = await tcs.Task;
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                wi.Commands["EnableUI"].Execute();
                wi.EventTopics["ClickOnDisabledUI"].RemoveSubscription(this, nameof(OnClickOnDisabledUI));
                _tcs = null;
            }
        }

        /// <summary>
        /// Completes the pending hint wait. When no wait is pending, the click is ignored.
        /// </summary>
        public void OnClickOnDisabledUI(object sender, EventArgs e)
        {
            _tcs?.SetResult(true);
        }
    }
}
