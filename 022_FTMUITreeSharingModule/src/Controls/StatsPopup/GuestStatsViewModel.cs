using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// The guests, how many viewed the shared tree and how many added sticky notes to it; a guest
    /// with several e-mails counts once, and one who added notes counts there, not as a viewer.
    /// </summary>
    public class GuestStatsViewModel : GuestStatsBase
    {
        public GuestStatsViewModel(WorkItem workItem) : base(workItem)
        {
            var authors = new HashSet<string>(DataManager?.StickyNoteManager.GetAllCreatorEmails() ?? Enumerable.Empty<string>());
            foreach (var guest in GuestRecords.Where(g => !g.IsOwner).GroupBy(g => g.GuestId))
            {
                Guests++;
                if (guest.Any(g => g.PersonEmail != null && authors.Contains(g.PersonEmail)))
                {
                    StickyNoteAdded++;
                }
                else if (guest.Any(g => g.DocViewedDate != null))
                {
                    TreeViewed++;
                }
            }
        }

        public int Guests { get; }

        public int TreeViewed { get; }

        public int StickyNoteAdded { get; }
    }
}
