/*
 * Abstract base view model that shows tree-sharing guests grouped by contact record id in a WPF
 * view that can be filtered and searched. Initialize wraps the sharing service's guests in a
 * grouping wrapper and puts its Groups behind a CollectionViewSource. The view's Filter handler
 * combines the category predicate chosen through GuestFilter with a case-insensitive text search,
 * and every view change recomputes GuestCount. RaiseFiltersLabels recounts each category for the
 * filter labels and rebuilds a name-ordered query that the selection helpers search. Edits made in
 * a guest's details view are written back and saved in GuestInfoChanged while group-update
 * notifications are suspended.
 */
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using Sync.SMK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace FTM.UI.TreeSharingModule
{
    public abstract class GroupedGuestListViewModel: ViewModelBaseAntennaIssues
    {
        #region fields
        
        /// <summary>
        /// Makes Dispose run only once, and makes SetGuestFilter do nothing after disposal.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// The active category predicate; null accepts every group. SetGuestFilter assigns it from
        /// _filterTagMapping.
        /// </summary>
        protected Predicate<GuestGroupViewModel<long>> _filterPredicate;
        Dictionary<string, Predicate<GuestGroupViewModel<long>>> _filterTagMapping;

        /// <summary>
        /// A deferred query over Guests.View, so each FirstOrDefault on it re-reads the view's
        /// currently accepted items in PersonName order.
        /// </summary>
        protected IOrderedEnumerable<GuestGroupViewModel<long>> _orderedCollectionForSearch;

        #endregion fields

        #region protected GroupedGuestListViewModel(WorkItem workItem)

        /// <summary>
        /// Both constructors differ only in how the base is built; all setup is in Initialize.
        /// </summary>
        protected GroupedGuestListViewModel(WorkItem workItem, bool displayOwnerAsGuest)
            : base(workItem, true)
        {
            Initialize(workItem, displayOwnerAsGuest);
        }

        protected GroupedGuestListViewModel(WorkItem workItem, bool displayOwnerAsGuest, AntennaTreeIssueViewModel antennaTreeIssueVM)
            : base(workItem, antennaTreeIssueVM)
        {
            Initialize(workItem, displayOwnerAsGuest);
        }

        #endregion protected GroupedGuestListViewModel(WorkItem workItem)
        #region private void Initialize(WorkItem workItem, bool displayOwnerAsGuest)

        /// <summary>
        /// Order matters: _filterTagMapping and Guests must exist before GuestFilter = "0" runs
        /// SetGuestFilter, which looks up the tag and refreshes Guests.View. The filter predicates
        /// captured here are field initializers, which run before the base constructor, so they are
        /// never null at this point.
        /// </summary>
        void Initialize(WorkItem workItem, bool displayOwnerAsGuest)
        {
            // GuestInfoChanged and SelectTreeOwner are handed to GuestFunctions as callbacks.
            GuestFunctions = new GuestFunctions(workItem, GuestInfoChanged, SelectTreeOwner);

            // The service is fetched by its base interface and narrowed with as; the wrapper below
            // reads its Guests collection.
            TreeVaultSharingService = workItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            _filterTagMapping = new Dictionary<string, Predicate<GuestGroupViewModel<long>>>
            {
                {"0", null},
                {"1", _emptyEmailFilter},
                {"2", _notEmptyEmailNotInvitedFilter},
                {"3", _invitedFilter}
            };

            _guestGroupingWrapper = new GuestGroupingWrapperByContactDetailRecordID(TreeVaultSharingService.Guests, GuestFunctions, displayOwnerAsGuest);

            _guestGroupingWrapper.GroupUpdated += GuestGroupingWrapper_GroupUpdated;

            Guests = new CollectionViewSource
            {
                Source = _guestGroupingWrapper.Groups,
                IsLiveFilteringRequested = true
            };

            // Tag "0" maps to a null predicate, so this starts unfiltered; it also builds
            // _orderedCollectionForSearch before the Filter handler is attached.
            GuestFilter = "0";

            Guests.Filter += Guests_Filter;

            // Any add, remove or refresh of the view recomputes GuestCount.
            Guests.View.CollectionChanged += View_CollectionChanged;

            UpdateGuestCountsInCollectionThread();
        }




        #endregion private void Initialize(WorkItem workItem, bool displayOwnerAsGuest)

        #region Protected Property ...

        /// <summary>
        /// Counts all groups, regardless of the current filter or search.
        /// </summary>
        protected bool HasGroups => _guestGroupingWrapper.Groups.Count > 0;

        protected ITreeVaultSharingService TreeVaultSharingService { get; private set; }
        protected IGuestFunctions GuestFunctions { get; private set; }

        #endregion Protected Property

        #region public override void Dispose()

        /// <summary>
        /// Detaches the handlers this object subscribed, because event subscriptions keep the
        /// subscriber referenced; the _disposed flag makes repeat calls return early.
        /// </summary>
        public override void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            _guestGroupingWrapper.GroupUpdated -= GuestGroupingWrapper_GroupUpdated;

            if (Guests != null)
            {
                if (Guests.View != null)
                {
                    Guests.View.CollectionChanged -= View_CollectionChanged;
                }

                Guests.Filter -= Guests_Filter;

                GuestCount = 0;
                Guests = null;
            }

            base.Dispose();
        }

        #endregion public override void Dispose()

        #region Common routines ...

        protected IEnumerable<PersonViewModel> EnumerateSelectedGuestGroup()
        {
            return _guestGroupingWrapper.EnumerateGroup(SelectedGuest);
        }

        /// <summary>
        /// Returns false for ids below 1 or when no group with that key is in the filtered view,
        /// because the search set is built from Guests.View.
        /// </summary>
        protected bool SelectGuestByContactDetailRecordId(long contactId)
        {
            if (contactId < 1)
                return false;

            var guest = _orderedCollectionForSearch?.FirstOrDefault(g => g.Key == contactId);

            if (guest != null)
            {
                SelectedGuest = guest;
                return true;
            }

            return false;
        }

        protected void UpdateGroups()
        {
            _guestGroupingWrapper.UpdateGroups();
        }

        #endregion Common routines

        #region private void Guests_Filter(object sender, FilterEventArgs e)
        /// <summary>
        /// Groups that have no email and are not the owner. A null group matches, because both
        /// null-conditional comparisons are false.
        /// </summary>
        private readonly Predicate<GuestGroupViewModel<long>> _emptyEmailFilter = c => !(c?.HaveEmail == true || c?.IsOwner == true);
        /// <summary>
        /// Groups that have an email, are not yet invited and are not the owner.
        /// </summary>
        private readonly Predicate<GuestGroupViewModel<long>> _notEmptyEmailNotInvitedFilter = c => c?.HaveEmail == true && (c?.InvitationSent != true && c?.IsOwner != true);
        /// <summary>
        /// Invited groups other than the owner. The owner matches none of these three predicates.
        /// </summary>
        private readonly Predicate<GuestGroupViewModel<long>> _invitedFilter = c => c != null && c.InvitationSent && !c.IsOwner;

        /// <summary>
        /// Items that are not GuestGroupViewModel&lt;long&gt; keep their default acceptance. Groups
        /// must first pass the category predicate, and then the search text if any.
        /// </summary>
        void Guests_Filter(object sender, FilterEventArgs e)
        {
            if (e.Item is GuestGroupViewModel<long> c)
            {
                e.Accepted = _filterPredicate == null || _filterPredicate(c);

                // Runs only when there is search text and the group already passed the category
                // filter.
                if (!string.IsNullOrEmpty(PersonSearchText) && e.Accepted)
                {
                    // upperCase accumulates whether any searched field contains the text. For
                    // example, PersonName "Ann Lee" with search "lee" gives IndexOf 2, so it
                    // matches.
                    var upperCase = !string.IsNullOrEmpty(c.PersonName) && c.PersonName.IndexOf(PersonSearchText, StringComparison.OrdinalIgnoreCase) >= 0;

                    // Each contact's InvitationSource is searched as well, so text matching an
                    // email or number finds the group.
                    if (c.Contacts?.Any() == true)
                        foreach (var contactItem in c.Contacts)
                            upperCase |= !string.IsNullOrEmpty(contactItem.InvitationSource) && contactItem.InvitationSource.IndexOf(PersonSearchText, StringComparison.OrdinalIgnoreCase) >= 0;

                    // When the group links to a tree person (PersonID above 0), that person's name
                    // from the DataManager is also searched; the id is cast to int for the lookup.
                    if (c.PersonID > 0)
                        if (_workItem?.RootWorkItem.Services.Get<IDataService>() is Data.DataManager dataManager &&
                            dataManager.People?.Get((int)(c.PersonID.Value)) is IPerson person)
                            upperCase |= person.Name?.ToString()?.IndexOf(PersonSearchText, StringComparison.OrdinalIgnoreCase) >= 0;

                    // &= keeps the earlier rejection and rejects groups where no field matched.
                    e.Accepted &= upperCase;
                }
            }
        }

        #endregion private void Guests_Filter(object sender, FilterEventArgs e)

        #region GuestGroupingWrapper_GroupUpdated ...

        private void GuestGroupingWrapper_GroupUpdated(GuestGroupViewModel<long> group)
        {
            OnGroupUpdated(group);
        }

        #endregion GuestGroupingWrapper_GroupUpdated

        #region View_CollectionChanged ...

        /// <summary>
        /// Each change of the filtered view recomputes the visible count.
        /// </summary>
        private void View_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateGuestCountsInCollectionThread();
        }

        #endregion View_CollectionChanged

        #region protected abstract void OnGroupUpdated(GuestGroupViewModel<long> group) ...
        protected abstract void OnGroupUpdated(GuestGroupViewModel<long> group);
        #endregion protected abstract void OnGroupUpdated(GuestGroupViewModel<long> group) ...

        #region UpdateGuestCounts ...

        /// <summary>
        /// ListCollectionView.Count is the number of items left after filtering. The count is 0
        /// when Guests is null or the view is another type. The setter raises no notification;
        /// RefreshGuestsCollection raises it.
        /// </summary>
        private void UpdateGuestCountsInCollectionThread()
        {
            var guestCollection = Guests?.View as ListCollectionView;
            GuestCount = guestCollection?.Count ?? 0;
        }

        #endregion UpdateGuestCounts

        #region protected void RefreshGuestsCollection() ...

        /// <summary>
        /// Refresh re-runs Guests_Filter over all groups; the resulting Reset raises
        /// CollectionChanged, which updates GuestCount before the labels are notified.
        /// </summary>
        protected void RefreshGuestsCollection()
        {
            Guests.View.Refresh();
            RaisePropertyChanged(nameof(GuestCount));
            RaisePropertyChanged(nameof(GuestsSectionHeader));
        }

        #endregion protected void RefreshGuestsCollection() ...

        #region protected void SuspendWatchingGroupUpdated(bool suspend) ...

        /// <summary>
        /// Calls must be paired: two resumes in a row would subscribe the handler twice, and
        /// OnGroupUpdated would then run twice per update.
        /// </summary>
        protected void SuspendWatchingGroupUpdated(bool suspend)
        {
            if (_guestGroupingWrapper == null)
                return;

            if (suspend)
                _guestGroupingWrapper.GroupUpdated -= GuestGroupingWrapper_GroupUpdated;
            else
                _guestGroupingWrapper.GroupUpdated += GuestGroupingWrapper_GroupUpdated;
        }

        #endregion protected void SuspendWatchingGroupUpdated(bool suspend) ...

        #region SetGuestFilter ...

        /// <summary>
        /// Stores the tag, looks up its predicate, refreshes, then rebuilds the search query. An
        /// unknown tag makes TryGetValue output null, which shows every group.
        /// </summary>
        void SetGuestFilter(string switcher)
        {
            if (_disposed)
                return;

            Set(switcher, nameof(GuestFilter));

            _filterTagMapping.TryGetValue(switcher, out _filterPredicate);

            RefreshGuestsCollection();

            _orderedCollectionForSearch = Guests.View.Cast<GuestGroupViewModel<long>>().OrderBy(g => g.PersonName);
        }

        #endregion SetGuestFilter ...


        #region properties ...

        public int GuestCount { get; private set; }

        public virtual string GuestsSectionHeader => GlobalStrings.Guests ?? "";

        public CollectionViewSource Guests { get; private set; } = null;
        private GuestGroupingWrapperByContactDetailRecordID _guestGroupingWrapper = null;
        
        /// <summary>
        /// The old value is read before Set so the subclass receives both values. Details and the
        /// two commands are notified even when the value did not change.
        /// </summary>
        public GuestGroupViewModel<long> SelectedGuest
        {
            get => Get<GuestGroupViewModel<long>>();
            set
            {
                var oldValue = SelectedGuest;
                var changed = Set(value);

                RaisePropertyChanged(nameof(SelectedGuestDetails));
                OnSelectedGuestChanged(changed, oldValue, value);

                DeleteCommand?.RaiseCanExecuteChanged();
                StopAccessCommand?.RaiseCanExecuteChanged();
            }
        }

        public Views.ViewGuestDetails.ViewGuestDetailsViewModel SelectedGuestDetails => SelectedGuest?.DetailsViewModel;

        #region GuestFilter ...

        public string GuestFilter
        {
            get => Get<string>();
            set => SetGuestFilter(value);
        }

        #endregion GuestFilter

        #region protected abstract void OnSelectedGuestChanged(bool changed, GuestGroupViewModel<long> oldValue, GuestGroupViewModel<long> newValue) ...
        protected abstract void OnSelectedGuestChanged(bool changed, GuestGroupViewModel<long> oldValue, GuestGroupViewModel<long> newValue);
        #endregion protected abstract void OnSelectedGuestChanged(bool changed, GuestGroupViewModel<long> oldValue, GuestGroupViewModel<long> newValue) ...

        #region PersonSearchText ...
        /// <summary>
        /// Every change re-runs the filter over all groups.
        /// </summary>
        public string PersonSearchText
        {
            get => Get<string>();
            set
            {
                Set(value);
                Guests.View.Refresh();
            }
        }

        #endregion PersonSearchText

        public abstract RelayCommand DeleteCommand { get; }

        public abstract RelayCommand StopAccessCommand { get; }

        #region GuestCountTotal ...

        /// <summary>
        /// Each count setter also notifies its label property, whose text is a resource string
        /// followed by the count in parentheses.
        /// </summary>
        public long GuestCountTotal
        {
            get => Get<long>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(FilterAll));
            }
        }

        #endregion GuestCountTotal

        public string FilterAll => $"{GlobalStrings.All} ({GuestCountTotal})";

        #region ContactsCountWithEmptyEmails ...

        public long ContactsCountWithEmptyEmails
        {
            get => Get<long>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(FilterResearchList));
            }
        }

        #endregion ContactsCountWithEmptyEmails

        public string FilterResearchList => $"{GlobalStrings.ConnectWSManageFilterResearchList} ({ContactsCountWithEmptyEmails})";

        #region ContactsCountNonEmptyNotInvited ...

        public long ContactsCountNonEmptyNotInvited
        {
            get => Get<long>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(FilterReadyToInvite));
            }
        }


        #endregion ContactsCountNonEmptyNotInvited

        public string FilterReadyToInvite => $"{GlobalStrings.ConnectWSManageFilterReadyToInvite} ({ContactsCountNonEmptyNotInvited})";

        #region ContactCountInvited ...

        public long ContactCountInvited
        {
            get => Get<long>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(FilterInvited));
            }
        }

        #endregion ContactCountInvited

        public string FilterInvited => $"{GlobalStrings.ConnectWSManageFilterInvited} ({ContactCountInvited})";

        #endregion properties ...

        #region private void GuestInfoChanged(ViewGuestDetailsViewModel sender, GuestInfoChangedEventArgs args) ...

        /// <summary>
        /// Applies the details view's edits to the selected group's first person and saves them.
        /// Group-update notifications stay off the whole time, and the finally block turns them
        /// back on even after the owner early return or a failed save.
        /// </summary>
        private void GuestInfoChanged(Views.ViewGuestDetails.ViewGuestDetailsViewModel sender, Views.ViewGuestDetails.GuestInfoChangedEventArgs args)
        {
            SuspendWatchingGroupUpdated(true);
            try
            {
                var emailAddress = string.Empty;

                // The owner's details are never written back.
                if (SelectedGuest.IsOwner)
                    return;

                SelectedGuest.FirstPersonViewModel.PersonName = args.NewName;
                if (!(args.NewContact is null))
                {
                    // A contact with Id -1 only replaces the email text; the same -1 test sets
                    // SaveGuest's last argument. Other contacts update the preferred contact,
                    // email and editability only when the id differs from the current preference.
                    if (args.NewContact.Id == -1)
                        SelectedGuest.FirstPersonViewModel.PersonEmail = args.NewContact.InvitationSource;
                    else if (SelectedGuest.FirstPersonViewModel.PrefferedEmailContact != args.NewContact.Id)
                    {
                        SelectedGuest.FirstPersonViewModel.PrefferedEmailContact = args.NewContact.Id;
                        SelectedGuest.FirstPersonViewModel.PersonEmail = args.NewContact.InvitationSource;
                        SelectedGuest.FirstPersonViewModel.IsEditable = args.NewContact.IsEditable;
                    }

                    // emailAddress stays empty when no contact was chosen.
                    emailAddress = args.NewContact.InvitationSource;
                }

                SelectedGuest.FirstPersonViewModel.PersonBirthdate = args.NewBirthDate;
                SelectedGuest.FirstPersonViewModel.PersonImage = FTM.Shared.Controls.ImageProcessing.ImageUtils.BitmapSourceToBitmap(args.NewPhoto);
                SelectedGuest.FirstPersonViewModel.Notes = args.NewNotes;
                SelectedGuest.FirstPersonViewModel.PersonPhone = args.NewPhones;

                // "555-1, 555-1 ,," splits into "555-1", " 555-1 ", "", "". The empty entries are
                // dropped, the rest are trimmed, and Distinct leaves a single "555-1".
                IEnumerable<string> numbers = args.NewPhones.Split(',')
                                                             .Where(a => !string.IsNullOrEmpty(a))
                                                             .Select(a => a.Trim())
                                                             .Distinct()
                                                             .ToList();

                // The save runs inside the scope of a CommandEditGuest created with the new name,
                // which is disposed right after.
                using (FTM.Data.Commands.CommandCreators.GuestsCommandCreator.Create<FTM.Data.Commands.Guests.CommandEditGuest>(args.NewName))
                    TreeVaultSharingService.SaveGuest(SelectedGuest.FirstPersonViewModel, emailAddress, numbers, (args.NewContact?.Id ?? 0) == -1);
                
                // Recounting the labels also rebuilds the name-ordered search query.
                SelectedGuestDetails?.Refresh();
                RaiseFiltersLabels();
            }
            finally
            {
                SuspendWatchingGroupUpdated(false);
            }
        }

        #endregion private void GuestInfoChanged(ViewGuestDetailsViewModel sender, GuestInfoChangedEventArgs args) ...

        #region SelectTreeOwner ...

        /// <summary>
        /// Moves the view's current item to the owner, but only if the owner is in the filtered
        /// view.
        /// </summary>
        private void SelectTreeOwner()
        {
            var tree_owner = _orderedCollectionForSearch?.FirstOrDefault(g => g.IsOwner);
            if (tree_owner != null)
                Guests.View.MoveCurrentTo(tree_owner);
        }
        #endregion SelectTreeOwner ...

        #region protected void RaiseFiltersLabels() ...

        /// <summary>
        /// The counts are taken over all groups, but the search query covers only the filtered
        /// view.
        /// </summary>
        protected void RaiseFiltersLabels()
        {
            ContactsCountWithEmptyEmails = _guestGroupingWrapper.Groups.Count(x => _emptyEmailFilter(x));
            ContactsCountNonEmptyNotInvited = _guestGroupingWrapper.Groups.Count(x => _notEmptyEmailNotInvitedFilter(x));
            ContactCountInvited = _guestGroupingWrapper.Groups.Count(x => _invitedFilter(x));
            // The total is the sum of the three categories, so owner groups are not counted.
            GuestCountTotal = ContactsCountWithEmptyEmails + ContactsCountNonEmptyNotInvited + ContactCountInvited;

            _orderedCollectionForSearch = Guests.View.Cast<GuestGroupViewModel<long>>().OrderBy(g => g.PersonName);
        }

        #endregion protected void RaiseFiltersLabels() ...
    }
}
