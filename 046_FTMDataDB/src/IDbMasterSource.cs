/*
 * A master source record: citation details, a repository held by ID or as an object, a source type
 * and template data. It also carries its own media files and exposes the sources that refer to it.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbMasterSource : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        #region Public Properties
        string Title { get; set; }
        string Author { get; set; }
        string PublisherName { get; set; }
        string PublisherLocation { get; set; }
        string PublishDate { get; set; }
        int RepositoryID { get; set; }
        IDbRepository Repository { get; set; }
        string CallNumber { get; set; }
        string Comments { get; set; }
        string PID { get; set; }
        int SourceType { get; set; }

        /// <summary>
        /// SourceData is read-only, while TemplateData can be both read and set.
        /// </summary>
        string SourceData { get; }
        object[] TemplateData { get; set; }

        /// <summary>
        /// Read-only, so sources cannot be added to or replaced through this property.
        /// </summary>
        IList<IDbSource> AssociatedSources { get;  }
        #endregion


        bool AddMediaFile(IDbMediaFile mediaFile);

        void Remove(IDbMediaFile mediaFile);

        IDbMediaFile CreateMediaFile();

        IList<IDbMediaFile> MediaFiles { get; }
        /// <summary>
        /// Returns long IDs, while GetMediaLink takes an int media ID.
        /// </summary>
        IList<long> MediaFilesIds(bool includePrivate);

        IDbMediaLink GetMediaLink(int mediaId);
    }
}
