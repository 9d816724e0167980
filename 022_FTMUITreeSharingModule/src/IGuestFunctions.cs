/*
 * Declares the operations guest views call into for tree and account data: relation, note and
 * phone lookups, stopping sharing, moving to compose or manage views, editing, and writability
 * checks. Guests are passed as PersonViewModel and tree people as PersonID. Compose accepts one
 * guest, several guests or plain e-mail addresses.
 */
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.UI.TreeSharingModule
{
    public interface IGuestFunctions
    {
        PersonViewModel GetTreeOwnerAsGuest();

        string GetPersonRelation(PersonID personId);
        void GoToPerson(PersonID personId);
        void MatchPerson(PersonViewModel guestInfo);

        /// <summary>
        /// One count is keyed by tree person and two by guest, the second of those for deleted
        /// notes.
        /// </summary>
        int GetNotesCount(PersonID personId);

        int GetGuestNotesCount(PersonViewModel personViewModel);

        int GetDeletedGuestNotesCount(PersonViewModel personViewModel);

        ICollection<string> GetPhonesByGuestId(string guestId);

        void StopShareByEmail(PersonViewModel personViewModel, string personName);

        void RemoveGuestWithStopSharing(PersonViewModel personViewModel);

        void UpdatePersonFromTree(PersonViewModel personViewModel);

        void ProceedToCompose(PersonViewModel personViewModel);
        void ProceedToCompose(IEnumerable<PersonViewModel> guests);

        void ProceedToCompose(IEnumerable<string> emails);

        void ProceedToManage(IEnumerable<long> contactDetailRecordIDs);

        /// <summary>
        /// invitationSend defaults to false, so calls that omit it keep the plain edit.
        /// </summary>
        void EditPerson(PersonViewModel personViewModel, bool invitationSend = false);

        bool IsYourSelfOrHomePerson(PersonID person);

        /// <summary>
        /// Determined whether or not the person is in that tree
        /// </summary>
        bool IsPersonInTree(PersonID? personID);

        void ShowStickyNotes(PersonViewModel personViewModel);

        DateTime? GetLastSNCreateDate(PersonViewModel personViewModel);

        bool IsLoggedIn();

        bool ContainsGuest(string email);

        string GetYourSelfName();

        bool IsDatabaseWritable();
        void GuestInfoChanged(ViewGuestDetailsViewModel viewGuestDetailsViewModel, GuestInfoChangedEventArgs guestInfoChangedEventArgs);
        void SelectTreeOwner();
    }
}
