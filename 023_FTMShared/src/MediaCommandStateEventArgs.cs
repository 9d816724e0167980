namespace FTM.Shared
{
    /// <summary>
    /// The state a media view reports so the media commands can be enabled or disabled: whether
    /// the tree is read-only, holds media, and what the current selection holds.
    /// </summary>
    public class MediaCommandStateEventArgs
    {
        public bool IsReadOnly { get; set; }

        public bool HasMedia { get; set; }

        public bool HasSelected { get; set; }

        public bool HasMultipleSelected { get; set; }

        public bool HasMissingMedia { get; set; }

        public bool HasImages { get; set; }

        public bool HasTaps { get; set; }

        public bool HasFolderSelected { get; set; }
    }
}
