using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the links from records to tags of the tree file.
    /// </summary>
    public interface IDbTagLinkManager : IDbDataManager<IDbTagLink>
    {
        void AttachTag(IDbDataObject dataObject, IDbTag tag);
        void DetachTag(IDbDataObject dataObject, IDbTag tag);
        bool HasAssociatedObject(IDbTag tag);
        IList<T> GetAssociatedObjects<T>(IDbTag tag, T prototype) where T : class, IDbDataObject;
        bool IsIdPresentAmongAssociatedObjects(IDbTag tag, IDbDataObject prototype, int id);
        IDbTagLink InsertDataObject(object[] data);
    }
}
