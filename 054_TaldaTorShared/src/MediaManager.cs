using System;
using System.Collections;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Properties;
using TaldaTor.Shared.Migration;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Abstract base for media. Counting and the reference methods have base versions that
    /// subclasses can override.
    /// </summary>
    public abstract class MediaManager : Manager2<MediaID, IMedia, MediaData>
    {
        public MediaManager(MyCache<IMedia> cache) : base(cache)
        {

        }

        #region Methods

        /// <summary>
        /// The base ignores deep and returns the same list as InnerGetAll().
        /// </summary>
        [Obsolete("GetAll shoul be removed")]
        protected virtual IList<IMedia> InnerGetAll(bool deep) // Not fully implementet
        {
            return InnerGetAll();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read builds the full media list through CountAll, so the cost grows with the number
        /// of items.
        /// </summary>
        public override bool HasItems
        {
            get { return CountAll > 0; }
        }

        [Obsolete("GetAll shoul be removed")]
        public IList<IMedia> GetAll(bool deep) // Not fully implemented
        { return InnerGetAll(deep); }

        [Obsolete("GetAll shoul be removed")]
        public virtual int CountAll
        {
            get { return InnerGetAll(true).Count; }
        }
        #endregion

        #region IMediaManager Members

        /// <summary>
        /// Counts by building the reference list. The base list is always empty, so this is 0
        /// unless GetReferences is overridden.
        /// </summary>
        public virtual int GetReferenceCount(IMedia media)
        {
            return GetReferences(media).Count;
        }

        public virtual IList<IMedia> GetReferences(IMedia media)
        {
            return new List<IMedia>();
        }

        /// <summary>
        /// The media item whose file is the given path (compared without regard to case), or null.
        /// deep is passed on to the media list as in GetAll.
        /// </summary>
        public virtual IMedia GetMediaByFileName(string fileName, bool deep)
        {
            foreach (IMedia media in InnerGetAll(deep))
                if (string.Equals(media.Filename, fileName, StringComparison.OrdinalIgnoreCase))
                    return media;
            return null;
        }

        /// <summary>
        /// The numbers of the folders named by the default name: 0 for the name alone, N for
        /// "name N".
        /// </summary>
        public virtual HashSet<int> GetDefaultFoldersIdsFromDefaultName(string defaultName)
        {
            var ids = new HashSet<int>();
            foreach (IMedia media in InnerGetAll())
            {
                if (!media.IsFolder || media.Caption == null)
                    continue;
                int id;
                if (media.Caption == defaultName)
                    ids.Add(0);
                else if (media.Caption.StartsWith(defaultName + " ") && int.TryParse(media.Caption.Substring(defaultName.Length + 1), out id))
                    ids.Add(id);
            }
            return ids;
        }

        /// <summary>
        /// A new media folder of that name inside the given folder (0: the top of the collection).
        /// </summary>
        public virtual IMedia CreateFolder(string name, int parentFolderId)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

}
