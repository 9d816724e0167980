using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Stats of the Invitation tab: invitations not sent, sent, and accepted.
    /// </summary>
    public class SendInvitationStats : StatsView
    {
        public const double ContentWidth = 220;
        public const double ContentHeight = 110;

        public SendInvitationStats()
            : base(GlobalStrings.Invitations,
                  (GlobalStrings.NotSent, nameof(SendInvitationStatsViewModel.NotSent)),
                  (GlobalStrings.Invited, nameof(SendInvitationStatsViewModel.Sent)),
                  (GlobalStrings.Accepted, nameof(SendInvitationStatsViewModel.Accepted)))
        {
        }
    }
}
