using System.Linq;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// Guests matched with a person of the tree, and not yet; a guest with several e-mails counts
    /// once, as matched when any of its records is.
    /// </summary>
    public class MatchStatsViewModel : GuestStatsBase
    {
        public MatchStatsViewModel(WorkItem workItem) : base(workItem)
        {
            var guests = GuestRecords.Where(g => !g.IsOwner).GroupBy(g => g.GuestId).ToList();
            Matched = guests.Count(g => g.Any(x => x.IsMatched));
            NotMatched = guests.Count - Matched;
        }

        public int Matched { get; }

        public int NotMatched { get; }
    }
}
