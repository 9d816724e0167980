/*
 * View model that can turn a computed issue into no issue. Both overrides take the base result,
 * and when IsIssueState reports an issue and the IssueCanBeIgnored callback returns true, they
 * replace it with AntennaTreeIssues.None. The two paths differ only in whether the network is
 * treated as obligatory.
 */
using System;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.Views.Shared.AntennaTreeIssue
{
    internal class InvitationAntennaTreeNoIssueViewModel : InvitationAntennaTreeIssueViewModel
    {
        public InvitationAntennaTreeNoIssueViewModel(WorkItem workItem, bool checkIssueForGuestCount, bool networkIsObligatory = true) : base(workItem, checkIssueForGuestCount, networkIsObligatory)
        {
        }
        /// <summary>
        /// When this is unset, the null-conditional call falls back to false, so issues are kept as
        /// computed.
        /// </summary>
        public Func<bool> IssueCanBeIgnored { get; set; }
        protected override AntennaTreeIssues CalculateActiveViewWithoutObligatoryNetwork()
        {
            var result = base.CalculateActiveViewWithoutObligatoryNetwork();
            if (IsIssueState(result))
            {
                // The callback runs on every calculation that finds an issue and is not cached, so
                // its answer can differ between recalculations.
                if (IssueCanBeIgnored?.Invoke() ?? false)
                {
                    result = AntennaTreeIssues.None;
                }
            }

            return result;
        }

        protected override AntennaTreeIssues CalculateActiveViewWithObligatoryNetwork()
        {
            var result = base.CalculateActiveViewWithObligatoryNetwork();
            if (IsIssueState(result))
            {
                if (IssueCanBeIgnored?.Invoke() ?? false)
                {
                    result = AntennaTreeIssues.None;
                }
            }

            return result;
        }
    }
}
