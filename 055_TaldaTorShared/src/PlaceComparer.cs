/*
 * Exposes ReversibleComparer<IPlace> for places, forwarding an optional reverse flag that defaults
 * to false.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PlaceComparer : ReversibleComparer<IPlace>
    {
        public PlaceComparer() : base(false) { }
        public PlaceComparer(bool reverse) : base(reverse) { }
    }
}
