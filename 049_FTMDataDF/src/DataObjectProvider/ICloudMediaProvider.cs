using System;
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// The kinds of media file the cloud copy of a tree holds.
    /// </summary>
    [Flags]
    public enum CloudMediaType
    {
        SmallImages = 1,
        Images = 2,
        Videos = 4,
        Other = 8,

        /// <summary>
        /// Every media file that goes up with the tree.
        /// </summary>
        Upload = SmallImages | Images | Videos | Other
    }

    /// <summary>
    /// Where a media file stands with the cloud copy: not yet there, there, or refused by it.
    /// </summary>
    public enum CloudMediaState
    {
        UnSynced,
        Synced,
        Illegal
    }

    /// <summary>
    /// The tree's media files as the cloud copy sees them.
    /// </summary>
    public interface ICloudMediaProvider
    {
        /// <summary>
        /// Ids of the media of these types in this state whose file (under mediaDirectory when
        /// relative) exists and is not empty.
        /// </summary>
        IList<long> GetAllExistedNotEmptyMediaIDs(string mediaDirectory, CloudMediaType types, CloudMediaState state);

        /// <summary>
        /// Each media of these types in this state, with whether its file exists.
        /// </summary>
        IList<Tuple<long, bool>> GetAllMediaExistanceInfo(string mediaDirectory, CloudMediaType types, CloudMediaState state);
    }
}
