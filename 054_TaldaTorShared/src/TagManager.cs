using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The tags (categories) of one taggable item; a tag is created from its name.
    /// </summary>
    public abstract class TagManager : Manager2<TagID, ITag, string>
    {
        public TagManager(MyCache<ITag> cache) : base(cache)
        {
        }
    }
}
