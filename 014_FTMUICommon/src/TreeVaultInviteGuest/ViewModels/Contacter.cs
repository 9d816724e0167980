using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using OutlookNewContacts;
using TaldaTor.Shared.Contacts;
using WinPeopleContacts;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// Reads the user's address books and holds what each gave. A Has... property turns true when
    /// its address book has given its contacts (and raises PropertyChanged), false when they are
    /// let go. The new Outlook's contacts come from Microsoft Graph (the work item's
    /// IOutlookNewContactsService), the Windows People contacts from the Windows contact store.
    /// The Windows address book, the classic Outlook and Google contacts are read through
    /// libraries no part holds: they give no contacts.
    /// </summary>
    public class Contacter : ViewModelBase
    {
        private readonly WorkItem _workItem;

        public Contacter(WorkItem workItem)
        {
            _workItem = workItem;
        }

        private IOutlookNewContactsService OutlookNewService =>
            _workItem?.Services.Get<IOutlookNewContactsService>() ?? new OutlookNewContactsService();

        public IEnumerable<IContactItem> OutlookNewContacts { get; private set; } = Enumerable.Empty<IContactItem>();

        public IEnumerable<IContactItem> WindowsPeopleContacts { get; private set; } = Enumerable.Empty<IContactItem>();

        public bool HasOutlookNewContacts { get => Get<bool>(); private set => Set(value); }

        public bool HasWindowsPeople { get => Get<bool>(); private set => Set(value); }

        public bool HasWindowsContacts { get => Get<bool>(); private set => Set(value); }

        public bool HasOutlookContacts { get => Get<bool>(); private set => Set(value); }

        public bool HasGoogleContacts { get => Get<bool>(); private set => Set(value); }

        public bool IsNewOutlookUsed => OutlookNewService.IsNewOutlookUsed();

        /// <summary>
        /// Signs in to Microsoft Graph and reads the contacts; a failed sign-in or read (the
        /// service answers null) leaves the address book without them.
        /// </summary>
        public async Task GetOutlookNewContacts()
        {
            StartProcessing?.Invoke();
            try
            {
                var contacts = await OutlookNewService.GetContactsAsync();
                if (contacts != null)
                {
                    OutlookNewContacts = contacts.ToList();
                    HasOutlookNewContacts = true;
                }
            }
            finally
            {
                StopProcessing?.Invoke();
            }
        }

        /// <summary>
        /// Raised before and after an address book is read (the views show they are busy).
        /// </summary>
        public event System.Action StartProcessing;

        public event System.Action StopProcessing;

        public void ReleaseOutlookNewContacts()
        {
            OutlookNewContacts = Enumerable.Empty<IContactItem>();
        }

        public async Task GetWindowsPeopleContacts()
        {
            StartProcessing?.Invoke();
            try
            {
                var contacts = await new WinPeopleContactManager().GetContactsAsync();
                if (contacts != null && contacts.Any())
                {
                    WindowsPeopleContacts = contacts.ToList();
                    HasWindowsPeople = true;
                }
            }
            finally
            {
                StopProcessing?.Invoke();
            }
        }

        public void GetWindowsContacts()
        {
        }

        public void GetOutlookContacts()
        {
        }

        public void GetGoogleContacts()
        {
        }

        public void ReleaseGoogleContacts()
        {
        }
    }
}
