/*
 * Media file provider that finds media by linked object, tag, master source or link state. It
 * opens each such set as an IUpdatableSortedDataProvider returned through a Task. Several views
 * take an isImageOnly flag, and separate methods split photos from stories. Spell-check data comes
 * back as (long, string, string) triples.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IMediaFileProvider : IDataObjectProvider
    {
        IList<IDataObject> GetMediaFilesLinkedToObject(long objectID, int linkTableID);
        /// <summary>
        /// includePrivate has no default, so each caller must state whether private media is
        /// included.
        /// </summary>
        IList<long> GetMediaFilesIdsLinkedToObject(long objectID, int linkTableID, bool includePrivate);

        long GetCountOfAllMediaLinkedToObject(long objectID, long objectTableID);

        IList<long> GetLinkTableObjectIDsWhichContainsMedia(long mediaFileID, int linkTableID);
        /// <summary>
        /// Overloads the inherited GetSorted. A call with only sort descriptors still binds to the
        /// base method, and adding the bool selects this one.
        /// </summary>
        Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, bool isImageOnly);
        /// <summary>
        /// isImageOnly is optional, so GetSorted(sorts, id, tableId) binds here.
        /// </summary>
        Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, long mediaFileID, int linkTableID, bool isImageOnly = false);
        Task<IUpdatableSortedDataProvider> GetSortedPhotosMedia(IEnumerable<SortDescriptor> sortDescriptions);

        Task<IUpdatableSortedDataProvider> GetSortedStoriesMedia(IEnumerable<SortDescriptor> sortDescriptions);

        /// <summary>
        /// The photo and story views take int object and table ids, whereas
        /// GetSortedAllMediaIDsLinkedToObject below takes longs.
        /// </summary>
        Task<IUpdatableSortedDataProvider> GetSortedPhotosMediaLinkedToObject(
            IEnumerable<SortDescriptor> sortDescriptions, int objectID, int objectTableID);
        Task<IUpdatableSortedDataProvider> GetSortedStoriesMediaLinkedToObject(
            IEnumerable<SortDescriptor> sortDescriptions, int objectID, int objectTableID);
        Task<IUpdatableSortedDataProvider> GetSortedMediaLinkedToTag(
            IEnumerable<SortDescriptor> sortDescriptions, long tagID, bool isImageOnly);
        Task<IUpdatableSortedDataProvider> GetSortedMediaWithTagAndLinkedToObject(
            IEnumerable<SortDescriptor> sortDescriptions, long tagID, int objectID, int objectTableID, bool isImageOnly);
        Task<IUpdatableSortedDataProvider> GetSortedUncategorizedMedia(IEnumerable<SortDescriptor> sortDescriptions);
        Task<IUpdatableSortedDataProvider> GetSortedUnlinkedMedia(IEnumerable<SortDescriptor> sortDescriptions, int linkTableId);
        Task<IUpdatableSortedDataProvider> GetSortedMediaIDsLinkedToMasterSource(IEnumerable<SortDescriptor> sortDescriptions, long masterSourceID);

        Task<IUpdatableSortedDataProvider> GetSortedMediaIDsNotLinkedToMasterSources(
            IEnumerable<SortDescriptor> sortDescriptions);

        Task<IUpdatableSortedDataProvider> GetSortedMediaIDsNotLinkedToPersons(
            IEnumerable<SortDescriptor> sortDescriptions);

        Task<IUpdatableSortedDataProvider> GetSortedAllMediaIDsLinkedToObject(
            IEnumerable<SortDescriptor> sortDescriptions, long objectID, long objectTableID);

        IList<long> GetAllIDs();

        IList<Tuple<long, string, string>> GetMediaInfoForSpellCheck();
    }
}
