/*
 * Drives a tab that lists guests from the tree vault sharing service, grouped by guest ID and
 * filtered to those whose contact provider is None or whose person is not in the tree. For the
 * selected guest it finds and shows the best tree person. Selecting a guest starts DoMatching.
 * That loads the already-matched person, or runs the contact matcher on a background task while
 * the IMatchProgress members feed the progress bar. Every result goes through OnMatchingFinished
 * into Person and FamilyViewer. Service and work-item events re-check the shown person, and
 * Dispose cancels any running match before removing the handlers the constructor added.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Sync.SMK;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    internal class MatchTabViewModel : ViewModelBaseAntennaIssues, IMatchProgress, ITreeSharingTabViewModel
    {
        /// <summary>
        /// The compose tree-issue view model given to the base is the one told whether the filtered
        /// guest list is empty.
        /// </summary>
        public MatchTabViewModel(WorkItem workItem) : base(workItem, new ComposeAntennaTreeIssueViewModel(workItem, true, false))
        {
            _workItem = workItem;

            if (_workItem != null)
            {
                _workItem.Activated += WorkItem_Activated;
            }

            _guestFunctions = new GuestFunctions(workItem, GuestInfoChanged, null);

            _cloudSyncService = workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            
            _cloudSyncService.LoginStateChanged += CloudSyncService_LoginStateChanged;

            _treeVaultSharingService = (ITreeVaultSharingService)_workItem?.Services.Get<ITreeVaultSharingBaseService>();

            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged += YourselfPersonIdChanged;
                _treeVaultSharingService.PersonDeleted += OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply += OnUndoRedoApply;
            }

            _guestGroupingWrapper = new GuestGroupingWrapperByGuestID(_treeVaultSharingService.Guests, _guestFunctions);

            _guestGroupingWrapper.GroupUpdated += GuestGroupingWrapper_GroupUpdated;
            
            // Live filtering on FirstPersonViewModel re-runs Guests_Filter for a group when that
            // property changes, without a full refresh.
            Guests = new CollectionViewSource
            {
                Source = _guestGroupingWrapper.Groups,
                IsLiveFilteringRequested = true,
                LiveFilteringProperties = {nameof(GuestGroupViewModel<string>.FirstPersonViewModel)}
            };
            Guests.Filter += Guests_Filter;

            if (Guests.View != null)
            {
                // Keeps the tree-issue view model's empty-recipient flag in step with what the
                // filter lets through.
                Guests.View.CollectionChanged += Guests_CollectionChanged;
            }

            FamilyViewer = new FamilyViewerViewModel(_workItem);
        }

        #region Guests
        /// <summary>
        /// Passed to GuestFunctions as its guest-info callback; nothing here reacts to it.
        /// </summary>
        private void GuestInfoChanged(ViewGuestDetailsViewModel sender, GuestInfoChangedEventArgs args)
        {
        }

        private void CloudSyncService_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            SelectedGuestDetails?.CloudSyncServ_LoginStateChanged();
        }

        private void Guests_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var composeAntennaTreeIssue = ComposeAntennaTreeIssue;
            if (composeAntennaTreeIssue == null) return;
            // A missing view counts as empty, so the flag is true until a filtered view exists.
            composeAntennaTreeIssue.SetRecipientListIsEmpty(Guests?.View?.IsEmpty ?? true);
        }

        private ComposeAntennaTreeIssueViewModel ComposeAntennaTreeIssue => AntennaTreeIssue as ComposeAntennaTreeIssueViewModel;

        private void OnUndoRedoApply()
        {
            CheckMatchedPerson();
        }

        private void OnPersonDeleted(long personId)
        {
            _guestGroupingWrapper.UpdateGroups();
            // Update filters
            Guests.View.Refresh();

            CheckMatchedPerson();
        }

        private void GuestGroupingWrapper_GroupUpdated(GuestGroupViewModel<string> group)
        {
            // Only the details of the selected guest are refreshed, matched by group key; a
            // non-null SelectedGuestDetails implies SelectedGuest is set.
            if (SelectedGuestDetails != null && group.Key == SelectedGuest.Key)
            {
                SelectedGuestDetails.Refresh();
            }
        }

        private void Guests_Filter(object sender, FilterEventArgs e)
        {
            // If the guest doesn't have the tree vault membership status or is not in the tree, we accept it.
            if (e.Item is GuestGroupViewModel<string> guest)
            {
                e.Accepted = IsGuestAcceptedToMatch(guest, _guestFunctions);
            }
        }

        /// <summary>
        /// Accepts a guest whose first contact has provider None, or one whose person ID is not in
        /// the tree. For example, a contact from another provider whose person is already in the
        /// tree is rejected. Without guest functions only the provider rule applies.
        /// </summary>
        private static bool IsGuestAcceptedToMatch(
            GuestGroupViewModel<string> guest, IGuestFunctions _guestFunctions)
        {
            if (guest.FirstPersonViewModel?.Provider == TaldaTor.Shared.Contacts.ContactProvider.None)
            {
                return true;
            }

            if (_guestFunctions != null)
            {
                if (!_guestFunctions.IsPersonInTree(guest.FirstPersonViewModel.Person?.ID))
                {
                    return true; // Guest is not in tree
                }
            }

            return false;
        }

        public CollectionViewSource Guests { get; private set; }

        public GuestGroupViewModel<string> SelectedGuest
        {
            get => Get<GuestGroupViewModel<string>>();
            set
            {
                // Each assignment starts a new match, even with the same guest; OnActivated relies
                // on that to re-run matching.
                Set(value);
                RaisePropertyChanged(nameof(SelectedGuestDetails));
                OnGuestSelected();
            }
        }

        public ViewGuestDetailsViewModel SelectedGuestDetails => SelectedGuest?.DetailsViewModel;

        #endregion

        #region Task View

        /// <summary>
        /// Plain stored flag; it does not affect matching here.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsBusy
        {
            get => Get<bool>();
            private set => Set(value);
        }

        public MatchPersonViewModel Person
        {
            get => Get<MatchPersonViewModel>();
            private set => Set(value);
        }

        public FamilyViewerViewModel FamilyViewer
        {
            get => Get<FamilyViewerViewModel>();
            set => Set(value);
        }

        #endregion

        #region IMatchProgress
        
        public int MatchingProgressMaximum
        {
            get => Get<int>();
            private set => Set(value);
        }

        public int MatchingProgressMinimum
        {
            get => Get<int>();
            private set => Set(value);
        }

        public int MatchingProgressValue
        {
            get => Get<int>();
            private set => Set(value);
        }

        #endregion

        #region Commands

        public ICommand MatchCommand => Get<ICommand>() ?? CreateCommand(MatchExecute);

        private void MatchExecute()
        {
            // Only an unmatched guest with a found Person can be matched; the person ID is
            // narrowed to int for the service.
            if (SelectedGuest != null &&
                !SelectedGuest.IsMatched &&
                Person != null)
            {
                _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, (int)Person.ID);
            }
        }

        public ICommand UnmatchCommand => Get<ICommand>() ?? CreateCommand(UnmatchExecute);

        private void UnmatchExecute()
        {
            // Passing null as the matched ID clears the guest's match.
            _treeVaultSharingService?.SetMatchedPersonId(SelectedGuest.FirstPersonViewModel, null);
        }

        public ICommand ChangePersonCommand => Get<ICommand>() ?? CreateCommand(ChangePersonExecute);

        /// <summary>
        /// Lets the user pick a person by hand through the FindPerson dialog and shows that person
        /// instead of the matcher's result.
        /// </summary>
        private void ChangePersonExecute()
        {
            try
            {
                // Create a new sub workitem for the FindPerson dialog so we can
                // get a reference for it, and later dispose of it.  This prevents
                // objects from remaining in memory unfreed.
                var controlledWorkItem =
                    (_workItem.Services.Get<IWorkItemActivationService>(true) as
                        Microsoft.Practices.SmartClient.Library.WorkItemActivationService)
                    .ActiveWorkItem.WorkItems
                    .AddNew<Microsoft.Practices.SmartClient.Library.ControlledWorkItem<FindPersonDialogController>>();

                // Both are cleared before Run so a non-null Person afterward can only mean the
                // user picked someone in this run.
                controlledWorkItem.Controller.ExcludeList = null;
                controlledWorkItem.Controller.Person      = null;

                controlledWorkItem.Run();
                if (controlledWorkItem.Controller.Person != null)
                {
                    // Cancelling first stops the running match; its finally block skips
                    // OnMatchingFinished because its token is cancelled, so a late result cannot
                    // replace the hand-picked person.
                    if (IsBusy)
                    {
                        CancelMatching();
                        IsBusy = false;
                    }

                    OnMatchingFinished(controlledWorkItem.Controller.Person);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Async void entry point from the SelectedGuest setter; a newer selection cancels the
        /// older run, and that cancellation ends here quietly.
        /// </summary>
        private async void OnGuestSelected()
        {
            try
            {
                await DoMatching();
            }
            catch (OperationCanceledException)
            {
                // Nothing to do
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs one matching pass for the current guest. A new pass cancels the previous one, and
        /// only a pass that is not cancelled publishes its result.
        /// </summary>
        private async Task DoMatching()
        {
            // Cancelling the old source makes the older pass's finally block leave Person and
            // IsBusy alone.
            _matchCts?.Cancel(); // Abort any ongoing operation
            _matchCts = new CancellationTokenSource();
            // The token is held locally so the finally block checks this pass's cancellation, not
            // that of a newer pass that replaced _matchCts.
            var ct = _matchCts.Token;

            var matcher      = _workItem?.Services.Get<IContactMatcher>();

            if (matcher == null)
            {
                // Returns before the try, so nothing is cleared or published and IsBusy is not
                // changed.
                return;
            }

            var dataService  = _workItem?.Services.Get<IDataService>();
            var tvSharingSrv = _workItem.Services.Get<ITreeVaultSharingService>();

            IPerson matchedPerson = null;

            try
            {
                if (SelectedGuest == null ||
                    dataService == null ||
                    tvSharingSrv == null)
                {
                    return;
                }

                if (SelectedGuest.IsMatched)
                {
                    if (SelectedGuest.FirstPersonViewModel?.PersonId != null)
                    {
                        // An already-matched guest needs no search; the return still runs finally,
                        // which shows this person.
                        matchedPerson = dataService.People?.Get((PersonID)(int)SelectedGuest.FirstPersonViewModel.PersonId);

                        return;
                    }
                }

                IsBusy = true;
                // Clears the shown person so the previous guest's result is not displayed while
                // searching.
                OnMatchingFinished(null);

                await Task.Run(() =>
                {
                    // Candidates are only the IDs of adults who are living or have an email; this
                    // view model is passed as the progress sink for the Bottom* members.
                    var adultLivingIds = tvSharingSrv.GetAdultLivingOrHasEmailIDs().Select(i => (PersonID) i).ToList();
                    ct.ThrowIfCancellationRequested();
                    matcher.FindMatches(
                        dataService,
                        adultLivingIds,
                        new MatchContact(SelectedGuest),
                        this,
                        ct);
                }, ct);

                // Re-checked after the await because cancellation can arrive after FindMatches
                // returns.
                ct.ThrowIfCancellationRequested();
                if (matcher.Matches != null && matcher.Matches.Any())
                {
                    // Takes the first key in Matches as the shown person.
                    matchedPerson = dataService.People.Get(matcher.Matches.Keys.First());
                }
            }
            catch (NameParseException)
            {
            }
            finally
            {
                // Runs on every exit from the try block, including the early return and a
                // name that cannot be parsed. In those cases it shows no person. A cancelled
                // run leaves the shown person and IsBusy to whoever cancelled it.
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
            // Nulled so the next DoMatching has no old source to cancel again.
            _matchCts = null;
        }

        /// <summary>
        /// Single place that publishes a result: Person and the family viewer's selected person are
        /// set together, both null when nothing matched.
        /// </summary>
        private void OnMatchingFinished(IPerson matchedPerson)
        {
            if (matchedPerson == null)
            {
                Person = null;
            }
            else
            {
                // The relation text is worked out from the guest functions at this moment;
                // YourselfPersonIdChanged updates it later.
                Person = new MatchPersonViewModel(matchedPerson, GetRelationToTreeOwner(matchedPerson), true);
            }

            FamilyViewer.SelectedPerson = matchedPerson;
        }

        /// <summary>
        /// Keeps the shown person in step with the data. A matched guest's person is reloaded, and
        /// becomes null if it was deleted. For an unmatched guest the shown person is cleared once
        /// the data service no longer finds it.
        /// </summary>
        private void CheckMatchedPerson()
        {
            // Let's check if the guest is already matched.
            if (SelectedGuest?.IsMatched == true && SelectedGuest.FirstPersonViewModel?.PersonId != null)
            {
                var dataService = _workItem?.Services.Get<IDataService>();
                var matchedPerson = dataService?.People?.Get((PersonID)(int)SelectedGuest.FirstPersonViewModel.PersonId);
                OnMatchingFinished(matchedPerson);
            }
            else if (Person != null)
            {
                if (_workItem?.Services.Get<IDataService>()?.People.Get(Person.ID) == null)
                {
                    OnMatchingFinished(null);
                }
            }
        }

        private string GetRelationToTreeOwner(IPerson matchedPerson)
        {
            if (matchedPerson == null) return null;
            // Also passed as a delegate to Person.UpdateRelation when the yourself person changes.
            return _guestFunctions.GetPersonRelation(matchedPerson.ID);
        }

        public override void Dispose()
        {
            // Cancelled first so a running pass cannot publish into a half-torn-down view model.
            CancelMatching();

            if (_guestGroupingWrapper != null)
            {
                _guestGroupingWrapper.GroupUpdated -= GuestGroupingWrapper_GroupUpdated;
            }

            if (Guests != null)
            {
                Guests.Filter -= Guests_Filter;
                if (Guests.View != null)
                {
                    Guests.View.CollectionChanged -= Guests_CollectionChanged;
                }

                Guests = null;
            }

            if (_cloudSyncService != null)
            {
                _cloudSyncService.LoginStateChanged -= CloudSyncService_LoginStateChanged;
            }

            _cloudSyncService = null;

            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.YourselfPersonIdChanged -= YourselfPersonIdChanged;
                _treeVaultSharingService.PersonDeleted           -= OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply           -= OnUndoRedoApply;
            }

            _treeVaultSharingService = null;

            FamilyViewer.Dispose();

            if (_workItem != null)
            {
                _workItem.Activated -= WorkItem_Activated;
            }

            // Base disposal runs last, after every handler this class added has been removed.
            base.Dispose();
        }

        #region ITreeSharingView

        public void OnActivated()
        {
            // On first activation, the first group that passes the same rule as the view filter is
            // selected, which starts matching for it.
            if (SelectedGuest == null)
            {
                SelectedGuest = _guestGroupingWrapper?.Groups?.FirstOrDefault(g => IsGuestAcceptedToMatch(g, _guestFunctions));
                return;
            }

            // An unmatched guest is matched again because the tree may have changed while the tab
            // was inactive.
            if (!SelectedGuest.IsMatched)
            {
                // Trigger the matching process again
                SelectedGuest = SelectedGuest;
            }
            else if (Person != null)
            {
                CheckMatchedPerson();
            }
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            // Only a shown person can be stale, so nothing is checked when Person is null.
            if (Person != null)
            {
                CheckMatchedPerson();
            }
        }

        private void YourselfPersonIdChanged()
        {
            // Regrouped because the yourself person affects the grouped guests.
            _guestGroupingWrapper.UpdateGroups();

            if (Person != null)
            {
                Person.UpdateRelation(GetRelationToTreeOwner);
                // Person is the same object with a changed relation, so the change notice has to
                // be raised by hand.
                RaisePropertyChanged(nameof(Person));
            }
        }

        #endregion
        
        #region IMatchProgress members
        /// <summary>
        /// Always false; cancellation reaches the matcher through the token instead.
        /// </summary>
        public bool IsCancelled => false;

        /// <summary>
        /// The Bottom* members drive the visible progress bar; the Top* and text members are
        /// accepted and ignored.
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
            // Adds one step to the current value, for example from 4 to 5 within a range of 0 to
            // 10.
            MatchingProgressValue += 1;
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

        #region Private fields
        private ICloudSyncService _cloudSyncService;
        private ITreeVaultSharingService _treeVaultSharingService;
        private readonly GuestGroupingWrapperByGuestID _guestGroupingWrapper;
        /// <summary>
        /// Belongs to the latest matching pass, or is null when none has started since the last
        /// CancelMatching.
        /// </summary>
        private CancellationTokenSource _matchCts;
        private IGuestFunctions _guestFunctions;
        #endregion
    }
}
