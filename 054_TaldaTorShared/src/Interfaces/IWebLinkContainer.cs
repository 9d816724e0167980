/*
 * Exposes the web link manager of an item that holds links.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface IWebLinkContainer
    {
        WebLinkManager WebLinks { get; }
    }
}
