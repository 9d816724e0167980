using System.Linq;
using FTM.Shared.TreeVault;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Invitations by contact: each contact detail counts once, by its most advanced record
    /// (accepted before sent before not sent).
    /// </summary>
    public class SendInvitationStatsViewModel : GuestStatsBase
    {
        public SendInvitationStatsViewModel(WorkItem workItem) : base(workItem)
        {
            foreach (var contact in GuestRecords.Where(g => !g.IsOwner).GroupBy(g => g.ContactDetailRecordId))
            {
                if (contact.Any(g => g.Status == ViewerDocument.StatusEnum.InvitationAccepted || g.Status == ViewerDocument.StatusEnum.Joined))
                {
                    Accepted++;
                }
                else if (contact.Any(g => g.InvitationSent))
                {
                    Sent++;
                }
                else
                {
                    NotSent++;
                }
            }
        }

        public int NotSent { get; }

        public int Sent { get; }

        public int Accepted { get; }
    }
}
