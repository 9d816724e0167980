using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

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
    }
}
