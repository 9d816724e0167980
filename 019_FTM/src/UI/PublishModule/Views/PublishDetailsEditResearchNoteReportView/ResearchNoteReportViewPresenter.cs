using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditResearchNoteReportView
{
    /// <summary>
    /// Presenter for report view
    /// </summary>
    public sealed class ResearchNoteReportViewPresenter : SelectedIndividualsReportViewPresenter<ResearchNoteReportOptions>
    {
        public ResearchNoteReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Starts from the preferred options for the research note type.
            ReportOptions = (ResearchNoteReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsResearchNote, dbManager);
            SetReportObject(new NotesReportWrapper());
        }

        /// <summary>
        /// Change whether to show private notes or not
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowPrivateChanged(bool isChecked)
        {
            // Each handler here changes one note filter. NotesReportWrapper copies these filters
            // into the report context the next time it sets the report up.
            ReportOptions.ShowPrivateNotes = isChecked;
        }

        /// <summary>
        /// Change whether to show person notes or not
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowPersonNotesChanged(bool isChecked)
        {
            ReportOptions.ShowPersonNotes = isChecked;
        }

        /// <summary>
        /// Change whether to show fact notes or not
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowFactNotesChanged(bool isChecked)
        {
            ReportOptions.ShowFactNotes = isChecked;
        }

        /// <summary>
        /// Change whether to show relationship fact notes or not
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowRelationshipNotesChanged(bool isChecked)
        {
            // This controls relationship notes, which are separate from person notes and fact
            // notes.
            ReportOptions.ShowRelationshipNotes = isChecked;
        }

        /// <summary>
        /// Change whether or not to show research notes
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowResearchNotesChanged(bool isChecked)
        {
            ReportOptions.ShowResearchNotes = isChecked;
        }

    }
}
