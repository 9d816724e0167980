/*
 * Wires up the notes report. It loads the XAML resources named "Notes", creates a NotesContext on
 * the report's data service, and creates a NotesSource bound to that context. CreateSource reads
 * Context, so it relies on the context already existing when it runs.
 */
using FTM.BaseWPF;

using FTM.Reports.Export;

using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Notes
{
    public class NotesReport : BaseReport<NotesContext, NotesSource>
    {
        public NotesReport(IDataService ds) : base(ds)
        {
        }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "Notes"));
        }

        protected override NotesContext CreateContext()
        {
            return new NotesContext(DataService);
        }

        protected override NotesSource CreateSource()
        {
            return new NotesSource(Context);
        }
    }
}
