/*
 * Lets callers ask whether an object has already been disposed.
 */
namespace FTM.Shared.AlbumWalk.Interfaces
{
    public interface IIsDisposed
    {
        bool IsDisposed { get; }
    }
}
