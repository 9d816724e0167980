using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Stats of the Guests tab: guests matched with a person of the tree or not yet.
    /// </summary>
    public class MatchStats : StatsView
    {
        public const double ContentWidth = 220;
        public const double ContentHeight = 90;

        public MatchStats()
            : base(GlobalStrings.Guests,
                  (GlobalStrings.Matched, nameof(MatchStatsViewModel.Matched)),
                  (GlobalStrings.NotMatchedYet, nameof(MatchStatsViewModel.NotMatched)))
        {
        }
    }
}
