namespace FTM
{
    /// <summary>
    /// What the update of an older tree file left for the opening of the tree (FTMController's
    /// OpenFtmDatabase reads it after ConvertManager.TryConvert): the file to open, the media
    /// folder to move media names from and to, and what becomes of the older sync database.
    /// </summary>
    public class UpdateFileFormatViewModel
    {
        public string Filename { get; set; }

        /// <summary>Both null when the media stay where they are.</summary>
        public string srcMediaDirectory;
        public string dstMediaDirectory;

        /// <summary>The older per-project sync database moves into the tree's sync mappings file.</summary>
        public bool migrateSyncDb;

        /// <summary>The sync mappings file of the file updated is copied beside a file of another name.</summary>
        public bool copyRenameSyncDb;
    }
}
