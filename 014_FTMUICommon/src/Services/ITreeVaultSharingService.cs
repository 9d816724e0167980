using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        ReadOnlyObservableCollection<PersonViewModel> Guests { get; }

        /// <summary>
        /// Raised when guests are added, removed or change.
        /// </summary>
        event EventHandler GuestCollectionChanged;

        /// <summary>
        /// True when the tree file holds guests of its own.
        /// </summary>
        bool HasLocalGuests { get; }

        /// <summary>
        /// True when the tree file open now is the one shared with the guests.
        /// </summary>
        bool IsOriginalUploadedTVFileOpenNow { get; }

        /// <summary>
        /// A guest's invitation draft, by the guest's key (null when none was saved).
        /// </summary>
        string LoadInvitationData(long guestKey);

        void SaveInvitationData(long guestKey, string data);

        /// <summary>
        /// Makes guests of address-book contacts, one record per contact e-mail (the e-mails of
        /// one contact share its guest id); isNew false lets a contact already a guest keep its
        /// record. Returns the contact-detail ids of the records.
        /// </summary>
        IEnumerable<long> SaveGuests(IEnumerable<ContactViewModel> contacts, bool isNew);

        /// <summary>
        /// Matches the guest with a tree person (null: unmatches it).
        /// </summary>
        void SetMatchedPersonId(PersonViewModel guest, int? personId);

        /// <summary>
        /// The tree person the user is ("yourself"), kept in the tree file; 0 (PersonID.None) while
        /// none is chosen.
        /// </summary>
        int YourselfPersonId { get; set; }

        event Action YourselfPersonIdChanged;

        /// <summary>
        /// The tree's people who may be invited: living people who are adults or have an e-mail.
        /// </summary>
        IEnumerable<int> GetAdultLivingOrHasEmailIDs();

        /// <summary>
        /// The living people with an e-mail.
        /// </summary>
        IEnumerable<int> GetAdultLivingOrHasEmailIDsWithEmailsOnly();


        /// <summary>
        /// Takes the tree away from these addresses on the sharing service; true when it did.
        /// </summary>
        Task<bool> StopSharing(string[] emails);

        /// <summary>
        /// Removes the guests' records with these contact record ids.
        /// </summary>
        void RemoveGuests(IEnumerable<long> contactRecordIds);

        /// <summary>
        /// Refreshes a matched guest's name, sex and birth from the person in the tree.
        /// </summary>
        void UpdateGuest(PersonViewModel guest);

        /// <summary>
        /// The tree's owner as the guest list shows him or her; null when the list holds no owner.
        /// </summary>
        PersonViewModel GetTreeOwnerAsGuest();

        /// <summary>
        /// Saves a guest's edited details: the address (a new record of the guest when newContact)
        /// and the phone numbers.
        /// </summary>
        void SaveGuest(PersonViewModel guest, string email, IEnumerable<string> phones, bool newContact);

        /// <summary>
        /// The open tree and its owner; null without an open tree.
        /// </summary>
        TreeInfoViewModel TreeInfo { get; }

        /// <summary>
        /// How many guests the tree has (the owner not counted).
        /// </summary>
        int GuestCount { get; }

        /// <summary>
        /// How many guests joined the tree (accepted their invitation).
        /// </summary>
        int InvitationAcceptedGuestCount { get; }

        /// <summary>
        /// Whether the Connect workspace (the guests' page) is offered.
        /// </summary>
        bool IsConnectWSVisible { get; }

        /// <summary>
        /// The tree's info (TreeInfo) changed.
        /// </summary>
        event EventHandler<TreeInfoViewModel> TreeInfoViewModelUpdated;

        /// <summary>
        /// A guest's matched person changed (the guest's contact detail record id), with
        /// MatchStarted before and MatchCompleted after the match is made.
        /// </summary>
        event Action<long> EditedSelectionPersonChanged;

        event EventHandler MatchStarted;

        event EventHandler MatchCompleted;

        /// <summary>
        /// A guest's matched person is no longer in the tree (the person's id).
        /// </summary>
        event Action<long> PersonDeleted;

        /// <summary>
        /// A change to the tree was done, undone or redone: matched persons may have changed.
        /// </summary>
        event Action UndoRedoApply;

        /// <summary>
        /// Shows a guest's contact in its address book's own program.
        /// </summary>
        void OpenAddressBook(TaldaTor.Shared.Contacts.ContactProvider provider, string providerId);

        /// <summary>
        /// Asks the user, then stops sharing with and removes the guests who came from these
        /// address-book contacts; true when they were removed.
        /// </summary>
        Task<bool> RemoveGuestsWithUIByProvidersIds(IEnumerable<(TaldaTor.Shared.Contacts.ContactProvider, string)> providersAndIds);

        /// <summary>
        /// Saves guests entered by hand: their first record makes the guest; the others (the
        /// same ProviderId) add their address or phone to it.
        /// </summary>
        IEnumerable<long> SaveGuests(IEnumerable<PersonViewModel> guests);

        /// <summary>
        /// The guest's address changed from previousEmail to its PersonEmail.
        /// </summary>
        void SaveGuests(PersonViewModel guest, string previousEmail, bool newContact);
    }
}
