namespace FTM.Sync.Data
{
    public class Note : Identity
    {
        /// <summary>
        /// The kind of record the note belongs to.
        /// </summary>
        public NoteOwnerType OwnerType { get; set; }

        public bool IsPrivate { get; set; }

        public bool IsResearchNote { get; set; }
    }
}
