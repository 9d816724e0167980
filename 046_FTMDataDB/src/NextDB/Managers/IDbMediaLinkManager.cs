using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;
using FTM.Data.NextDB.Sort;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the links from records to media files of the tree file.
    /// </summary>
    public interface IDbMediaLinkManager : IDbDataManager<IDbMediaLink>
    {
        bool AddMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile, int order);
        IDbMediaLink GetMediaLink(int mediaId, IDbDataObject dataObject);
        IList<IDbMediaLink> GetMediaLinks(int mediaId);
        IList<IDbPerson> GetAssociatedPeople(IDbMediaFile mediaFile);
        IList<IDbPerson> GetAllAssociatedPeople(IDbMediaFile mediaFile);
        event EventHandler<DataEventArgs> MediaLinkSaved;
        /// <summary>
        /// Removes the link from the record to the media file; the file stays.
        /// </summary>
        bool RemoveMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile);
        /// <summary>
        /// The record's media links sorted by their files, built off the calling thread. deep adds
        /// the links of the record's facts and their citations; distinct keeps one link per file.
        /// </summary>
        Task<IDbUpdatableMediaLinkSortedList> GetSortedAllMediaLinksForObject(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending, bool deep, bool distinct);
        Task<IDbUpdatableMediaLinkSortedList> GetSortedForSpecificObjectBySortOrder(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending);
    }
}
