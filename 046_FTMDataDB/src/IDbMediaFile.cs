using System;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Data.DB
{
    /// <summary>
    /// Media file record; its Guid identifies it apart from the numeric row ID.
    /// </summary>
    public interface IDbMediaFile : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        Guid Guid { get; set; }
        string FileName { get; set; }
        string Caption { get; set; }
        string Description { get; set; }
        string FileDate { get; set; }
        Image Thumbnail { get; set; }
        DateTime FileModifiedTime { get; set; }
        string PID { get; set; }
        bool IsPrivate { get; set; }
        int ParentId { get; set; }
        bool IsFolder { get; set; }

        /// <summary>
        /// The MD5 of the file; null when the file is missing.
        /// </summary>
        string FileHash { get; }

        /// <summary>
        /// This includes anything this MediaFile is directly / indirectly linked to
        /// </summary>
        IList<IDbFact> AssociatedFacts { get; }

        /// <summary>
        /// This only returns those people this MediaFile is directly / indirectly linked to
        /// </summary>
        IList<IDbPerson> AssociatedPeople { get; }

        /// <summary>
        /// This returns those people this MediaFile is directly linked to, including those 
        /// people who might have some from of Relationship to them
        /// </summary>
        IList<IDbPerson> AllAssociatedPeople { get; }

        /// <summary>
        /// This only returns those Places this MediaFile is directly / indirectly linked to
        /// </summary>
        IList<IDbPlace> AssociatedPlaces { get; }

        IList<IDbSource> AssociatedSources { get; }
        #region Note Methods
        IDbNote CreateNote();

        bool Remove(IDbNote note);

        IList<IDbNote> Notes { get; }
        #endregion

        /// <summary>
        /// True when the file sits inside the database's media directory.
        /// </summary>
        bool IsInMediaDirectory { get; }

        /// <summary>
        /// Deletes the local copy of the file; the return value reports success.
        /// </summary>
        bool DeleteLocalCopy();

        #region Media Link Methods
        IList<IDbMediaLink> MediaLinks { get; }
        #endregion

        bool IsValid { get; }

        void MediaFileContentChanged();
        void MediaItemUpdateCreationDateToNowUtc();
    }
}
