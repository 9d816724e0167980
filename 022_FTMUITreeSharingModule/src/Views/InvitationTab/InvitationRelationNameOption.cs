using FTM.Data;
using FTM.Data.Events;
using FTM.ExeConfigLib;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Events;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.Common.Utils;
using FTM.UI.Common.Views.MessageWindow;
using FTM.UI.Controls;
using FTM.UI.TreeSharingModule.Controllers;
using FTM.UI.TreeSharingModule.Services.Antenna;
using FTM.UI.TreeSharingModule.Services.Credentials;
using FTM.UI.TreeSharingModule.Services.Desktop2GuestPerson;
using FTM.UI.TreeSharingModule.Services.Desktop2Web;
using FTM.UI.TreeSharingModule.Services.Invitation;
using FTM.UI.TreeSharingModule.Services.Shortlist;
using FTM.UI.TreeSharingModule.Services.StickyNote;
using FTM.UI.TreeSharingModule.Views.ConnectWorkspace;
using FTM.UI.TreeSharingModule.Views.ConnectWorkspace.InvitationDeliveryDetails;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog;
using TaldaTor.FTO;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Utilities;
using TaldaTor.Sync.SMK.MF.Model;
using System.Windows;


namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    /// <summary>
    /// Options for how a person's name is given in an invitation: the name without kinship, the
    /// first name only, or the full name.
    /// </summary>
    public enum InvitationRelationNameOption
    {
        NameOnlyNoKinship,
        FirstName,
        FullName
    }
}
