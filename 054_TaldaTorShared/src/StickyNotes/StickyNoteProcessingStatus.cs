namespace TaldaTor.Shared
{
    /// <summary>
    /// How far the tree owner has dealt with a sticky note: new, seen, or done.
    /// </summary>
    public enum StickyNoteProcessingStatus
    {
        NEW,
        VIEWED,
        COMPLETED
    }
}
