using TaldaTor.Shared;

namespace FTM.Data.DB
{
    /// <summary>
    /// Where a sticky note stands with the online copy: changed here and not yet sent (Updated),
    /// dealt with here (Completed).
    /// </summary>
    public enum ProcessingStatus
    {
        None,
        Updated,
        Completed
    }

    /// <summary>
    /// A sticky note of the tree file to change and save.
    /// </summary>
    public interface IDbStickyNote : IStickyNote
    {
        new bool IsLiked { get; set; }

        ProcessingStatus ProcessingStatus { get; set; }

        /// <summary>
        /// Writes the note to the tree file; true when it was written.
        /// </summary>
        bool Save();
    }
}
