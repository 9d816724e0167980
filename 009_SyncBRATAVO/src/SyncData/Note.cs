namespace FTM.Sync.Data
{
    /// <summary>
    /// A note as sync carries it, with what it belongs to.
    /// </summary>
    public class Note : Identity
    {
        public NoteOwnerType OwnerType { get; set; }

        /// <summary>
        /// The local id of the record the note belongs to.
        /// </summary>
        public long OwnerId { get; set; }

        public bool IsPrivate { get; set; }

        public bool IsResearchNote { get; set; }
    }
}
