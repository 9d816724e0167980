/*
 * Extends a guest list item with a matched flag, name forms, sex and birth date, its contacts, its
 * first person view model and a details view model.
 */
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using System.Collections.Generic;

namespace FTM.UI.TreeSharingModule
{
	public interface IGuestGroupListItem : IGuestPersonListItem
	{
		bool IsMatched { get; }
        string StraightPersonName { get; }

        string PersonName { get; }
        TaldaTor.Shared.Interfaces.Sex PersonSex { get; }
        TaldaTor.Shared.Interfaces.IDate PersonBirthdate { get; }

        IEnumerable<ContactItem> Contacts { get; }
        PersonViewModel FirstPersonViewModel { get; }

        ViewGuestDetailsViewModel DetailsViewModel { get; }
    }
}
