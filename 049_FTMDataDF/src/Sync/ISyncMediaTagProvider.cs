using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// The media tags (photo crops) the online tree holds, one per person and photo.
    /// </summary>
    public interface ISyncMediaTagProvider
    {
        /// <summary>
        /// Adds the tag, or replaces the crop of the one the person and photo already have.
        /// </summary>
        void AddTag(string personAmtId, string mediaAmtId, long x, long y, long width, long height);

        void DeleteTag(string personAmtId, string mediaAmtId);

        List<MediaTag> GetMediaTagsByPersonAmtId(string personAmtId);

        List<MediaTag> GetMediaTagsByMediaAmtId(string mediaAmtId);
    }
}
