using FTM.Data;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// The tree's sticky-note counts as the popup opens. All zero when no tree is open.
    /// </summary>
    public class GetHintsStatsViewModel
    {
        public GetHintsStatsViewModel(WorkItem workItem)
        {
            var notes = (workItem?.Services.Get<IDataService>() as DataManager)?.StickyNoteManager as FtmStickyNoteManager;
            if (notes == null)
            {
                return;
            }

            Available = notes.GetStickyNoteCount();
            Completed = notes.GetCompletedStickyNoteCount();
            Uncompleted = notes.GetUncompletedStickyNoteCount();
            Deleted = notes.GetDeletedNotesCount();
        }

        public int Available { get; }

        public int Completed { get; }

        public int Uncompleted { get; }

        public int Deleted { get; }
    }
}
