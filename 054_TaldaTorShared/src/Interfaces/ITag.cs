/*
 * A named tag with an optional color, emphasis and read-only system marker.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface ITag : IIdentifiable<TagID>
    {
        string Name { get; set; }

        bool IsSystem { get; }

        int? Color { get; set; }

        bool Emphasize { get; set; }
    }
}
