using System;
using System.Collections.Generic;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using System.Threading.Tasks;
using Sync.SMK;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The tree-sharing service of the cloud copy: tells the main window when a sharing operation
    /// (such as inviting guests) has completed, so it can report the result.
    /// </summary>
    public interface ITreeVaultSharingService : ITreeVaultSharingBaseService
    {
        event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;

        /// <summary>
        /// Sends the invitation to its guest; true when it was sent.
        /// </summary>
        Task<bool> SendInvitation(global::Sync.SMK.SydeNor.Model.PersonalizedInvitation invitation);

        /// <summary>
        /// The tree's guests, one record per invited e-mail.
        /// </summary>
        IEnumerable<PersonViewModel> Guests { get; }

        /// <summary>
        /// Raised when guests are added, removed or change.
        /// </summary>
        event EventHandler GuestCollectionChanged;

        /// <summary>
        /// True when the tree file holds guests of its own.
        /// </summary>
        bool HasLocalGuests { get; }

        /// <summary>
        /// Makes guests of address-book contacts, one record per contact e-mail (the e-mails of
        /// one contact share its guest id); isNew false lets a contact already a guest keep its
        /// record. Returns the contact-detail ids of the records.
        /// </summary>
        IEnumerable<long> SaveGuests(IEnumerable<ContactViewModel> contacts, bool isNew);

    }
}
