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
        void AddTag(string personAmtId, string mediaAmtId, double x, double y, double width, double height);

        /// <summary>
        /// Replaces the crop of the person's tag on the photo.
        /// </summary>
        void UpdateTag(string personAmtId, string mediaAmtId, double x, double y, double width, double height);

        void DeleteTag(string personAmtId, string mediaAmtId);

        List<MediaTag> GetMediaTagsByPersonAmtId(string personAmtId);

        List<MediaTag> GetMediaTagsByMediaAmtId(string mediaAmtId);
    }
}
