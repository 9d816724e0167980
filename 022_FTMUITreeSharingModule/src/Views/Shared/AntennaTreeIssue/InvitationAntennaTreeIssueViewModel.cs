/*
 * View model for invitations that adds nothing to the base antenna tree issue view model and
 * passes its work item, guest-count flag and network flag (default true) to it unchanged.
 */
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.Views.Shared.AntennaTreeIssue
{
    public class InvitationAntennaTreeIssueViewModel : FTM.UI.TreeSharingModule.AntennaTreeIssue.AntennaTreeIssueViewModel
    {
        public InvitationAntennaTreeIssueViewModel(WorkItem workItem, bool checkIssueForGuestCount, bool networkIsObligatory = true) : base(workItem, checkIssueForGuestCount, networkIsObligatory)
        {
        }
    }
}
