using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the media files of the tree file.
    /// </summary>
    public interface IDbMediaFileManager : IDbDataManager<IDbMediaFile>
    {
        IDbMediaFile CreateMediaFile();
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject);
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject, int order);
        IList<IDbMediaFile> MediaNotLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaNotLinkedToAnyPerson { get; }
        IList<IDbMediaFile> MediaLinkedToAnyPerson { get; }
        int MediaCount { get; }
        event EventHandler<DataEventArgs> MediaSaved;
    }
}
