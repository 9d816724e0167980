using System.Collections.Generic;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Contacts;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// One row of the address book: a contact's e-mail address, or one of the address book's own
    /// groups. Checked when the address is already among the tree's guests.
    /// </summary>
    public class ContactViewModel : ViewModelBase
    {
        /// <summary>
        /// A row for one e-mail of a contact (null: the contact has none).
        /// </summary>
        public ContactViewModel(IContact contact, string address, ContactGrouping grouping)
        {
            Contact = contact;
            Address = address;
            Grouping = grouping;
            Name = contact.Name?.DisplayName;
            ContactUID = contact.ProviderID;
            Source = contact.Provider;
        }

        /// <summary>
        /// A row for a group of the address book.
        /// </summary>
        public ContactViewModel(IContactGroup group)
        {
            ContactGroup = group;
            Grouping = ContactGrouping.None;
            Name = group.Name;
            ContactUID = group.ProviderID;
            Source = group.Provider;
        }

        public IContact Contact { get; }

        public IContactGroup ContactGroup { get; }

        public bool IsGroup => ContactGroup != null;

        public string GroupName => ContactGroup?.Name;

        public string Name { get; }

        public string Address { get; }

        public string PersonEmail => Address;

        /// <summary>
        /// The contact's (or group's) id in its address book.
        /// </summary>
        public string ContactUID { get; }

        public ContactProvider Source { get; }

        public ContactProvider Provider => Source;

        public string ProviderId => ContactUID;

        public ContactGrouping Grouping { get; }

        /// <summary>
        /// The rows of this row's contact (this one among them).
        /// </summary>
        public IEnumerable<ContactViewModel> ContactsInCurrentGroup { get; internal set; }

        /// <summary>
        /// The address is among the tree's guests.
        /// </summary>
        public bool IsChecked { get => Get<bool>(); set => Set(value); }

        public bool IsSelected { get => Get<bool>(); set => Set(value); }

        public bool InvitationSent { get => Get<bool>(); set => Set(value); }
    }
}
