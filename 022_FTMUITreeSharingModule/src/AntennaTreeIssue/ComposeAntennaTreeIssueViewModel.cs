using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.AntennaTreeIssue
{
    /// <summary>
    /// The banner of the screens that write to guests: with nobody to write to, there is no data
    /// to work on.
    /// </summary>
    public class ComposeAntennaTreeIssueViewModel : AntennaTreeIssueViewModel
    {
        private bool _recipientListIsEmpty;

        public ComposeAntennaTreeIssueViewModel(WorkItem workItem, bool checkIssueForGuestCount, bool networkIsObligatory)
            : base(workItem, checkIssueForGuestCount, networkIsObligatory)
        {
        }

        public void SetRecipientListIsEmpty(bool isEmpty)
        {
            _recipientListIsEmpty = isEmpty;
            SetActiveView();
        }

        protected override AntennaTreeIssues CalculateActiveViewWithoutObligatoryNetwork()
        {
            var result = base.CalculateActiveViewWithoutObligatoryNetwork();
            return result == AntennaTreeIssues.None && _recipientListIsEmpty ? AntennaTreeIssues.NoData : result;
        }
    }
}
