/*
 * Exposes the media manager of an item; the data store implements this.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface IMediaContainer
    {
        MediaManager Media { get; }
    }
}
