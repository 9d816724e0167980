/*
 * Groups guest view models by contact record ID. It only passes that key selector to the base
 * wrapper and overrides none of its placeholder members.
 */
using System.Collections.ObjectModel;

using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;

namespace FTM.UI.TreeSharingModule
{
    internal class GuestGroupingWrapperByContactRecordID : GuestGroupingWrapper<long>
    {
        public GuestGroupingWrapperByContactRecordID(
            ReadOnlyObservableCollection<PersonViewModel> guestsContactsCollection,
            IGuestFunctions guestFunctions)
            : base(
                guestsContactsCollection,
                guestFunctions,
                c => c.ContactRecordId)
        {
        }
    }
}
