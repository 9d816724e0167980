using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public static class PlaceNameModifierExtensions
    {
        /// <summary>
        /// The name without its level words ("Essex County" becomes "Essex"), through the place
        /// authority's rule.
        /// </summary>
        public static IPlaceName RemoveModifiers(this IPlaceName name)
        {
            return PlaceAuthority.RemoveModifiers(name);
        }
    }
}
