using System;
using FTM.Shared.TreeVault;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// One guest of the shared tree: the contact detail (e-mail) invited, the tree person it is
    /// matched with, and how far its invitation has come.
    /// </summary>
    public class PersonViewModel : ViewModelBase
    {
        /// <summary>
        /// The guest's id; the records of one guest (one per e-mail) share it.
        /// </summary>
        public string GuestId { get => Get<string>(); set => Set(value); }

        public string PersonName { get => Get<string>(); set => Set(value); }

        public string PersonEmail { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The tree person the guest is matched with; null while unmatched.
        /// </summary>
        public long? PersonId { get => Get<long?>(); set => Set(value); }

        public IPerson Person { get => Get<IPerson>(); set => Set(value); }

        public bool IsMatched => PersonId != null;

        /// <summary>
        /// The tree's owner, shown among the guests.
        /// </summary>
        public bool IsOwner { get => Get<bool>(); set => Set(value); }

        public long ContactRecordId { get => Get<long>(); set => Set(value); }

        public long ContactDetailRecordId { get => Get<long>(); set => Set(value); }

        public ContactProvider Provider { get => Get<ContactProvider>(); set => Set(value); }

        public string ProviderId { get => Get<string>(); set => Set(value); }

        public ViewerDocument.StatusEnum Status { get => Get<ViewerDocument.StatusEnum>(); set => Set(value); }

        public bool InvitationSent { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// When the guest last viewed the shared tree; null while never.
        /// </summary>
        public DateTime? DocViewedDate { get => Get<DateTime?>(); set => Set(value); }

        public DateTime? AcceptedModifyDate { get => Get<DateTime?>(); set => Set(value); }
    }
}
