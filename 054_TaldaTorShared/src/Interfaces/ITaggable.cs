/*
 * Exposes the tag manager of an item that carries tags.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface ITaggable
    {
        TagManager Tags { get; }
    }
}
