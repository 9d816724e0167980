/*
 * Media link provider that counts and checks media reached through a master source, streams link
 * rows and unique media file ids to callbacks, and opens sorted link views.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IMediaLinkProvider : IDataObjectProvider
    {
        long GetNumberOfMediaIndirectlyLinkedToMasterSource(long masterSourceId, long sourceLinkTableID);
        bool HasMediaIndirectlyLinkedToMasterSource(long masterSourceId, long sourceLinkTableID);
        void ProcessMediaLinks(Action<long, long, int> action, string filter, params object[] parameters);
        void ProcessUniqueMediaFileIDs(Action<long> action, string filter, params object[] parameters);

        /// <summary>
        /// This has the same signature and return type as IMediaFileProvider.GetSorted with these
        /// parameters. A class implementing both interfaces can therefore satisfy both with one
        /// public method.
        /// </summary>
        Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, long mediaFileID, int linkTableID, bool isImageOnly = false);
        Task<IUpdatableSortedDataProvider> GetSortedAllMediaLinksLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, long objectID, long objectTableID, bool distinct = false);
        Task<IUpdatableSortedDataProvider> GetSortedMediaLinksLinkedToMasterSource(IEnumerable<SortDescriptor> sortDescriptions, long masterSourceID);
    }
}
