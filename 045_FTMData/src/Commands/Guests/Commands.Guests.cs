using FTM.Shared.Commands;

namespace FTM.Data.Commands.Guests
{
    /// <summary>
    /// Add one or more people to the tree's guest list.
    /// </summary>
    public class CommandAddGuest : CommandBoundary
    {
        public CommandAddGuest()
            : base(FTM.Data.Properties.Resources.AddGuestCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Remove guests from the guest list.
    /// </summary>
    public class CommandDeleteGuest : CommandBoundary
    {
        public CommandDeleteGuest()
            : base(FTM.Data.Properties.Resources.DeleteGuestCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit a guest's contact details.
    /// </summary>
    public class CommandEditGuest : CommandBoundary
    {
        public CommandEditGuest()
            : base(FTM.Data.Properties.Resources.EditGuestCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit a guest's email address.
    /// </summary>
    public class CommandEditGuestEmail : CommandBoundary
    {
        public CommandEditGuestEmail()
            : base(FTM.Data.Properties.Resources.EditGuestEmailCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit the invitation composed for a guest.
    /// </summary>
    public class CommandEditGuestInvitation : CommandBoundary
    {
        public CommandEditGuestInvitation()
            : base(FTM.Data.Properties.Resources.EditGuestInvitationCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Clear the invitation composed for a guest.
    /// </summary>
    public class CommandResetGuestInvitationData : CommandBoundary
    {
        public CommandResetGuestInvitationData()
            : base(FTM.Data.Properties.Resources.ResetGuestInvitationDataCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Match a guest to a person of the tree.
    /// </summary>
    public class CommandMatchGuest : CommandBoundary
    {
        public CommandMatchGuest()
            : base(FTM.Data.Properties.Resources.MatchGuestCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Remove the match of a guest to a person of the tree.
    /// </summary>
    public class CommandUnmatchGuest : CommandBoundary
    {
        public CommandUnmatchGuest()
            : base(FTM.Data.Properties.Resources.UnmatchGuestCommandString, CommandManager.Current)
        {
        }
    }
}
