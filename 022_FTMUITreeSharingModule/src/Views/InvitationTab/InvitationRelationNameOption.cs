/*
 * One enum of three name options with implicit values 0 to 2, so NameOnlyNoKinship is the default.
 */
using FTM.Data;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.Controls;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows;


namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    public enum InvitationRelationNameOption
    {
        NameOnlyNoKinship,
        FirstName,
        FullName
    }
}
