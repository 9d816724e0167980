/*
 * Backs the computer address book panel. It loads contacts from the providers enabled in
 * Settings.Default.SelectedContactCollections through one shared Contacter, and shows them twice:
 * as a flat list (ContactCollection, tab 1) and grouped by contact (GroupedContactCollection, tab
 * 0). Each list has its own WPF default view, search text, check-state filter and email switch.
 * The selection in the active tab drives a ContactDetailViewModel, the open-address-book commands
 * and the counting flags that listeners of SelectionChanged or OnMultiSelectedChanged read. When
 * Contacter reports a change in a provider's availability, both collections add or release that
 * provider's contacts, and the settings flag is updated and saved. CreateContacts and
 * RemoveContacts hand contacts to the sharing service, after which check marks and filters are
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.Services;
using MessageBoxService = FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Threading;
using FTM.Shared.Helpers;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule.Properties;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// View model of the computer address book module.
    /// </summary>
    public class ComputerAddressBookViewModel : ViewModelBase, IContactsSourceViewModel, IDisposable, IContactCreator
    {

        /// <summary>
        /// Passed unchanged to every ContactDetailViewModel built by CreateContactDetailViewModel.
        /// </summary>
        private readonly bool _showButtons;
        /// <summary>
        /// Default view over ContactCollection.Items. UpdateFilters replaces its Filter as a whole
        /// on every change.
        /// </summary>
        private readonly ICollectionView _collectionView;
        /// <summary>
        /// Default view over GroupedContactCollection.Items. UpdateGroupsFilters replaces its
        /// Filter, and its Groups feed CheckedGroups.
        /// </summary>
        private readonly ICollectionView _groupCollectionView;
        /// <summary>
        /// Used for composing invitations, for the database writability check, and by each
        /// ContactDetailViewModel.
        /// </summary>
        private readonly IGuestFunctions _guestFunctions;

        /// <summary>
        /// Shared by both contact collections. Its PropertyChanged events route provider
        /// availability into contacter_PropertyChanged.
        /// </summary>
        private Contacter _contacter;
        /// <summary>
        /// Created lazily by OpenAddressBookCommand. The ContactDetail setter uses ?. so it only
        /// raises CanExecuteChanged once the command exists.
        /// </summary>
        private RelayCommand _openAddressBookCommand;
        /// <summary>
        /// Created lazily by GroupOpenAddressBookCommand and refreshed from the GroupContactDetail
        /// setter.
        /// </summary>
        private RelayCommand _groupOpenAddressBookCommand;
        private ComputerAddressBookFilter _groupSearchFilter = ComputerAddressBookFilter.All;
        private ComputerAddressBookFilter _searchFilter = ComputerAddressBookFilter.All;
        /// <summary>
        /// Held in a field and read by the group filter lambda every time that lambda runs, so the
        /// latest assignment in UpdateGroupsFilters is what applies.
        /// </summary>
        private Predicate<ContactViewModel> _groupShowOnlyWithEmailsPredicate;
        /// <summary>
        /// Limits the no-contacts dialog to one showing. GroupedContactCollection_ContactsChanged
        /// clears it, so the dialog can appear again after the grouped contacts change.
        /// </summary>
        private bool _noContactsMessageShown = false;

        /// <summary>
        /// Service container; every service lookup in this class goes through it.
        /// </summary>
        private WorkItem WorkItem { get; }

        /// <summary>
        /// Flat list of contacts, shown on tab 1.
        /// </summary>
        public ImportedContactCollection ContactCollection { get; }

        /// <summary>
        /// Contacts grouped by contact, shown on tab 0.
        /// </summary>
        public ImportedContactCollection GroupedContactCollection { get; }

        /// <summary>
        /// Occurs when the currectly selected contact get changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Tab 0 reads the grouped selection (GroupSelectedItems, falling back to SelectedGroup)
        /// and tab 1 reads SelectedItems. For any other value, most selection helpers yield nothing
        /// or false, while ContactsInMultipleSelection falls to SelectedItems.
        /// </summary>
        public int SelectedTabIndex
        {
            get => Get<int>();
            set => Set(value);
            
        }
        /// <summary>
        /// Detail for the flat-tab selection. Only when Set reports a change are the command's
        /// CanExecute and SelectionChanged refreshed.
        /// </summary>
        public ContactDetailViewModel ContactDetail
        {
            get => Get<ContactDetailViewModel>();
            set
            {
                if (Set(value))
                {
                    _openAddressBookCommand?.RaiseCanExecuteChanged();
                    RaisePanelButtonCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// Detail for the grouped-tab selection, refreshed the same way as ContactDetail.
        /// </summary>
        public ContactDetailViewModel GroupContactDetail
        {
            get => Get<ContactDetailViewModel>();
            set
            {
                if (Set(value))
                {
                    _groupOpenAddressBookCommand?.RaiseCanExecuteChanged();
                    RaisePanelButtonCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Shows warning if contact book is empty.
        /// </summary>
        public bool HasContacts
        {
            get => Get<bool>();
            // The warning check runs on every assignment, changed or not. That is how a false
            // value set from GroupedContactCollection_ContactsChanged can open the dialog.
            set
            {
                Set(value);
                ShowNoContactsWarningIfNeed();
            }
        }
        

        /// <summary>
        /// Instance of the currently selected contact.
        /// </summary>
        public ContactViewModel SelectedItem => SelectedItems?.FirstOrDefault();
        /// <summary>
        /// Iterator, so it reads the selection state when enumerated, not when called. On tab 0,
        /// explicitly selected rows win. With no rows selected, every ContactViewModel in
        /// SelectedGroup is returned; for example, a selected group of 3 contacts and no selected
        /// rows yields those 3. Tab 1 yields SelectedItems.
        /// </summary>
        IEnumerable<ContactViewModel> IContactCreator.SelectedItems
        {
            get
            {
                if (SelectedTabIndex == 0)
                {
                    if (GroupSelectedItems?.Count > 0)
                    {
                        foreach (var item in GroupSelectedItems)
                        {
                            yield return item;
                        }
                    }
                    else if ((GroupSelectedItems?.Count ?? 0) == 0) 
                    {
                        // Group items that are not ContactViewModel are skipped by the pattern
                        // match below.
                        if (SelectedGroup?.Items?.Any() == true)
                        {
                            foreach (var itemInGroup in SelectedGroup.Items)
                            {
                                if (itemInGroup is ContactViewModel contact)
                                {
                                    yield return contact;
                                }
                            }
                        }
                    }
                }
                else if (SelectedTabIndex == 1)
                {
                    if (SelectedItems != null && SelectedItems.Any())
                    {
                        foreach (var item in SelectedItems)
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts only explicit selections (see ContactsInMultipleSelection). A whole group taken
        /// through the SelectedGroup fallback does not make this true.
        /// </summary>
        public bool IsMultiSelection 
        {
            get
            {
                return (ContactsInMultipleSelection > 1);
            }
        }

        /// <summary>
        /// Uses the same source rules as IContactCreator.SelectedItems and returns true only when
        /// every item in that source is checked. An empty source gives false; for example, two
        /// selected flat rows with one unchecked also give false.
        /// </summary>
        public bool IsAllSelectedChecked
        {
            get
            {
                var singleGroup = IsSelectedItemsInSingleGroup;
                if (SelectedTabIndex == 0)
                {
                    if ((GroupSelectedItems?.Count ?? 0) > 0)
                    {
                        foreach (var item in GroupSelectedItems)
                        {
                            if (!item.IsChecked) return false;
                        }
                        return true;
                    }
                    else if ((GroupSelectedItems?.Count ?? 0) == 0)
                    {
                        if (SelectedGroup?.Items?.Any() == true)
                        {
                            foreach (var itemInGroup in SelectedGroup.Items)
                            {
                                if (itemInGroup is ContactViewModel contact)
                                {
                                    if (!contact.IsChecked) return false;
                                }
                            }
                            return true;
                        }
                    }
                }
                else if (SelectedTabIndex == 1)
                {
                    if (SelectedItems?.Any() == true)
                    {
                        foreach (var item in SelectedItems)
                        {
                            if (!item.IsChecked) return false;
                        }
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Built on first access, and that same instance is returned afterwards.
        /// </summary>
        public ICommand OpenAddressBookCommand => _openAddressBookCommand ??
                (_openAddressBookCommand = new RelayCommand(OpenAddressBookExecute, OpenAddressBookCanExecute));

        public ICommand GroupOpenAddressBookCommand => _groupOpenAddressBookCommand ??
                (_groupOpenAddressBookCommand = new RelayCommand(GroupOpenAddressBookExecute, GroupOpenAddressBookCanExecute));

        /// <summary>
        /// Asks the sharing service to open the contact in its source address book by Source and
        /// ContactUID. Nothing happens if the registered service is not an
        /// ITreeVaultSharingService, and any exception is swallowed.
        /// </summary>
        private void OpenAddressBookExecute()
        {
            if (ContactDetail?.Contact == null)
                return;

            try
            {
                (WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService)?.OpenAddressBook(ContactDetail.Contact.Source, ContactDetail.Contact.ContactUID);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Disabled with no contact. For a GroupByContact contact, it is also disabled when the
        /// detail reports a group selection without a group item selection; otherwise any contact
        /// enables it.
        /// </summary>
        private bool OpenAddressBookCanExecute()
        {
            if (ContactDetail?.Contact != null)
            {
                if (ContactDetail.Contact?.Grouping == ContactGrouping.GroupByContact)
                {
                    if (!ContactDetail.IsGroupItemSelection && ContactDetail.IsGroupSelection)
                    {
                        return false;
                    }
                }
            }

            return ContactDetail?.Contact != null;
        }

        /// <summary>
        /// Mirror of OpenAddressBookExecute for the grouped tab's detail.
        /// </summary>
        private void GroupOpenAddressBookExecute()
        {
            if (GroupContactDetail?.Contact == null)
                return;

            try
            {
                (WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService)?.OpenAddressBook(GroupContactDetail.Contact.Source, GroupContactDetail.Contact.ContactUID);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Mirror of OpenAddressBookCanExecute, applied to GroupContactDetail.
        /// </summary>
        private bool GroupOpenAddressBookCanExecute()
        {
            if (GroupContactDetail?.Contact != null)
            {
                if (GroupContactDetail.Contact?.Grouping == ContactGrouping.GroupByContact)
                {
                    if (!GroupContactDetail.IsGroupItemSelection && GroupContactDetail.IsGroupSelection)
                    {
                        return false;
                    }
                }
            }

            return GroupContactDetail?.Contact != null;
        }

        /// <summary>
        /// Counts items whose IsChecked equals the argument, walking the same source as
        /// IContactCreator.SelectedItems. Example: on tab 0 with no rows selected and a selected
        /// group holding one checked and two unchecked contacts, GetCheckedSelectedCount(false)
        /// returns 2, so IsSeveralNonCheckedSelected is true.
        /// </summary>
        private int GetCheckedSelectedCount(bool isCheckedValue)
        {
            var result = 0;
            if (SelectedTabIndex == 0)
            {
                if ((GroupSelectedItems?.Count ?? 0) > 0)
                {
                    foreach (var item in GroupSelectedItems)
                    {
                        if (item.IsChecked == isCheckedValue)
                        {
                            result++;
                        }
                    }
                }
                else if ((GroupSelectedItems?.Count ?? 0) == 0)
                {
                    if (SelectedGroup?.Items?.Any() == true)
                    {
                        foreach (var itemInGroup in SelectedGroup.Items)
                        {
                            if (itemInGroup is ContactViewModel contact)
                            {
                                if (contact.IsChecked == isCheckedValue)
                                {
                                    result++;
                                }
                            }
                        }
                    }
                }
            }
            else if (SelectedTabIndex == 1)
            {
                if (SelectedItems?.Any() == true)
                {
                    foreach (var item in SelectedItems)
                    {
                        if (item.IsChecked == isCheckedValue)
                        {
                            result++;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// These four flags each re-run GetCheckedSelectedCount when read.
        /// </summary>
        public bool IsSeveralNonCheckedSelected => GetCheckedSelectedCount(false) > 1;
        public bool IsSingleNonCheckedSelected => GetCheckedSelectedCount(false) == 1;
        public bool IsSeveralCheckedSelected => GetCheckedSelectedCount(true) > 1;
        public bool IsSingleCheckedSelected => GetCheckedSelectedCount(true) == 1;

        /// <summary>
        /// On tab 0, groups the selected rows (or the SelectedGroup contents when no rows are
        /// selected) by ContactsInCurrentGroup with default equality. It is true only when exactly
        /// one key results, so an empty selection gives false. Tab 1 always gives false, and any
        /// other index gives true.
        /// </summary>
        public bool IsSelectedItemsInSingleGroup
        {
            get
            {
                if (SelectedTabIndex == 0)
                {
                    var items = GroupSelectedItems?.GroupBy(item => item.ContactsInCurrentGroup);
                    if (items == null || items.Count() == 0)
                    {
                        items = SelectedGroup?.Items?.Select(item => item as ContactViewModel)?.Where(item => item != null)?.GroupBy(item => item.ContactsInCurrentGroup);
                    }
                    return (items != null && items.Count() == 1);
                }
                else if (SelectedTabIndex == 1)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// On tab 0 this is true only when the selection falls in one group, at least one item is
        /// unchecked, and the selected count equals the size reported by ContactsInCurrentGroup.
        /// Example: a group of 4 with all 4 selected and one unchecked gives true, while 3 selected
        /// gives false. On tab 1 it needs every item of ContactCollection.Items selected, counting
        /// filtered-out items too, plus at least one unchecked.
        /// </summary>
        public bool IsAllWithNonCheckedSelectedItemsInSingleGroup
        {
            get
            {
                if (SelectedTabIndex == 0)
                {
                    var items = GroupSelectedItems?.GroupBy(item => item.ContactsInCurrentGroup);
                    if (items==null || items.Count()==0)
                    {
                        items = SelectedGroup?.Items?.Select(item => item as ContactViewModel)?.Where(item => item != null)?.GroupBy(item => item.ContactsInCurrentGroup);
                    }
                    if (items != null && items.Count() == 1)
                    {
                        if (items.First()?.Where(item => !item.IsChecked)?.Any() == true)
                        {
                            return (items.First().Count() == items.First().First().ContactsInCurrentGroup.Count());
                        }
                    }
                    return false;
                }
                else if (SelectedTabIndex == 1)
                {
                    if (SelectedItems?.Count == ContactCollection?.Items?.Count)
                    {
                        return SelectedItems?.Where(item => !item.IsChecked)?.Any() == true;
                    }
                    return false;
                }

                return true;
            }
        }


        /// <summary>
        /// Counts explicit row selections only, with 0 when the list is null.
        /// </summary>
        public int ContactsInMultipleSelection
        {
            get
            {
                if (SelectedTabIndex == 0)
                {
                    return GroupSelectedItems?.Count ?? 0;
                }
                else
                {
                    return SelectedItems?.Count ?? 0;
                }
            }
        }
        /// <summary>
        /// OnMultiSelectedChanged fires only when Set reports a change. ContactDetail is rebuilt
        /// from the first item on every assignment, even when the list is the same, and is cleared
        /// when the list is empty or null.
        /// </summary>
        public IList<ContactViewModel> SelectedItems
        {
            get => Get<IList<ContactViewModel>>();
            set
            {
                if (Set(value))
                    OnMultiSelectedChanged?.Invoke(this, EventArgs.Empty);
                if (SelectedItem != null) ContactDetail = CreateContactDetailViewModel(SelectedItem);
                else ContactDetail = null;
            }
        }

        /// <summary>
        /// Instance of the currently selected contact.
        /// </summary>
        public ContactViewModel GroupSelectedItem => GroupSelectedItems?.FirstOrDefault();
        /// <summary>
        /// Same pattern as SelectedItems, feeding GroupContactDetail from the first grouped row.
        /// </summary>
        public IList<ContactViewModel> GroupSelectedItems
        {
            get => Get<IList<ContactViewModel>>();
            set
            {
                if (Set(value))
                    OnMultiSelectedChanged?.Invoke(this, EventArgs.Empty);
                if (GroupSelectedItem != null) GroupContactDetail = CreateContactDetailViewModel(GroupSelectedItem);
                else GroupContactDetail = null;
            }
        }

        /// <summary>
        /// Currently selected contact group.
        /// </summary>
        public CollectionViewGroup SelectedGroup
        {
            get => Get<CollectionViewGroup>();
            // A non-empty group shows its first item, cast to ContactViewModel, in
            // GroupContactDetail. A null or empty group leaves GroupContactDetail as it was.
            set
            {
                if (Set(value))
                    OnMultiSelectedChanged?.Invoke(this, EventArgs.Empty);
                if (value != null && value.ItemCount > 0) GroupContactDetail = CreateContactDetailViewModel((ContactViewModel)value.Items.First());
            }

        }

        /// <summary>
        /// Raised by the SelectedItems, GroupSelectedItems and SelectedGroup setters when Set
        /// reports a change.
        /// </summary>
        public event EventHandler OnMultiSelectedChanged;

        /// <summary>
        /// Search text in groups.
        /// </summary>
        public string GroupSearchText
        {
            get => Get<string>();
            set
            {
                // Comparing before Set means the group filter is rebuilt only when the text really
                // changes.
                if (GroupSearchText != value)
                {
                    Set(value);
                    UpdateGroupsFilters();
                }
            }
        }

        /// <summary>
        /// Search text in address book.
        /// </summary>
        public string SearchText
        {
            get => Get<string>();
            set
            {
                if (SearchText != value)
                {
                    Set(value);
                    UpdateFilters();
                }
            }
        }

        /// <summary>
        /// Filter for group collaboration contacts.
        /// </summary>
        public ComputerAddressBookFilter GroupSearchFilter
        {
            get { return _groupSearchFilter; }
            // Kept in a backing field. The filter is rebuilt before PropertyChanged is raised.
            set
            {
                if (_groupSearchFilter != value)
                {
                    _groupSearchFilter = value;
                    UpdateGroupsFilters();
                    RaisePropertyChanged(nameof(GroupSearchFilter));
                }
            }
        }

        /// <summary>
        /// Filter for collaboration contacts.
        /// </summary>
        public ComputerAddressBookFilter SearchFilter
        {
            get { return _searchFilter; }
            set
            {
                if (_searchFilter != value)
                {
                    _searchFilter = value;
                    UpdateFilters();
                    RaisePropertyChanged(nameof(SearchFilter));
                }
            }
        }
        
        /// <summary>
        /// Switcher to show/hide contacts without email in group collaboration tab.
        /// </summary>
        public bool GroupShowOnlyWithEmails
        {
            get => Get<bool>();
            // Rebuilds the group filter on every assignment, changed or not.
            set
            {
                Set(value);
                UpdateGroupsFilters();
            }
        }

        /// <summary>
        /// Switcher to show/hide contacts without email.
        /// </summary>
        public bool ShowOnlyWithEmails
        {
            get => Get<bool>();
            // Rebuilds the flat filter on every assignment, changed or not.
            set
            {
                Set(value);
                UpdateFilters();
            }
        }
        /// <summary>
        /// Builds three predicates and installs their AND as the grouped view's Filter; assigning
        /// Filter makes the view re-evaluate its items. Text matching is a case-insensitive
        /// substring test on Name or Address, so "smi" matches the name "John Smith". Null or
        /// whitespace text disables the test, as does the All filter.
        /// </summary>
        private void UpdateGroupsFilters()
        {
            Predicate<ContactViewModel> groupSearchTextPredicate = new Predicate<ContactViewModel>(i => true);
            if (!string.IsNullOrWhiteSpace(GroupSearchText))
            {
                groupSearchTextPredicate = new Predicate<ContactViewModel>(contact =>
                    (contact?.Name?.IndexOf(GroupSearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                    || (contact?.Address?.IndexOf(GroupSearchText, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            _groupShowOnlyWithEmailsPredicate = new Predicate<ContactViewModel>( i => true);
            if (GroupShowOnlyWithEmails)
            {
                _groupShowOnlyWithEmailsPredicate = new Predicate<ContactViewModel>(
                        contact => (!string.IsNullOrWhiteSpace(contact?.Address))
                    );
            }

            Predicate<ContactViewModel> groupSearchFilterPredicate  = new Predicate<ContactViewModel>(i => true);
            if (GroupSearchFilter == ComputerAddressBookFilter.Selected)
            {
                groupSearchFilterPredicate = new Predicate<ContactViewModel>(contact => 
                    (contact?.IsChecked == true)
               );
            }
            else if (GroupSearchFilter == ComputerAddressBookFilter.NotSelected)
            {
                groupSearchFilterPredicate = new Predicate<ContactViewModel>(contact =>
                    (contact?.IsChecked == false)
               );
            }

            _groupCollectionView.Filter = x =>
            {
                var contact = x as ContactViewModel;

                // Items that are not contacts always stay visible.
                if (contact == null) return true;

                return groupSearchTextPredicate(contact) && _groupShowOnlyWithEmailsPredicate(contact) && groupSearchFilterPredicate(contact);
            };
        }

        /// <summary>
        /// Same scheme as UpdateGroupsFilters, applied to the flat view using SearchText,
        /// ShowOnlyWithEmails and SearchFilter.
        /// </summary>
        private void UpdateFilters()
        {
            Predicate<ContactViewModel> searchTextPredicate = new Predicate<ContactViewModel>(i => true);
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                searchTextPredicate = new Predicate<ContactViewModel>(contact =>
                    (contact?.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                     || (contact?.Address?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                );
            }

            Predicate<ContactViewModel> showOnlyWithEmailsPredicate = new Predicate<ContactViewModel>(i => true);
            if (ShowOnlyWithEmails)
            {
                showOnlyWithEmailsPredicate = new Predicate<ContactViewModel>(contact =>
                    (!string.IsNullOrWhiteSpace(contact?.Address))
               );
            }

            Predicate<ContactViewModel> searchFilterPredicate  = new Predicate<ContactViewModel>(i => true);
            // Selected keeps checked contacts and NotSelected keeps unchecked ones; All leaves the
            // always-true predicate in place.
            if (SearchFilter == ComputerAddressBookFilter.Selected)
            {
                searchFilterPredicate = new Predicate<ContactViewModel>(contact =>
                    (contact?.IsChecked == true)
                );
            }
            else if (SearchFilter == ComputerAddressBookFilter.NotSelected)
            {
                searchFilterPredicate = new Predicate<ContactViewModel>(contact => 
                    (contact?.IsChecked == false)
               );
            }

            _collectionView.Filter = x =>
            {
                var contact = x as ContactViewModel;

                if (contact == null)
                    return true;

                return searchTextPredicate(contact) && showOnlyWithEmailsPredicate(contact) && searchFilterPredicate(contact);
            };
        }

        /// <summary>
        /// Only clears the flat detail when the flat collection becomes empty. HasContacts and the
        /// warning follow the grouped collection alone.
        /// </summary>
        private void ContactCollection_ContactsChanged(object sender, EventArgs e)
        {
            if (ContactCollection.Items.Count > 0)
                return;

            ContactDetail = null;
        }


        private void GroupedContactCollection_ContactsChanged(object sender, EventArgs e)
        {
            // Reset before HasContacts is set, so the setter's warning check can show the dialog
            // again when the grouped list is now empty.
            _noContactsMessageShown = false;
            HasContacts = GroupedContactCollection.Items.Count>0;
            if (!HasContacts) GroupContactDetail = null;
        }


        /// <summary>
        /// Creates viewmodel of the view model of the computer address book module.
        /// </summary>
        public ComputerAddressBookViewModel(WorkItem workItem, IGuestFunctions gf, bool showButtons)
        {
            // Both collections are created before any provider load starts, because
            // contacter_PropertyChanged adds to and releases from both of them whenever it runs.
            WorkItem = workItem;
            WorkItem.Services.Get<IDataService>();
            _showButtons = showButtons;
            _contacter = new Contacter(WorkItem);
            _contacter.PropertyChanged += contacter_PropertyChanged;

            ContactCollection = new ImportedContactCollection(WorkItem, _contacter, ContactGrouping.Flat);
            GroupedContactCollection = new ImportedContactCollection(WorkItem, _contacter, ContactGrouping.GroupByContact);
            GroupedContactCollection.ContactsChanged += GroupedContactCollection_ContactsChanged;
            ContactCollection.ContactsChanged += ContactCollection_ContactsChanged;

            // Each enabled bit of the saved provider flags starts that provider's load, and
            // several bits may be set at once.
            if ((Settings.Default.SelectedContactCollections & ContactCollections.WindowsContacts) ==
                ContactCollections.WindowsContacts)
                _contacter.GetWindowsContacts();

            if ((Settings.Default.SelectedContactCollections & ContactCollections.WindowsPeopleContacts) ==
                ContactCollections.WindowsPeopleContacts)
                _contacter.GetWindowsPeopleContacts();

            if ((Settings.Default.SelectedContactCollections & ContactCollections.OutlookContacts) ==
                ContactCollections.OutlookContacts)
                _contacter.GetOutlookContacts();

            if ((Settings.Default.SelectedContactCollections & ContactCollections.GoogleContacts) ==
                ContactCollections.GoogleContacts)
                _contacter.GetGoogleContacts();

            if ((Settings.Default.SelectedContactCollections & ContactCollections.OutlookNewContacts) ==
                ContactCollections.OutlookNewContacts)
                _contacter.GetOutlookNewContacts();

            // When the InitialValue bits are all present, CheckUpdateDefaultContactProvider
            // replaces the saved selection with one default provider.
            if ((Settings.Default.SelectedContactCollections & ContactCollections.InitialValue) ==
                ContactCollections.InitialValue)
                CheckUpdateDefaultContactProvider();

            // GetDefaultView returns the single view WPF keeps per source collection. The sorting
            // and filter cleared below are whatever another binding to these Items left there, and
            // the filters stay null until UpdateFilters or UpdateGroupsFilters runs.
            _collectionView = CollectionViewSource.GetDefaultView(ContactCollection.Items);
            _groupCollectionView = CollectionViewSource.GetDefaultView(GroupedContactCollection.Items);

            _guestFunctions = gf;

            // remove any existing sort descriptions and filters
            if (_collectionView.SortDescriptions.Any())
                _collectionView.SortDescriptions.Clear();

            if (_collectionView.Filter != null)
                _collectionView.Filter = null;

            // remove any existing sort descriptions and filters
            if (_groupCollectionView.SortDescriptions.Any())
                _groupCollectionView.SortDescriptions.Clear();

            if (_groupCollectionView.Filter != null)
            {
                _groupCollectionView.Filter = null;
            }

        }

        /// <summary>
        /// Overwrites the whole flag value rather than OR-ing, choosing the IsNewOutlookUsed
        /// provider or the Windows contacts provider, loads it and saves. Any exception ends the
        /// method silently, possibly after the in-memory setting changed but before Save.
        /// </summary>
        private void CheckUpdateDefaultContactProvider()
        {
            try
            {
                if (_contacter.IsNewOutlookUsed)
                {
                    Settings.Default.SelectedContactCollections = ContactCollections.OutlookNewContacts;
                    _contacter.GetOutlookNewContacts();
                }
                else
                {
                    Settings.Default.SelectedContactCollections = ContactCollections.WindowsContacts;
                    _contacter.GetWindowsContacts();
                }
                Settings.Default.Save();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each call returns a new detail instance built with this view model, the work item, the
        /// guest functions and the button flag.
        /// </summary>
        public ContactDetailViewModel CreateContactDetailViewModel(ContactViewModel contactViewModel)
        {
            return new ContactDetailViewModel(this, contactViewModel, WorkItem, _guestFunctions, _showButtons);
        }

        /// <summary>
        /// Adds or releases contacts of a provider when its availability changes.
        /// </summary>
        private void contacter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On true, the provider's contacts are added to both collections and its bit is OR-ed
            // into the saved flags; on false, they are released and the bit cleared. For example,
            // flags holding Windows and Google contacts become Windows only when HasGoogleContacts
            // turns false. The Google and OutlookNew branches also release the contacts on
            // Contacter itself.
            switch (e.PropertyName)
            {
                case nameof(Contacter.HasGoogleContacts):
                    if (_contacter.HasGoogleContacts)
                    {
                        ContactCollection.AddGoogleContacts();
                        GroupedContactCollection.AddGoogleContacts();
                        Settings.Default.SelectedContactCollections |= ContactCollections.GoogleContacts;
                    }
                    else
                    {
                        ContactCollection.ReleaseGoogleContacts();
                        GroupedContactCollection.ReleaseGoogleContacts();
                        _contacter.ReleaseGoogleContacts();
                        Settings.Default.SelectedContactCollections &= ~ContactCollections.GoogleContacts;
                    }
                    break;
                case nameof(Contacter.HasOutlookContacts):
                    if (_contacter.HasOutlookContacts)
                    {
                        ContactCollection.AddOutlookContacts();
                        GroupedContactCollection.AddOutlookContacts();
                        Settings.Default.SelectedContactCollections |= ContactCollections.OutlookContacts;
                    }
                    else
                    {
                        ContactCollection.ReleaseOutlookContacts();
                        GroupedContactCollection.ReleaseOutlookContacts();
                        Settings.Default.SelectedContactCollections &= ~ContactCollections.OutlookContacts;
                    }
                    break;
                case nameof(Contacter.HasWindowsContacts):
                    if (_contacter.HasWindowsContacts)
                    {
                        ContactCollection.AddWindowsContacts();
                        GroupedContactCollection.AddWindowsContacts();
                        Settings.Default.SelectedContactCollections |= ContactCollections.WindowsContacts;
                    }
                    else
                    {
                        ContactCollection.ReleaseWindowsContacts();
                        GroupedContactCollection.ReleaseWindowsContacts();
                        Settings.Default.SelectedContactCollections &= ~ContactCollections.WindowsContacts;
                    }
                    break;
                case nameof(Contacter.HasWindowsPeople):
                    if (_contacter.HasWindowsPeople)
                    {
                        ContactCollection.AddWindowsPeopleContacts();
                        GroupedContactCollection.AddWindowsPeopleContacts();
                        Settings.Default.SelectedContactCollections |= ContactCollections.WindowsPeopleContacts;
                    }
                    else
                    {
                        ContactCollection.ReleaseWindowsPeopleContacts();
                        GroupedContactCollection.ReleaseWindowsPeopleContacts();
                        Settings.Default.SelectedContactCollections &= ~ContactCollections.WindowsPeopleContacts;
                    }
                    break;
                case nameof(Contacter.HasOutlookNewContacts):
                    if (_contacter.HasOutlookNewContacts)
                    {
                        ContactCollection.AddOutlookNewContacts();
                        GroupedContactCollection.AddOutlookNewContacts();
                        Settings.Default.SelectedContactCollections |= ContactCollections.OutlookNewContacts;
                    }
                    else
                    {
                        ContactCollection.ReleaseOutlookNewContacts();
                        GroupedContactCollection.ReleaseOutlookNewContacts();
                        _contacter?.ReleaseOutlookNewContacts();
                        Settings.Default.SelectedContactCollections &= ~ContactCollections.OutlookNewContacts;
                    }
                    break;
            }
            // Saves after every PropertyChanged, including property names that match no case.
            Settings.Default.Save();
        }

        /// <summary>
        /// Refreshes check marks on both collections before the details and filters, so the
        /// Selected and NotSelected filters are rebuilt after that refresh. It is also the first
        /// point where the views get their filters.
        /// </summary>
        public void UpdateAllInfo()
        {
            ContactCollection.UpdateContactsCheckMark();
            GroupedContactCollection.UpdateContactsCheckMark();
            RaisePropertyChanged(nameof(CheckedGroups));
            ContactDetail?.UpdateContactDetail();
            GroupContactDetail?.UpdateContactDetail();
            UpdateGroupsFilters();
            UpdateFilters();
        }

        public void OnActivated()
        {
            // A negative index, such as -1 when no tab is selected, is normalized so the tab-0
            // branches apply.
            if (SelectedTabIndex < 0)
            {
                SelectedTabIndex = 0;
            }
            UpdateAllInfo();
            // Posted at Background priority on the current dispatcher, so the warning runs after
            // work queued at higher priorities instead of inside activation.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(ShowNoContactsWarningIfNeed), DispatcherPriority.Background);
        }

        /// <summary>
        /// Unsubscribes from contact collection changes.
        /// </summary>
        public void Dispose()
        {
            ContactCollection.ContactsChanged -= ContactCollection_ContactsChanged;
            GroupedContactCollection.ContactsChanged -= GroupedContactCollection_ContactsChanged;
        }


        /// <summary>
        /// Creates the new contact with the contact information from the selected address book contact.
        /// </summary>
        public IEnumerable<long> CreateContacts(IList<ContactViewModel> contacts)
        {
            // Returns empty without calling the service when the list is null or any item lacks a
            // Contact.
            if (contacts == null || contacts.Any(a => a.Contact == null))
            {
                return Enumerable.Empty<long>();
            }

            // ids is null when the service is missing or not an ITreeVaultSharingService, which
            // becomes an empty result below.
            var ids = (WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService)?.SaveGuests(contacts, true);

            // Every passed contact is marked checked here, whatever the service returned, before
            // both collections, details, CheckedGroups and filters are refreshed.
            foreach (var item in contacts)
            {
                item.IsChecked = true;
            }
            ContactCollection.UpdateContactsCheckMark();
            GroupedContactCollection.UpdateContactsCheckMark();
            ContactDetail?.UpdateContactDetail();
            GroupContactDetail?.UpdateContactDetail();
            RaisePropertyChanged(nameof(CheckedGroups));
            UpdateGroupsFilters();
            UpdateFilters();

            return ids ?? Enumerable.Empty<long>();
        }

        /// <summary>
        /// Lazily yields grouped-view groups whose contact items are all checked. Groups come from
        /// the view, so only contacts passing the current filter count, and a group without
        /// ContactViewModel items counts as checked because All is true on empty.
        /// </summary>
        public IEnumerable<CollectionViewGroup> CheckedGroups
        {
            get
            {
                if (_groupCollectionView?.Groups?.Count > 0)
                {
                    foreach (var group in _groupCollectionView.Groups.OfType<CollectionViewGroup>())
                    {
                        if (group.Items.OfType<ContactViewModel>().All(item => item.IsChecked))
                            yield return group;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without calling the service for null input, any item lacking a Contact, an
        /// empty list, or a missing service. Otherwise it returns the service's answer for the
        /// (Provider, ProviderID) pairs.
        /// </summary>
        public async Task<bool> RemoveContacts(IEnumerable<ContactViewModel> contacts)
        {
            if (contacts == null || contacts.Any(a => a.Contact == null))
                return false;

            var providersAndIds = contacts.Select(x => (x.Contact.Provider, x.Contact.ProviderID));
            if(providersAndIds != null && providersAndIds.Any())
            {
                var service = WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
                return service != null && await service.RemoveGuestsWithUIByProvidersIds(providersAndIds);
            }
            return false;
        }

        /// <summary>
        /// Lighter than UpdateAllInfo: it leaves collection check marks and the details untouched.
        /// </summary>
        public void UpdateGroupsCheck()
        {
            RaisePropertyChanged(nameof(CheckedGroups));
            UpdateGroupsFilters();
            UpdateFilters();
        }

        /// <summary>
        /// Iterator that indexes contacts by lower-cased Address, where a later duplicate address
        /// replaces an earlier one and blank addresses are dropped. Each guest email that matches
        /// is removed, so a contact is yielded at most once, and only when InvitationSent equals
        /// invited; with includeNotAdded, unmatched contacts follow. Example: contacts a@x, B@x and
        /// c@x, guests a@x (sent) and b@x (not sent), invited=false, includeNotAdded=true: the B@x
        /// contact is yielded, then c@x.
        /// </summary>
        public IEnumerable<ContactViewModel> FilterContactsByInvited(IList<ContactViewModel> contacts, bool invited, bool includeNotAdded)
        {
            if (contacts == null || contacts.Count < 1)
            {
                yield break;
            }

            var contactsByEmail = new Dictionary<string, ContactViewModel>();
            foreach (var contact in contacts)
            {
                if (string.IsNullOrWhiteSpace(contact.Address))
                {
                    continue;
                }

                contactsByEmail[contact.Address.ToLower()] = contact;
            }
            if (contactsByEmail.Count < 1)
            {
                yield break;
            }
         
            var shareService = WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            // With no guests at all nothing is returned, even when includeNotAdded is true.
            if (shareService.GuestCount < 1)
            {
                yield break;
            }

            foreach (var item in shareService.Guests)
            {
                if (!string.IsNullOrEmpty(item.PersonEmail))
                {
                    var email = item.PersonEmail.ToLower();
                    if (contactsByEmail.TryGetValue(email, out var contact))
                    {
                        contactsByEmail.Remove(email);
                        if (item.InvitationSent == invited)
                            yield return contact;
                    }
                }
            }

            if (!includeNotAdded)
            {
                yield break;
            }

            foreach (var item in contactsByEmail)
            {
                yield return item.Value;
            }
        }

        public void SendInvitation(IEnumerable<ContactViewModel> contacts, bool resend)
        {
            // Deferred query, evaluated by ProceedToCompose. Null contacts pass null, and empty
            // addresses are dropped.
            var emails = contacts?.Select(c => c.Address)?.Where(a => !string.IsNullOrEmpty(a));
            _guestFunctions.ProceedToCompose(emails);
        }

        /// <summary>
        /// Only raises SelectionChanged, so listeners re-query the panel button states.
        /// </summary>
        public void RaisePanelButtonCanExecuteChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows only when the setting allows it, the grouped list is empty and the dialog has not
        /// already been shown. The flag is set whichever button was pressed. The dialog is modal,
        /// owned by the process main window, and defaults to the OK button.
        /// </summary>
        private void ShowNoContactsWarningIfNeed()
        {
            if (Settings.Default.ShowNoContactsWarningDialog
                && !HasContacts
                && !_noContactsMessageShown)
            {
                var ok = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.GotIt);

                var learnMore = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.LearnMoreLargeEllipsis);

                var buttons = new MessageBoxService.ButtonInfo[] { learnMore, ok };

                var content = new DoNotShowAgainViewModel { Label = GlobalStrings.DoNotShowAgain };

                var buttonIndex = CustomMessageBoxHelper.CreateStandardDialog(
                            WorkItem.Services.Get<IFTMMessageBoxService>(),
                            GlobalStrings.ProductName,
                            Resources.ComputerAddressBook_NoContacts_Message,
                            Resources.ComputerAddressBook_NoContacts_DetailedMessage,
                            MessageBoxService.Image.Question,
                            content,
                            buttons,
                            ok,
                            Process.GetCurrentProcess().MainWindowHandle)
                        .ShowDialog();

                // The do-not-show-again choice is persisted through TrySave and turns the dialog
                // off for later sessions.
                if (content.IsDoNotShowAgain)
                {
                    Settings.Default.ShowNoContactsWarningDialog = false;
                    Settings.Default.TrySave();
                }

                _noContactsMessageShown = true;

                // The range check keeps a null or out-of-range result from indexing buttons; only
                // the learn-more button, at index 0, opens the browser.
                if (buttonIndex != null && buttonIndex >= 0 && buttonIndex < buttons.Length && buttons[buttonIndex.Value] == learnMore)
                    Utils.OpenUrlInBrowser(LocationProvider.Current.LearnMoreConnectNoContactsURL.AbsoluteUri);
            }
        }
        public bool IsDatabaseWritable
        {
            // False when no guest functions were supplied.
            get { return _guestFunctions?.IsDatabaseWritable() ?? false; }
        }


    }
}
