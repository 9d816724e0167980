using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Stats of the Sticky Notes tab: the tree's sticky notes by state.
    /// </summary>
    public class GetHintsStats : StatsView
    {
        public const double ContentWidth = 220;
        public const double ContentHeight = 130;

        public GetHintsStats()
            : base(GlobalStrings.StickyNotes,
                  (GlobalStrings.AvailableHints, nameof(GetHintsStatsViewModel.Available)),
                  (GlobalStrings.Completed, nameof(GetHintsStatsViewModel.Completed)),
                  (GlobalStrings.New, nameof(GetHintsStatsViewModel.Uncompleted)),
                  (GlobalStrings.DeletedHints, nameof(GetHintsStatsViewModel.Deleted)))
        {
        }
    }
}
