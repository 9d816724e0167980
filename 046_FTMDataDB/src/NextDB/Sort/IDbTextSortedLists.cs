using FTM.Data.DB;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Prepared citation texts in sorted order. The Find methods search the texts forwards and
    /// backwards from an index and give -1 when nothing matches.
    /// </summary>
    public interface IDbCitationsTextSortedList : ISortedList<string>
    {
        int FindFirstIndex(string searchedText);
        int FindNextIndex(string searchedText, int index);
        int FindPrevIndex(string searchedText, int index);
    }

    /// <summary>
    /// Master sources sorted by title; the Find methods search the shown titles.
    /// </summary>
    public interface IDbUpdatableMasterSourceSortedList : IUpdatableSortedList<IDbMasterSource>
    {
        int FindFirstIndex(string searchedText);
        int FindNextIndex(string searchedText, int index);
        int FindPrevIndex(string searchedText, int index);
    }

    /// <summary>
    /// Repositories sorted by name; the Find methods search the names.
    /// </summary>
    public interface IDbUpdatableRepositorySortedList : IUpdatableSortedList<IDbRepository>
    {
        int FindFirstIndex(string searchedText);
        int FindNextIndex(string searchedText, int index);
        int FindPrevIndex(string searchedText, int index);
    }
}
