using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Stats of the Prospects tab: the guests, and how many of them viewed the tree or added
    /// sticky notes to it.
    /// </summary>
    public class GuestStats : StatsView
    {
        public const double ContentWidth = 220;
        public const double ContentHeight = 110;

        public GuestStats()
            : base(GlobalStrings.Guests,
                  (GlobalStrings.Guests, nameof(GuestStatsViewModel.Guests)),
                  (GlobalStrings.Viewed, nameof(GuestStatsViewModel.TreeViewed)),
                  (GlobalStrings.StickyNotes, nameof(GuestStatsViewModel.StickyNoteAdded)))
        {
        }
    }
}
