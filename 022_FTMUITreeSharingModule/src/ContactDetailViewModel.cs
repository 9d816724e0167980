/*
 * Backs a detail panel for one address-book contact, a contact group or a multiple selection, and
 * lets the user add them to a guest list, send or resend invitations, remove them, or open the
 * address book. The constructor fills the display fields (photo, name, relation, age, birth date,
 * email, phones, tree-match text) from the ContactViewModel and from a person lookup reached
 * through the work item's data service. Selection state is not copied: every condition property
 * reads the shared IContactCreator live, so its values follow that object's current selection.
 * Commands are built lazily, and after an add or remove UpdateContactDetail re-raises
 * CanExecuteChanged and property notifications and recomputes the relation text.
 */
namespace FTM.UI.TreeSharingModule
{
    using FTM.Data.Commands.CommandCreators;
    using CommandCreators = FTM.Data.Commands.CommandCreators;
    using FTM.Data.Commands.Guests;
    using FTM.Shared;
    using FTM.UI.Common;
    using FTM.UI.Common.Services;
    using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
    using Microsoft.Practices.CompositeUI;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Contacts;
    using TaldaTor.Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;

    using DataManager = FTM.Data.DataManager;
    using FTM.Data.DB;
    using System.Windows;

    public class ContactDetailViewModel : FTM.Shared.ViewModels.ViewModelBase
    {
        #region Private Fileds

        /// <summary>
        /// Shared selection source and action performer. Every condition property reads it through
        /// ?. with == true or ?? 0, so a null creator yields false or zero instead of throwing.
        /// </summary>
        private IContactCreator _contactCreator;

        #region Relay Commands
        private RelayCommand _openAddressBookCommand;
        private RelayCommand _addGroupToGuestListCommand;
        private RelayCommand _addContactToGuestListCommand;
        private RelayCommand _addContactsToGuestListCommand;
        private RelayCommand _sendInvitationCommand;
        private RelayCommand _resendInvitationCommand;
        private RelayCommand _removeFromGuestListCommand;
        #endregion

        /// <summary>
        /// Used to reach IDataService (cast to DataManager) for the contact-to-person lookup, and
        /// ITreeVaultSharingBaseService for opening the address book.
        /// </summary>
        private WorkItem _workItem;

        private readonly IGuestFunctions _guestFunctions;

        #endregion

        #region Public Properties

        /// <summary>
        /// Set only in the constructor, so it stays false when the constructor returns early.
        /// </summary>
        public bool ShowContactActionButtons { get; }
        /// <summary>
        /// Display properties are read and written through the base class's Get/Set under a string
        /// key equal to the property name.
        /// </summary>
        public ImageSource Photo
        {
            get
            {
                return Get<ImageSource>("Photo");
            }
            set
            {
                this.Set<ImageSource>(value, "Photo");
            }
        }

        public string NameText
        {
            get
            {
                return Get<string>("NameText");
            }
            set
            {
                this.Set<string>(value, "NameText");
            }
        }

        public string RelationText
        {
            get
            {
                return Get<string>("RelationText");
            }
            set
            {
                this.Set<string>(value, "RelationText");
            }
        }

        public string AgeText
        {
            get
            {
                return Get<string>("AgeText");
            }
            set
            {
                this.Set<string>(value, "AgeText");
            }
        }

        public string BirthText
        {
            get
            {
                return Get<string>("BirthText");
            }
            set
            {
                this.Set<string>(value, "BirthText");
            }
        }

        public string EmailText
        {
            get
            {
                return Get<string>("EmailText");
            }
            set
            {
                this.Set<string>(value, "EmailText");
            }
        }

        public string PhoneText
        {
            get
            {
                return Get<string>("PhoneText");
            }
            set
            {
                this.Set<string>(value, "PhoneText");
            }
        }

        /// <summary>
        /// Written only in the constructor, to MatchedInTree or NotMatchedWithTheTree.
        /// </summary>
        public string MergeText
        {
            get
            {
                return this.Get<string>("MergeText");
            }

            private set
            {
                this.Set<string>(value, "MergeText");
            }
        }

