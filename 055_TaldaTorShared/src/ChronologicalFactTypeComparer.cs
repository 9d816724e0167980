/*
 * Ranks fact types for timeline sorting by a fixed list. Compare is implemented explicitly, so it
 * is reached only through IComparer<FactTypeID>.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class ChronologicalFactTypeComparer : IComparer<FactTypeID>
    {
        private static FactTypeID[] _order;
        private static Dictionary<FactTypeID, int> _lookup;

        static ChronologicalFactTypeComparer()
        {
            _order = new FactTypeID[]
			{
				FactTypeID.BirthEvent,
				FactTypeID.ChristeningEvent,
				FactTypeID.EngagementEvent,
				FactTypeID.MarriageBannsEvent,
				FactTypeID.MarriageContractEvent,
				FactTypeID.MarriageLicenseEvent,
				FactTypeID.MarriageSettlementEvent,
				FactTypeID.WeddingEvent,
				FactTypeID.ImmigrationEvent,
				FactTypeID.EmigrationEvent,
				FactTypeID.ConfirmationEvent,
				FactTypeID.ChildrenCountEvent,
				FactTypeID.MarriageEvent,
				FactTypeID.SeparationEvent,
				FactTypeID.OccupationEvent,
				FactTypeID.OtherEvent,
			};
            _lookup = new Dictionary<FactTypeID, int>(_order.Length);
            int u = 0;
            foreach (FactTypeID id in _order)
            {
                // From MarriageEvent on, the ranks jump. Listed types before it get 0 to 11
                // (BirthEvent 0, WeddingEvent 7); then MarriageEvent gets 9999, SeparationEvent
                // 10000, OccupationEvent 10001 and OtherEvent 10002.
                if (id == FactTypeID.MarriageEvent)
                    u = 9999;
                _lookup.Add(id, u++);
            }
        }
        #region IComparer<FactTypeID> Members
        int IComparer<FactTypeID>.Compare(FactTypeID x, FactTypeID y)
        {
            // Unlisted types rank by their numeric enum value, so that number decides where they
            // fall among the listed ranks.
            int ix = _lookup.ContainsKey(x) ? _lookup[x] : (int)x;
            int iy = _lookup.ContainsKey(y) ? _lookup[y] : (int)y;
            return ix - iy;
        }
        #endregion
    }
}
