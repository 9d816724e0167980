using FTM.UI.PublishModule.Models.Reports;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// A section of the family group sheet, printed as a subreport of the sheet. It takes the
    /// sheet's data manager and work item, and the people it prints can be registered as
    /// clickable report items (double-click edits the person). A section prints no preparer's
    /// information: the sheet itself carries it.
    /// </summary>
    public class FGSClickableReport : BaseReport
    {
        public FGSClickableReport()
        {
            ReportFooter.Visible = false;
        }
    }
}
