using System.Threading.Tasks;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;

namespace FTM.Data
{
    /// <summary>
    /// Each method returns media already sorted, split by kind, by category or by being unlinked.
    /// </summary>
    public interface IFtmMediaManager
    {
        Task<IFtmMediaSortedList> GetSortedPhotosMedia();
        Task<IFtmMediaSortedList> GetSortedStoriesMedia();
        Task<IFtmMediaSortedList> GetSortedUncategorizedMedia();
        /// <summary>
        /// Returns only associated media in the named category.
        /// </summary>
        Task<IFtmMediaSortedList> GetSortedAssociatedMediaFilteredByCategory(string categoryName);

        Task<IFtmMediaSortedList> GetSortedUnlinkedPersonMedia();
        Task<IFtmMediaSortedList> GetSortedUnlinkedMasterSourceMedia();
    }
}