        /// <summary>
        /// True in three cases: a lone ungrouped contact that is checked; a group header selected
        /// by itself whose ContactsInCurrentGroup has no unchecked member; or a group item that is
        /// selected and checked. An empty member list gives Any false, so the header counts as
        /// checked. A null list gives null == false, which is false.
        /// </summary>
        public bool IsCheckedContact
        {
            get
            {
                if ((Contact?.Grouping == ContactGrouping.None && Contact?.IsChecked == true) ||
                    (Contact?.Grouping == ContactGrouping.Group &&
                     ((!IsGroupItemSelection && IsGroupSelection && Contact?.ContactsInCurrentGroup?.Any(x => x.IsChecked == false) == false) ||
                      (IsGroupItemSelection && IsGroupSelection && Contact.IsChecked))))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Guards the remove command. The current contact must be checked, and in a multiple
        /// selection every selected item must be checked too; a null creator or SelectedItems makes
        /// != true succeed.
        /// </summary>
        public bool IsCheckedAllSelectedContacts
        {
            get
            {
                if (!IsCheckedContact)
                {
                    return false;
                }
                if (!IsMultipleSelection)
                {
                    return true;
                }
                return _contactCreator?.SelectedItems?.Any(a => !a.IsChecked) != true;
            }
        }

        public Int32 ContactsInGroup => _contactCreator?.SelectedGroup?.ItemCount ?? 0;

        /// <summary>
        /// The count shown is the multiple-selection count unless only a group header is selected,
        /// in which case it is the group's item count.
        /// </summary>
        public Int32 ContactsInGroupOrMultipleSelection => !IsOnlyGroupSelected ? (_contactCreator?.ContactsInMultipleSelection ?? 0) : ContactsInGroup;

        #region Composite Screen Conditions

        /// <summary>
        /// Each condition below forwards one flag from the creator; == true maps a missing creator
        /// to false.
        /// </summary>
        public bool IsMultipleSelection => _contactCreator?.IsMultiSelection == true;

        public bool IsMultiNonInvitedSelected => _contactCreator?.IsSeveralNonCheckedSelected == true;

        public bool IsSingleNonInvitedSelected => _contactCreator?.IsSingleNonCheckedSelected == true;

        public bool IsMultiInvitedSelected => _contactCreator?.IsSeveralCheckedSelected == true;

        public bool IsSingleInvitedSelected => _contactCreator?.IsSingleCheckedSelected == true;

        public bool IsSelectedItemsInSingleGroup => _contactCreator?.IsSelectedItemsInSingleGroup == true;

        public bool IsAllWithNonCheckedSelectedItemsInSingleGroup => _contactCreator?.IsAllWithNonCheckedSelectedItemsInSingleGroup == true;

        /// <summary>
        /// A group is selected; IsGroupItemSelection tells whether a member inside it is selected
        /// as well.
        /// </summary>
        public bool IsGroupSelection => _contactCreator?.SelectedGroup != null;

        public bool IsGroupItemSelection => _contactCreator?.GroupSelectedItem != null;

        /// <summary>
        /// The group header itself is selected, with no member picked and the current contact being
        /// a group entry.
        /// </summary>
        public bool IsOnlyGroupSelected => !IsGroupItemSelection && IsGroupSelection && Contact?.Grouping == ContactGrouping.Group;

        public bool IsOnlyGroupSelectedOrMultipleSelection => IsMultipleSelection || IsOnlyGroupSelected;

        public bool IsOnlyGroupSelectedOrMultipleSelectionAndAllChecked => IsOnlyGroupSelectedOrMultipleSelection && _contactCreator?.IsAllSelectedChecked == true;

        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created once on first access and cached. UpdateContactDetail raises
        /// CanExecuteChanged only on commands already created.
        /// </summary>
        public ICommand OpenAddressBookCommand
        {
            get
            {
                return _openAddressBookCommand ??
                    (_openAddressBookCommand = new RelayCommand(OpenAddressBookExecute, OpenAddressBookCanExecute));
            }
        }

        public ICommand AddContactToGuestListCommand
        {
            get
            {
                return _addContactToGuestListCommand ??
                   (_addContactToGuestListCommand = new RelayCommand(AddContactToGuestListExecute, AddContactToGuestListCanExecute));
            }
        }

        public ICommand AddContactsToGuestListCommand
        {
            get
            {
                return _addContactsToGuestListCommand ??
                    (_addContactsToGuestListCommand = new RelayCommand(AddContactsToGuestListExecute, AddContactsToGuestListCanExecute));
            }
        }

        public ICommand AddGroupToGuestListCommand
        {
            get
            {
                return _addGroupToGuestListCommand ??
                   (_addGroupToGuestListCommand = new RelayCommand(AddGroupToGuestListExecute, AddGroupToGuestListCanExecute));
            }
        }

        /// <summary>
        /// Send and resend have no CanExecute delegate; their Execute methods filter the selection
        /// themselves and do nothing when no contact qualifies.
        /// </summary>
        public ICommand SendInvitationCommand
        {
            get
            {
                return _sendInvitationCommand ??
                    (_sendInvitationCommand = new RelayCommand(SendInvitationExecute));
            }
        }

        public ICommand ResendInvitationCommand
        {
            get
            {
                return _resendInvitationCommand ??
                    (_resendInvitationCommand = new RelayCommand(ResendInvitationExecute));
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Stays null when the constructor returns early; members guarded with ?. tolerate that.
        /// </summary>
        public ContactViewModel Contact { get; }

        public ContactDetailViewModel(IContactCreator contactCreator, ContactViewModel contact, WorkItem workItem, IGuestFunctions guestFunctions, bool showButtons)
        {
            // Without an underlying contact nothing is set: no display text, no event subscription
            // and no MergeText.
            if (contact?.Contact == null)
                return;

            ShowContactActionButtons = showButtons;
            Contact = contact;
            _contactCreator = contactCreator;
            _workItem = workItem;
            _guestFunctions = guestFunctions;

            // A single contact (ungrouped or picked inside a group) outside a multiple selection
            // shows its own photo, which may be an ImageSource or a file path. A path that fails
            // to load gives null, and the unknown silhouette replaces it.
            if ((Contact?.Grouping == ContactGrouping.None || IsGroupItemSelection) && !IsMultipleSelection)
            {
                switch (Contact.Contact.Photo)
                {
                    case ImageSource sour:
                        Photo = sour;
                        break;
                    case string path:
                        Photo = SafePhotoFromFile(path);
                        break;
                }

                if (Photo == null)
                {
                    Photo = GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
                }
            }
            else if (IsGroupSelection || IsMultipleSelection)
            {
                Photo = GlobalResources.Group_of_contacts.ToBitmapSource();
            }
            else
            {
                Photo = GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
            }

            NameText = Contact.Contact.Name?.DisplayName ?? Contact.Name;

            // Relation shows only for checked contacts: empty for a group header,
            // UndefinedRelation for unchecked ones. UpdateContactDetail repeats this formula, so
            // both must stay in step.
            RelationText = IsOnlyGroupSelected ? string.Empty : (IsCheckedContact ? GetRelationFromContactDetail() : GlobalStrings.UndefinedRelation);

            if (Contact.Contact.Birthday.HasValue)
            {
                Date d;
                // Birthdays before 1900 are encoded with the year missing, keeping only month and
                // day.
                if (Contact.Contact.Birthday.Value.Year < 1900)
                {
                    d = Date.CreateInstance(SDNDate.Encode((int?)null, Contact.Contact.Birthday.Value.Month, Contact.Contact.Birthday.Value.Day, DateModifier.YearMissing));
                }
                else
                {
                    d = Date.CreateInstance(SDNDate.Encode(Contact.Contact.Birthday.Value));
                }
                // Age needs an SDNDate. If CreateInstance returned another Date kind, a new
                // SDNDate is encoded from its year, month, day and modifier.
                var sd = d as SDNDate ?? new SDNDate(SDNDate.Encode(d.Year, d.Month, d.Day, d.Modifier), d.Modifier);
                var age = new Age(sd);

                // AgeText is set only for a positive age no greater than
                // DataChecker.DeathAgeQuestionable, and otherwise stays unset. BirthText is set
                // either way.
                if (age.InDays > 0 && age.Years <= (uint)DataChecker.DeathAgeQuestionable)
                {
                    AgeText = age.Years.ToString();
                }
                BirthText = ((Date)d).ToString();
            }

            EmailText = Contact?.Address ?? string.Empty;

            if (Contact.Contact.Phones?.Any() == true)
            {
                // Several phones are shown on one line separated by ", "; with no phones PhoneText
                // stays unset.
                PhoneText = string.Join(", ", Contact.Contact.Phones);
            }

            // Subscribes by event name through WeakEventManagerHelper; the handler at the end of
            // the class refreshes three selection flags.
            WeakEventManagerHelper.AddHandler<IContactCreator, EventArgs>(contactCreator, "OnMultiSelectedChanged", OnMultiSelectedChangedHandler);

            // Maps the contact's provider and provider ID to a tree person. The match text is used
            // only when the ID is above zero and the guest functions confirm the person is in the
            // tree; the return skips the fallback below. A null ID fails the > 0 test.
            var dbContactDetailManager = (_workItem?.Services?.Get<IDataService>() as DataManager)?.NextDB?.DbContactDetailManager;
            if (dbContactDetailManager != null)
            {
                if (Contact?.Contact != null)
                {
                    long? personId = dbContactDetailManager.GetPersonIdByProvider(Contact.Contact.Provider, Contact.Contact.ProviderID);
                    if (personId > 0 && _guestFunctions?.IsPersonInTree((PersonID)(int)personId.Value) == true)
                    {
                        MergeText = GlobalStrings.MatchedInTree;
                        return;
                    }
                }
            }

            MergeText = GlobalStrings.NotMatchedWithTheTree;
        }

        /// <summary>
        /// Any exception while loading the image gives null, so the constructor falls back to the
        /// silhouette.
        /// </summary>
        private static ImageSource SafePhotoFromFile(string photoPath)
        {
            try
            {
                return FTM.Shared.Controls.ImageProcessing.ImageUtils.ImageFromFile(photoPath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A group header has no relation. Otherwise the contact is mapped to a tree person: a
        /// non-empty relation string is returned as is, the yourself/home person gets an empty
        /// string, and everything else, including no data manager or no matched person, gets
        /// UndefinedRelation.
        /// </summary>
        private string GetRelationFromContactDetail()
        {
            if (!IsGroupItemSelection && IsGroupSelection)
            {
                return string.Empty;
            }

            var dbContactDetailManager = (_workItem?.Services?.Get<IDataService>() as DataManager)?.NextDB?.DbContactDetailManager;
            if (dbContactDetailManager != null)
            {
                if (Contact?.Contact != null)
                {
                    long? personId = dbContactDetailManager.GetPersonIdByProvider(Contact.Contact.Provider, Contact.Contact.ProviderID);
                    if (personId > 0)
                    {
                        string relationText = _guestFunctions?.GetPersonRelation((PersonID)personId.Value);

                        if (!string.IsNullOrEmpty(relationText))
                            return relationText;

                        if (_guestFunctions?.IsYourSelfOrHomePerson((PersonID)personId.Value) == true)
                            return string.Empty;

                        return GlobalStrings.UndefinedRelation;
                    }
                }
            }
            return GlobalStrings.UndefinedRelation;
        }

        /// <summary>
        /// Null or empty input returns an empty sequence without creating a command scope.
        /// CreateContacts runs inside a using scope from
        /// GuestsCommandCreator.Create&lt;CommandAddGuest&gt;, keyed by count for several contacts
        /// or by name for one. The scope is disposed before UpdateContactDetail refreshes the
        /// commands and properties. Callers here ignore the returned IDs.
        /// </summary>
        private IEnumerable<long> CreateContact(IList<ContactViewModel> contacts)
        {
            if (contacts == null || !contacts.Any())
            {
                return Enumerable.Empty<long>();
            }
            IEnumerable<long> result;

            using (contacts.Count > 1 ? CommandCreators.GuestsCommandCreator.Create<CommandAddGuest>(contacts.Count) : CommandCreators.GuestsCommandCreator.Create<CommandAddGuest>(contacts.First().Name))
            {
                result = _contactCreator.CreateContacts(contacts);
            }

            UpdateContactDetail();
            return result;
        }

        #region Commands Delegate Functions

        /// <summary>
        /// Disabled when Contact is null and when a group header is selected on its own.
        /// </summary>
        private bool OpenAddressBookCanExecute() => !(Contact?.Grouping == ContactGrouping.Group && !IsGroupItemSelection && IsGroupSelection) && Contact != null;

        /// <summary>
        /// Any exception is swallowed, and the call is made only when the service also implements
        /// ITreeVaultSharingService.
        /// </summary>
        private void OpenAddressBookExecute()
        {
            try
            {
                if (_workItem?.Services.Get<ITreeVaultSharingBaseService>() is ITreeVaultSharingService treeVaultSharingBaseService)
                {
                    treeVaultSharingBaseService.OpenAddressBook(Contact.Source, Contact.ContactUID);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Enabled only for an unchecked group entry whose member list has at least one real
        /// contact, and only when either the header alone is selected or every unchecked selected
        /// item lies in one group.
        /// </summary>
        private bool AddGroupToGuestListCanExecute()
        {
            if (!IsCheckedContact && IsGroupSelection && Contact?.ContactsInCurrentGroup?.Any() == true &&
                Contact.ContactsInCurrentGroup.Any(a => a.Contact != null) &&
                Contact.Grouping == ContactGrouping.Group && (IsOnlyGroupSelected || IsAllWithNonCheckedSelectedItemsInSingleGroup))
            {
                return true;
            }

            return false;
        }

        private void AddGroupToGuestListExecute()
        {
            // Only unchecked members are added, so members already on the guest list are not added
            // a second time.
            var contacts = Contact.ContactsInCurrentGroup.Where(a => !a.IsChecked).ToList();
            CreateContact(contacts);
        }

        /// <summary>
        /// Enabled for a single contact (ungrouped or picked inside a group) that is unchecked, or
        /// for a multiple selection holding exactly one unchecked item. It is disabled when several
        /// unchecked items are selected, which is AddContactsToGuestListCommand's case.
        /// </summary>
        private bool AddContactToGuestListCanExecute()
        {
            if (!IsCheckedContact || (IsMultipleSelection && IsSingleNonInvitedSelected))
            {
                if (Contact?.Contact != null && (Contact.Grouping == ContactGrouping.None || IsGroupItemSelection))
                {
                    return !IsMultipleSelection || !IsMultiNonInvitedSelected;
                }
            }

            return false;
        }

        private void AddContactToGuestListExecute()
        {
            IEnumerable<ContactViewModel> contacts = null;

            // In the multiple-selection case the one unchecked selected item is added, not
            // necessarily the contact shown.
            if (IsMultipleSelection && IsSingleNonInvitedSelected)
            {
                contacts = _contactCreator.SelectedItems.Where(a => !a.IsChecked);
            }
            else
            {
                contacts = new[] { Contact };
            }
            CreateContact(contacts.ToList());
        }

        /// <summary>
        /// Several unchecked items spread over more than one group. The single-group case belongs
        /// to the group command, and a header alone is excluded.
        /// </summary>
        private bool AddContactsToGuestListCanExecute() => IsMultiNonInvitedSelected && !IsAllWithNonCheckedSelectedItemsInSingleGroup && !IsOnlyGroupSelected;
        private void AddContactsToGuestListExecute()
        {
            // ToList materializes the filter before CreateContacts changes the checked flags.
            var contacts = _contactCreator.SelectedItems.Where(a => !a.IsChecked);
            CreateContact(contacts.ToList());
        }

        /// <summary>
        /// Called after add, remove and (through CreateContact) every add path. The property names
        /// are passed as strings, so a renamed property must be renamed here too.
        /// </summary>
        public void UpdateContactDetail()
        {
            _addContactToGuestListCommand?.RaiseCanExecuteChanged();
            _addContactsToGuestListCommand?.RaiseCanExecuteChanged();
            _addGroupToGuestListCommand?.RaiseCanExecuteChanged();

            RaisePropertyChanged("IsCheckedContact");
            RaisePropertyChanged("IsCheckedAllSelectedContacts");
            RaisePropertyChanged("IsOnlyGroupSelectedOrMultipleSelectionAndAllChecked");
            RaisePropertyChanged("InvitationSent");
            RaisePropertyChanged("IsOnlyGroupSelected");
            RaisePropertyChanged("ContactsInGroup");
            RelationText = IsOnlyGroupSelected ? string.Empty : (IsCheckedContact ? GetRelationFromContactDetail() : GlobalStrings.UndefinedRelation);
            _removeFromGuestListCommand?.RaiseCanExecuteChanged();
            RaisePropertyChanged("RemoveButtonCaption");

        }

        public string RemoveButtonCaption => "Remove From Guest";

        public ICommand RemoveFromGuestListCommand
        {
            get
            {
                return _removeFromGuestListCommand ??
                    (_removeFromGuestListCommand = new RelayCommand(RemoveFromGuestListExecute, RemoveFromGuestListCanExecute));
            }
        }

        /// <summary>
        /// Enabled only when the shown contact and, in a multiple selection, every selected item
        /// are already checked.
        /// </summary>
        public bool RemoveFromGuestListCanExecute()
        {
            return IsCheckedAllSelectedContacts;
        }

        /// <summary>
        /// async void, so callers do not wait for it. Checked flags are cleared only when
        /// RemoveContacts reports success, while UpdateAllInfo and UpdateContactDetail run after
        /// the await in both outcomes.
        /// </summary>
        public async void RemoveFromGuestListExecute()
        {
            // A header selected alone removes every member of the group; otherwise the creator's
            // whole SelectedItems list is removed.
            if (IsOnlyGroupSelected && Contact?.ContactsInCurrentGroup?.Any() == true)
            {
                bool res = await _contactCreator.RemoveContacts(Contact.ContactsInCurrentGroup);
                if (res)
                {
                    foreach (var it in Contact.ContactsInCurrentGroup)
                    {
                        it.IsChecked = false;
                    }
                }
            }
            else
            {
                bool res = await _contactCreator.RemoveContacts(_contactCreator.SelectedItems);
                if (res)
                {
                    foreach (var it in _contactCreator.SelectedItems)
                    {
                        it.IsChecked = false;
                    }
                }
            }
            _contactCreator.UpdateAllInfo();
            UpdateContactDetail();
        }

        /// <summary>
        /// True when filtering the selected contacts with (false, true) leaves none. An empty
        /// selection also gives true.
        /// </summary>
        public bool InvitationSent
        {
            get
            {
                var contacts = GetSelectedContacts().ToList();
                return !_contactCreator.FilterContactsByInvited(contacts, false, true).Any();
            }
        }

        /// <summary>
        /// Lazy iterator, re-evaluated on each call. A header alone yields its group members, a
        /// single contact yields itself, and any other state yields nothing.
        /// </summary>
        private IEnumerable<ContactViewModel> GetSelectedContacts()
        {
            if (Contact != null)
            {
                if (!IsGroupItemSelection && IsGroupSelection && Contact.Grouping == ContactGrouping.Group)
                {
                    foreach (var c in Contact.ContactsInCurrentGroup)
                    {
                        yield return c;
                    }
                }
                else if (Contact?.Contact != null)
                {
                    if (Contact.Grouping == ContactGrouping.None || IsGroupItemSelection)
                    {
                        yield return Contact;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the selection to the guest list first, trying the single-contact command before the
        /// group command. It then filters the selected contacts with (false, false) and sends with
        /// resend set to false, only when some remain.
        /// </summary>
        private void SendInvitationExecute()
        {
            if (AddContactToGuestListCommand.CanExecute(null))
            {
                AddContactToGuestListCommand.Execute(null);
            }
            else if (AddGroupToGuestListCommand.CanExecute(null))
            {
                AddGroupToGuestListCommand.Execute(null);
            }
            var contacts = GetSelectedContacts().ToList();
            var conts = _contactCreator.FilterContactsByInvited(contacts, false, false);

            if (conts.Any())
            {
                _contactCreator.SendInvitation(conts, false);
            }
        }

        /// <summary>
        /// Same filtering as send but with the first flag true, and the invitation is sent with
        /// resend set to true.
        /// </summary>
        private void ResendInvitationExecute()
        {
            var contacts = GetSelectedContacts().ToList();
            var conts = _contactCreator.FilterContactsByInvited(contacts, true, false);

            if (conts.Any())
            {
                _contactCreator.SendInvitation(conts, true);
            }
        }

        #endregion

        /// <summary>
        /// Raises only these three names; the other selection-dependent properties are refreshed
        /// through UpdateContactDetail.
        /// </summary>
        private void OnMultiSelectedChangedHandler(object sender, EventArgs e)
        {
            RaisePropertyChanged("IsMultiNonInvitedSelected");
            RaisePropertyChanged("IsMultipleSelection");
            RaisePropertyChanged("IsSelectedItemsInSingleGroup");
        }

        #endregion

    }
}
