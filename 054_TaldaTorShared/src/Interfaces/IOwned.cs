/*
 * Exposes an item's owner, typed only as object.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface IOwned
    {
        object Owner { get; }
    }
}
