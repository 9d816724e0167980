/*
 * Groups guest contacts by their GuestId, with a missing GuestId mapped to an empty string so
 * those contacts share one group.
 */
using System;
using System.Collections.ObjectModel;
namespace FTM.UI.TreeSharingModule
{
    internal class GuestGroupingWrapperByGuestID : GuestGroupingWrapper<string>
    {
        public GuestGroupingWrapperByGuestID(
            ReadOnlyObservableCollection<FTM.UI.Common.TreeVaultInviteGuest.ViewModels.PersonViewModel>
                guestsContactsCollection, IGuestFunctions guestFunctions)
            : base(guestsContactsCollection,
                guestFunctions,
                c => c.GuestId ?? String.Empty)
        { }
    }
}
