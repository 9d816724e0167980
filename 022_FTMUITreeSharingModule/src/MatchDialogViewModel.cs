/*
 * Drives a dialog that proposes a tree person to match with one invited guest, and lets the user
 * confirm, clear or change that match. When the dialog is shown, OnActivated reads the guest from
 * the root work item state and sets SelectedGuest. That setter rebuilds the details view, starts
 * DoMatching and refreshes both commands. DoMatching runs the contact matcher on a background
 * task, reports progress through the IMatchProgress members and publishes its result in Person;
 * each new search cancels the previous one through the shared _matchCts. Service events recheck
 * Person, and Dispose detaches every handler the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    internal class MatchDialogViewModel : ViewModelBase, IMatchProgress, IDialogViewModel
    {
        private readonly WorkItem _workItem;
        private ICloudSyncService _cloudSyncService;
        private ITreeVaultSharingService _treeVaultSharingService;
        /// <summary>
        /// Token source of the running search. Each DoMatching call replaces it, and CancelMatching
        /// sets it to null.
        /// </summary>
        private CancellationTokenSource _matchCts;
        private IGuestFunctions _guestFunctions;
        /// <summary>
        /// Groups the sharing service's guests by contact detail record ID. It stays null when no
        /// sharing service is registered, and CreateGuestGroupForGuest then returns null.
        /// </summary>
        private GuestGroupingWrapperByContactDetailRecordID _guestGroupingWrapper;

        public MatchDialogViewModel(WorkItem workItem)
        {
            this._workItem = workItem;
            
            if (_workItem != null)
                _workItem.Activated += WorkItem_Activated;

            _guestFunctions = new GuestFunctions(workItem, null, null);

            _cloudSyncService = workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            _cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;
            
            _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();
            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged += YourselfPersonIdChanged;
                _treeVaultSharingService.PersonDeleted += OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply += OnUndoRedoApply;

                _guestGroupingWrapper = new GuestGroupingWrapperByContactDetailRecordID(_treeVaultSharingService.Guests, _guestFunctions, false);
                _guestGroupingWrapper.GroupUpdated += GuestGroupingWrapper_GroupUpdated;
            }
        }

        private void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            SelectedGuestDetails?.CloudSyncServ_LoginStateChanged();
        }

        private void OnUndoRedoApply()
        {
            CheckMatchedPerson();
        }

        private void OnPersonDeleted(long personId)
        {
            CheckMatchedPerson();
        }

        private void GuestGroupingWrapper_GroupUpdated(GuestGroupViewModel<long> group)
        {
            // Details are rebuilt only when the updated group is the one on display; updates to
            // other groups are ignored.
            if (SelectedGuest != null && group.Key == SelectedGuest.Key)
                UpdateDetails(SelectedGuest);
        }

        private void Guests_Filter(object sender, FilterEventArgs e)
        {
            var guest = e.Item as GuestGroupViewModel<string>;
            if (guest != null)
                e.Accepted = IsGuestAcceptedToMatch(guest, _guestFunctions);
        }
        
        /// <summary>
        /// A guest is accepted when its first person is not from the Vault provider (this includes
        /// a guest with no first person) or when its Vault person is not in the tree. A Vault guest
        /// already in the tree is rejected, and so is any Vault guest when _guestFunctions is null.
        /// </summary>
        private static bool IsGuestAcceptedToMatch(GuestGroupViewModel<string> guest, IGuestFunctions _guestFunctions)
        {
            if (guest.FirstPersonViewModel?.Provider != ContactProvider.Vault)
                return true;
            if (_guestFunctions != null)
            {
                if (!_guestFunctions.IsPersonInTree(guest.FirstPersonViewModel.Person?.ID))
                    return true;
            }
            return false;
        }

        public GuestGroupViewModel<long> SelectedGuest
        {
            get { return Get<GuestGroupViewModel<long>>(); }
            // The value is stored first so that UpdateDetails, the search started by
            // OnGuestSelected and both CanExecute checks all read the new guest. OnGuestSelected
            // is async void and runs synchronously only until its first incomplete await, so the
            // setter does not wait for the search to end.
            private set
            {
                Set(value);
                UpdateDetails(value);
                OnGuestSelected();
                MatchCommand.RaiseCanExecuteChanged();
                UnmatchCommand.RaiseCanExecuteChanged();
            }
        }

        public ViewGuestDetailsViewModel SelectedGuestDetails
        {
            get { return Get<ViewGuestDetailsViewModel>(); }
            private set { Set(value); }
        }

        private void UpdateDetails(GuestGroupViewModel<long> group)
        {
            SelectedGuestDetails = group != null ? new ViewGuestDetailsViewModel(group, _guestFunctions) : null;
        }

        public bool IsActive { get; set; }

        public bool IsBusy
        {
            get { return Get<bool>(); }
            private set { Set(value); }
        }

        public MatchPersonViewModel Person
        {
            get { return Get<MatchPersonViewModel>(); }
            // A new proposal can change whether Match is allowed, so its CanExecute is re-raised.
            private set
            {
                Set(value);
                MatchCommand.RaiseCanExecuteChanged();
            }
        }

        public int MatchingProgressMaximum
        {
            get { return Get<int>(); }
            private set { Set(value); }
        }

        public int MatchingProgressMinimum
        {
            get { return Get<int>(); }
            private set { Set(value); }
        }

        public int MatchingProgressValue
        {
            get { return Get<int>(); }
            private set { Set(value); }
        }

        public RelayCommand MatchCommand
        {
            get
            {
                return Get<RelayCommand>()
                    ?? CreateCommand(MatchExecute, MatchCanExecute);
            }
        }
        private void MatchExecute()
        {
            // Does nothing when there is no guest or no proposal, or when the guest is already
            // matched to the proposed person.
            if (SelectedGuest == null || Person == null || (SelectedGuest.IsMatched && SelectedGuest.PersonID == Person.ID))
                return;

            try
            {
                // The proposal's ID is cast to int for the service call. If the call throws, the
                // exception is swallowed and CloseRequest is not raised, so the dialog stays open.
                _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, (int)Person.ID);
                CloseRequest?.Invoke(this, true);
            }
            catch (Exception) 
            {
            }
        }
        private bool MatchCanExecute()
        {
            // Enabled only when both a guest and a proposal exist and the guest's current PersonID
            // differs from the proposal's ID.
            return SelectedGuest != null && Person != null && SelectedGuest.PersonID != Person.ID;
        }
        public RelayCommand UnmatchCommand
        {
            get
            {
                return Get<RelayCommand>()
                    ?? CreateCommand(UnmatchExecute, UnmatchCanExecute);
            }
        }
        private bool UnmatchCanExecute()
        {
            // Enabled only for a guest that is already matched; returns false when no guest is
            // selected.
            return SelectedGuest?.IsMatched ?? false;
        }
        private void UnmatchExecute()
        {
            if (SelectedGuest == null)
                return;

            try
            {
                // Passing null clears the guest's match. As with Match, a failure keeps the dialog
                // open.
                _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, null);
                CloseRequest?.Invoke(this, true);
            }
            catch (Exception) 
            {
            }
        }

        public ICommand ChangePersonCommand
        {
            get { return Get<ICommand>() ?? CreateCommand(ChangePersonExecute); }
        }

        private void ChangePersonExecute()
        {
            try
            {
                // Opens the find-person dialog as a child of the active work item. The current
                // proposal is pre-selected when its ID is valid.
                var wif = _workItem.Services.Get<IWorkItemActivationService >(true);
                var wiFindPersonDialog = ((WorkItemActivationService)wif).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();

                wiFindPersonDialog.Controller.ExcludeList = null;
                wiFindPersonDialog.Controller.Person = Person == null ? null :
                    Person.ID.IsValid ? wiFindPersonDialog?.Services.Get<IDataService>()?.People?.Get(this.Person.ID) : null;

                wiFindPersonDialog.Run();

                // Controller.Person is read once Run returns. A null value leaves the current
                // proposal unchanged.
                if (wiFindPersonDialog.Controller.Person != null)
                {
                    // A running search is cancelled first. Its finally block then sees a cancelled
                    // token and cannot overwrite the person the user just chose.
                    if (IsBusy)
                    {
                        CancelMatching();
                        IsBusy = false;
                    }
                    OnMatchingFinished(wiFindPersonDialog.Controller.Person);
                }
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Async void entry point for a search. Cancellation by a newer search, and any other
        /// failure, are swallowed so nothing escapes to the caller.
        /// </summary>
        private async void OnGuestSelected()
        {
            try
            {
                await DoMatching();
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }
        }

        private async Task DoMatching()
        {
            // Cancelling the previous source makes the older search skip its final update, so only
            // the newest search can set Person and IsBusy.
            _matchCts?.Cancel();
            _matchCts = new CancellationTokenSource();
            // The token is kept in a local so the finally block checks this search's token even
            // after _matchCts has been replaced or set to null.
            CancellationToken ct = _matchCts.Token;

            IContactMatcher matcher = _workItem?.Services.Get<IContactMatcher>();
            // Returning here, before the try, leaves Person and IsBusy untouched.
            if (matcher == null) return;

            IDataService dataService = _workItem?.Services.Get<IDataService>();
            var people = dataService.People;

            IPerson matchedPerson = null;

            try
            {
                // Returning inside the try still runs the finally block. With no guest selected,
                // Person is cleared and IsBusy is reset.
                if (SelectedGuest == null)
                    return;

                // An already matched guest skips the search: its stored person is loaded, and the
                // finally block proposes it.
                if (SelectedGuest.IsMatched)
                {
                    if (SelectedGuest.FirstPersonViewModel?.PersonId is long personId)
                    {
                        matchedPerson = dataService?.People?.Get((PersonID)(int)personId);
                        return;
                    }
                }

                IsBusy = true;
                // Clears the previous proposal while the new search runs.
                OnMatchingFinished(null);

                await Task.Run(() => {
                    // The candidates are the person IDs returned by the sharing service. This view
                    // model is passed as the progress sink, so the matcher's bottom progress calls
                    // update the bound progress values.
                    var emailIDs = _treeVaultSharingService.GetAdultLivingOrHasEmailIDs().Select(i => (PersonID)i).ToList();
                    ct.ThrowIfCancellationRequested();
                    matcher.FindMatches(dataService, emailIDs, new MatchContact(SelectedGuest), this, ct);
                }, ct);

                // Checked again after the await so that a search cancelled while its background
                // work was finishing is dropped. The OperationCanceledException raised here
                // reaches OnGuestSelected, and the finally block makes no change.
                ct.ThrowIfCancellationRequested();
                // The first key in Matches becomes the proposal. If Matches is null or empty, the
                // proposal stays null.
                if (matcher.Matches != null && matcher.Matches.Any())
                    matchedPerson = dataService.People.Get(matcher.Matches.Keys.First());
                
                return;
            }
            catch (NameParseException) { return; }
            finally
            {
                // Runs on every exit from the try. Unless this search was cancelled by a newer one,
                // the proposal is set and IsBusy is cleared.
                if (!ct.IsCancellationRequested)
                {
                    OnMatchingFinished(matchedPerson);
                    IsBusy = false;
                }
            }
        }

        private void CancelMatching()
        {
            _matchCts?.Cancel();
            // With the source set to null, the next DoMatching has no older search to cancel.
            _matchCts = null;
        }

        private void OnMatchingFinished(IPerson matchedPerson)
        {
            if (matchedPerson == null)
            {
                Person = null;
                return;
            }

            // The relation to the tree owner is computed at this point; YourselfPersonIdChanged
            // refreshes it later.
            Person = new MatchPersonViewModel(matchedPerson, GetRelationToTreeOwner(matchedPerson), true);
        }
        
        private void CheckMatchedPerson()
        {
            // For a matched guest the stored match takes priority: that person is reloaded and
            // proposed again, replacing whatever was shown.
            if (SelectedGuest?.IsMatched ?? false)
            {
                if (SelectedGuest.FirstPersonViewModel?.PersonId is long personId)
                {
                    IDataService dataService = _workItem?.Services.Get<IDataService>();
                    var matchedPerson = _workItem?.Services.Get<IDataService>()?.People?.Get((PersonID)(int)personId);
                    OnMatchingFinished(matchedPerson);
                    return;
                }
            }
                        
            if (Person == null)
                return;

            // Otherwise a proposal whose person can no longer be found, for example after a
            // deletion or an undo, is cleared.
            if (_workItem?.Services.Get<IDataService>()?.People.Get(Person.ID) == null)
            {
                OnMatchingFinished(null);
            }
        }

        private string GetRelationToTreeOwner(IPerson matchedPerson)
        {
            if (matchedPerson == null) { return null; }
            return _guestFunctions.GetPersonRelation(matchedPerson.ID);
        }

        public void Dispose()
        {
            CancelMatching();
            if (_cloudSyncService != null)
                _cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;
            _cloudSyncService = null;
            if (_treeVaultSharingService != null)
            {
                if (_guestGroupingWrapper != null)
                    _guestGroupingWrapper.GroupUpdated -= GuestGroupingWrapper_GroupUpdated;
                _guestGroupingWrapper = null;
                _treeVaultSharingService.YourselfPersonIdChanged -= YourselfPersonIdChanged;
                _treeVaultSharingService.PersonDeleted -= OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply -= OnUndoRedoApply;
            }
            _treeVaultSharingService = null;
            if (_workItem != null)
                _workItem.Activated -= WorkItem_Activated;
        }

        /// <summary>
        /// A null guest, or a guest with no contact detail record ID, maps to key 0.
        /// </summary>
        private static long GetGuestKey(PersonViewModel guest) => guest?.ContactDetailRecordId ?? 0;

        /// <summary>
        /// Builds a group keyed the same way as the grouping wrapper and fills it with the
        /// wrapper's guests for that key.
        /// </summary>
        private GuestGroupViewModel<long> CreateGuestGroupForGuest(PersonViewModel guest) {
            if (_guestGroupingWrapper == null) { return null; }
            var newGuestGroupForGuest = new GuestGroupViewModel<long>(GetGuestKey(guest), _guestFunctions, GetGuestKey);
            newGuestGroupForGuest.Update(_guestGroupingWrapper.EnumerateGroup(newGuestGroupForGuest), GetGuestKey);
            return newGuestGroupForGuest;
        }

        /// <summary>
        /// Reads "SelectedGuestToCompose" from the root work item state. Any value that is not a
        /// guest or a non-empty guest collection, including null, clears the selection.
        /// </summary>
        public void OnActivated()
        {
            // GuestGroupViewModel<long> to be passed to Match dlg from unmatched invitee
            if (_workItem.RootWorkItem.State["SelectedGuestToCompose"] is PersonViewModel guest)
                SelectedGuest = this.CreateGuestGroupForGuest(guest);
            else if ((_workItem.RootWorkItem.State["SelectedGuestToCompose"] is IEnumerable<PersonViewModel> guests && guests.Any() && guests.First() is PersonViewModel personGuest))
                SelectedGuest = this.CreateGuestGroupForGuest(personGuest); // when multiple guests are selected, compose the 1st
            else
                SelectedGuest = null;

            // Rechecks any proposal left after the new selection and clears it if its person is
            // gone.
            if (Person != null)
                CheckMatchedPerson();

        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            if (Person != null)
                CheckMatchedPerson();
        }

        private void YourselfPersonIdChanged()
        {
            if (Person != null)
            {
                // Recomputes the relation text after the tree owner changes. Person is also raised
                // so that bindings on the whole object refresh.
                Person.UpdateRelation(GetRelationToTreeOwner);
                RaisePropertyChanged(nameof(Person));
            }
        }

        public event EventHandler<bool?> CloseRequest;

        public ICommand HelpCommand
        {
            get { return Get<ICommand>() ?? CreateCommand(HelpCommandExecute); }
        }
        private void HelpCommandExecute() { }

        #region IMatchProgress implementation

        public bool IsCancelled
        {
            get
            {
                // Always false. Searches are stopped through the cancellation token passed to
                // FindMatches, not through this flag.
                return false;
            }
        }

        /// <summary>
        /// Only the bottom progress bar is used: its range and position feed the bound progress
        /// values, while text calls and all top-bar calls are ignored.
        /// </summary>
        public void BottomSetRange(int minimum, int maximum)
        {
            this.MatchingProgressMinimum = minimum;
            this.MatchingProgressMaximum = maximum;
        }

        public void BottomSetText(string text)
        {
        }

        public void BottomSetPosition(int val)
        {
            this.MatchingProgressValue = val;
        }

        public void BottomIncrementPosition()
        {
            // Adds one to the current value through the property setter.
            ++this.MatchingProgressValue;
        }

        public void TopSetRange(int minimum, int maximum)
        {
        }

        public void TopSetText(string text)
        {
        }

        public void TopSetPosition(int val)
        {
        }

        public void TopIncrementPosition()
        {
        }
        #endregion

        public IntPtr OwnerHandle { get; set; }
        public event EventHandler<Action> InvokeInUIThreadRequest;
        public IntPtr Handle { get; set; }

        public void OnDialogClosed()
        {
        }

        public void OnDialogShown()
        {
            // Showing the dialog is what loads the guest and starts the first search.
            OnActivated();
        }
    }
}
