/*
 * Groups guest view models by contact detail record ID, using the base grouping wrapper. It can
 * also add a placeholder group under key 0 that holds the tree owner shown as a guest. The
 * constructor flag controls both whether the placeholder group is requested and whether it
 * contains the owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;

namespace FTM.UI.TreeSharingModule
{
    internal class GuestGroupingWrapperByContactDetailRecordID : GuestGroupingWrapper<Int64>
    {
        private Boolean _displayOwnerAsGuest;

        public GuestGroupingWrapperByContactDetailRecordID(
            ReadOnlyObservableCollection<PersonViewModel> guestsContactsCollection,
            IGuestFunctions guestFunctions,
            Boolean displayOwnerAsGuest = false)
            : base(
                guestsContactsCollection,
                guestFunctions,
                c => c.ContactDetailRecordId)
        {
            this._displayOwnerAsGuest = displayOwnerAsGuest;
        }

        protected override Boolean NeedToInsertPlaceHolderGroup => this._displayOwnerAsGuest;

        protected override Int64 PlaceHolderGroupKey => 0;

        protected override IEnumerable<PersonViewModel> GetPlaceHolderGuests()
        {
            if (this._displayOwnerAsGuest)
            {
                var owner = this._guestFunctions.GetTreeOwnerAsGuest();

                // If no owner is returned, the sequence is empty instead of holding a null entry.
                if (owner != null)
                {
                    yield return owner;
                }
            }
        }
    }
}
