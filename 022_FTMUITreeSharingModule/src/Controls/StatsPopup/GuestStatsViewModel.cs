using System.Collections.Generic;
using System.Linq;
using FTM.UI.Common.Services;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// The people of the tree who may still be invited (living adults or people with an e-mail
    /// whom no guest is matched with); the guests, how many viewed the shared tree and how many
    /// added sticky notes to it; a guest with several e-mails counts once, and one who added notes
    /// counts there, not as a viewer.
    /// </summary>
    public class GuestStatsViewModel : GuestStatsBase
    {
        public GuestStatsViewModel(WorkItem workItem) : base(workItem)
        {
            var sharing = workItem?.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            var guestPeople = new HashSet<long>(GuestRecords.Where(g => g.PersonId != null).Select(g => g.PersonId.Value));
            Prospects = sharing?.GetAdultLivingOrHasEmailIDs().Count(id => !guestPeople.Contains(id)) ?? 0;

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

        public int Prospects { get; }

        public int Guests { get; }

        public int TreeViewed { get; }

        public int StickyNoteAdded { get; }
    }
}
