using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the tags (categories) of the tree file.
    /// </summary>
    public interface IDbTagManager : IDbDataManager<IDbTag>
    {
        IDbTag CreateTag(int id, string name, bool isSystem, int? color, bool emphasize, int? tableId);
        IDbTag GetTag(string name, IDbDataObject prototype);
        IList<IDbTag> GetTags(IDbDataObject dataObject);
        IList<IDbTag> GetAllTags(int tableId);
        event EventHandler<DataEventArgs> TagSaved;
    }
}
