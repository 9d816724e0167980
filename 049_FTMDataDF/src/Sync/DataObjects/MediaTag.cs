namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// A sync record of one media tag online: the crop of a person's preferred photo, keyed by the
    /// person's and the photo's online ids.
    /// </summary>
    public class MediaTag
    {
        public string PersonAmtId { get; set; }

        public string MediaAmtId { get; set; }

        public long X { get; set; }

        public long Y { get; set; }

        public long Width { get; set; }

        public long Height { get; set; }
    }
}
