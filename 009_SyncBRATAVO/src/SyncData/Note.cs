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

        /// <summary>
        /// The note's text.
        /// </summary>
        public string Value { get; set; }

        public ConflictResolutionType ConflictResolution { get; set; }

        /// <summary>
        /// Notes are equal when text and privacy are.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Note;
            return other != null && string.Equals(Value ?? string.Empty, other.Value ?? string.Empty) && IsPrivate == other.IsPrivate;
        }

        public override int GetHashCode()
        {
            return (Value ?? string.Empty).GetHashCode();
        }
    }
}
