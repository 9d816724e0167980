namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Interface for the view that allows a user to backup an existing family tree maker database
    /// </summary>
    public interface IBackupFileView
    {
        /// <summary>
        /// The target directory for the output of the backup operation
        /// </summary>
        string BackupDirectory { get; }
        /// <summary>
        /// The name of the new FTMB file to create in the BackupDirectory
        /// </summary>
        string BackupFileName { get; }
        /// <summary>
        /// True if the backup should include linked media
        /// </summary>
        bool IncludeLinkedMedia { get; }
        /// <summary>
        /// True if the backup should include syncronized content
        /// </summary>
        bool IncludeSync { get; }
        /// <summary>
        /// True if the backup should include historical facts content
        /// </summary>
        bool IncludeHistoricalFacts { get; }
        /// <summary>
        /// True if the backup should include web favorites
        /// </summary>
        bool IncludeWebFavorites { get; }
    }
}
