using FTM.Data.DB;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Media links of a record in a sort order; HasImages tells whether any linked file is an image.
    /// </summary>
    public interface IDbUpdatableMediaLinkSortedList : IUpdatableSortedList<IDbMediaLink>
    {
        bool HasImages { get; }
    }

    /// <summary>
    /// Media files in a sort order; HasImages tells whether any of them is an image.
    /// </summary>
    public interface IDbUpdatableMediaSortedList : IUpdatableSortedList<IDbMediaFile>
    {
        bool HasImages { get; }
    }
}
