using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FTM.UI.Common.Services;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// The address book's rows, as one list over the address books the Contacter has read: one row
    /// per contact e-mail (a contact without e-mail gets one row), and with Source grouping the
    /// address book's own groups first. Rows already among the tree's guests are checked.
    /// </summary>
    public class ImportedContactCollection
    {
        private readonly WorkItem _workItem;
        private readonly Contacter _contacter;
        private readonly ContactGrouping _grouping;

        public ImportedContactCollection(WorkItem workItem, Contacter contacter, ContactGrouping grouping)
        {
            _workItem = workItem;
            _contacter = contacter;
            _grouping = grouping;
        }

        public ObservableCollection<ContactViewModel> Items { get; } = new ObservableCollection<ContactViewModel>();

        public event EventHandler ContactsChanged;

        public void AddOutlookNewContacts() => Add(_contacter.OutlookNewContacts);

        public void ReleaseOutlookNewContacts() => Release(ContactProvider.apcOutlookNw);

        public void AddWindowsPeopleContacts() => Add(_contacter.WindowsPeopleContacts);

        public void ReleaseWindowsPeopleContacts() => Release(ContactProvider.WinPeople);

        // The Windows address book, classic Outlook and Google give no contacts (see Contacter).
        public void AddWindowsContacts() { }

        public void ReleaseWindowsContacts() { }

        public void AddOutlookContacts() { }

        public void ReleaseOutlookContacts() { }

        public void AddGoogleContacts() { }

        public void ReleaseGoogleContacts() { }

        /// <summary>
        /// Lists the contacts of the address books already read.
        /// </summary>
        public void GetSourceCollection()
        {
            AddOutlookNewContacts();
            AddWindowsPeopleContacts();
        }

        /// <summary>
        /// Reads the default address book and lists its contacts: the new Outlook's when the
        /// settings choose it, else Windows People.
        /// </summary>
        public async void LoadDefaultContacts()
        {
            if ((FTM.Shared.Settings.Default.SelectedContactCollections & FTM.Shared.ContactCollections.OutlookNewContacts) != 0)
            {
                ReleaseOutlookNewContacts();
                await _contacter.GetOutlookNewContacts();
                AddOutlookNewContacts();
            }
            else
            {
                ReleaseWindowsPeopleContacts();
                await _contacter.GetWindowsPeopleContacts();
                AddWindowsPeopleContacts();
            }
        }

        private void Add(IEnumerable<IContactItem> items)
        {
            if (_grouping == ContactGrouping.Source)
            {
                foreach (var group in items.OfType<IContactGroup>())
                {
                    Items.Add(new ContactViewModel(group));
                }
            }

            foreach (var contact in items.OfType<IContact>())
            {
                var addresses = contact.EmailAddresses?.Select(e => e.Address).Where(a => !string.IsNullOrEmpty(a)).ToList() ?? new List<string>();
                if (addresses.Count == 0)
                {
                    addresses.Add(null);
                }

                var grouping = _grouping == ContactGrouping.GroupByContact && addresses.Count > 1 ? ContactGrouping.Group : ContactGrouping.None;
                var rows = addresses.Select(a => new ContactViewModel(contact, a, grouping)).ToList();
                foreach (var row in rows)
                {
                    row.ContactsInCurrentGroup = rows;
                    Items.Add(row);
                }
            }

            UpdateContactsCheckMark();
            ContactsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Release(ContactProvider provider)
        {
            foreach (var row in Items.Where(r => r.Source == provider).ToList())
            {
                Items.Remove(row);
            }

            ContactsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A contact row is checked when a guest has its address book, id and e-mail; its
        /// invitation counts as sent when that guest's was.
        /// </summary>
        public void UpdateContactsCheckMark()
        {
            var guests = (_workItem?.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService)?.Guests?.ToList()
                ?? new List<PersonViewModel>();
            foreach (var row in Items.Where(r => !r.IsGroup))
            {
                var guest = guests.FirstOrDefault(g => g.Provider == row.Source && g.ProviderId == row.ContactUID
                    && string.Equals(g.PersonEmail ?? string.Empty, row.Address ?? string.Empty, StringComparison.OrdinalIgnoreCase));
                row.IsChecked = guest != null;
                row.InvitationSent = guest?.InvitationSent == true;
            }
        }
    }
}
