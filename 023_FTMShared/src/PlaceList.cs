/*
 * Sorted collection of place IDs ordered by the supplied comparer. Each constructor only forwards
 * its arguments to ManagedSortedList, which holds all list behavior.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public class PlaceList : ManagedSortedList<PlaceID>
    {
        public PlaceList(IComparer<PlaceID> comparer)
            : base(comparer)
        {
        }
        public PlaceList(IEnumerable<PlaceID> collection, IComparer<PlaceID> comparer)
            : base(collection, comparer)
        {
        }

        public PlaceList(IEnumerable<PlaceID> collection, IComparer<PlaceID> comparer, bool preSorted)
            : base(collection, comparer, preSorted)
        {
        }
    }
}
