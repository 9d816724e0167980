using System.Collections.Generic;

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
        /// Where the media file is downloaded from.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// The record page of a media item that has no file (written to an html page).
        /// </summary>
        public string Metadata { get; set; }

        /// <summary>
        /// The file's extension.
        /// </summary>
        public string FExt { get; set; }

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

        /// <summary>
        /// The categories (tags) the media item has in the tree file.
        /// </summary>
        public List<string> ClientCategories { get; set; }

        /// <summary>
        /// Its file name in the tree file, without extension.
        /// </summary>
        public string ClientFileName { get; set; }

        /// <summary>
        /// Its kind of content (image, audio, video, application).
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Its format (the file extension, or the media subtype).
        /// </summary>
        public string SubType { get; set; }

        /// <summary>
        /// Whether it belongs to the tree rather than to one person's record.
        /// </summary>
        public bool IsTreeOwned { get; set; }

        /// <summary>
        /// Whether it is private.
        /// </summary>
        public bool IsPrivate { get; set; }

        /// <summary>
        /// The person it was linked to, when exported for one link.
        /// </summary>
        public PersonReference PersonReference { get; set; }

        /// <summary>
        /// The fact it was linked to, when exported for one link.
        /// </summary>
        public FactReference FactReference { get; set; }
    }
}
