using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the links from records to citations of the tree file.
    /// </summary>
    public interface IDbCitationLinkManager : IDbDataManager<IDbSourceLink>
    {
        IDbSourceLink GetSourceLink(IDbSource source, IDbDataObject dataObject);
        IList<IDbSourceLink> GetSourceLinks(int sourceId);
        IList<IDbSourceLink> GetAssociatedSourceLinks(IDbPerson person);
    }
}
