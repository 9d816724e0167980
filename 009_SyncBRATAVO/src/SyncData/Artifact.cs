namespace FTM.Sync.Data
{
    /// <summary>
    /// A media record as sync carries it: Wid is the watermark id of the tree file's media, AmtWidth and AmtHeight
    /// the picture's size online.
    /// </summary>
    public class Artifact : Identity
    {
        public string Size { get; set; }

        public long? Wid { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Date Date { get; set; }

        public long? AmtWidth { get; set; }

        public long? AmtHeight { get; set; }

        public Note RtfNote { get; set; }

        public bool IsMissingInFtm { get; set; }

        public bool IgnoreInChangeLog { get; set; }

        /// <summary>
        /// Equal as media and with equal notes.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Artifact;
            return EqualsAsMedia(other) && Equals(RtfNote, other.RtfNote);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// Two records are the same media when caption, description, date and the file (size) match.
        /// </summary>
        public bool EqualsAsMedia(Artifact other)
        {
            return other != null
                && string.Equals(Name ?? string.Empty, other.Name ?? string.Empty)
                && string.Equals(Description ?? string.Empty, other.Description ?? string.Empty)
                && string.Equals(Date?.Value ?? string.Empty, other.Date?.Value ?? string.Empty)
                && string.Equals(Size ?? string.Empty, other.Size ?? string.Empty);
        }
    }
}
