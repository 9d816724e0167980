/*
 * Drives the view that pairs a selected guest group with a person in the tree. Selecting a guest
 * cancels any running search and, unless the guest is already matched, starts a background match
 * through IContactMatcher. That match's best result becomes Person and the family viewer's
 * selection, while this object reports progress as IMatchProgress. The match and unmatch commands
 * write the pairing through the tree-vault sharing service inside a guest command scope, then
 * refresh the guest list. Service events (person deleted, undo/redo, work item activation, owner
 * change) re-check that the shown person still exists and fits, and Dispose detaches every event
 * handler the constructor attached.
 */
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Guests;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FTM.UI.TreeSharingModule.Views.ManageTab.MatchWithPerson
{
    internal class MatchWithPersonViewModel : ViewModelBase, IMatchProgress
    {
        private readonly WorkItem _workItem;
        private readonly IGuestFunctions _guestFunctions;
        private ICloudSyncService _cloudSyncService;
        private ITreeVaultSharingService _treeVaultSharingService;
        /// <summary>
        /// Belongs to the newest auto-match run; replacing and cancelling it stops an older run
        /// from writing its result into Person.
        /// </summary>
        private CancellationTokenSource _matchCts;
        /// <summary>
        /// Groups the service's guests by contact detail record ID; exists only when the sharing
        /// service is registered, and without it no guest group can be built.
        /// </summary>
        private GuestGroupingWrapperByContactDetailRecordID _guestGroupingWrapper;
        private Action _refreshGuest;
        /// <summary>
        /// Last person the guest was matched to or chosen for matching, or PersonID.None; used to
        /// preselect a person in the find-person dialog.
        /// </summary>
        private PersonID _previousMatchedPersonId = PersonID.None;

        /// <summary>
        /// refreshGuest is invoked after each completed match or unmatch so the owner can reload
        /// its guest list; the sharing-service subscriptions and grouping are skipped when that
        /// service is not registered.
        /// </summary>
        public MatchWithPersonViewModel(WorkItem workItem, Action refreshGuest)
        {
            _workItem = workItem;
            _refreshGuest = refreshGuest;

            if (_workItem != null)
                _workItem.Activated += WorkItem_Activated;

            _guestFunctions = new GuestFunctions(workItem, GuestInfoChanged);
            _cloudSyncService = workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            _cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;

            _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();
            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged += YourselfPersonIdChanged;
                _treeVaultSharingService.PersonDeleted += OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply += OnUndoRedoApply;

                _guestGroupingWrapper = new GuestGroupingWrapperByContactDetailRecordID(_treeVaultSharingService.Guests, _guestFunctions);
                _guestGroupingWrapper.GroupUpdated += GuestGroupingWrapper_GroupUpdated;
            }

            FamilyViewer = new FamilyViewerViewModel(_workItem);
        }

        private void GuestInfoChanged(ViewGuestDetailsViewModel arg1, GuestInfoChangedEventArgs arg2)
        {
        }

        private void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            // Only forwards the event to the current guest's details view, if there is one.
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
            // Only the displayed group matters here; its owner flag decides which explanation is
            // shown.
            if (SelectedGuest != null && group.Key == SelectedGuest.Key)
            {
                UpdateExplanation(SelectedGuest);
            }
        }

        public GuestGroupViewModel<long> SelectedGuest
        {
            get { return Get<GuestGroupViewModel<long>>(); }
            private set
            {
                GuestGroupViewModel<long> oldGuest = Get<GuestGroupViewModel<long>>();
                // Computed before Set replaces the value. A rebuilt group for the same guest (same
                // Key, new instance) counts as the same guest, so the found match is kept instead
                // of searching again.
                bool isNewGuestSameWithOldGuest = oldGuest != null && value != null && oldGuest.Key == value.Key;
                if (Set(value))
                {
                    RaisePropertyChanged(nameof(SelectedGuestDetails));
                    UpdateExplanation(value);

                    // We match while the guest selection is going to change
                    OnGuestSelectedAutoMatch(isNewGuestSameWithOldGuest);

                    // Only a real change of guest resets the remembered person, to the new guest's
                    // PersonID or to None when that is null.
                    if (!isNewGuestSameWithOldGuest)
                    {
                        _previousMatchedPersonId = (PersonID?)(int?)SelectedGuest?.PersonID ?? PersonID.None;
                    }
                    // Both commands depend on SelectedGuest, so the UI must query them again.
                    MatchCommand.RaiseCanExecuteChanged();
                    UnmatchCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ViewGuestDetailsViewModel SelectedGuestDetails => SelectedGuest?.DetailsViewModel;

        private void UpdateExplanation(GuestGroupViewModel<long> group)
        {
            // Owner groups get their own explanation; a null group falls back to the general text.
            if (group?.IsOwner == true)
            {
                ExplanationTitle = GlobalStrings.TreeMatchTabOwnerExplanationTitle;
                ExplanationText = GlobalStrings.TreeMatchTabOwnerExplanationText;
            }
            else
            {
                ExplanationTitle = GlobalStrings.TreeMatchTabExplanationTitle;
                ExplanationText = GlobalStrings.TreeMatchTabExplanationText;
            }
        }

        public bool IsBusy
        {
            get { return Get<bool>(); }
            private set
            {
                Set(value);
            }
        }

		public MatchPersonViewModel Person
		{
			get { return Get<MatchPersonViewModel>(); }
			private set
			{
				Set(value);
                // Match availability depends on Person, so it is refreshed on every set, even when
                // the value is unchanged.
                MatchCommand.RaiseCanExecuteChanged();
            }
		}

		public FamilyViewerViewModel FamilyViewer
		{
			get { return Get<FamilyViewerViewModel>(); }
			set { Set(value); }
		}

		/// <summary>
		/// The three progress values are filled from the matcher's bottom-bar callbacks at the end
		/// of this class.
		/// </summary>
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

		public string ExplanationTitle
		{
			get { return Get<string>(); }
			private set { Set(value); }
		}

		public string ExplanationText
		{
			get { return Get<string>(); }
			private set { Set(value); }
		}

        /// <summary>
        /// Created through CreateCommand when no stored command is found; MatchCanExecute drives
        /// its enabled state.
        /// </summary>
        public RelayCommand MatchCommand => Get<RelayCommand>() ?? CreateCommand(MatchExecute, MatchCanExecute);

        private void MatchExecute()
        {
            // Does nothing only when the guest is already matched to this same person, or when
            // either side is missing.
            if (SelectedGuest != null && Person != null
                && (!SelectedGuest.IsMatched || SelectedGuest.PersonID != Person.ID))
            {
                // Remembered before the write so the find-person dialog can preselect this person
                // later.
                _previousMatchedPersonId = Person.ID;

                try
                {
                    // The matched ID is written inside the scope of a CommandMatchGuest built from
                    // the guest's name and the chosen person; the scope is disposed right after
                    // the write.
                    using (GuestsCommandCreator.Create<CommandMatchGuest>(SelectedGuest.FirstPersonViewModel.PersonName, Person.Person))
                    {
                        _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, (int)Person.ID);
                    }

                    // Change Guest group again to update family viewer owner
                    if (SelectedGuest.IsOwner)
                    {
                        // Rebuilding the group with the same key keeps the found Person, since the
                        // setter treats it as the same guest.
                        ChangeSelectedGuest(SelectedGuest.FirstPersonViewModel);
                    }
                    
                    // Makes bindings on SelectedGuest read its now matched state again.
                    RaisePropertyChanged(nameof(SelectedGuest));
                    _refreshGuest?.Invoke();                    
                }
                catch (Exception) { }
            }
        }

        private bool MatchCanExecute()
        {
            return SelectedGuest != null && Person != null && SelectedGuest.PersonID != Person.ID;
        }

        public RelayCommand UnmatchCommand => Get<RelayCommand>() ?? CreateCommand(UnmatchExecute, UnmatchCanExecute);
        private bool UnmatchCanExecute()
        {
            // A null guest counts as not matched.
            return SelectedGuest?.IsMatched ?? false;
        }

        private void UnmatchExecute()
        {
            if (SelectedGuest == null)
                return;

            try
            {
                using (GuestsCommandCreator.Create<CommandUnmatchGuest>(SelectedGuest.FirstPersonViewModel.PersonName, SelectedGuest.FirstPersonViewModel.Person))
                {
                    _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, null);
                }

                // Cleared before reselecting so the auto-match that follows searches afresh
                // instead of keeping the removed person.
                Person = null;

                // Change selected guest to update owner
                if (SelectedGuest.IsOwner)
                {
                    ChangeSelectedGuest(SelectedGuest.FirstPersonViewModel);
                }

                _refreshGuest?.Invoke();
                // Starts a fresh search for the now unmatched guest; any run started by the
                // reselect above is cancelled by this call.
                OnGuestSelectedAutoMatch(false);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Bound to ChangePersonExecute2, which opens MatchGuestPersonDialog modally for the
        /// selected guest.
        /// </summary>
        public ICommand ChangePersonCommand => Get<ICommand>() ?? CreateCommand(ChangePersonExecute2);

        private void ChangePersonExecute()
        {
            try
            {
                // The find-person dialog runs as a child of the currently active work item.
                var dlgWorkItem = (_workItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();

                IPerson person = null;
                // Preselects the currently found person, or else the remembered one; with neither
                // valid, the dialog starts with no person.
                if (Person?.ID.IsValid ?? false)
                {
                    person = dlgWorkItem?.Services.Get<IDataService>()?.People?.Get(Person.ID);
                }
                else if (_previousMatchedPersonId.IsValid)
                {
                    person = dlgWorkItem?.Services.Get<IDataService>()?.People?.Get(_previousMatchedPersonId);
                }
                dlgWorkItem.Controller.ExcludeList = null;
                dlgWorkItem.Controller.Person = person;
                dlgWorkItem.Controller.IsMatchingMode = true;
                dlgWorkItem.Controller.IsMatchButtonEnable = SelectedGuest?.IsMatched == false;
                dlgWorkItem.Controller.Title = GlobalStrings.SelectPersonTitle;
                dlgWorkItem.Run();

                // A null Person after Run means nothing was picked. A pick first cancels any
                // running search so its late result cannot replace the choice, then shows it and
                // matches at once if MatchCommand allows.
                if (dlgWorkItem.Controller.Person != null)
                {
                    if (IsBusy)
                        CancelMatching();

                    OnMatchingFinished(dlgWorkItem.Controller.Person);

                    if (MatchCommand.CanExecute(null))
                        MatchCommand.Execute(null);
                }
            }
            catch (Exception) { }
        }
        private void ChangePersonExecute2()
        {
            try
            {
                MatchGuestPersonDialog d = new MatchGuestPersonDialog(_workItem, SelectedGuest);
                d.ShowDialog();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on each guest selection and after unmatch; exceptions from DoMatching are caught
        /// here. The token swap and the IsBusy reset happen before any await, so the older run is
        /// already cancelled when a new one starts.
        /// </summary>
        private async void OnGuestSelectedAutoMatch(bool keepFoundPerson)
        {
            _matchCts?.Cancel();
            _matchCts = new CancellationTokenSource();
            IsBusy = false;

            if (SelectedGuest == null)
                return;

            // Matched guests skip the search and only show their stored person.
            if (SelectedGuest.IsMatched)
            {
                CheckMatchedPerson();
                return;
            }

            // If we did not change GuestGroup but we have a found match we keep the found match and show it
            // instead of redo all the matching process
            if (keepFoundPerson && Person != null)
            {
                IPerson p = _workItem?.Services.Get<IDataService>()?.People.Get(Person.ID);
                OnMatchingFinished(p);
                return;
            }

            try
            {
                await DoMatching(_matchCts.Token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception) { }

		}

		private async Task DoMatching(CancellationToken ct)
		{
			// Returning here, before the try, leaves IsBusy false and Person unchanged.
			var matcher = _workItem?.Services.Get<IContactMatcher>();
			if (matcher == null)
				return;

            var dataService = _workItem?.Services.Get<IDataService>();
            var tvSharingSrv = _workItem.Services.Get<ITreeVaultSharingService>();
            IPerson matchedPerson = null;
            // The finally block runs on every exit from here, including early returns,
            // cancellation and name-parse failures. Unless the run was cancelled, IsBusy is cleared
            // and Person reflects the result, or null.
            try
            {
                // With no first person, an empty name or a missing service, the finally block sets
                // Person to null.
                if (SelectedGuest == null || SelectedGuest.FirstPersonViewModel == null ||
                    string.IsNullOrEmpty(SelectedGuest.FirstPersonViewModel.PersonName) || dataService == null ||
                    tvSharingSrv == null)
                {
                    return;
                }

                // If already matched to a person, then match progresses just stops.
                if (SelectedGuest.IsMatched)
                {
                    if (SelectedGuest.FirstPersonViewModel?.PersonId is long pid)
                    {
                        matchedPerson = dataService.People?.Get((PersonID)pid);
                        return;
                    }
                }

                // Clears the old result so the view shows no person while searching.
                IsBusy = true;
                OnMatchingFinished(null);

                // The search runs on a pool thread; the matcher gets this object as its
                // IMatchProgress for progress reports.
                await Task.Run(() =>
                {
                    // Get the IDs of the adult people who are living or have an e-mail address.
                    var livingAdults = new List<PersonID>(tvSharingSrv.GetAdultLivingOrHasEmailIDs().Select(i => (PersonID)i));

                    // Checked after loading the list so a cancelled run skips the comparison.
                    ct.ThrowIfCancellationRequested();

                    // Compare the selected guest to that list and return a calculated single best match (if one exists).
                    matcher.FindMatches(dataService, livingAdults, new MatchContact(SelectedGuest), this, ct);
                }, ct);

                // A superseded run stops here instead of applying its result. The finally block
                // then leaves Person and IsBusy to the newer run.
                ct.ThrowIfCancellationRequested();

                // If a match was found, turn its ID into an IPerson.
                if (matcher.Matches != null && matcher.Matches.Any())
                {
                    // Always considered the first match is the best match in opnion of Matching Contacts Module
                    var matchedPersonKey = matcher.Matches.Keys.First();
                    matchedPerson = dataService.People.Get(matchedPersonKey);
                }
            }
            catch (NameParseException)
            {
            }
            finally
            {
                // If we somehow aborted before finding a match we'll just assign Matched to null -
                // this will refresh the UI either way.
                if (!ct.IsCancellationRequested)
                {
                    OnMatchingFinished(matchedPerson);
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Cancels and drops the current run's source, which OnGuestSelectedAutoMatch tolerates as
        /// null; the cancelled run's finally then leaves IsBusy as set here.
        /// </summary>
        private void CancelMatching()
        {
            _matchCts?.Cancel();
            _matchCts = null;
            IsBusy = false;
        }

        /// <summary>
        /// Single place that applies a result: null clears Person, otherwise the person is wrapped
        /// with its relation to the tree owner. The family viewer follows in both cases.
        /// </summary>
        private void OnMatchingFinished(IPerson matchedPerson)
        {
            if (matchedPerson == null)
            {
                Person = null;
            }
            else
            {
                Person = new MatchPersonViewModel(matchedPerson, GetRelationToTreeOwner(matchedPerson), true);
            }

            FamilyViewer.SelectedPerson = matchedPerson;
        }   
        
        /// <summary>
        /// First, a matched guest whose stored ID differs from Person replaces Person with that
        /// stored person. Otherwise a shown Person that no longer exists in the data service is
        /// cleared, for example after a deletion or undo.
        /// </summary>
        private void CheckMatchedPerson()
        {
            if (SelectedGuest?.IsMatched ?? false)
            {
                if (SelectedGuest.FirstPersonViewModel?.PersonId is long pid
                    && pid != Person?.ID)
                {
                    var _dataService = _workItem?.Services.Get<IDataService>();
                    IPerson matchedPerson = _workItem?.Services.Get<IDataService>()?.People?.Get((PersonID)pid);
                    OnMatchingFinished(matchedPerson);
                    return;
                }
            }

            if (Person == null)
                return;

            // sometimes person id could be changed and deleted; need to check
            if (_workItem?.Services.Get<IDataService>()?.People.Get(Person.ID) == null)
            {
                OnMatchingFinished(null);
            }
        }

        /// <summary>
        /// Returns null for no person; otherwise the relation text comes from the guest functions.
        /// </summary>
        private string GetRelationToTreeOwner(IPerson matchedPerson)
        {
            if (matchedPerson == null)
                return null;

            return _guestFunctions.GetPersonRelation(matchedPerson.ID);
        }

        /// <summary>
        /// Cancels any search first, so its finally block skips writing a result after disposal,
        /// then detaches the handlers.
        /// </summary>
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

            FamilyViewer.Dispose();

            if (_workItem != null)
                _workItem.Activated -= WorkItem_Activated;
        }

        /// <summary>
        /// Groups are keyed by ContactDetailRecordId; a null guest yields key 0.
        /// </summary>
        private static long GetGuestKey(Common.TreeVaultInviteGuest.ViewModels.PersonViewModel guest)
            => guest?.ContactDetailRecordId ?? 0;

        private GuestGroupViewModel<long> CreateGuestGroupForGuest(Common.TreeVaultInviteGuest.ViewModels.PersonViewModel guest)
        {
            // Without the sharing service there is no grouping, so the selection becomes null.
            if (_guestGroupingWrapper == null)
                return null;

            // The new group takes the guest's key and is filled with the guests the wrapper
            // enumerates for that key.
            var group = new GuestGroupViewModel<long>(GetGuestKey(guest), _guestFunctions, GetGuestKey);            
            group.Update(_guestGroupingWrapper.EnumerateGroup(group), GetGuestKey);
            return group;
        }

        public void ChangeSelectedGuest(Common.TreeVaultInviteGuest.ViewModels.PersonViewModel guest)
        {
            // Goes through the SelectedGuest setter, which starts auto-matching when the group
            // changes.
            SelectedGuest = CreateGuestGroupForGuest(guest);
            if (Person != null)
            {
                CheckMatchedPerson();
            }
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            if (Person != null)
                CheckMatchedPerson();
        }

        /// <summary>
        /// Relations are relative to the tree owner, so a change of who is 'yourself' recomputes
        /// the shown relation.
        /// </summary>
        private void YourselfPersonIdChanged()
        {
            if (Person != null)
            {
                Person.UpdateRelation(GetRelationToTreeOwner);
                RaisePropertyChanged(nameof(Person));
            }
        }

        /// <summary>
        /// Always false; a run is stopped through the CancellationToken given to FindMatches
        /// instead.
        /// </summary>
        public bool IsCancelled=>false;

        /// <summary>
        /// Only the bottom progress values are stored; the Top* and text callbacks leave this
        /// object unchanged.
        /// </summary>
        public void BottomSetRange(int minimum, int maximum)
        {
            MatchingProgressMinimum = minimum;
            MatchingProgressMaximum = maximum;
        }

        public void BottomSetText(string text)
        {
        }

        public void BottomSetPosition(int val)
        {
            MatchingProgressValue = val;
        }

        public void BottomIncrementPosition()
        {
            MatchingProgressValue++;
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
    }
}
