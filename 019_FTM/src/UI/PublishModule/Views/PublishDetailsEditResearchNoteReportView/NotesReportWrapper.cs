/*
 * Creates a notes report and copies the research note options onto its context.
 * SetupReportWithOptions lets the base class do its selected-individual setup first. It then
 * copies the five show flags for person, private, research, fact and relationship notes. The
 * change watcher goes to the context only after all of them are set.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Reports;
using FTM.Workspace.Publish.Reports.Notes;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditResearchNoteReportView
{
    /// <summary>
    /// Research Note report generator
    /// </summary>   
    internal class NotesReportWrapper : SelectedIndividualReportWrapper<NotesReport, ResearchNoteReportOptions>
    {
        protected override NotesReport CreateReport(IDataService ds)
        {
            return new NotesReport(ds);
        }

        protected override void SetupReportWithOptions(ResearchNoteReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            NotesContext ctx = Report.Context;
            ctx.ShowPersonNotes = options.ShowPersonNotes;
            ctx.ShowPrivateNotes = options.ShowPrivateNotes;
            ctx.ShowResearchNotes = options.ShowResearchNotes;
            ctx.ShowFactNotes = options.ShowFactNotes;
            ctx.ShowRelationshipNotes = options.ShowRelationshipNotes;

            // This call runs after the five note flags are copied onto the context.
            ctx.CheckDataChanges(dcw);
        }
    }
}
