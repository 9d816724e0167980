using System.Globalization;

namespace FTM.Sync.Data
{
    /// <summary>
    /// The crop of a person's preferred photo as sync carries it (a media tag online): the person
    /// is the record's id, the photo its AmtPreferredMediaId.
    /// </summary>
    public class CropRect : Identity
    {
        /// <summary>
        /// The online id of the photo the crop is made on.
        /// </summary>
        public string AmtPreferredMediaId { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool IgnoreInChangeLog { get; set; }

        /// <summary>
        /// "f" gives the ids and the rectangle, for the sync log.
        /// </summary>
        public string ToString(string format)
        {
            if (format == "f")
            {
                return string.Format(CultureInfo.InvariantCulture, "Id={0} AmtId={1} AmtPreferredMediaId={2} X={3} Y={4} Width={5} Height={6}",
                    Id, AmtId, AmtPreferredMediaId, X, Y, Width, Height);
            }
            return ToString();
        }
    }
}
